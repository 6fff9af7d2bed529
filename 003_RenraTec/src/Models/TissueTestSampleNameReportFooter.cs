/*
 * Renders the print date and two consultant info lines as a ReportFooter XML fragment. The loader
 * in the sample-name report fills these fields before toXML is called.
 */
namespace RenraTec.Models
{
    public class TissueTestSampleNameReportFooter
    {
        public string ConsultantInfoLine1;
        public string ConsultantInfoLine2;
        public string DatePrinted;


        public string toXML()
        {
            string reportXML = "";

            // The carriage return falls inside the start tag, where XML permits whitespace, so the
            // element name is unaffected.
            reportXML += "<ReportFooter" + "\r>";
            {
                reportXML += "<DatePrinted>\r" + DatePrinted + "</DatePrinted>\r";
                reportXML += "<ConsultantInfoLine1>\r" + Reports.ReportsHelper.CleanXML(this.ConsultantInfoLine1) + "</ConsultantInfoLine1>\r";
                reportXML += "<ConsultantInfoLine2>\r" + Reports.ReportsHelper.CleanXML(this.ConsultantInfoLine2) + "</ConsultantInfoLine2>\r";
            }
            reportXML += "</ReportFooter>" + "\r";
            return reportXML;
        }
    }
}
