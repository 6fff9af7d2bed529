/*
 * Maps app-relative paths onto files under Global.dataDirectory and performs file operations
 * there, tolerating differences in letter case between the requested path and the name on disk.
 * Most public methods first combine the data directory with CRPath.ToDeviceSpecificPath of the
 * path. When no file exists at that exact spelling, they ask GetCaseInsensitivePath2 for an entry
 * whose name matches ignoring case and use it if one is found. GetCaseInsensitivePath2 splits the
 * path into segments and hands them to the recursive CaseInsensitivePathExists, which walks the
 * directory tree one level per segment. An empty string is the shared "not found" result between
 * these helpers.
 */
using RenraTec;
using RenraTec.Models;
using System;
using System.Collections.Generic;
using System.Text;

using System.IO;
using System.Threading.Tasks;
using System.IO.Compression;

namespace BelroVan
{
    /// <summary>
    /// Holds no state of its own; every call reads Global.dataDirectory at call time, so changing
    /// that value redirects all later operations.
    /// </summary>
    public class CRFileIO : ICRFileIO
    {
        /// <summary>
        /// Returns true when the path names an existing file under the data directory, by exact
        /// spelling or ignoring case. The case-insensitive search also matches directories, so a
        /// directory with that name counts as existing here.
        /// </summary>
        public bool Exists(FilePathApp path)
        {
            // An empty path counts as absent without touching the disk.
            if (path.ToString() == "")
                return false;

            // Leading slashes and backslashes are trimmed so an app path like "/maps/a.txt" is not
            // treated as rooted, because Path.Combine would then drop the data directory.
            string fileName = CRPath.ToDeviceSpecificPath((path.ToString()).TrimStart('/').TrimStart('\\'));

            if (File.Exists(Path.Combine(Global.dataDirectory, fileName)))
                return true;

            if (GetCaseInsensitivePath2(Global.dataDirectory, fileName) != "")
                return true;

            return false;
        }

        /// <summary>
        /// Returns the full on-disk path for path2 under basePath. That is the exact combination if
        /// a file exists there, otherwise the path of the first entry matching ignoring case, or ""
        /// if none. Callers test against "" rather than null.
        /// </summary>
        internal string GetCaseInsensitivePath2(string basePath, string path2)
        {
            string filePath = CRPath.ToDeviceSpecificPath(path2);
            string testPathAdmin = Path.Combine(basePath, filePath);
            if (File.Exists(testPathAdmin))
                return testPathAdmin;

            // Both separator characters are used so paths mixing '/' and '\\' still split into
            // segments; empty entries from doubled or leading separators are dropped.
            char[] seps = { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
            string[] subPaths = filePath.Split(seps, StringSplitOptions.RemoveEmptyEntries);

            return CaseInsensitivePathExists(basePath, subPaths);
        }

        /// <summary>
        /// Recursively resolves subPaths beneath path, consuming one segment per level. Example:
        /// base "/data", segments ["Maps","City.TXT"]. The first call matches directory
        /// "/data/maps" against "/data/Maps" and recurses with ["City.TXT"], which matches file
        /// "/data/maps/city.txt" and returns that spelling.
        /// </summary>
        private string CaseInsensitivePathExists(string path, string[] subPaths)
        {
            // Holds every segment after the first; these are what the recursive call must still
            // resolve.
            string[] newSubPaths = new string[subPaths.Length - 1];
            if (newSubPaths.Length > 0)
                Array.Copy(subPaths, 1, newSubPaths, 0, newSubPaths.Length);

            string currentPath = path;
            // currentPath is the requested spelling of the entry to look for directly inside path.
            if (subPaths.Length > 0)
                currentPath = Path.Combine(path, subPaths[0]);

            // Last segment: either a directory or a file may match, and directories are checked
            // first.
            if (newSubPaths.Length == 0)
            {
                if (Directory.Exists(path) == true)
                {
                    foreach (string testPath in Directory.EnumerateDirectories(path))
                    {
                        // Both complete paths are lower-cased before comparing. testPath comes
                        // from enumerating path, and currentPath is built on that same path, so
                        // only the final segment's spelling can differ.
                        if (testPath.ToLower() == currentPath.ToLower())
                            return testPath;
                    }

                    foreach (string testPath in Directory.EnumerateFiles(path))
                    {
                        if (testPath.ToLower() == currentPath.ToLower())
                            return testPath;
                    }
                }
            }
            else if (newSubPaths.Length >= 1)
            {
                if (Directory.Exists(path) == true)
                {
                    // On a case-sensitive file system several directories can differ only in case,
                    // so each matching one is tried in turn until a recursion returns a result.
                    foreach (string testPath in Directory.EnumerateDirectories(path))
                    {
                        if (testPath.ToLower() == currentPath.ToLower())
                        {
                            // The enumerated testPath, not currentPath, becomes the new base, so
                            // the returned path carries the real on-disk spelling of every
                            // directory.
                            string result = CaseInsensitivePathExists(testPath, newSubPaths);
                            if (result != "")
                                return result;
                        }
                    }

                    //check files for last of many path name parts
                    if (newSubPaths.Length == 1)
                    {
                        foreach (string testPath in Directory.EnumerateFiles(path))
                        {
                            if (testPath.ToLower() == currentPath.ToLower())
                            {
                                string result = CaseInsensitivePathExists(testPath, newSubPaths);
                                if (result != "")
                                    return result;
                            }
                        }
                    }
                }
            }

            // Nothing matched at this level or below.
            return "";
        }

        /// <summary>
        /// Copies the source file's bytes to the destination under the data directory, replacing
        /// any existing destination; both ends may be resolved ignoring case.
        /// </summary>
        public void Copy(FilePathApp sourceFileName, FilePathApp destFileName, string trace = "")
        {
            try
            {
                string sourceFileNameString = sourceFileName.ToString();
                string destFileNameString = destFileName.ToString();
                string path1 = Path.Combine(Global.dataDirectory, CRPath.ToDeviceSpecificPath(sourceFileNameString));
                string path2 = Path.Combine(Global.dataDirectory, CRPath.ToDeviceSpecificPath(destFileNameString));

                //if source
                if (File.Exists(sourceFileNameString) == false)
                {
                    string path1temp = GetCaseInsensitivePath2(Global.dataDirectory, CRPath.ToDeviceSpecificPath(sourceFileNameString));
                    if (path1temp != "")
                        path1 = path1temp;
                }

                if (File.Exists(destFileNameString) == true)
                    File.Delete(destFileNameString);
                else
                {
                    if (File.Exists(destFileNameString) == false)
                    {
                        // An existing destination, including one whose name differs only in case,
                        // is deleted so the copy does not leave two case variants of the same file
                        // side by side.
                        string path2temp = GetCaseInsensitivePath2(Global.dataDirectory, CRPath.ToDeviceSpecificPath(destFileNameString));
                        if (path2temp != "")
                            File.Delete(path2temp);
                    }
                }

                // The source is opened with FileShare.ReadWrite so the copy can proceed while
                // other handles have the file open for writing; File.Create creates or truncates
                // the destination.
                using (FileStream originalFileStream = File.Open(path1, FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
                using (FileStream compressedFileStream = File.Create(path2))
                {
                    originalFileStream.CopyTo(compressedFileStream);
                }
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        /// <summary>
        /// Copies source to destination through an intermediate file. Only on iOS, it then stamps
        /// the destination with the given UTC creation and last-write times; on other platforms
        /// those arguments are not used.
        /// </summary>
        public void Copy(FilePathApp sourceFileName, FilePathApp destFileName, DateTime creationTimeUtc, DateTime lastWriteTimeUtc)
        {
            try
            {
                string sourceFileNameString = sourceFileName.ToString();
                string destFileNameString = destFileName.ToString();
                string path1 = Path.Combine(Global.dataDirectory, CRPath.ToDeviceSpecificPath(sourceFileNameString));
                string path2 = Path.Combine(Global.dataDirectory, CRPath.ToDeviceSpecificPath(destFileNameString));

                //if source
                if (File.Exists(path1) == false)
                {
                    string path1temp = GetCaseInsensitivePath2(Global.dataDirectory, CRPath.ToDeviceSpecificPath(sourceFileNameString));
                    if (path1temp != "")
                        path1 = path1temp;
                }

                //if dest
                if (File.Exists(path2) == false)
                {
                    // If no file has the exact destination spelling, a case variant is deleted, so
                    // only the requested spelling remains after the copy.
                    string path2temp = GetCaseInsensitivePath2(Global.dataDirectory, CRPath.ToDeviceSpecificPath(destFileNameString));
                    if (path2temp != "")
                        File.Delete(path2temp);
                }

                //iOS won't let us use the same file name because the creation time gets transfered
                //so we need to create a temporary file and copy and then move that file

                string path1Dir = Path.GetDirectoryName(path1);
                string path2Name = Path.GetFileName(path2);
                // Example: destination "notes.txt" at ticks 638000000000000000 gives
                // "temp638000000000000000_notes.txt.crtemp", placed in the source's directory.
                // Ticks are formatted with the invariant culture, so that part is digits only.
                string path1NameTemp = "temp" + DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture) + "_" + path2Name + ".crtemp";
                string pathTempName = Path.Combine(path1Dir, path1NameTemp);

                if (File.Exists(pathTempName) == true)
                {
                    File.Delete(pathTempName);
                    // Waits 100 ms, blocking the calling thread, before the temp file is
                    // recreated.
                    Task.Delay(100).ConfigureAwait(false).GetAwaiter().GetResult();
                }

                using (FileStream originalFileStream = File.Open(path1, FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
                using (FileStream compressedFileStream = File.Create(pathTempName))
                {
                    originalFileStream.CopyTo(compressedFileStream);
                }

                // The second pass writes the destination from the temp file. The temp file is
                // deleted only after both copies have succeeded.
                using (FileStream originalFileStream = File.Open(pathTempName, FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
                using (FileStream compressedFileStream = File.Create(path2))
                {
                    originalFileStream.CopyTo(compressedFileStream);
                }

                File.Delete(CRPath.ToDeviceSpecificPath(pathTempName));

                //event on iOs the creation date gets copied use the new time as sent
                if (Global.platform == "iOS")
                {
                    FileInfo fi = new FileInfo(path2);
                    fi.CreationTimeUtc = creationTimeUtc;
                    fi.LastWriteTimeUtc = lastWriteTimeUtc;
                }
            }
            catch(Exception err)
            {
                throw err;
            }
        }

        /// <summary>
        /// Wraps the resolved file in a CRFileInfo together with the originally requested path, so
        /// callers keep their own spelling while the FileInfo points at the real file.
        /// </summary>
        public ICRFileInfo GetFileInfo(FilePathApp fileName)
        {
            CRFileInfo fileinfo;

            string fileNameString = fileName.ToString();
            string path1Original = Path.Combine(Global.dataDirectory, CRPath.ToDeviceSpecificPath(fileNameString));
            string path1 = path1Original;
            try
            {
                if (File.Exists(path1) == false)
                {
                    string path1temp = GetCaseInsensitivePath2(Global.dataDirectory, CRPath.ToDeviceSpecificPath(fileNameString));
                    if (path1temp != "")
                        path1 = path1temp;
                }
                
                // FileInfo does not require the file to exist, so a missing file still yields an
                // object; any exception raised while building it yields null instead.
                fileinfo = new CRFileInfo(new FileInfo(path1), path1Original);
                return fileinfo;
            }
            catch(Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// If no entry matches in any case, the exact-case path is passed to File.Delete. That
        /// raises no error for a missing file but does for a missing directory.
        /// </summary>
        public void Delete(FilePathApp path)
        {
            string pathofpath = Path.Combine(Global.dataDirectory, CRPath.ToDeviceSpecificPath(path.ToString()));

            if (File.Exists(pathofpath) == false)
            {
                string path1temp = GetCaseInsensitivePath2(Global.dataDirectory, CRPath.ToDeviceSpecificPath(path.ToString()));
                if (path1temp != "")
                    pathofpath = path1temp;
            }

            File.Delete(pathofpath);
        }

        /// <summary>
        /// Moves by copying the bytes and then deleting the source instead of renaming. The source
        /// is deleted only after both streams are closed, so an exception during the copy leaves it
        /// in place.
        /// </summary>
        public void Move(FilePathApp sourceFileName, FilePathApp destFileName)
        {
            try
            {
                string path1 = Path.Combine(Global.dataDirectory, CRPath.ToDeviceSpecificPath(sourceFileName.ToString()));
                string path2 = Path.Combine(Global.dataDirectory, CRPath.ToDeviceSpecificPath(destFileName.ToString()));

                //if source
                if (File.Exists(path1) == false)
                {
                    string path1temp = GetCaseInsensitivePath2(Global.dataDirectory, CRPath.ToDeviceSpecificPath(sourceFileName.ToString()));
                    if (path1temp != "")
                        path1 = path1temp;
                }

                //if dest
                if (File.Exists(path2) == false)
                {
                    // A destination that already exists under a different case is overwritten and
                    // keeps that on-disk spelling rather than taking the requested one.
                    string path2temp = GetCaseInsensitivePath2(Global.dataDirectory, CRPath.ToDeviceSpecificPath(destFileName.ToString()));
                    if (path2temp != "")
                        path2 = path2temp;
                }

                using (FileStream originalFileStream = File.Open(CRPath.ToDeviceSpecificPath(path1), FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
                using (FileStream compressedFileStream = File.Create(CRPath.ToDeviceSpecificPath(path2)))
                {
                    originalFileStream.CopyTo(compressedFileStream);
                }

                File.Delete(CRPath.ToDeviceSpecificPath(path1));
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        /// <summary>
        /// Returns the SHA-1 of the file as 40 uppercase hexadecimal characters, or "" when nothing
        /// matches even ignoring case.
        /// </summary>
        public string SHA1CHecksum(FilePathApp path)
        {
            string result = "";

            string path1 = Path.Combine(Global.dataDirectory, CRPath.ToDeviceSpecificPath(path.ToString()));
            if(File.Exists(path1) == false)
            {
                // Here the lookup result replaces path1 unconditionally, so "" means not found and
                // skips the hashing below.
                path1 = GetCaseInsensitivePath2(Global.dataDirectory, CRPath.ToDeviceSpecificPath(path.ToString()));
            }

            if(path1 != "")
            {
                using(FileStream fs = new FileStream(path1, FileMode.Open))
                {
                    using (BufferedStream bs = new BufferedStream(fs))
                    {
                        using (System.Security.Cryptography.SHA1Managed sha1 = new System.Security.Cryptography.SHA1Managed())
                        {
                            byte[] hash = sha1.ComputeHash(bs);
                            StringBuilder formatted = new StringBuilder(2 * hash.Length);
                            foreach (byte b in hash)
                            {
                                // X2 pads each byte to two uppercase digits, e.g. 0x0A becomes
                                // "0A".
                                formatted.AppendFormat("{0:X2}", b);
                            }

                            result = formatted.ToString();
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Falls back to the exact-case path when nothing matches, so File.ReadAllText reports the
        /// missing file itself.
        /// </summary>
        public string ReadAllText(FilePathApp path)
        {
            string path1 = Path.Combine(Global.dataDirectory, CRPath.ToDeviceSpecificPath(path.ToString()));
            if (File.Exists(path1) == false)
            {
                string path1temp = GetCaseInsensitivePath2(Global.dataDirectory, CRPath.ToDeviceSpecificPath(path.ToString()));
                if (path1temp != "")
                    path1 = path1temp;
            }
            return File.ReadAllText(path1);
        }

        /// <summary>
        /// Same resolution as ReadAllText, returning the raw bytes.
        /// </summary>
        public byte[] ReadAllBytes(FilePathApp path)
        {
            string path1 = Path.Combine(Global.dataDirectory, CRPath.ToDeviceSpecificPath(path.ToString()));
            if (File.Exists(path1) == false)
            {
                string path1temp = GetCaseInsensitivePath2(Global.dataDirectory, CRPath.ToDeviceSpecificPath(path.ToString()));
                if (path1temp != "")
                    path1 = path1temp;
            }
            return File.ReadAllBytes(path1);
        }

        /// <summary>
        /// Overwrites an existing file under its on-disk spelling even when the caller's case
        /// differs. A new file with the requested spelling is created only when nothing matches,
        /// and its directory must already exist.
        /// </summary>
        public void WriteAllBytes(FilePathApp path, byte[] bytes)
        {
            string path1 = Path.Combine(Global.dataDirectory, CRPath.ToDeviceSpecificPath(path.ToString()));
            if (File.Exists(path1) == false)
            {
                string path1temp = GetCaseInsensitivePath2(Global.dataDirectory, CRPath.ToDeviceSpecificPath(path.ToString()));
                if (path1temp != "")
                    path1 = path1temp;
            }
            File.WriteAllBytes(path1, bytes);
        }

        /// <summary>
        /// Same resolution rule as WriteAllBytes; File.WriteAllText writes UTF-8 without a byte
        /// order mark.
        /// </summary>
        public void WriteAllText(FilePathApp path, string contents)
        {
            string path1 = Path.Combine(Global.dataDirectory, CRPath.ToDeviceSpecificPath(path.ToString()));
            if (File.Exists(path1) == false)
            {
                string path1temp = GetCaseInsensitivePath2(Global.dataDirectory, CRPath.ToDeviceSpecificPath(path.ToString()));
                if (path1temp != "")
                    path1 = path1temp;
            }
            File.WriteAllText(path1, contents);
        }

        /// <summary>
        /// Returns a device path whether or not the file exists. When nothing matches, it is the
        /// exact-case combination, which callers can use to create the file.
        /// </summary>
        public FilePathDevice GetFilePathOnDisk(FilePathApp path)
        {
            string pathofpath = Path.Combine(Global.dataDirectory, CRPath.ToDeviceSpecificPath(path.ToString().TrimStart('/').TrimStart('\\')));

            if(File.Exists(pathofpath)==false)
            {
                string path1temp = GetCaseInsensitivePath2(Global.dataDirectory, CRPath.ToDeviceSpecificPath(path.ToString().TrimStart('/').TrimStart('\\')));
                if (path1temp != "")
                    pathofpath = path1temp;
            }

            FilePathDevice newLocalPath = new FilePathDevice(pathofpath);
            return newLocalPath;
        }

        /// <summary>
        /// Compresses the whole source, read into memory at once, into a new gzip file. Paths are
        /// used as given, with no case-insensitive lookup. FileMode.CreateNew throws if the
        /// destination already exists.
        /// </summary>
        public void GZip(FilePathApp sourceFileName, FilePathApp destFileName)
        {
            string path1 = Path.Combine(Global.dataDirectory, CRPath.ToDeviceSpecificPath(sourceFileName.ToString()));
            string path2 = Path.Combine(Global.dataDirectory, CRPath.ToDeviceSpecificPath(destFileName.ToString()));

            var bytes = File.ReadAllBytes(path1);
            using (var fs = new FileStream(path2, FileMode.CreateNew))
            using (var cs = new GZipStream(fs, CompressionMode.Compress))
            cs.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Decompresses in 4096-byte chunks until Read returns 0, creating or overwriting the
        /// destination; there is no case-insensitive lookup.
        /// </summary>
        public void GUnzip(FilePathApp sourceFileName, FilePathApp destFileName)
        {
            string path1 = Path.Combine(Global.dataDirectory, CRPath.ToDeviceSpecificPath(sourceFileName.ToString()));
            string path2 = Path.Combine(Global.dataDirectory, CRPath.ToDeviceSpecificPath(destFileName.ToString()));

            var buffer = new byte[4096];

            using (var fs = new FileStream(path1, FileMode.Open))
            using (var output = new FileStream(path2, FileMode.Create))
            using (var cs = new GZipStream(fs, CompressionMode.Decompress))
                {
                int length;
                while ((length = cs.Read(buffer, 0, buffer.Length)) > 0)
                    output.Write(buffer, 0, length);
            }
        }

        /// <summary>
        /// Returns at most the last length bytes of the file, decoded as ASCII so that bytes above
        /// 127 become '?'. Example: a 1000-byte file with length 200 seeks to offset 800 and reads
        /// 200 bytes. A 150-byte file with the same length is read whole from offset 0.
        /// </summary>
        public string ReadLastText(FilePathApp path, Int32 length)
        {
            string path1 = Path.Combine(Global.dataDirectory, CRPath.ToDeviceSpecificPath(path.ToString().TrimStart('/').TrimStart('\\')));

            string text = "";
            using (FileStream fs = System.IO.File.OpenRead(path1))
            {
                if (fs.Length > length)
                {
                    fs.Seek(-1 * length, SeekOrigin.End);
                }

                // The buffer is sized from the current position, so it covers exactly the tail
                // selected by the seek, or the whole file when no seek happened.
                var buffer = new byte[fs.Length - fs.Position];
                fs.Read(buffer, 0, buffer.Length);

                text = Encoding.ASCII.GetString(buffer);
            };

            return text;
        }

        /// <summary>
        /// Completes synchronously and returns an already finished task. The result is true after
        /// deleting, and false when Exists finds no match, including for an empty path.
        /// </summary>
        public Task<bool> DeleteFileIfExists(FilePathApp filePathApp)
        {
            if (Exists(filePathApp) == false)
                return Task.FromResult(false);

            Delete(filePathApp);
            return Task.FromResult(true);
        }
    }
}
