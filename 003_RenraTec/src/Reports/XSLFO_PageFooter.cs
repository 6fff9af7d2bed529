/*
 * Builds the page footer: child items wrapped in fo:static-content bound to the fixed
 * xsl-region-after region.
 */
using System.Collections.Generic;

namespace RenraTec.Reports
{
	public class XSLFO_PageFooter
	{
		public List<XSLFO_Item> Items = new List<XSLFO_Item>();

		public XSLFO_PageFooter():base()
		{

		}

		public override string ToString()
		{
			string s = "";
			s += "<fo:static-content flow-name=\"xsl-region-after\">";
			foreach (XSLFO_Item i in this.Items)
			{
				s += i.ToString();
			}
			s += "</fo:static-content>";

			return s;
		}
	}
}
