/*
 * Builds xsl:value-of, which copies the text of the XPath expression in Tag into the output; the
 * parameterless constructor leaves Tag empty, giving select="".
 */
namespace RenraTec.Reports
{
    public class XSLFO_ValueOf:XSLFO_Item
    {
        public string Tag = "";

        public XSLFO_ValueOf():base()
        {
        }

        public XSLFO_ValueOf(string Tag):base()
        {
            this.Tag = Tag;
        }

		public override string ToString()
		{
			string s = "";

			s += "<xsl:value-of select=\"";
			s += this.Tag;
			s += "\" ";
			s += "/>";

			return s;
		}
    }
}
