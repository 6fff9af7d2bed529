/*
 * Renders a report date and two consultant info lines as a ReportFooter XML fragment. Each child
 * element sits on its own tab-indented line, and all fields must be set before toXML runs.
 */
namespace RenraTec.Models
{
    public class TissueTestReportFooter
    {
        public string ReportDate;
        public string ConsultantInfoLine1;
        public string ConsultantInfoLine2;


        public string toXML()
        {
            string reportXML = "";

            reportXML += "<ReportFooter>" + "\r";
            {

                reportXML += "\t<ReportDate>" + ReportDate + "</ReportDate>\r";
                reportXML += "\t<ConsultantInfoLine1>" + Reports.ReportsHelper.CleanXML(this.ConsultantInfoLine1) + "</ConsultantInfoLine1>\r";
                reportXML += "\t<ConsultantInfoLine2>" + Reports.ReportsHelper.CleanXML(this.ConsultantInfoLine2) + "</ConsultantInfoLine2>\r";
            }
            reportXML += "</ReportFooter>" + "\r";
            return reportXML;
        }
    }

}
