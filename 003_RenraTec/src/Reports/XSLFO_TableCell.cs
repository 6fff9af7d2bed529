/*
 * Builds an fo:table-cell with up to twenty-six optional attributes, followed by its content.
 * Blocks are kept in their own list because XSLFO_Block does not derive from XSLFO_Item. All
 * blocks render first, then all items. The Text constructor is a shortcut for a plain cell: it
 * wraps one string in a block with 1pt padding above and below.
 */
using System.Collections.Generic;

namespace RenraTec.Reports
{
	public class XSLFO_TableCell
	{
		/// <summary>
		/// Written as the font-name attribute; FontFamily sets font-family separately, and both can
		/// appear on the same cell.
		/// </summary>
		public string Font = "";
		public string FontSize = "";
		public string TextAlign = "";
		public string FontFamily = "";
		/// <summary>
		/// These shorthand border settings cover the whole cell. The per-side fields below are
		/// written after them and are independent, so both kinds can appear together.
		/// </summary>
		public string BorderStyle = "";
		public string BorderWidth = "";
		public string BackgroundColor = "";

		public string BorderBottomStyle = "";
		public string BorderBottomWidth = "";
		public string BorderBottomColor = "";
		public string BorderTopStyle = "";
		public string BorderTopWidth = "";
		public string BorderTopColor = "";
		public string BorderLeftStyle = "";
		public string BorderLeftWidth = "";
		public string BorderLeftColor = "";
		public string BorderRightStyle = "";
		public string BorderRightWidth = "";
		public string BorderRightColor = "";

		/// <summary>
		/// Padding values are passed through verbatim, so they must include their unit, for example
		/// "2pt".
		/// </summary>
		public string PaddingTop = "";
		public string PaddingBottom = "";
		public string PaddingLeft = "";
		public string PaddingRight = "";
		public string DisplayAlign = "";
		public string WrapOption = "";
		/// <summary>
		/// Written as the compound property keep-together.within-column.
		/// </summary>
		public string KeepTogetherWithinColumn = "";

		public List<XSLFO_Block> Blocks = new List<XSLFO_Block>();
		public List<XSLFO_Item> Items = new List<XSLFO_Item>();

		public XSLFO_TableCell():base()
		{

		}

		/// <summary>
		/// new XSLFO_TableCell("12.5") renders &lt;fo:table-cell&gt;&lt;fo:block padding-top="1pt"
		/// padding-bottom="1pt"&gt;12.5&lt;/fo:block&gt;&lt;/fo:table-cell&gt;.
		/// </summary>
		public XSLFO_TableCell(string Text) : base()
		{
			XSLFO_Block block = new XSLFO_Block();
			block.paddingtop = "1pt";
			block.paddingbottom = "1pt";
			// The text goes through XSLFO_String, so it is not escaped, and any markup characters
			// in it reach the output as markup.
			block.Items.Add(new XSLFO_String(Text));
			this.Blocks.Add(block);
		}

		public override string ToString()
		{
			string s = "";
			s += "<fo:table-cell";
			// Each attribute is written only when its field differs from empty text, in the order
			// tested here. A null field also compares unequal and yields an empty attribute value.
			// Values go in verbatim between double quotes.
			if (string.Compare(this.Font, "") != 0)
			{
				s += " font-name=\"" + this.Font + "\"";
			}
			if (string.Compare(this.FontSize, "") != 0)
			{
				s += " font-size=\"" + this.FontSize + "\"";
			}
			if (string.Compare(this.TextAlign, "") != 0)
			{
				s += " text-align=\"" + this.TextAlign + "\"";
			}
			if (string.Compare(this.FontFamily, "") != 0)
			{
				s += " font-family=\"" + this.FontFamily + "\"";
			}
			if (string.Compare(this.BorderStyle, "") != 0)
			{
				s += " border-style=\"" + this.BorderStyle + "\"";
			}
			if (string.Compare(this.BorderWidth, "") != 0)
			{
				s += " border-width=\"" + this.BorderWidth + "\"";
			}
			if (string.Compare(this.BackgroundColor, "") != 0)
			{
				s += " background-color=\"" + this.BackgroundColor + "\"";
			}
			if (string.Compare(this.BorderBottomStyle, "") != 0)
			{
				s += " border-bottom-style=\"" + this.BorderBottomStyle + "\"";
			}
			if (string.Compare(this.BorderBottomWidth, "") != 0)
			{
				s += " border-bottom-width=\"" + this.BorderBottomWidth + "\"";
			}
			if (string.Compare(this.BorderBottomColor, "") != 0)
			{
				s += " border-bottom-color=\"" + this.BorderBottomColor + "\"";
			}
			if (string.Compare(this.BorderTopStyle, "") != 0)
			{
				s += " border-top-style=\"" + this.BorderTopStyle + "\"";
			}
			if (string.Compare(this.BorderTopWidth, "") != 0)
			{
				s += " border-top-width=\"" + this.BorderTopWidth + "\"";
			}
			if (string.Compare(this.BorderTopColor, "") != 0)
			{
				s += " border-top-color=\"" + this.BorderTopColor + "\"";
			}
			if (string.Compare(this.BorderLeftStyle, "") != 0)
			{
				s += " border-left-style=\"" + this.BorderLeftStyle + "\"";
			}
			if (string.Compare(this.BorderLeftWidth, "") != 0)
			{
				s += " border-left-width=\"" + this.BorderLeftWidth + "\"";
			}
			if (string.Compare(this.BorderLeftColor, "") != 0)
			{
				s += " border-left-color=\"" + this.BorderLeftColor + "\"";
			}
			if (string.Compare(this.BorderRightStyle, "") != 0)
			{
				s += " border-right-style=\"" + this.BorderRightStyle + "\"";
			}
			if (string.Compare(this.BorderRightWidth, "") != 0)
			{
				s += " border-right-width=\"" + this.BorderRightWidth + "\"";
			}
			if (string.Compare(this.BorderRightColor, "") != 0)
			{
				s += " border-right-color=\"" + this.BorderRightColor + "\"";
			}
			if (string.Compare(this.PaddingTop, "") != 0)
			{
				s += " padding-top=\"" + this.PaddingTop + "\"";
			}
			if (string.Compare(this.PaddingBottom, "") != 0)
			{
				s += " padding-bottom=\"" + this.PaddingBottom + "\"";
			}
			if (string.Compare(this.PaddingLeft, "") != 0)
			{
				s += " padding-left=\"" + this.PaddingLeft + "\"";
			}
			if (string.Compare(this.PaddingRight, "") != 0)
			{
				s += " padding-right=\"" + this.PaddingRight + "\"";
			}
			if (string.Compare(this.DisplayAlign, "") != 0)
			{
				s += " display-align=\"" + this.DisplayAlign + "\"";
			}
			if (string.Compare(this.WrapOption, "") != 0)
			{
				s += " wrap-option=\"" + this.WrapOption + "\"";
			}
			if (string.Compare(this.KeepTogetherWithinColumn, "") != 0)
			{
				s += " keep-together.within-column=\"" + this.KeepTogetherWithinColumn + "\"";
			}
			s += ">";
			// Blocks always come before Items, whatever order they were added in, so blocks and
			// items cannot be interleaved within one cell.
			foreach (XSLFO_Block b in this.Blocks)
			{
				s += b.ToString();
			}
			foreach(XSLFO_Item i in this.Items)
			{
				s += i.ToString();
			}
			s += "</fo:table-cell>";

			return s;
		}
	}
}
