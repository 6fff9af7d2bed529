/*
 * Holds the values for a farm yield report's job-change note, header and footer, and turns each
 * into an XML fragment by joining strings. Each class is filled through its public fields. Its
 * toXML result is meant to be spliced into a larger report document, so none of these writes an
 * XML declaration or a root element.
 */
using RenraTec;
using RenraTec.Models;

namespace RenraTec.Reports
{
    public class FarmYieldReportJobChange
    {
        public string ChangeString = "";

        public string toXML()
        {
            // The carriage return before the closing '>' counts as whitespace inside the start
            // tag, which XML allows, so the element still parses as JobChange.
            string outString = ""
                                + "<JobChange" + (char)13 + ">"
                                + "<ChangeString>" + (char)13 + ReportsHelper.CleanXML(this.ChangeString) + "</ChangeString>" + (char)13
                                + "</JobChange>" + (char)13;
            return outString;
        }


    }

    public class FarmYieldReportHeader
    {
        public string FarmName;
        public string FieldName;
        public string ConsultantLogo;


        public string toXML()
        {
            // Every element's text starts with a carriage return, so a reader that keeps
            // whitespace sees it as part of the value.
            string outString = ""
                                + "<ReportHeader" + (char)13 + ">"
                                + "<FarmName>" + (char)13 + ReportsHelper.CleanXML(this.FarmName) + "</FarmName>" + (char)13
                                + "<FieldName>" + (char)13 + ReportsHelper.CleanXML(this.FieldName) + "</FieldName>" + (char)13
                                + "<ConsultantLogo>" + (char)13 + this.ConsultantLogo + "</ConsultantLogo>" + (char)13
                                + "</ReportHeader>" + (char)13;
            return outString;
        }

    }

    public class FarmYieldReportFooter
    {
        public string ConsultantInfoLine1;
        public string ConsultantInfoLine2;
        public string DatePrinted;

        public string toXML()
        {
            string outString = ""
                                + "<ReportFooter" + (char)13 + ">"
                                + "<DatePrinted>" + (char)13 + this.DatePrinted + "</DatePrinted>" + (char)13
                                + "<ConsultantInfoLine1>" + (char)13 + ReportsHelper.CleanXML(this.ConsultantInfoLine1) + "</ConsultantInfoLine1>" + (char)13
                                + "<ConsultantInfoLine2>" + (char)13 + ReportsHelper.CleanXML(this.ConsultantInfoLine2) + "</ConsultantInfoLine2>" + (char)13
                                + "</ReportFooter>" + (char)13;
            return outString;
        }

    }
}
