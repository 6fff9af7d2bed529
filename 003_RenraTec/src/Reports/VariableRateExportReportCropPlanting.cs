/*
 * Builds XML fragments for a variable-rate export report by plain string concatenation. One class
 * holds a field's name, crop, and several descriptions each paired with a date. The other holds a
 * page footer's printed date and two consultant lines. Each toXML writes a wrapper element with
 * one tab-indented child per emitted value and ends every line with a carriage return. Neither
 * adds an XML declaration, so each returns a fragment.
 */
namespace RenraTec.Reports
{

    public class VariableRateExportReportCropPlanting
    {
        public string FieldName;
        public string Acres;
        public string AcresGPS = "";
        public string Landlocation = "";
        public string CurrentCrop = "";
        public string N_Desc = "";
        public string N_Desc_Date = "";
        public string D_Desc = "";
        public string D_Desc_Date = "";
        public string F_Desc = "";
        public string F_Desc_Date = "";
        public string Planter_Desc = "";
        public string Planter_Desc_Date = "";
        public string Sprayer_Desc = "";
        public string Sprayer_Desc_Date = "";
        public VariableRateExportReportCropPlanting()
        {
        }

        /// <summary>
        /// Each value goes through ReportsHelper.CleanXML before it is placed between tags. Element
        /// names drop the underscores of the field names, e.g. N_Desc becomes NDesc. Lines end in
        /// "\r" alone, not "\r\n".
        /// </summary>
        public string toXML()
        {
            string strBuffer = "<CropPlanting>" + "\r";
            strBuffer += "\t<FieldName>" + ReportsHelper.CleanXML(FieldName) + "</FieldName>" + "\r";
            strBuffer += "\t<CurrentCrop>" + ReportsHelper.CleanXML(CurrentCrop) + "</CurrentCrop>" + "\r";
            strBuffer += "\t<NDesc>" + ReportsHelper.CleanXML(N_Desc) + "</NDesc>" + "\r";
            strBuffer += "\t<NDescDate>" + ReportsHelper.CleanXML(N_Desc_Date) + "</NDescDate>" + "\r";
            strBuffer += "\t<DDesc>" + ReportsHelper.CleanXML(D_Desc) + "</DDesc>" + "\r";
            strBuffer += "\t<DDescDate>" + ReportsHelper.CleanXML(D_Desc_Date) + "</DDescDate>" + "\r";
            strBuffer += "\t<FDesc>" + ReportsHelper.CleanXML(F_Desc) + "</FDesc>" + "\r";
            strBuffer += "\t<FDescDate>" + ReportsHelper.CleanXML(F_Desc_Date) + "</FDescDate>" + "\r";
            strBuffer += "\t<PlanterDesc>" + ReportsHelper.CleanXML(Planter_Desc) + "</PlanterDesc>" + "\r";
            strBuffer += "\t<PlanterDescDate>" + ReportsHelper.CleanXML(Planter_Desc_Date) + "</PlanterDescDate>" + "\r";
            strBuffer += "\t<SprayerDesc>" + ReportsHelper.CleanXML(Sprayer_Desc) + "</SprayerDesc>" + "\r";
            strBuffer += "\t<SprayerDescDate>" + ReportsHelper.CleanXML(Sprayer_Desc_Date) + "</SprayerDescDate>" + "\r";
            strBuffer += "</CropPlanting>" + "\r";
            return strBuffer;
        }
    }

    public class VariableRateExportReportFooter
    {
        public string ReportDate;
        public string ConsultantInfoLine1;
        public string ConsultantInfoLine2;
        public VariableRateExportReportFooter()
        {
        }

        /// <summary>
        /// Follows the same pattern as the crop planting output. DatePrinted takes ReportDate as
        /// stored, without CleanXML, while the two consultant lines go through it.
        /// </summary>
        public string toXML()
        {
            var xml = "<PageFooter>" + "\r";
            xml += "\t<DatePrinted>" + ReportDate + "</DatePrinted>" + "\r";
            xml += "\t<ConsultantInfoLine1>" + ReportsHelper.CleanXML(ConsultantInfoLine1) + "</ConsultantInfoLine1>" + "\r";
            xml += "\t<ConsultantInfoLine2>" + ReportsHelper.CleanXML(ConsultantInfoLine2) + "</ConsultantInfoLine2>" + "\r";
            xml += "</PageFooter>" + "\r";
            return xml;
        }
    }
}
