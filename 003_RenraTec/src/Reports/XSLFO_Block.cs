/*
 * Builds the text of an XSL-FO fo:block element. Each formatting field that is set becomes one
 * attribute, written in a fixed order, and then the child items' markup is nested inside the block
 * in list order.
 */
using System.Collections.Generic;

namespace RenraTec.Reports
{
	public class XSLFO_Block
	{
		public List<XSLFO_Item> Items = new List<XSLFO_Item>();

		public string paddingtop = "";
		public string paddingbottom = "";
		public string fontweight = "";
		public string textalign = "";
		public string fontsize = "";
		public string fontfamily = "";
		public string lineheight = "";
		public string color = "";
		public string wrapoption = "";

		public XSLFO_Block()
		{
			
		}

		public override string ToString()
		{
			string s = "";
			s += "<fo:block";
			// A field is written only when it differs from empty text. A null field also compares
			// unequal, so it produces the attribute with an empty value. Values go in verbatim
			// between double quotes, so they must already be valid XML attribute text.
			if (string.Compare(this.paddingtop, "") != 0)
			{
				s += " padding-top=\"" + this.paddingtop + "\"";
			}
			if (string.Compare(this.paddingbottom, "") != 0)
			{
				s += " padding-bottom=\"" + this.paddingbottom + "\"";
			}
			if (string.Compare(this.fontweight, "") != 0)
			{
				s += " font-weight=\"" + this.fontweight + "\"";
			}
			if (string.Compare(this.textalign, "") != 0)
			{
				s += " text-align=\"" + this.textalign + "\"";
			}
			if (string.Compare(this.fontsize, "") != 0)
			{
				s += " font-size=\"" + this.fontsize + "\"";
			}
			if (string.Compare(this.fontfamily, "") != 0)
			{
				s += " font-family=\"" + this.fontfamily + "\"";
			}
			if (string.Compare(this.lineheight, "") != 0)
			{
				s += " line-height=\"" + this.lineheight + "\"";
			}
			if (string.Compare(this.color, "") != 0)
			{
				s += " color=\"" + this.color + "\"";
			}
			if (string.Compare(this.wrapoption, "") != 0)
			{
				s += " wrap-option=\"" + this.wrapoption + "\"";
			}
			s += ">";
			// Children render in list order; with no items the result is an empty element such as
			// <fo:block padding-top="1pt"></fo:block>.
			foreach (XSLFO_Item i in this.Items)
			{
				s += i.ToString();
			}
			s += "</fo:block>";

			return s;
		}
	}
}
