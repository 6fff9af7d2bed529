/*
 * Holds the header values of the fertilizer equipment VR report and writes them as a ReportHeader
 * element. The report's LoadReport sets the logo path and farm name, leaving FieldName null and
 * CropYear at its empty default.
 */
using RenraTec.Models;

namespace RenraTec.Reports
{
    public class FertilizerEquipmentVRReportHeader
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
