/*
 * Holds border and background settings for a table body; it defines no markup output of its own.
 */
namespace RenraTec.Reports
{
	public class XSLFO_TableBody
	{
		public string BorderColor = "";
		public string BorderStyle = "";
		public string BorderWidth = "";
		public string BackgroundColor = "";

		public XSLFO_TableBody()
		{

		}
	}
}
