/*
 * Emits fo:page-number, which the formatter replaces with the current page's number.
 */
namespace RenraTec.Reports
{
    public class XSLFO_PageNumber : XSLFO_Item
    {

        public XSLFO_PageNumber() : base()
        {
        }

		public override string ToString()
		{
			string s = "";

			s += "<fo:page-number";
			s += "/>";

			return s;
		}
	}
}
