/*
 * Resolves a map tile (zoom z, column x, row y) to a file path in a disk cache under the temp
 * folder, downloading it from one of three tile sources when it is not already cached. GetTile
 * picks the source from the base map type, checks the cached file, and otherwise calls the
 * matching private download helper, which writes the file and returns its path or an empty string.
 * An empty string is therefore the signal for no tile, and the default satellite mode uses it to
 * fall back from the Naip source to the WelteTo server. Cached files are reused with no expiry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Collections.Concurrent;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;

namespace RenraTec.Maps
{
    public static class MapTileManager
    {
        public static async Task<string> GetTile(CRBaseMapType baseMapType, int z, int x, int y)
        {
            string tileFilePath = "";
            // Each source gets its own subtree Tiles/<source>/z/x/, with the tile named y plus
            // extension; for example z=5, x=9, y=12 for WelteTo gives
            // .../Tiles/<source>/5/9/12.png.
            string baseCacheDirectory = Path.Combine(Path.GetTempPath(),  "WelteTo", "TemporaryFiles");

            string localDirectory = Path.Combine(baseCacheDirectory, "Tiles",
            string.Format("{0}/{1}/{2}/", "tiles.fieldmaps.example", z, x));
            // All three source directories are created on every call, whatever the map type, so
            // the folder exists before any download writes into it.
            if (!Directory.Exists(localDirectory))
            {
                Directory.CreateDirectory(localDirectory);
            }

            string localNaipDirectory = Path.Combine(baseCacheDirectory, "Tiles",
            string.Format("{0}/{1}/{2}/", "naip", z, x));
            if (!Directory.Exists(localNaipDirectory))
            {
                Directory.CreateDirectory(localNaipDirectory);
            }

            string localLandSatDirectory = Path.Combine(baseCacheDirectory, "Tiles",
            string.Format("{0}/{1}/{2}/", "crls", z, x));
            if (!Directory.Exists(localLandSatDirectory))
            {
                Directory.CreateDirectory(localLandSatDirectory);
            }

            // Only the Naip type switches to .jpg; every other type, SatelliteOrDefault included,
            // keeps .png.
            string fileExtension = ".png";


            if (baseMapType == CRBaseMapType.Naip)
            {
                fileExtension = ".jpg";
            }

            if (baseMapType == CRBaseMapType.WelteTo)
            {
                string localFile = Path.Combine(localDirectory, string.Format("{0}{1}", y, fileExtension));
                FileInfo fileInfo = new FileInfo(localFile);
                // A zero-byte file counts as missing here and is downloaded again; the other
                // branches accept any existing file.
                if (fileInfo.Exists && fileInfo.Length > 0)
                {
                    return localFile;
                }
                tileFilePath = await GetTileFromWelteToTileServer(localFile, z, x, y);
            }
            else if (baseMapType == CRBaseMapType.Naip)
            {
                string localFile = Path.Combine(localNaipDirectory, string.Format("{0}{1}", y, fileExtension));
                if (File.Exists(localFile))
                {
                    return localFile;
                }
                tileFilePath = await GetTileFromNaipTileServer(localFile, z, x, y);
            }
            else if (baseMapType == CRBaseMapType.WelteToLandSat)
            {
                string localFile = Path.Combine(localLandSatDirectory, string.Format("{0}{1}", y, fileExtension));
                if (File.Exists(localFile))
                {
                    return localFile;
                }
                tileFilePath = await GetTileFromWelteToLandSatServer(localFile,  z,  x,  y);
            }
            else if (baseMapType == CRBaseMapType.SatelliteOrDefault)
            {
                // The default mode tries Naip first and falls back to the WelteTo server when
                // Naip returns an empty path.
                string localNaipFile = Path.Combine(localNaipDirectory, string.Format("{0}{1}", y, fileExtension));
                if (File.Exists(localNaipFile))
                {
                    return localNaipFile;
                }
                // Because fileExtension stays .png in this mode, the Naip tile is cached as y.png,
                // a different file from the y.jpg the Naip mode uses, so the two modes do not
                // share cached Naip tiles.
                tileFilePath = await GetTileFromNaipTileServer(localNaipFile, z, x, y);
                // Only an empty path triggers the fallback to the WelteTo tile for the same z/x/y.
                if (tileFilePath == "")
                {
                    string localFile = Path.Combine(localDirectory, string.Format("{0}{1}", y, fileExtension));
                    if (File.Exists(localFile))
                    {
                        return localFile;
                    }

                    tileFilePath = await GetTileFromWelteToTileServer(localFile, z, x, y);
                }
            }

            // A map type that matches none of the branches leaves this empty.
            return tileFilePath;
        }

        /// <summary>
        /// Downloads the z/x/y.png tile from the WelteTo server; any exception, not only an HTTP
        /// error, is swallowed and reported as an empty path.
        /// </summary>
        private static async Task<string> GetTileFromWelteToTileServer(string localFileName, int z, int x, int y)
        {
            string newLocalFile = "";
            try
            {
                using (var client = new WebClient())
                {
                    string remoteURI = string.Format("http://tiles.fieldmaps.example/tiles/{0}/{1}/{2}.png", z, x, y);

                    // The path is set only after the download completes, so a failed download
                    // leaves it empty.
                    await client.DownloadFileTaskAsync(remoteURI, localFileName);
                    newLocalFile = localFileName;
                }
            }
            catch
            {
                newLocalFile = "";
            }
            return newLocalFile;
        }


        /// <summary>
        /// Calls the blocking GetResponse with no await, so the method runs synchronously and
        /// returns an already-completed task.
        /// </summary>
        private static async Task<string> GetTileFromNaipTileServer(string localFileName, int z, int x, int y)
        {
            // This service takes the row before the column, so y comes before x in the URL.
            string remoteURI = string.Format("https://gis.apfo.usda.gov/arcgis/rest/services/NAIP/USDA_CONUS_PRIME/ImageServer/tile/{0}/{1}/{2}", z, y, x);
            string newLocalFile = "";
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(remoteURI);
                request.Accept = "image/jpeg";
                request.Method = "GET";
                request.KeepAlive = true;
                using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
                {
                    // A non-OK status that did not throw leaves the path empty.
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        using (System.IO.Stream outputStream = System.IO.File.OpenWrite(localFileName))
                        {
                            using (System.IO.Stream inputStream = response.GetResponseStream())
                            {
                                inputStream.CopyTo(outputStream);
                            }
                        }
                        newLocalFile = localFileName;
                    }
                }
            }
            catch (WebException ex)
            {
                // A 404 and any other WebException both end with an empty path, since the variable
                // is already empty; other exception types, such as file I/O errors, propagate to
                // the caller.
                if (ex.Status == WebExceptionStatus.ProtocolError &&
                    ex.Response != null &&
                    ((HttpWebResponse)ex.Response).StatusCode == System.Net.HttpStatusCode.NotFound)
                {
                    newLocalFile = "";
                }
            }
            return newLocalFile;
        }

        private static async Task<string> GetTileFromWelteToLandSatServer(string localFileName, int z, int x, int y)
        {
            string newLocalFile = "";
            try
            {

                // Flips the row so that it counts from the opposite edge of the grid, as the TMS
                // tile scheme does. With z=3 there are 8 rows (0 to 7), so y=2 becomes 7-2=5.
                int yyy = ((1 << z) - 1) - y;
                // The format indexes put x before the flipped row, giving .../z/x/yyy.png.
                string remoteURI = string.Format("https://s3-us-west-2.amazonaws.com/tiles1.fieldmaps.example/Tiles/{0}/{2}/{1}.png", z, yyy, x);
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(remoteURI);
                request.Accept = "image/jpeg";
                request.Method = "GET";
                request.KeepAlive = true;
                using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        using (System.IO.Stream outputStream = System.IO.File.OpenWrite(localFileName))
                        {
                            using (System.IO.Stream inputStream = response.GetResponseStream())
                            {
                                inputStream.CopyTo(outputStream);
                            }
                        }
                        newLocalFile = localFileName;
                    }
                }
            }
            catch (WebException ex)
            {
                if (ex.Status == WebExceptionStatus.ProtocolError &&
                    ex.Response != null &&
                    ((HttpWebResponse)ex.Response).StatusCode == System.Net.HttpStatusCode.NotFound)
                {
                    newLocalFile = "";
                }
            }
            return newLocalFile;
        }




    }
    /// <summary>
    /// Plain holder for one tile request: the tile coordinates and the local path to write to.
    /// </summary>
    internal class GetMapTileRequest
    {
        public int Z = 0;
        public int X = 0;
        public int Y = 0;

        public string LocalFilePath = "";

        public GetMapTileRequest(int z, int x, int y, string localFilePath)
        {
            Z = z;
            X = x;
            Y = y;
            LocalFilePath = localFilePath;

        }
    }

}
