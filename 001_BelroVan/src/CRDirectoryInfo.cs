/*
 * Wraps a DirectoryInfo for a path relative to the app data directory, and falls back to a
 * case-insensitive lookup when the exact path does not exist. On iOS it also keeps the path in the
 * casing that was requested, so Name and FullName report the caller's casing rather than the
 * casing found on disk. On other platforms both come from the DirectoryInfo. When no DirectoryInfo
 * is held, the properties return empty values or DateTime.MinValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using RenraTec.Models;
using BelroVan;

namespace BelroVan
{
    public class CRDirectoryInfo : ICRDirectoryInfo
    {
        private DirectoryInfo di;
        /// <summary>
        /// An empty value means Name and FullName come from di. It is non-empty only on iOS, where
        /// it holds the combined path in the requested casing.
        /// </summary>
        private string originalPath = "";

        public CRDirectoryInfo(FilePathApp path)
        {
            string subPath = CRPath.ToDeviceSpecificPath(path.ToString().TrimStart('/').TrimStart('\\'));
            string _path = Path.Combine(Global.dataDirectory, subPath);

            if (Global.platform == "iOS")
            {
                // Recorded before the case-insensitive lookup below can replace _path, so it keeps
                // the caller's casing.
                originalPath = _path;                
            }
            else
            {
                originalPath = "";
               
            }

            //Check whether the directory exists first
            if (Directory.Exists(_path) == false)
            {
                //Atempt to replace with a case-insensitive path 
                CRFileIO crio = new CRFileIO();
                string path2 = crio.GetCaseInsensitivePath2(Global.dataDirectory, subPath);
                // An empty result means no match was found; the unresolved path is then kept, and
                // Exists reports false.
                if (path2 != "")
                {
                    _path = path2;
                }
            }           

            di = new DirectoryInfo(CRPath.ToDeviceSpecificPath(_path));


        }

        /// <summary>
        /// Used for enumerated children; originalPath is kept only on iOS.
        /// </summary>
        public CRDirectoryInfo(DirectoryInfo directoryInfo, String originalPath)
        {
            di = directoryInfo;

            if (Global.platform == "iOS")
            {
                this.originalPath = originalPath;
            }
            else
            {               
                this.originalPath = "";
            }
        }



        public string Name
        {
            get
            {
                if (di != null)
                {
                    if (originalPath != "")
                    {
                        return System.IO.Path.GetFileName(originalPath);
                    }
                    else
                    {
                        return di.Name;
                    }
                }
                else
                {
                    return "";
                }
            }
        }

        public FilePathApp FullName
        {
            get
            {
                if (di != null)
                {
                    if (originalPath != "")
                    {
                        // Gives the path relative to Global.dataDirectory in platform-invariant
                        // form, built from the requested path when one was kept.
                        return new FilePathApp(CRPath.ToPlatformInvariantPath(FilePaths_Helper.GetRelativePath(originalPath, Global.dataDirectory)));
                    }
                    else
                    {
                        return new FilePathApp(CRPath.ToPlatformInvariantPath(FilePaths_Helper.GetRelativePath(di.FullName, Global.dataDirectory)));
                    }
                }
                else
                {
                    return new FilePathApp("");
                }
            }
        }

        public DateTime LastWriteTimeUtc
        {
            get
            {
                if (di != null)
                {
                    return di.LastWriteTimeUtc;
                }
                else
                {
                    return DateTime.MinValue;
                }
            }
        }

        public DateTime CreationTimeUtc
        {
            get
            {
                if (di != null)
                {
                    return di.CreationTimeUtc;
                }
                else
                {
                    return DateTime.MinValue;
                }
            }
        }

        public bool Exists
        {
            get
            {
                return (di != null && di.Exists);
            }
        }

        public IEnumerable<ICRFileInfo> EnumerateFiles()
        {
            // Children get an empty originalPath, so they report their names and paths as found on
            // disk.
            return di.EnumerateFiles().Select(fi => new CRFileInfo(fi, ""));
        }

        public IEnumerable<ICRDirectoryInfo> EnumerateDirectories()
        {
            return di.EnumerateDirectories().Select(d => new CRDirectoryInfo(d, ""));
        }



        public void Delete()
        {
            if (di != null)
            {
                di.Delete();
            }
        }
    }
}
