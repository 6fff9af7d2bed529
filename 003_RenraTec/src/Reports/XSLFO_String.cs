/*
 * Emits Text exactly as given, with no escaping, so it can carry raw markup.
 */
namespace RenraTec.Reports
{
    public class XSLFO_String:XSLFO_Item
    {
        public string Text = "";

        public XSLFO_String(string Text):base()
        {
            this.Text = Text;
        }

		public override string ToString()
		{
			return this.Text;
		}
    }
}
