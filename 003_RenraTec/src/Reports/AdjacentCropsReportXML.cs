/*
 * Turns farm, field and footer data for an adjacent-crops report into XML text by plain string
 * concatenation, with "\r" ending each line and tabs for indentation. An AdjacentCropsReportFarm
 * owns its list of AdjacentCropsReportField rows, and its toXML puts each field's own fragment
 * inside a Fields element. The footer is built separately. Text values pass through
 * ReportsHelper.CleanXML before insertion, except CropYear and ReportDate, which are written as
 * they stand.
 */
using System.Collections.Generic;
using RenraTec.Models;
using RenraTec.Sync;

namespace RenraTec.Reports
{
    public class AdjacentCropsReportFarm
    {
        public string FarmName;
        public List<AdjacentCropsReportField> Fields;

        public AdjacentCropsReportFarm()
        {
            // Created here so toXML can loop without a null check; callers add rows afterwards.
            Fields = new List<AdjacentCropsReportField>();
        }

        public string toXML()
        {
            string response = "<Farm>";
            response += "\r";
            response += "\t<FarmName>" + ReportsHelper.CleanXML(FarmName) + "</FarmName>\r";

            response += "\t<Fields>\r";

            // Fields are written in list order, and an empty list still produces an empty Fields
            // element.
            foreach (AdjacentCropsReportField field in Fields)
            {
                response += field.toXML();
            }

            response += "</Fields>\r";

            response += "</Farm>\r";

            return response;
        }
    }




    public class AdjacentCropsReportField
    {
        /// <summary>
        /// Each value starts as an empty string, so a field with no known neighbour on one side
        /// still writes an empty element for that side.
        /// </summary>
        public string FieldName = "";
        public string CropName = "";
        public string CropYear = "";
        public string CropToNorth = "";
        public string CropToSouth = "";
        public string CropToEast = "";
        public string CropToWest = "";

        public AdjacentCropsReportField()
        {

        }

        public string toXML()
        {
            string response =
                "<Field>" + "\r" +
                "\t<FieldName>" + ReportsHelper.CleanXML(FieldName) + "</FieldName>\r" +
                "\t<CropName>" + ReportsHelper.CleanXML(CropName) + "</CropName>\r" +
                "\t<CropYear>" + CropYear + "</CropYear>\r" +
                "\t<CropToNorth>" + ReportsHelper.CleanXML(CropToNorth) + "</CropToNorth>\r" +
                "\t<CropToSouth>" + ReportsHelper.CleanXML(CropToSouth) + "</CropToSouth>\r" +
                "\t<CropToEast>" + ReportsHelper.CleanXML(CropToEast) + "</CropToEast>\r" +
                "\t<CropToWest>" + ReportsHelper.CleanXML(CropToWest) + "</CropToWest>\r" +
                "</Field>\r";

            return response;
        }
    }

    public class AdjacentCropsReportFooter
    {
        public string ReportDate;
        public string ConsultantInfoLine1;
        public string ConsultantInfoLine2;

        public AdjacentCropsReportFooter()
        {

        }

        public string toXML()
        {
            string response =
                "<ReportFooter>\r" +
                "\t<ReportDate>" + ReportDate + "</ReportDate>\r" +
                "\t<ConsultantInfoLine1>" + ReportsHelper.CleanXML(ConsultantInfoLine1) + "</ConsultantInfoLine1>\r" +
                "\t<ConsultantInfoLine2>" + ReportsHelper.CleanXML(ConsultantInfoLine2) + "</ConsultantInfoLine2>\r" +
                "</ReportFooter>\r";

            return response;
        }
    }
}
