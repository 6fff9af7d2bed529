/*
 * Builds the main fo:flow for xsl-region-body and ends it with an empty block whose id
 * "terminator" is cited by XSLFO_TotalPages to find the last page.
 */
using System.Collections.Generic;

namespace RenraTec.Reports
{
    public class XSLFO_ReportBody
    {
		public List<XSLFO_Item> Items = new List<XSLFO_Item>();

        public XSLFO_ReportBody()
        {
        }

		public override string ToString()
		{
			string s = "";
			s += "<fo:flow flow-name=\"xsl-region-body\">";

			foreach (XSLFO_Item item in this.Items)
			{
				s += item.ToString();
			}

			s += "<fo:block id=\"terminator\"/>";

			s += "</fo:flow>";

			return s;
		}
	}
}
