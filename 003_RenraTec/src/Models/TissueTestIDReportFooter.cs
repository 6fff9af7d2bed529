/*
 * Renders a footer's print date and two consultant info lines as a ReportFooter XML fragment by
 * string concatenation. toXML reads the fields at call time, so they must be set before it is
 * called.
 */
namespace RenraTec.Models
{
    public class TissueTestIDReportFooter
    {
        public string ConsultantInfoLine1;
        public string ConsultantInfoLine2;
        public string DatePrinted;


        public string toXML()
        {
            string reportXML = "";

            // The carriage return sits inside the start tag, where XML allows whitespace, so the
            // element still parses as ReportFooter.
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
