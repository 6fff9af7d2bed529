/*
 * Builds an xsl:if element; its child items appear in the transformed output only when the Test
 * expression holds.
 */
using System.Collections.Generic;

namespace RenraTec.Reports
{
    public class XSLFO_If:XSLFO_Item
    {
		public List<XSLFO_Item> Items = new List<XSLFO_Item>();
        public string Test = "";

        public XSLFO_If()
        {

        }

		public override string ToString()
		{
			string s = "";

			// Test is inserted as given and not checked.
			s += "<xsl:if test=\"";
			s += this.Test;
			s += "\">";
			foreach (XSLFO_Item i in this.Items)
			{
				s += i.ToString();
			}
			s += "</xsl:if>";

			return s;
		}
	}
}
