/*
 * Holds the header values of the seed rate report and writes them as a ReportHeader element. The
 * report's LoadReport sets only the logo path and crop year, leaving the farm and field names
 * null.
 */
using RenraTec.Models;

namespace RenraTec.Reports
{
    public class FarmSeedRateCalculatorReportHeader
    {
        public string FarmName;
        public string FieldName;

        public string ConsultantLogo;
        public string CropYear = "";

        public string toXML()
        {
            string x = "<ReportHeader\r>";
            x += "<FarmName>\r" + ReportsHelper.CleanXML(FarmName) + "</FarmName>\r";
            x += "<FieldName>\r" + ReportsHelper.CleanXML(FieldName) + "</FieldName>\r";

            x += "<ConsultantLogo>\r" + ConsultantLogo + "</ConsultantLogo>\r";
            x += "<CropYear>\r" + CropYear + "</CropYear>\r";

            x += "</ReportHeader>\r";
            return x;
        }
    }
}
