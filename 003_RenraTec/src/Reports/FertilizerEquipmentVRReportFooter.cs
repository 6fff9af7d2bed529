/*
 * Holds the printed date and two consultant lines for the footer of the fertilizer equipment VR
 * report and writes them as a ReportFooter element. FertilizerEquipmentVRReportXML.LoadReport sets
 * all three fields, and its toXML places this fragment right after the header, before the
 * fertilizing units.
 */
using RenraTec.Models;

namespace RenraTec.Reports
{
       /*
        * Report is sorted by Fertilizing Units:
        *   FarmEquipmentVRReportHeader
        *       FertilizingUnit1
        *           FertilizingUnitConfigs
        *           FertilizingUnitConfigs
        *       FertilizingUnit2
        *           FertilizingUnitConfigs
        *           FertilizingUnitConfigs
        *   
        *   
        *   FarmEquipmentVRReportFooter
        *   
        *   
        *   
        */

    public class FertilizerEquipmentVRReportFooter
    {
        public string ConsultantInfoLine1;
        public string ConsultantInfoLine2;
        public string DatePrinted;

        public string toXML()
        {
            string x = "<ReportFooter\r>";
            // Each element's text starts with a carriage return, and the date is the only value
            // not passed through CleanXML.
            x += "<DatePrinted>\r" + DatePrinted + "</DatePrinted>\r";
            x += "<ConsultantInfoLine1>\r" + ReportsHelper.CleanXML(ConsultantInfoLine1) + "</ConsultantInfoLine1>\r";
            x += "<ConsultantInfoLine2>\r" + ReportsHelper.CleanXML(ConsultantInfoLine2) + "</ConsultantInfoLine2>\r";
            x += "</ReportFooter>\r";
            return x;
        }
    }
}
