/*
 * Builds an fo:external-graphic element that points at the image named in SRC. Sizing and scaling
 * attributes are added only for the fields that have been set.
 */
namespace RenraTec.Reports
{
    public class XSLFO_ExternalGraphic:XSLFO_Item
    {
		public string SRC = "";
		public string Height = "";
		public string MaxHeight = "";
		public string MaxWidth = "";
		public string ContentWidth = "";
		public string ContentHeight = "";
        public string Scaling = "";

        public XSLFO_ExternalGraphic(string SRC):base()
        {
            this.SRC = SRC;
        }

		public override string ToString()
		{
            // src is always written, even when SRC is empty. The other attributes follow in a
            // fixed order: height, content-width, content-height, max-width, max-height, scaling.
            string s = "<fo:external-graphic src=\"" + this.SRC + "\"";
			if (string.Compare(this.Height, "") != 0)
			{
				s = s + " height=\"" + this.Height + "\"";
			}
			if (string.Compare(this.ContentWidth, "") != 0)
			{
				s = s + " content-width=\"" + this.ContentWidth + "\"";
			}
			if (string.Compare(this.ContentHeight, "") != 0)
			{
				s = s + " content-height=\"" + this.ContentHeight + "\"";
			}
			if (string.Compare(this.MaxWidth, "") != 0)
			{
				s = s + " max-width=\"" + this.MaxWidth + "\"";
			}
			if (string.Compare(this.MaxHeight, "") != 0)
			{
				s = s + " max-height=\"" + this.MaxHeight + "\"";
			}
            if (string.Compare(this.Scaling, "") != 0)
            {
                s = s + " scaling=\"" + this.Scaling + "\"";
            }
            // The element closes itself because it has no children; SRC "logo.png" with Height
            // "2cm" gives <fo:external-graphic src="logo.png" height="2cm" />.
            s = s + " />";

			return s;
		}
	}
}
