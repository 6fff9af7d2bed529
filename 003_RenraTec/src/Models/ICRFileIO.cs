/*
 * Abstracts file operations on FilePathApp paths: copying, moving, deleting, checksums, text and
 * byte reads and writes, and gzip compression. It also maps a path to its FilePathDevice form on
 * disk, and callers reach it through the File member of ICRIO.
 */
using System;
using System.Threading.Tasks;

namespace RenraTec.Models
{
    public interface ICRFileIO
    {
        bool Exists(FilePathApp path);
        void Copy(FilePathApp sourceFileName, FilePathApp destFileName, string trace="");

        /// <summary>
        /// This overload takes explicit UTC creation and last-write times alongside the two paths.
        /// The other overload takes an optional trace string instead, which defaults to empty.
        /// </summary>
        void Copy(
            FilePathApp sourceFileName,
            FilePathApp destFileName,
            DateTime creationTimeUtc,
            DateTime lastWriteTimeUtc);

        ICRFileInfo GetFileInfo(FilePathApp fileName);

        void Delete(FilePathApp path);
        
        Task<bool> DeleteFileIfExists(FilePathApp filePathApp);

        void Move(FilePathApp sourceFileName, FilePathApp destFileName);

        string SHA1CHecksum(FilePathApp path);

        string ReadAllText(FilePathApp path);

        string ReadLastText(FilePathApp path, int length);

        byte[] ReadAllBytes(FilePathApp path);

        void WriteAllBytes(FilePathApp path, byte[] bytes);

        void WriteAllText(FilePathApp path, string contents);

        FilePathDevice GetFilePathOnDisk(FilePathApp path);

        void GZip(FilePathApp sourceFileName, FilePathApp destFileName);

        void GUnzip(FilePathApp sourceFileName, FilePathApp destFileName);
    }
}
