/*
 * Creates and extracts zip archives. Whole directories and single files use System.IO.Compression,
 * and SharpZipLib is used when the compression level and entry naming need control. The
 * SharpZipLib path opens one output stream and works out how many leading characters to cut from
 * each file path. It then walks the directory tree recursively, writing one entry per file.
 */
using System;
using System.IO;
using System.IO.Compression;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;

namespace RenraTec.Helper
{
    public class Zip
    {

        // Using .net objects, fastest and most reliable (so far)
        public static void CreateFromDirectory(string pathOfDirectory, string zipFileName)
        {

            // ZipFile.CreateFromDirectory does not overwrite, so this throws if zipFileName
            // already exists.
            System.IO.Compression.ZipFile.CreateFromDirectory(pathOfDirectory, zipFileName);

        }

        public static void ExtractToDirectory(string zipFileName, string pathOfDirectory)
        {

            System.IO.Compression.ZipFile.ExtractToDirectory(zipFileName, pathOfDirectory);
            
        }


        /// <summary>
        /// Stores the file under its bare name with no folder path. With the flag true the archive
        /// is built in memory and then written out; with it false it is written straight to the
        /// file. In both cases FileMode.Create overwrites an existing output file.
        /// </summary>
        public static void CreateZipWithNoPathFromSingleFileUsingMemory(string singleFileToZip, string outputZipFile, bool useMemoryOrFile_FileIsTrue)
        {
            string fileName = Path.GetFileName(singleFileToZip);

            if (useMemoryOrFile_FileIsTrue)
            {

                using (var archiveStream = new MemoryStream())
                {
                    // leaveOpen is true so that disposing the archive writes its central directory
                    // without closing the memory stream, which is still read below.
                    using (var archive = new ZipArchive(archiveStream, ZipArchiveMode.Create, true))
                    {
                        archive.CreateEntryFromFile(singleFileToZip, fileName);
                    }

                    // Rewinds to the start so that the read copies the complete archive.
                    archiveStream.Position = 0;

                    using (var fileStream = new FileStream(outputZipFile, FileMode.Create, FileAccess.Write))
                    {

                        // The whole archive is copied through one buffer the size of the stream,
                        // so it sits in memory twice.
                        byte[] buffer = new byte[archiveStream.Length];
                        archiveStream.Read(buffer, 0, (int)archiveStream.Length);
                        fileStream.Write(buffer, 0, buffer.Length);
                        archiveStream.Close();
                    }
                }
            }
            else
            {
                using (FileStream zipToOpen = new FileStream(outputZipFile, FileMode.Create))
                {
                    using (ZipArchive archive = new ZipArchive(zipToOpen, ZipArchiveMode.Create))
                    {    
                            archive.CreateEntryFromFile(singleFileToZip, fileName);
                    }
                }
            }
        }
        

        // Using sharp zip lib
        public static void CreateFromDirectoryUsingSharpZipLib(string pathOfDirectory, string zipFileName)
        {

            // Defaults to compression level 3 and to entry names relative to the directory.
            CreateFromDirectoryUsingSharpZipLib(pathOfDirectory, zipFileName, 3, true );

        }

        public static void CreateFromDirectoryUsingSharpZipLib(string pathOfDirectory, string zipFileName, int compressionLevel, bool includeRootPaths)
        {

            using (FileStream fsOut = File.Create(zipFileName))
            {
                using (ZipOutputStream zipStream = new ZipOutputStream(fsOut))
                {
                    zipStream.SetLevel(compressionLevel);
                    // Number of characters to cut from each file path to make it relative. For
                    // "C:\data" this is 8, so "C:\data\sub\a.txt" becomes "sub\a.txt", and
                    // CleanName then gives "sub/a.txt"; a trailing backslash is already counted.
                    int folderOffset = pathOfDirectory.Length + (pathOfDirectory.EndsWith("\\") ? 0 : 1);
                    CompressFolderUsingSharpZipLib(pathOfDirectory, zipStream, folderOffset, includeRootPaths);
                }
            }

            
        }

        static void CompressFolderUsingSharpZipLib(string path, ZipOutputStream zipStream, int folderOffset, bool includeRootPaths)
        {
            // Files in this folder are written before recursing into subfolders, and folders with
            // no files produce no entries.
            string[] files = Directory.GetFiles(path);

            foreach (string filename in files)
            {
                FileInfo fi = new FileInfo(filename);

                string entryName = filename.Substring(folderOffset); // Makes the name in zip based on the folder
                entryName = ZipEntry.CleanName(entryName); // Removes drive from name and fixes slash direction
                ZipEntry newEntry;

                if (includeRootPaths)
                {
                    newEntry = new ZipEntry(entryName);
                }
                else
                {
                    string fullPath = path.Replace("\\\\", "\\");
                    

                    // Without root paths only the file name is kept, so files from subfolders land
                    // at the archive root.
                    newEntry = new ZipEntry(Path.GetFileName(entryName.Replace(fullPath, "")));
                }

                newEntry.DateTime = fi.LastWriteTime; // Note the zip format stores 2 second granularity

                // The entry's time and size are set before PutNextEntry starts the entry.
                newEntry.Size = fi.Length;

                zipStream.PutNextEntry(newEntry);

                // Zip the file in buffered chunks
                // the "using" will close the stream even if an exception occurs
                byte[] buffer = new byte[4096];
                using (FileStream streamReader = File.OpenRead(filename))
                {
                    StreamUtils.Copy(streamReader, zipStream, buffer);
                }
                zipStream.CloseEntry();
            }
            string[] folders = Directory.GetDirectories(path);
            foreach (string folder in folders)
            {
                // The same folderOffset is passed down so that nested entry names stay relative to
                // the top directory.
                CompressFolderUsingSharpZipLib(folder, zipStream, folderOffset, includeRootPaths);
            }
        }





    }
}
