/*
 * Static image utilities for the Android app. GetThumbnailPath and GetReducedSizeImage first read
 * only an image's bounds. They then use CalculateSize to fit the image inside a maximum box
 * without enlarging it, and they decode and write a smaller copy only when the size would change.
 * The thumbnail path samples the decode through CalculateInSampleSize to save memory, while
 * GetReducedSizeImage decodes at full size. The remaining methods test file extensions or names
 * and map file-type values to drawable resources for ImageButtons.
 */
using System;
using System.Globalization;
using System.IO;
using Android.Graphics;
using Android.Media;
using Android.Widget;
using BelroVan;

namespace CropPro_Android
{
    /// <summary>
    /// Class for dealing with images
    /// </summary>
    public static class ImageHelper
    {
        #region public methods
        /// <summary>
        /// Return the resized image file
        /// </summary>
        /// <param name="maxWidth">pixels</param>
        /// <param name="maxHeight">pixels</param>
        /// <returns>file path</returns>
        public static String GetThumbnailPath(String FileName, int maxWidth, int maxHeight)
        {
            // Behaves like the four-argument overload; the result is a cached thumbnail path, the
            // original path, or an empty string.
            return GetThumbnailPath(FileName, "", maxWidth, maxHeight);
        }
        /// <summary>
        /// Return the resized image file
        /// </summary>
        /// <param name="maxWidth">pixels</param>
        /// <param name="maxHeight">pixels</param>
        /// <returns>file path</returns>
        public static String GetThumbnailPath(String FileName, String originalFileName, int maxWidth, int maxHeight)
        {
            String result = "";

            String filesdir = Global.TempDirectory;

            String filePath = FileName;
            // GetExtension includes the dot and keeps case, so only a lowercase .png keeps PNG
            // output; photo.PNG or scan.bmp produce a .jpg thumbnail.
            String extention = System.IO.Path.GetExtension(FileName);
            String saveFileExtention = ".jpg";
            if (extention == ".png")
            {
                saveFileExtention = ".png";
            }
            // The cache name encodes the bounds: /x/photo.png with 200 and 150 becomes
            // photo_200x150.png in Global.TempDirectory. Invariant culture keeps the digits plain
            // under any locale.
            String fileName = System.IO.Path.GetFileNameWithoutExtension(FileName) + "_" + maxWidth.ToString(CultureInfo.InvariantCulture) + "x" + maxHeight.ToString(CultureInfo.InvariantCulture) + saveFileExtention;

            String resizePath = System.IO.Path.Combine(filesdir, fileName);

            // An existing file with that name is returned at once, without checking that the
            // source still exists or has changed.
            if (System.IO.File.Exists(resizePath))
            {
                result = resizePath;
            }
            else
            {
                if (System.IO.File.Exists(FileName))
                {
                    // Only the header is decoded here; the same options object is reused below for
                    // the real decode.
                    using (BitmapFactory.Options options = GetBitmapOptionsOfImage(filePath))
                    {
                        // The bounds come from the header read; for example, 4000x3000 with limits
                        // of 200 and 150 yields 200x150.
                        ImageSize newImageSize = CalculateSize(maxWidth, maxHeight, options.OutWidth, options.OutHeight);

                        // When the image already fits, CalculateSize returns its own size, and the
                        // original path is returned with no copy written.
                        if (newImageSize.Height == options.OutHeight && newImageSize.Width == options.OutWidth)
                        {
                            result = filePath;
                        }
                        else
                        {
                            // The decoded bitmap can be larger than the target because sampling
                            // works in powers of two; it is compressed as decoded, not scaled to
                            // the exact size.
                            using (Bitmap scaledBitmap = LoadScaledDownBitmapForDisplay(filePath, options, newImageSize.Width, newImageSize.Height))
                            {
                                // Writes to resizePath in the temp directory and leaves the source
                                // file untouched.
                                using (FileStream fos = new FileStream(resizePath, FileMode.Create))
                                {
                                    Bitmap.CompressFormat compressFormat = Bitmap.CompressFormat.Jpeg;
                                    if (saveFileExtention == ".png")
                                    {
                                        compressFormat = Bitmap.CompressFormat.Png;
                                    }

                                    // Quality 100 is the highest JPEG setting; the PNG encoder
                                    // ignores it.
                                    scaledBitmap.Compress(compressFormat, 100, fos);
                                    fos.Close();
                                    result = resizePath;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // A missing source yields an empty string rather than an exception.
                    result = "";
                }
            }
            return result;
        }

        public static bool IsValidCropRecordImage(String FileName)
        {
            Boolean result = false;
            String extention = System.IO.Path.GetExtension(FileName);
            // The comparison is case-sensitive, so photo.JPG is rejected while photo.jpg and
            // photo.jpeg pass.
            if (extention.Equals(".bmp") || extention.Equals(".jpg") || extention.Equals(".jpeg"))
            {
                result = true;
            }
            return result;
        }

        public static bool IsValidPDF(String FileName)
        {
            Boolean result = false;
            String extention = System.IO.Path.GetExtension(FileName);
            if (extention.Equals(".pdf"))
            {
                result = true;
            }
            return result;
        }

        public static bool IsValidGPSIcon(String FileName)
        {
            Boolean result = false;
            // Matches GPS anywhere in the name or path, case-sensitively.
            if (FileName.Contains("GPS"))
            {
                result = true;
            }
            return result;
        }

        public static void SetMissingImagePlaceholder(ImageButton imageButton)
        {
            imageButton.SetImageResource(Resource.Drawable.pictureNAWhite96);
        }

        public static void SetDownloadImagePlaceholder(ImageButton imageButton)
        {
            // Uses the same drawable as the missing-image placeholder.
            imageButton.SetImageResource(Resource.Drawable.pictureNAWhite96);
        }

        public static void SetPDFPlaceholder(ImageButton imageButton)
        {
            imageButton.SetImageResource(Resource.Drawable.pdf_Icon);
        }

        public static void SetMissingPDFPlaceholder(ImageButton imageButton)
        {
            imageButton.SetImageResource(Resource.Drawable.pdfNA_Icon);
        }

        public static void SetBlankImagePlaceholder(ImageButton imageButton)
        {
            imageButton.SetImageResource(Resource.Drawable.blankImage);
        }

        /// <summary>
        /// Returns a drawable resource ID instead of setting it, for callers that bind images
        /// themselves.
        /// </summary>
        public static int GetFileExplorerImage(CRFileExplorerImageTypes imageType)
        {
            // Checks each type in turn and falls back to the unknown icon, which log also gets
            // here.
            if (imageType.Equals(CRFileExplorerImageTypes.blank)) return Resource.Drawable.blank;
            if (imageType.Equals(CRFileExplorerImageTypes.csm)) return Resource.Drawable.csm;
            if (imageType.Equals(CRFileExplorerImageTypes.doc)) return Resource.Drawable.doc;
            if (imageType.Equals(CRFileExplorerImageTypes.gpsFile)) return Resource.Drawable.gpsFile;
            if (imageType.Equals(CRFileExplorerImageTypes.gpx)) return Resource.Drawable.gpx;
            if (imageType.Equals(CRFileExplorerImageTypes.image)) return Resource.Drawable.image;
            if (imageType.Equals(CRFileExplorerImageTypes.json)) return Resource.Drawable.json;
            if (imageType.Equals(CRFileExplorerImageTypes.js)) return Resource.Drawable.js;
            if (imageType.Equals(CRFileExplorerImageTypes.ini)) return Resource.Drawable.ini;
            if (imageType.Equals(CRFileExplorerImageTypes.mp4)) return Resource.Drawable.mp4;
            if (imageType.Equals(CRFileExplorerImageTypes.pdf)) return Resource.Drawable.pdf;
            if (imageType.Equals(CRFileExplorerImageTypes.ppt)) return Resource.Drawable.ppt;
            if (imageType.Equals(CRFileExplorerImageTypes.svg)) return Resource.Drawable.svg;
            if (imageType.Equals(CRFileExplorerImageTypes.turnOn)) return Resource.Drawable.turnOn;
            if (imageType.Equals(CRFileExplorerImageTypes.turnOff)) return Resource.Drawable.turnOff;
            if (imageType.Equals(CRFileExplorerImageTypes.kmz)) return Resource.Drawable.kmz;
            if (imageType.Equals(CRFileExplorerImageTypes.kml)) return Resource.Drawable.kml;
            return Resource.Drawable.unknown;
        }

        public static void SetFileExplorerImage(ImageButton imageButton, CRFileExplorerImageTypes imageType)
        {
            // Same mapping as GetFileExplorerImage except for log, which leaves the button's
            // current image unchanged instead of showing the unknown icon.
            if (imageType.Equals(CRFileExplorerImageTypes.blank)) imageButton.SetImageResource(Resource.Drawable.blank);
            else if (imageType.Equals(CRFileExplorerImageTypes.csm)) imageButton.SetImageResource(Resource.Drawable.csm);
            else if (imageType.Equals(CRFileExplorerImageTypes.doc)) imageButton.SetImageResource(Resource.Drawable.doc);
            else if (imageType.Equals(CRFileExplorerImageTypes.gpsFile)) imageButton.SetImageResource(Resource.Drawable.gpsFile);
            else if (imageType.Equals(CRFileExplorerImageTypes.gpx)) imageButton.SetImageResource(Resource.Drawable.gpx);
            else if (imageType.Equals(CRFileExplorerImageTypes.image)) imageButton.SetImageResource(Resource.Drawable.image);
            else if (imageType.Equals(CRFileExplorerImageTypes.json)) imageButton.SetImageResource(Resource.Drawable.json);
            else if (imageType.Equals(CRFileExplorerImageTypes.js)) imageButton.SetImageResource(Resource.Drawable.js);
            else if (imageType.Equals(CRFileExplorerImageTypes.ini)) imageButton.SetImageResource(Resource.Drawable.ini);
            else if (imageType.Equals(CRFileExplorerImageTypes.mp4)) imageButton.SetImageResource(Resource.Drawable.mp4);
            else if (imageType.Equals(CRFileExplorerImageTypes.pdf)) imageButton.SetImageResource(Resource.Drawable.pdf);
            else if (imageType.Equals(CRFileExplorerImageTypes.ppt)) imageButton.SetImageResource(Resource.Drawable.ppt);
            else if (imageType.Equals(CRFileExplorerImageTypes.svg)) imageButton.SetImageResource(Resource.Drawable.svg);
            else if (imageType.Equals(CRFileExplorerImageTypes.turnOn)) imageButton.SetImageResource(Resource.Drawable.turnOn);
            else if (imageType.Equals(CRFileExplorerImageTypes.turnOff)) imageButton.SetImageResource(Resource.Drawable.turnOff);
            else if (imageType.Equals(CRFileExplorerImageTypes.kmz)) imageButton.SetImageResource(Resource.Drawable.kmz);
            else if (imageType.Equals(CRFileExplorerImageTypes.kml)) imageButton.SetImageResource(Resource.Drawable.kml);
            else if (!imageType.Equals(CRFileExplorerImageTypes.log)) imageButton.SetImageResource(Resource.Drawable.unknown);
        }

        public static void SetGPSBlack(ImageButton imageButton)
        {
            imageButton.SetImageResource(Resource.Drawable.gpsBlack);
        }

        public static void SetCropRecordsBanner3(ImageButton imageButton)
        {
            imageButton.SetImageResource(Resource.Drawable.cropRecordsBanner3);
        }
        #endregion

        #region private methods
        /// <summary>
        /// Calculating sample size during decode to save memory
        /// </summary>
        /// <returns>The in sample size.</returns>
        /// <param name="options">Options.</param>
        /// <param name="reqWidth">Req width.</param>
        /// <param name="reqHeight">Req height.</param>
        private static int CalculateInSampleSize(BitmapFactory.Options options, int reqWidth, int reqHeight)
        {
            // Raw height and width of image
            var height = (float)options.OutHeight;
            var width = (float)options.OutWidth;
            double inSampleSize = 1D;
            
            // Starting from the halves keeps the decoded size above the requested size in both
            // dimensions. For example, 4000x3000 with a 200x150 target gives halves of 2000 and
            // 1500. The loop doubles 1, 2, 4 and 8 to 16, where 1500/16 = 93.75 is no longer above
            // 150, so the file decodes at one sixteenth, about 250 by 188.
            if (height > reqHeight || width > reqWidth)
            {
                int halfHeight = (int)(height / 2);
                int halfWidth = (int)(width / 2);

                // determine how much to decode the original image
                // this calculates the nearest power of 2
                while ((halfHeight / inSampleSize) > reqHeight && (halfWidth / inSampleSize) > reqWidth)
                {
                    inSampleSize *= 2;
                }
            }
            // The result is always a power of two, and 1 when the image already fits.
            return (int)(inSampleSize);
        }

        private static ImageSize CalculateSize(int maxWidth, int maxHeight, int imageWidth, int imageHeight)
        {
            ImageSize imageSize = new ImageSize();
            if ((imageWidth > 0) && (imageHeight > 0))
            {
                double dblMaxWidth = Convert.ToDouble(maxWidth);
                double dblWidth = Convert.ToDouble(imageWidth);
                double dblMaxHeight = Convert.ToDouble(maxHeight);
                double dblHeight = Convert.ToDouble(imageHeight);


                // The tighter of the two ratios wins: bounds of 200x200 for a 400x300 image give
                // min(0.5, 0.667) = 0.5 and a 200x150 result.
                double scale = MathHelper.Min(dblMaxWidth / dblWidth, dblMaxHeight / dblHeight);

                // Ratios of 1 or more keep the original size, so images are never enlarged; a zero
                // or negative dimension skips all of this and leaves a 0x0 ImageSize.
                if (scale < 1)
                {
                    // Convert.ToInt32 rounds to the nearest integer with ties to even, so 150.5
                    // becomes 150.
                    imageSize.Height = Convert.ToInt32(imageHeight * scale);
                    imageSize.Width = Convert.ToInt32(imageWidth * scale);
                }
                else
                {
                    imageSize.Height = imageHeight;
                    imageSize.Width = imageWidth;
                }
            }
            return imageSize;
        }
        /// <summary>
        /// Calculates the size.
        /// </summary>
        /// <returns>The size.</returns>
        /// <param name="maxWidth">Max width.</param>
        /// <param name="maxHeight">Max height.</param>
        /// <param name="imageWidth">Image width.</param>
        /// <param name="imageHeight">Image height.</param>
        private static ImageSize CalculateSize(long maxWidth, long maxHeight, int imageWidth, int imageHeight)
        {
            ImageSize imageSize = new ImageSize();
            if ((imageWidth > 0) && (imageHeight > 0))
            {
                double dblMaxWidth = Convert.ToDouble(maxWidth);
                double dblWidth = Convert.ToDouble(imageWidth);
                double dblMaxHeight = Convert.ToDouble(maxHeight);
                double dblHeight = Convert.ToDouble(imageHeight);


                double scale = MathHelper.Min(dblMaxWidth / dblWidth, dblMaxHeight / dblHeight);

                if (scale < 1)
                {
                    imageSize.Height = Convert.ToInt32 (imageHeight * scale);
                    imageSize.Width = Convert.ToInt32(imageWidth * scale);
                }
                else
                {
                    imageSize.Height = imageHeight;
                    imageSize.Width = imageWidth;
                }
            }
            return imageSize;
        }

        /// <summary>
        /// Get the options of an image
        /// </summary>
        /// <returns>The bitmap options of image.</returns>
        /// <param name="FilePath">File path.</param>
        private static BitmapFactory.Options GetBitmapOptionsOfImage(String FilePath)
        {
            // InJustDecodeBounds makes DecodeFile fill OutWidth and OutHeight without allocating
            // pixels.
            BitmapFactory.Options options = new BitmapFactory.Options
            {
                InJustDecodeBounds = true
            };

            BitmapFactory.DecodeFile(FilePath, options);

            return options;
        }
        /// <summary>
        /// Load resized image into memory
        /// </summary>
        /// <returns>The scaled down bitmap for display.</returns>
        /// <param name="FileName">image path</param>
        /// <param name="options">options containing image size</param>
        /// <param name="reqWidth">required width</param>
        /// <param name="reqHeight">required height</param>
        private static Bitmap LoadScaledDownBitmapForDisplay(String FileName, BitmapFactory.Options options, int reqWidth, int reqHeight)
        {
            // Calculate inSampleSize
            options.InSampleSize = ImageHelper.CalculateInSampleSize(options, reqWidth, reqHeight);

            // Decode bitmap with inSampleSize set
            options.InJustDecodeBounds = false;
            // InJustDecodeBounds was still true from GetBitmapOptionsOfImage; clearing it just
            // above is what makes this call return pixels.
            return BitmapFactory.DecodeFile(FileName, options);
        }

        public static Bitmap rotateImage(Bitmap src, float degree)
        {
            // create new matrix object
            Matrix matrix = new Matrix();
            // setup rotation degree
            matrix.PostRotate(degree);
            // Passing true for filter smooths the result; for 90 or 270 degrees the returned
            // bitmap has its width and height swapped.
            return Bitmap.CreateBitmap(src, 0, 0, src.Width, src.Height, matrix, true);
        }

        /// <summary>
        /// Shrinks an image to fit within the bounds, overwrites the source file with the result,
        /// and returns the same path; it returns an empty string when the file does not exist.
        /// </summary>
        public static String GetReducedSizeImage(String FileName, long maxWidth, long maxHeight)
        {
            String result = "";

            var sdCardPath = System.Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            String tempDir = Global.TempDirectory;

            // As in GetThumbnailPath, only a lowercase .png extension keeps PNG encoding; any
            // other file is rewritten as JPEG data under its existing name.
            String extention = System.IO.Path.GetExtension(FileName);
            String saveFileExtention = ".jpg";
            if (extention == ".png")
            {
                saveFileExtention = ".png";
            }

            if (System.IO.File.Exists(FileName))
            {
                using (BitmapFactory.Options options = GetBitmapOptionsOfImage(FileName))
                {
                    // Uses the long overload of CalculateSize; bounds of 1000x800 for a 2000x1000
                    // image give scale 0.5 and a 1000x500 result.
                    ImageSize newImageSize = CalculateSize(maxWidth, maxHeight, options.OutWidth, options.OutHeight);

                    if (newImageSize.Height == options.OutHeight && newImageSize.Width == options.OutWidth)
                    {
                        // Images that already fit are left as they are, and the path is returned
                        // unchanged.
                        result = FileName;
                    }
                    else
                    {
                        // The whole file is decoded at full resolution before scaling, and filter
                        // false scales without smoothing.
                        using (Bitmap resized = Bitmap.CreateScaledBitmap(BitmapFactory.DecodeFile(FileName), newImageSize.Width, newImageSize.Height, false))
                        {
                            // FileMode.Create truncates the source file, which works here because
                            // its pixels were already decoded into memory on the line above.
                            using (FileStream fos = new FileStream(FileName, FileMode.Create))
                            {
                                Bitmap.CompressFormat compressFormat = Bitmap.CompressFormat.Jpeg;
                                if (saveFileExtention == ".png")
                                {
                                    compressFormat = Bitmap.CompressFormat.Png;
                                }
                                resized.Compress(compressFormat, 100, fos);
                                fos.Close();
                                result = FileName;
                            }
                        }
                    }
                }
            }
            else
            {
                result = "";
            }

            return result;
        }
        #endregion

    }

    /// <summary>
    /// Image size.
    /// </summary>
    public class ImageSize
    {
        /// <summary>
        /// Both fields stay 0 when CalculateSize gets a non-positive image dimension.
        /// </summary>
        public int Width;
        public int Height;
    }

    public static class MathHelper
    {
        public static double Min(double val1, double val2)
        {
            // Returns val2 only when val1 is strictly greater, so equal values return val1.
            return val1 > val2 ? val2 : val1;
        }
    }
}
