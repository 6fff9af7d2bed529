/*
 * Emits a page-number citation of the "terminator" block that XSLFO_ReportBody places at the end
 * of the body flow, which yields the total page count.
 */
namespace RenraTec.Reports
{
    public class XSLFO_TotalPages : XSLFO_Item
    {

        public XSLFO_TotalPages() : base()
        {
        }

		public override string ToString()
		{
			string s = "";

			s += "<fo:page-number-citation ref-id=\"terminator\"";
			s += "/>";

			return s;
		}
	}
}
