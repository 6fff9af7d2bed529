/*
 * Holds the report date and two consultant lines and writes them out as a ReportFooter element.
 */
namespace RenraTec.Reports
{
    public class SoilSurveyReportFooter
    {
        public string ReportDate;

        public string ConsultantInfoLine1;
        public string ConsultantInfoLine2;


        public SoilSurveyReportFooter()
        {
        }

        public string toXML()
        {
            // Each line ends in \r alone. ReportDate is inserted as given, while the two
            // consultant lines pass through CleanXML.
            return
            "<ReportFooter>\r" +
            "\t<ReportDate>"+ ReportDate + "</ReportDate>\r" +
            "\t<ConsultantInfoLine1>" + ReportsHelper.CleanXML(ConsultantInfoLine1) + "</ConsultantInfoLine1>\r" +
            "\t<ConsultantInfoLine2>" + ReportsHelper.CleanXML(ConsultantInfoLine2) + "</ConsultantInfoLine2>\r" +
            "</ReportFooter>\r";
        }
    }
}
