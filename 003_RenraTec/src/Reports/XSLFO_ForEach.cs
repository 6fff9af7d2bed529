/*
 * Builds an xsl:for-each loop with the XPath expression in Select; its child items are repeated
 * for each node that expression selects.
 */
using System.Collections.Generic;

namespace RenraTec.Reports
{
    public class XSLFO_ForEach:XSLFO_Item
    {
		public List<XSLFO_Item> Items = new List<XSLFO_Item>();
        public string Select = "";

        public XSLFO_ForEach():base()
        {

        }

		public override string ToString()
		{
			string s = "";

			// Select is inserted as given and not checked, so an empty value yields select="".
			s += "<xsl:for-each select=\"";
			s += this.Select;
			s += "\">";
			foreach (XSLFO_Item i in this.Items)
			{
				s += i.ToString();
			}
			s += "</xsl:for-each>";

			return s;
		}
    }
}
