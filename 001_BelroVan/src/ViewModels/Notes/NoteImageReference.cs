/*
 * Holds an image source for a note, an untyped file reference and two flags about the image's
 * availability.
 */
using Xamarin.Forms;


namespace BelroVan.ViewModels.Notes
{
    public class NoteImageReference
    {
        public Xamarin.Forms.ImageSource src { get; set; }
        public object fileReference { get; set; }
        public bool hasImage { get; set; }
        public bool needsDownload { get; set; }
        public NoteImageReference()
        {
        }
    }
}
