/*
 * Pulls the JPEG image out of a zipped world-file bundle so it can be used as a file on disk.
 * ExtractJpg acts only when originalFilePath ends in ".jgw.zip", compared ordinally so case
 * matters, and then opens the archive at filePath; any other name returns an empty string. The
 * result is the path of the extracted image, or empty when neither image name is in the archive.
 */
using System;
using System.IO;
using System.IO.Compression;

using MiveNex;
using SQLite;
using Microsoft.Extensions.Logging;
using RenraTec.Models;

namespace BelroVan
{
    public static class GeoJpeg_Manager
    {
        public static string ExtractJpg(ICRDataContext dataContext, string tempDirectory, string filePath, string originalFilePath)
        {
            string returnFilePath = "";
            string letztereDateiExt = dataContext.IO.Path.GetExtension(originalFilePath).ToLower();

            if (originalFilePath.EndsWith(".jgw.zip", StringComparison.Ordinal))
            {
                string zipOriginalFileName = new FileInfo(originalFilePath).Name;
                // For "site.jgw.zip" the base name is "site", so the entries sought are "site.jpg"
                // and then "site.jpeg", matched by exact root-level name.
                zipOriginalFileName = zipOriginalFileName.Replace(".jgw.zip", "");
                string zipOriginalFileNameWithJpg = zipOriginalFileName + ".jpg";
                string zipOriginalFileNameWithJpeg = zipOriginalFileName + ".jpeg";

                // Each call extracts into a new Guid-named folder under Global.TempDirectory, so
                // repeated calls do not clash with an earlier extraction.
                string newRandomFilePath = Path.Combine(Global.TempDirectory, Guid.NewGuid().ToString());

                if (!Directory.Exists(newRandomFilePath))
                {
                    Directory.CreateDirectory(newRandomFilePath);
                }

                string tempPrjFilePath = Path.Combine(newRandomFilePath, zipOriginalFileNameWithJpg);
                string tempPrjFilePath2 = Path.Combine(newRandomFilePath, zipOriginalFileNameWithJpeg);

                // A missing or invalid archive throws here and is not caught.
                using (ZipArchive archive = ZipFile.OpenRead(filePath))
                {
                    ZipArchiveEntry entry = archive.GetEntry(zipOriginalFileNameWithJpg);
                    if (entry != null)
                    {
                        try
                        {
                            // Extraction errors are swallowed and the path is still returned, so
                            // the file may not exist at that path.
                            entry.ExtractToFile(tempPrjFilePath);
                        }
                        catch (Exception)
                        {

                        }
                        returnFilePath = tempPrjFilePath;
                    }
                    else
                    {
                        ZipArchiveEntry entry2 = archive.GetEntry(zipOriginalFileNameWithJpeg);
                        if (entry2 != null)
                        {
                            try
                            {
                                entry2.ExtractToFile(tempPrjFilePath2);
                            }
                            catch (Exception)
                            {

                            }
                            returnFilePath = tempPrjFilePath2;
                        }
                    }
                }
            }
            return returnFilePath;
        }
    }
}
