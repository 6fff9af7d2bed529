// Stands in for SkiaSharp.Views.Forms' SKBitmapImageSource: an image source over an SKBitmap,
// handed to Xamarin.Forms as the bitmap's PNG bytes.
using System.IO;
using System.Threading.Tasks;
using SkiaSharp;
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    public sealed class SKBitmapImageSource : StreamImageSource
    {
        SKBitmap bitmap;

        public SKBitmap Bitmap
        {
            get => bitmap;
            set
            {
                bitmap = value;
                byte[] png = null;
                if (value != null)
                    using (var data = value.Encode(SKEncodedImageFormat.Png, 100))
                        png = data.ToArray();
                Stream = token => Task.FromResult<Stream>(png == null ? null : new MemoryStream(png));
            }
        }
    }
}
