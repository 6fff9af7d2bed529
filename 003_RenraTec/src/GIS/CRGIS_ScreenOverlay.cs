/*
 * Holds overlay image bytes and a file name; the name starts empty and Overlay starts null.
 */
namespace RenraTec.GIS
{
    public class CRGIS_ScreenOverlay : ICRGIS_Overlay
    {
        public byte[] Overlay { get; set; }
        public string OverlayFileName { get; set; }

        public CRGIS_ScreenOverlay()
        {
            OverlayFileName = "";
        }
    }
}
