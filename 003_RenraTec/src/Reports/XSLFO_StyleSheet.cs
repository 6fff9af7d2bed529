/*
 * Assembles a complete XSLT stylesheet whose single template matches the document root and outputs
 * an fo:root. That fo:root holds the layout master for the chosen page size and one page-sequence
 * bound to the master named "first", with the footer's markup written before the report body's.
 */
namespace RenraTec.Reports
{
    public class XSLFO_StyleSheet
    {
        private XSLFO_LayoutMaster LayoutMaster = new XSLFO_LayoutMaster();
        public bool Portrait = true;
        public XSLFO_PageFooter PageFooter = new XSLFO_PageFooter();
        public XSLFO_ReportBody ReportBody = new XSLFO_ReportBody();
        public void SaveAs(string FileName, XSLFO_PageSize pageSize)
        {
            // The file is overwritten rather than appended to, and StreamWriter's default UTF-8
            // encoding matches the declaration.
            System.IO.StreamWriter outXML = new System.IO.StreamWriter(FileName, false);
            outXML.Write(this.ToString(pageSize));
            outXML.Flush();
            outXML.Close();
        }

        public string ToString(XSLFO_PageSize pageSize)
        {
            string XML = "";
            XML += "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n";
            XML += "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\" xmlns:fo=\"http://www.w3.org/1999/XSL/Format\">\r\n";
            XML += "<xsl:template match=\"/\">\r\n";
            XML += "<fo:root xmlns:fo=\"http://www.w3.org/1999/XSL/Format\">\r\n";
            XML += LayoutMaster.ToString(pageSize);
            XML += "<fo:page-sequence master-reference=\"first\">\r\n";
            XML += PageFooter.ToString();
            XML += ReportBody.ToString();
            XML += "</fo:page-sequence>\r\n";
            XML += "</fo:root>\r\n";
            XML += "</xsl:template>\r\n";
            XML += "</xsl:stylesheet>\r\n";
            return XML;
        }
    }
}
