using Android.Graphics;
using System.IO;
using Android.Views;
using BelroVan.Helper;
using Android.Media;
using AndroidX.ExifInterface.Media;
using Android.Content;

[assembly: Xamarin.Forms.Dependency(typeof(CropPro_Android.Helper.ImageCompression))]

namespace CropPro_Android.Helper
{
    public class ImageCompression : IImageCompressionService
    {

        public ImageCompression()
        {

        }

        /// <summary>
        /// Writes the image again as a JPEG with its pixels turned upright according to EXIF.
        /// Returns true whenever it finishes, and errors come out as exceptions.
        /// </summary>
        public bool CompressImage(string sourcePath, string destinationPath, int compressionPercentage)
        {
            // This is used when the file has no orientation tag.
            Orientation orientation = Android.Media.Orientation.Normal;

            //read the image right from the file path
            using (var iss = File.OpenRead(sourcePath))
            using (var ei = new ExifInterface(iss))
            {
                //read its orientation data
                orientation = (Android.Media.Orientation)ei.GetAttributeInt(ExifInterface.TagOrientation, (int)Android.Media.Orientation.Normal);
            }



            //Read all the bytes from the image file
            byte[] data = System.IO.File.ReadAllBytes(sourcePath);
            //pass the image byte data and compression percentage and get the resized image in byte array format
            byte[] resizedImage = GetResizedImage(data, compressionPercentage, orientation);
            //Create a new file
            var fileStream = new FileStream(destinationPath, FileMode.Create, FileAccess.ReadWrite);
            //Write the resized image from byte array
            fileStream.Write(resizedImage, 0, (int)resizedImage.Length);
            fileStream.Flush();

            fileStream.Close();

            return true;
        }

        private byte[] GetResizedImage(byte[] imageData, int compressionPercentage, Orientation orientation)
        {


            // The decoded bitmap carries no EXIF, so the rotation has to be applied to the pixels
            // or the saved JPEG would show sideways.
            Bitmap bitmap = BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length);
            // Flipped and transposed orientations match none of these cases and are saved without
            // rotation.
            if (orientation == Orientation.Normal || orientation == Orientation.Undefined)
            {
                //orientation not included, hence no rotation is required

            }
            else if (orientation == Orientation.Rotate90)
            {
                //rotate right by 90
                bitmap = ImageHelper.rotateImage(bitmap, 90);
            }
            else if (orientation == Orientation.Rotate180)
            {
                //rotate right by 180
                bitmap = ImageHelper.rotateImage(bitmap, 180);
            }
            else if (orientation == Orientation.Rotate270)
            {
                //rotate left by 90
                bitmap = ImageHelper.rotateImage(bitmap, 270);
            }

            using (MemoryStream ms = new MemoryStream())
            {
                // compressionPercentage is the JPEG quality from 0 to 100, e.g. 80.
                bitmap.Compress(Bitmap.CompressFormat.Jpeg, compressionPercentage, ms);
                return ms.ToArray();
            }
        }
    }
}
