/*
 * Bundles a .jgw file with its image and projection siblings into a zip under the temp directory
 * and returns the zip path, or an empty string. Sibling names come from swapping the extension in
 * the path, and only siblings that exist are added. Zipping is handed to
 * Helper.CropRecordsZip.ZipFiles, and the Exists of its result decides success.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace RenraTec.GIS
{
    public static class GeoJson_Manager
    {
        /// <summary>
        /// Returns "" when the file does not exist, its extension is not .jgw in any letter case,
        /// or the zip is not found afterwards.
        /// </summary>
        public static string PackageGeoJson(string filepath, string tempDirectoryPath)
        {
            // Packages the .jgw together with its raster (.jpg/.jpeg) and projection (.prj) files into a zip.
            string retLocation = "";
            FileInfo fJGW = new FileInfo(filepath);
            if (fJGW.Exists)
            {
                string fJGWExtension = fJGW.Extension;
                if (fJGWExtension.ToLower()==".jgw")
                {
                    string jgwName = fJGW.Name;
                    // Each call zips into its own new GUID folder under tempDirectoryPath/jgwzips,
                    // named after the full file name, so "field.jgw" becomes "field.jgw.zip".
                    string ziplocation = System.IO.Path.Combine(System.IO.Path.Combine(tempDirectoryPath, "jgwzips", System.Guid.NewGuid().ToString()), jgwName + ".zip");
                    List<FileInfo> lfi = new List<FileInfo>();
                    lfi.Add(fJGW);
                    string jpegfilename = "";
                    // Sibling paths reuse the extension as written in filepath, so "A.JGW" looks
                    // for "A.jpg", "A.jpeg" and "A.prj"; both image files are added when both
                    // exist.
                    jpegfilename = filepath.Replace(fJGWExtension, ".jpg");
                    string jpegfilename_option2 = "";
                    jpegfilename_option2 = filepath.Replace(fJGWExtension, ".jpeg");
                    string projectfilename = "";
                    projectfilename = filepath.Replace(fJGWExtension, ".prj");
                    FileInfo fJPEG = new FileInfo(jpegfilename);
                    if (fJPEG.Exists)
                    {
                        lfi.Add(fJPEG);
                    }
                    FileInfo fJPEG_Option2 = new FileInfo(jpegfilename_option2);
                    if (fJPEG_Option2.Exists)
                    {
                        lfi.Add(fJPEG_Option2);
                    }
                    FileInfo fPRJ_exists = new FileInfo(projectfilename);
                    if (fPRJ_exists.Exists)
                    {
                        lfi.Add(fPRJ_exists);
                    }
                    if (Helper.CropRecordsZip.ZipFiles(lfi, ziplocation).Exists)
                    {
                        retLocation = ziplocation;
                    }
                }
            }
            return retLocation;
        }
    }
}
