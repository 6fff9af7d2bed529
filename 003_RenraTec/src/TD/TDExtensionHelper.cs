using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace RenraTec.TD
{
    public static class TDExtensionHelper
    {
        /// <summary>
        /// The key is a main file's lower-case extension with its dot, and the value lists the
        /// companion extensions kept with it. An empty list keeps only same-name files of that
        /// extension.
        /// </summary>
        private static readonly Dictionary<string, List<string>> fileTypes = new Dictionary<string, List<string>>
        {
            { ".kmz", new List<string>() },
            { ".kml", new List<string>() },
            { ".grd", new List<string>(){ ".gdw", ".col_tab" } },
            { ".bmp", new List<string>(){ ".bpw", ".prj" } },
            { ".tif", new List<string>(){ ".tfw", ".img_sta" } },
            { ".tiff", new List<string>(){ ".tfw", ".img_sta" } },
            { ".shp", new List<string>(){ ".shx", ".dbf", ".prj", ".gkt_vaf" } },
            { ".csv", new List<string>() }
        };

        public static List<string> GetSupportedFileTypes()
        {
            List<string> fileTypeList = new List<string>();
            foreach (KeyValuePair<string, List<string>> entry in fileTypes)
            {
                fileTypeList.Add(entry.Key);
            }
            return fileTypeList;
        }

        /// <summary>
        /// Get the set of files that are a related group
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static List<string> GetFileSet(string filePath)
        {
            // Matching is case-insensitive and includes the file itself. Example: for fields.shp,
            // same-name .shp, .shx, .dbf, .prj and .gkt_vaf files and fields.shp.aux.xml are
            // collected. An extension missing from fileTypes keeps only files with that same
            // extension, plus XML and AUX files.
            var fileSet = new List<string>();
            
            // Find extension
            var extension = Path.GetExtension(filePath).ToLowerInvariant();
            // Find filename
            var fileName = Path.GetFileNameWithoutExtension(filePath).ToLowerInvariant();
            // Get all the files in the directory for this file
            var allFilesInDirectory = Directory.GetFiles(Path.GetDirectoryName(filePath), "*.*", System.IO.SearchOption.TopDirectoryOnly);
            // Find the files sharing this file name, plus its aux files
            var dependents = allFilesInDirectory.Where(x => Path.GetFileNameWithoutExtension(x).ToLowerInvariant() == fileName || Path.GetFileName(x).ToLowerInvariant() == fileName+extension+".aux.xml" || Path.GetFileName(x).ToLowerInvariant() == fileName + extension + ".aux");
            // Keep the dependent files that belong to this file type
            foreach (var dependent in dependents)
            {
                var dependentExt = Path.GetExtension(dependent).ToLowerInvariant();
                // These files arrive here only by name match, so this takes name.xml, name.aux and
                // the name-plus-extension .aux.xml and .aux sidecars.
                if (dependentExt == ".xml" || dependentExt == ".aux")
                {
                    // Always add XML and AUX files
                    fileSet.Add(dependent);
                }
                else if (extension == dependentExt || (fileTypes.TryGetValue(extension, out List<string> exts) && exts.Contains(dependentExt)))
                {
                    fileSet.Add(dependent);
                }
            }
            return fileSet;
        }
    }
}
