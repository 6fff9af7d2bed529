/*
 * Renders farm name, field name and consultant logo path as a ReportHeader XML fragment. The
 * sample-name report sets ConsultantLogo to a file path with forward slashes before serializing.
 */
namespace RenraTec.Models
{
    public class TissueTestSampleNameReportHeader
    {
        public string FarmName;
        public string FieldName;
        public string ConsultantLogo;






        public string toXML()
        {
            string reportXML = "";

            reportXML += "<ReportHeader" + "\r>";
            {
                reportXML += "<FarmName>\r" + Reports.ReportsHelper.CleanXML(this.FarmName) + "</FarmName>\r";
                reportXML += "<FieldName>\r" + Reports.ReportsHelper.CleanXML(this.FieldName) + "</FieldName>\r";
                reportXML += "<ConsultantLogo>\r" + this.ConsultantLogo + "</ConsultantLogo>\r";
            }
            reportXML += "</ReportHeader>" + "\r";
            return reportXML;
        }
    }
}
