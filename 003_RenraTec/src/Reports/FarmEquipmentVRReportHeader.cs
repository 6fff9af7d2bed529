/*
 * Holds the farm, field, logo path and crop year for the top of the equipment VR report and writes
 * them as a ReportHeader element.
 */
using RenraTec.Models;

namespace RenraTec.Reports
{
    public class FarmEquipmentVRReportHeader
    {
        public string FarmName;
        public string FieldName;
        public string ConsultantLogo;
        /// <summary>
        /// Defaults to empty, so an unset year produces an empty CropYear element rather than a
        /// null.
        /// </summary>
        public string CropYear = "";

        public string toXML()
        {
            string x = "<ReportHeader\r>";
            x += "<FarmName>\r" + ReportsHelper.CleanXML(FarmName) + "</FarmName>\r";
            x += "<FieldName>\r" + ReportsHelper.CleanXML(FieldName) + "</FieldName>\r";
            // The logo is a file path and, like CropYear, is written as given rather than through
            // CleanXML.
            x += "<ConsultantLogo>\r" + ConsultantLogo + "</ConsultantLogo>\r";
            x += "<CropYear>\r" + CropYear + "</CropYear>\r";
            x += "</ReportHeader>\r";
            return x;
        }
    }
}
