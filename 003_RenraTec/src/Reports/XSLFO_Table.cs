/*
 * Renders an XSL-FO table as markup text. Each optional attribute on fo:table is written only when
 * its string is non-empty; table-layout is always written, and width defaults to 100%. Column
 * definitions come first, then the header if one is set, then an fo:table-body with the Body
 * object's non-empty border and background attributes. That body holds every row's ToString in
 * list order, matching the child order fo:table expects.
 */
using System.Collections.Generic;
using System.Drawing;

namespace RenraTec.Reports
{
    public class XSLFO_Table : XSLFO_Item
    {
        public XSLFO_TableHeader Header;
        public Color BorderColor = Color.Black;
        public string TableLayout = "fixed";
        public string SpaceAfterOptimum = "";
        public string SpaceBeforeOptimum = "";
        public string bordertopcolor = "";
        public string bordertopstyle = "";
        public string bordertopwidth = "";
        public string borderbottomcolor = "";
        public string borderbottomstyle = "";
        public string borderbottomwidth = "";
        public string FontSize = "";
        public string Width = "100%";
        public string keepTogether = "";
        public XSLFO_TableBody Body = new XSLFO_TableBody();
        public List<XSLFO_TableColumn> Columns = new List<XSLFO_TableColumn>();
        /// <summary>
        /// Rows are typed as XSLFO_Item, so whatever any item's ToString returns is placed in the
        /// body unchanged.
        /// </summary>
        public List<XSLFO_Item> Rows = new List<XSLFO_Item>();
        public override string ToString()
        {
            string result = "";
            result += "<fo:table table-layout=\"" + TableLayout + "\"";
            // Example: with the defaults plus SpaceAfterOptimum "2mm", the tag opens as <fo:table
            // table-layout="fixed" space-after.optimum="2mm" width="100%">.
            if (string.Compare(SpaceAfterOptimum, "") != 0)
            {
                result += " space-after.optimum=\"" + SpaceAfterOptimum + "\"";
            }
            if (string.Compare(SpaceBeforeOptimum, "") != 0)
            {
                result += " space-before.optimum=\"" + SpaceBeforeOptimum + "\"";
            }
            if (string.Compare(bordertopcolor, "") != 0)
            {
                result += " border-top-color=\"" + bordertopcolor + "\"";
            }
            if (string.Compare(bordertopstyle, "") != 0)
            {
                result += " border-top-style=\"" + bordertopstyle + "\"";
            }
            if (string.Compare(bordertopwidth, "") != 0)
            {
                result += " border-top-width=\"" + bordertopwidth + "\"";
            }
            if (string.Compare(borderbottomcolor, "") != 0)
            {
                result += " border-bottom-color=\"" + borderbottomcolor + "\"";
            }
            if (string.Compare(borderbottomstyle, "") != 0)
            {
                result += " border-bottom-style=\"" + borderbottomstyle + "\"";
            }
            if (string.Compare(borderbottomwidth, "") != 0)
            {
                result += " border-bottom-width=\"" + borderbottomwidth + "\"";
            }
            if (string.Compare(FontSize, "") != 0)
            {
                result += " font-size=\"" + FontSize + "\"";
            }
            if (string.Compare(Width, "") != 0)
            {
                result += " width=\"" + Width + "\"";
            }
            if (string.Compare(keepTogether, "") != 0)
            {
                result += " keep-together=\"" + keepTogether + "\"";
            }

            result += ">";

            // Columns are written in list order, each as one fo:table-column with a millimetre
            // width.
            foreach (XSLFO_TableColumn column in Columns)
            {
                result += column.ToColumnString();
            }
            if (Header != null)
            {
                result = result += Header.ToString();
            }
            result += "<fo:table-body";
            if (string.Compare(Body.BorderColor, "") != 0)
            {
                result += " border-color=\"" + Body.BorderColor + "\"";
            }
            if (string.Compare(Body.BorderStyle, "") != 0)
            {
                result += " border-style=\"" + Body.BorderStyle + "\"";
            }
            if (string.Compare(Body.BorderWidth, "") != 0)
            {
                result += " border-width=\"" + Body.BorderWidth + "\"";
            }
            if (string.Compare(Body.BackgroundColor, "") != 0)
            {
                result += " background-color=\"" + Body.BackgroundColor + "\"";
            }
            result += ">";
            foreach (XSLFO_Item row in Rows)
            {
                result += row.ToString();
            }
            result += "</fo:table-body>";
            result += "</fo:table>";
            return result;
        }
    }
}
