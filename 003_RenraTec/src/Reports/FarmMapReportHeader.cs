/*
 * Holds the farm name and consultant logo path for the top of the farm map report and writes them
 * as a ReportHeader element. Only the farm name is cleaned.
 */
using RenraTec.Models;

namespace RenraTec.Reports
{
    public class FarmMapReportHeader
    {

        public string FarmName;
        public string ConsultantLogo;

        public string toXML()
        {
            string x = "<ReportHeader\r>";
            x += "<FarmName>\r" + ReportsHelper.CleanXML(FarmName) + "</FarmName>\r";
            x += "<ConsultantLogo>\r" + ConsultantLogo + "</ConsultantLogo>\r";
            x += "</ReportHeader>\r";
            return x;
        }


    }

}
