/*
 * Emits one fixed-width fo:table-column; e.g. new XSLFO_TableColumn(25) produces
 * column-width="25mm".
 */
namespace RenraTec.Reports
{
    public class XSLFO_TableColumn
    {
        public int Width = 12;
        public XSLFO_TableColumn(int Width)
        {
            this.Width = Width;
        }
        public string ToColumnString()
        {
            string result = "";
            result += "<fo:table-column column-width=\"" + this.Width.ToString() + "mm\"/>";
            return result;
        }
    }
}
