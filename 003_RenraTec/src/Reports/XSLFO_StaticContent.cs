/*
 * Builds fo:static-content for whatever region flowname names, while XSLFO_PageFooter always uses
 * xsl-region-after.
 */
using System.Collections.Generic;

namespace RenraTec.Reports
{
    public class XSLFO_StaticContent
    {
       public List<XSLFO_Item> Items = new List<XSLFO_Item>();

        public string flowname = "";

        public XSLFO_StaticContent()
        {

        }

		public override string ToString()
		{
			string s = "";
			s += "<fo:static-content";
			// An empty flowname leaves out the flow-name attribute entirely.
			if (string.Compare(this.flowname, "") != 0)
			{
				s += " flow-name=\"" + this.flowname + "\"";
			}
			s += ">";
			foreach (XSLFO_Item i in this.Items)
			{
				s += i.ToString();
			}
			s += "</fo:static-content>";

			return s;
		}
	}
}
