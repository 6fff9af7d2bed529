/*
 * Renders one fo:table-row. Each formatting property becomes an attribute only when its string is
 * non-empty, and then every cell's ToString is appended in list order.
 */
using System.Collections.Generic;

namespace RenraTec.Reports
{
    public class XSLFO_TableRow : XSLFO_Item
    {
        public string KeepWithNext = "";
        public string KeepTogether = "";
        public string FontWeight = "";
        public string TextAlign = "";
        public string FontSize = "";
        public string KeepTogetherWithinPage = "";
        public List<XSLFO_TableCell> Cells = new List<XSLFO_TableCell>();

        public override string ToString()
        {
            string result = "";
            result += "<fo:table-row";
            // Attributes follow this fixed order whatever order they were set in. E.g. FontWeight
            // "bold" and TextAlign "center" alone give <fo:table-row font-weight="bold"
            // text-align="center">.
            if (string.Compare(KeepWithNext, "") != 0)
            {
                result += " keep-with-next=\"" + KeepWithNext + "\"";
            }
            if (string.Compare(KeepTogetherWithinPage, "") != 0)
            {
                result += " keep-together.within-page=\"" + KeepTogetherWithinPage + "\"";
            }
            if (string.Compare(KeepTogether, "") != 0)
            {
                result += " keep-together=\"" + KeepTogether + "\"";
            }
            if (string.Compare(FontWeight, "") != 0)
            {
                result += " font-weight=\"" + FontWeight + "\"";
            }
            if (string.Compare(TextAlign, "") != 0)
            {
                result += " text-align=\"" + TextAlign + "\"";
            }
            if (string.Compare(FontSize, "") != 0)
            {
                result += " font-size=\"" + FontSize + "\"";
            }
            result += ">";
            foreach (XSLFO_TableCell c in Cells)
            {
                result += c.ToString();
            }
            result += "</fo:table-row>";
            return result;
        }
    }
}
