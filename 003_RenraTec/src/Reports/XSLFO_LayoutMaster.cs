/*
 * Produces the XSL-FO layout-master-set for a report: a single simple-page-master named "first",
 * which the page-sequence written by XSLFO_StyleSheet refers to. Each size is written with the
 * longer side as page-width, so pages come out landscape. Any value without its own case, Tabloid
 * included, gets 43.2cm by 27.8cm.
 */
namespace RenraTec.Reports
{
    public class XSLFO_LayoutMaster
    {
        public string ToString(XSLFO_PageSize pageSize)
        {
           string result = "";
            string pageWidth;
            string pageHeight;
            switch(pageSize)
            {
                case XSLFO_PageSize.Letter:
                    {
                        pageWidth = "27.8cm";
                        pageHeight = "21.5cm";
                        break;
                    }
                case XSLFO_PageSize.Legal:
                    {
                        pageWidth = "35.5cm";
                        pageHeight = "21.5cm";
                        break;
                    }
                case XSLFO_PageSize.A4:
                    {
                        pageWidth = "29.7cm";
                        pageHeight = "21cm";
                        break;
                    }
                case XSLFO_PageSize.Tabloid:
                default:
                    {
                        pageWidth = "43.2cm";
                        pageHeight = "27.8cm";
                        break;
                    }
            }
            result += "<fo:layout-master-set>";
            result += "<fo:simple-page-master master-name=\"first\" page-height= \"" + pageHeight + "\" page-width=\"" + pageWidth + "\"";
            result += " margin-top=\"1cm\"";
            result += " margin-bottom=\"1.2cm\"";
            result += " margin-left=\"1.2cm\"";
            result += " margin-right=\"1.2cm\">";
            // The body's 1.2cm bottom margin equals the region-after extent, which keeps the body
            // clear of the after region; the region-before is 3cm tall while the body's top margin
            // is 0cm.
            result += "<fo:region-body margin-top=\"0cm\" margin-bottom=\"1.2cm\"/>";
            result += "<fo:region-before extent=\"3cm\"/>";
            result += "<fo:region-after extent=\"1.2cm\"/>";
            result += "</fo:simple-page-master>";
            result += "</fo:layout-master-set>";
            return result;
        }
    }
}
