/*
 * Builds an fo:table-header with nine optional formatting attributes followed by its child items.
 * Because it derives from XSLFO_Item, it can itself sit in another element's Items list.
 */
using System.Collections.Generic;

namespace RenraTec.Reports
{
	public class XSLFO_TableHeader:XSLFO_Item
	{
		/// <summary>
		/// Written as keep-with-next, which ties the header to the content that follows it.
		/// </summary>
		public string KeepWithNext = "";
		public List<XSLFO_Item> Items = new List<XSLFO_Item>();
		public string FontWeight = "";
		public string TextAlign = "";
		public string FontSize = "";
		public string BorderColor = "";
		public string BackgroundColor = "";
		public string BorderStyle = "";
		public string BorderWidth = "";
		/// <summary>
		/// Written as the compound property space-after.optimum.
		/// </summary>
		public string SpaceAfterOptimum = "";

		public XSLFO_TableHeader():base()
		{

		}

		public override string ToString()
		{
			string s = "";
			s += "<fo:table-header";
			// Attributes appear only for fields not equal to empty text, in a fixed order that
			// starts with keep-with-next; FontWeight "bold" alone gives <fo:table-header
			// font-weight="bold">.
			if (string.Compare(this.KeepWithNext, "") != 0)
			{
				s += " keep-with-next=\"" + this.KeepWithNext + "\"";
			}
			if (string.Compare(this.FontWeight, "") != 0)
			{
				s += " font-weight=\"" + this.FontWeight + "\"";
			}
			if (string.Compare(this.TextAlign, "") != 0)
			{
				s += " text-align=\"" + this.TextAlign + "\"";
			}
			if (string.Compare(this.FontSize, "") != 0)
			{
				s += " font-size=\"" + this.FontSize + "\"";
			}
			if (string.Compare(this.BorderColor, "") != 0)
			{
				s += " border-color=\"" + this.BorderColor + "\"";
			}
			if (string.Compare(this.BackgroundColor, "") != 0)
			{
				s += " background-color=\"" + this.BackgroundColor + "\"";
			}
			if (string.Compare(this.BorderStyle, "") != 0)
			{
				s += " border-style=\"" + this.BorderStyle + "\"";
			}
			if (string.Compare(this.BorderWidth, "") != 0)
			{
				s += " border-width=\"" + this.BorderWidth + "\"";
			}
			if (string.Compare(this.SpaceAfterOptimum, "") != 0)
			{
				s += " space-after.optimum=\"" + this.SpaceAfterOptimum + "\"";
			}
			s += ">";
			// Child items render in list order, and an empty list leaves the header with no
			// content.
			foreach (XSLFO_Item i in this.Items)
			{
				s += i.ToString();
			}
			s += "</fo:table-header>";

			return s;
		}
	}
}
