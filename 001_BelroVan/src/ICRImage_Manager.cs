/*
 * Writes an image to local storage as a JPG and records it in a FileReferenceDB, either a new one
 * or one supplied by the caller.
 */
using System.IO;
using System.Linq;

namespace BelroVan
{
    public static class ICRImage_Manager
    {
        /// <summary>
        /// Creates a filereference from an ICRImage
        /// </summary>
        /// <param name="image"></param>
        /// <returns>A filereferenceDB object</returns>
        public static FileReferenceDB CreateFileReferenceJPG(this ICRImage image)
        {
            FileReferenceDB returnValue = new FileReferenceDB();
            // The name is the record's own id plus ".jpg". No checksum is computed here, so
            // mD5checksum stays empty.
            returnValue.fileName = returnValue.fileReferenceID.ToString() + ".jpg";
            returnValue.fileSize = 0;
            returnValue.haveFile = true;
            returnValue.mD5checksum = "";

            string fullPath = FileReferenceDB_Manager.LocalFileName(returnValue);

            image.SaveAsJPG(fullPath);
            FileInfo fileInfo = new FileInfo(fullPath);

            // If saving produced no file, the size stays 0, but the record is still saved with
            // haveFile set to true.
            if (fileInfo.Exists)
                returnValue.fileSize = fileInfo.Length;

            FileReferenceDB_Manager.Save(returnValue);
            return returnValue;
        }


        /// <summary>
        /// Saves an ICRImage as jpg file of a Filereference
        /// </summary>
        /// <param name="fileReference"></param>
        /// <param name="image"></param>
        public static void AddJPGToFileReference(this ICRImage image, FileReferenceDB fileReference)
        {
            // Overwrites the name, size and checksum fields of the passed record in place, so any
            // earlier values on it are lost.
            fileReference.fileName = fileReference.fileReferenceID.ToString() + ".jpg";
            fileReference.fileSize = 0;
            fileReference.haveFile = true;
            fileReference.mD5checksum = "";

            string fullPath = FileReferenceDB_Manager.LocalFileName(fileReference);

            image.SaveAsJPG(fullPath);
            FileInfo fileInfo = new FileInfo(fullPath);

            if (fileInfo.Exists)
                fileReference.fileSize = fileInfo.Length;

            FileReferenceDB_Manager.Save(fileReference);

        }


    }
}
