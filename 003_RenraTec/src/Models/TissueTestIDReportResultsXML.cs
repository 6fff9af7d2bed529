/*
 * Models one farm and its fields for the tissue-test reports and turns them into nested XML.
 * Farm.toXML writes the farm name and five field-area labels, then appends each Field's own XML
 * inside a Fields element. Each Field carries five sample-name slots. Where the loader fills them,
 * SampleNameN belongs to the area labelled in FieldAreaN.
 */
using System.Collections.Generic;

namespace RenraTec.Models
{
    public class TissueTestIDReportFarm
    {
        public string FarmName = "";
        public string FieldArea1 = "";
        public string FieldArea2 = "";
        public string FieldArea3 = "";
        public string FieldArea4 = "";
        public string FieldArea5 = "";

        /// <summary>
        /// Created empty in the constructor; toXML enumerates it directly, so setting it to null
        /// would make toXML throw.
        /// </summary>
        public List<TissueTestIDReportField> Fields;

        public TissueTestIDReportFarm()
        {
            Fields = new List<TissueTestIDReportField>();
        }
        public string toXML()
        {
            string farmXML = "<Farm>" + "\r";

            farmXML += "<FarmName>" + Reports.ReportsHelper.CleanXML(this.FarmName) + "</FarmName>";
            farmXML += "<FieldArea1>" + Reports.ReportsHelper.CleanXML(this.FieldArea1) + "</FieldArea1>";
            farmXML += "<FieldArea2>" + Reports.ReportsHelper.CleanXML(this.FieldArea2) + "</FieldArea2>";
            farmXML += "<FieldArea3>" + Reports.ReportsHelper.CleanXML(this.FieldArea3) + "</FieldArea3>";
            farmXML += "<FieldArea4>" + Reports.ReportsHelper.CleanXML(this.FieldArea4) + "</FieldArea4>";
            farmXML += "<FieldArea5>" + Reports.ReportsHelper.CleanXML(this.FieldArea5) + "</FieldArea5>";

            farmXML += "<Fields>";
            // Fields are written in list order; an empty list yields an empty Fields element.
            foreach (TissueTestIDReportField field in Fields)
            {
                farmXML += field.toXML();
            }
            farmXML += "</Fields>" + "\r";


            farmXML += "</Farm>" + "\r";

            return farmXML;
        }
    }

    /// <summary>
    /// Holds one field's name plus up to five sample names; unused slots stay empty strings and are
    /// still written as empty elements.
    /// </summary>
    public class TissueTestIDReportField
    {
        public string FieldName = "";
        public string SampleName1 = "";
        public string SampleName2 = "";
        public string SampleName3 = "";
        public string SampleName4 = "";
        public string SampleName5 = "";


        public string toXML()
        {
            // The carriage return sits inside the start tag, which XML treats as whitespace, so
            // the tag still reads as Field.
            string fieldXML = "<Field" + "\r>";
            {
                fieldXML += "<FieldName>\r" + Reports.ReportsHelper.CleanXML(this.FieldName) + "</FieldName>\r";
                fieldXML += "<SampleName1>\r" + Reports.ReportsHelper.CleanXML(this.SampleName1) + "</SampleName1>\r";
                fieldXML += "<SampleName2>\r" + Reports.ReportsHelper.CleanXML(this.SampleName2) + "</SampleName2>\r";
                fieldXML += "<SampleName3>\r" + Reports.ReportsHelper.CleanXML(this.SampleName3) + "</SampleName3>\r";
                fieldXML += "<SampleName4>\r" + Reports.ReportsHelper.CleanXML(this.SampleName4) + "</SampleName4>\r";
                fieldXML += "<SampleName5>\r" + Reports.ReportsHelper.CleanXML(this.SampleName5) + "</SampleName5>\r";
            }
            fieldXML += "</Field>" + "\r";
            return fieldXML;
        }
    }

}
