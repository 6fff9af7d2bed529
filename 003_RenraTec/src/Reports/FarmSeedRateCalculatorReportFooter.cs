/*
 * Holds the printed date and two consultant lines for the seed rate report footer, set by
 * FarmSeedRateCalculatorReportXML.LoadReport, and writes them as a ReportFooter element.
 */
using RenraTec.Models;

namespace RenraTec.Reports
{
    public class FarmSeedRateCalculatorReportFooter
    {
        public string ConsultantInfoLine1;
        public string ConsultantInfoLine2;
        public string DatePrinted;

        public string toXML()
        {
            string x = "<ReportFooter\r>";
            // Only the consultant lines go through CleanXML.
            x += "<DatePrinted>\r" + DatePrinted + "</DatePrinted>\r";
            x += "<ConsultantInfoLine1>\r" + ReportsHelper.CleanXML(ConsultantInfoLine1) + "</ConsultantInfoLine1>\r";
            x += "<ConsultantInfoLine2>\r" + ReportsHelper.CleanXML(ConsultantInfoLine2) + "</ConsultantInfoLine2>\r";
            x += "</ReportFooter>\r";
            return x;
        }
    }
}
