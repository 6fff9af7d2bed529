/*
 * Static conversions to JPEG files. SHP_to_JPG loads a .shp file with its sibling .dbf and
 * .gkt_vaf files, found by swapping the extension. It renders them through CRGISOverlay in the
 * shape file's own style and reports success by checking the destination file. KMZ_to_JPG opens
 * the source as a zip archive, flattens each .png entry onto white and writes it as JPEG to the
 * destination.
 */
using System;
using System.IO;
using System.IO.Compression;
using RenraTec.Models;
using SkiaSharp;

namespace RenraTec.GIS
{
    public class CRGIS_Manager
    {

        public static bool SHP_to_JPG(ICRDataContext dataContext, string sourceSHPPath, string destinationPath)
        {
            bool returnValue = false;
            // Uses System.IO directly here, while LoadShapeFile reads through the data context's
            // file abstraction.
            FileInfo SHPF = new FileInfo(sourceSHPPath);

            // The extension check ignores case, so ".SHP" passes. Any other extension, or a
            // missing file, returns false without reading anything.
            if ((SHPF.Exists) && (SHPF.Extension.ToLower().Replace(".", "") == "shp"))
            {
                string dbf_path = SHPF.FullName.Replace(SHPF.Extension, ".dbf");
                string gkt_vaf_path = SHPF.FullName.Replace(SHPF.Extension, ".gkt_vaf");

               ShapeFile shapeFile =  dataContext.CRGIS.LoadShapeFile(new FilePathApp(sourceSHPPath), new FilePathApp(dbf_path), new FilePathApp(gkt_vaf_path));
                 
                CRGISOverlay crOverlay = new CRGISOverlay(new CROverlayImage_Factory());
                crOverlay.AddShapeFile(shapeFile);


				// The shape file's own style becomes the default for layer 0. With no size limit
				// the image is 1024 pixels wide.
				var overlayImage = crOverlay.GenerateImage(shapeFile.CR_GKT_VAF, -1);
				overlayImage.SaveAsJpg(destinationPath);

				// Returns true when the destination file exists after saving.
				if (File.Exists(destinationPath))
				{
					returnValue = true;
				}
            }

            return returnValue;
        }

        public static bool KMZ_to_JPG(string sourceSHPPath, string destinationPath)
        {
            bool returnValue = false;
            FileInfo SHPF = new FileInfo(sourceSHPPath);

            using (ZipArchive archive = ZipFile.OpenRead(sourceSHPPath))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    // The suffix match is case-sensitive. Every matching entry is written to the
                    // same destination path, so with several PNGs the last one processed is what
                    // remains.
                    if (entry.Name.EndsWith(".png"))
                    {
                        using (Stream input3File = entry.Open())
                        using (SKBitmap originalBmp = SKBitmap.Decode(input3File))
                        {
							SKSurface surface = SKSurface.Create(new SKImageInfo(originalBmp.Width, originalBmp.Height));

							SKCanvas canvas = surface.Canvas;
							// The white fill goes down first because JPEG has no alpha, so
							// transparent PNG areas come out white.
							canvas.Clear(SKColors.White);


							canvas.DrawBitmap(originalBmp, 0, 0, null);

                            byte[] imageBytes;
                            using (Stream input4File = surface.Snapshot().Encode(SKEncodedImageFormat.Jpeg, 100).AsStream())
                            using (MemoryStream memStream = new MemoryStream())
                            using (BinaryReader reader = new BinaryReader(memStream))
                            {
                                input4File.CopyTo(memStream);
                                imageBytes = memStream.ToArray();
                            }
                            File.WriteAllBytes(destinationPath, imageBytes);

                        }
                    }
                }
            }

            return returnValue;
        }

    }
}
