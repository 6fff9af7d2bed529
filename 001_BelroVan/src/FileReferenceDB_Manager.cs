/*
 * Static extension helpers for FileReferenceDB rows in the current user's SQLite database, reached
 * through Global.navigationState.userDatabase. Lookups query by fileReferenceID. Save compares a
 * record against the stored row with DataIsTheSameAs, stamps dateChanged, then inserts or updates
 * it and queues a JSON upload string through addUploadString. LocalFileName builds the on-disk
 * path from the data directory, the user's relative storage folder, the ID and the extension of
 * fileName. The remaining helpers change the haveFile and newlyCreated columns with direct UPDATE
 * statements, or list rows by field or by file type.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;

using SQLite;

namespace BelroVan
{
    public static class FileReferenceDB_Manager
    {

        /// <summary>
        /// Returns the row only when exactly one row matches. No match and duplicate matches both
        /// give null, so callers cannot tell those two cases apart.
        /// </summary>
        public static FileReferenceDB getFileReference(string fileReferenceID)
        {
            List<FileReferenceDB> ma = Global.navigationState.userDatabase.getCon().Query<FileReferenceDB>("select * from FileReferenceDB where fileReferenceID=?", fileReferenceID);
            if (ma.Count == 1)
            {
                return ma[0];
            }
            else
            {
                return null;
            }
        }

        public static string LocalFileName(this FileReferenceDB fileReferenceDB)
        {
            // Starts empty so that, if GetExtension throws, the exception is logged and the path
            // ends in the bare ID. Example: ID "abc" with fileName "photo.jpg" gives
            // dataDirectory/relative_filestoragefolder/abc.jpg.
            var extension = "";
            try
            {
                extension = Path.GetExtension(fileReferenceDB.fileName);
            }
            catch (Exception ex)
            {
                Global.Logger?.LogInformation(ex.ToString());
            }
            return Path.Combine(Global.dataDirectory, Global.navigationState.ClientDeviceUserDB.relative_filestoragefolder, fileReferenceDB.fileReferenceID + extension);
        }

        /// <summary>
        /// Returns null when FilePath does not exist. fileName is always the ID plus ".jpg",
        /// whatever the source file's extension. Sizes and timestamps come from FileInfo, stored as
        /// UTC ticks, and checksums and haveFile are left unset. The record is not written to the
        /// database; callers must call Save.
        /// </summary>
        public static FileReferenceDB CreateFromFile(string FilePath, System.Guid FileReferenceID)
        {
            FileReferenceDB FileReference = null;

            if (System.IO.File.Exists(FilePath))
            {
                FileReference = new FileReferenceDB();
                FileReference.fileReferenceID = FileReferenceID.ToString();
                FileReference.fileName = FileReferenceID.ToString() + ".jpg";
                System.IO.FileInfo fi = new System.IO.FileInfo(FilePath);
                FileReference.fileSize = fi.Length;
                FileReference.fileDateChangedTicks = fi.LastWriteTimeUtc.Ticks;
                FileReference.fileDateCreatedTicks = fi.CreationTimeUtc.Ticks;
            }

            return FileReference;
        }

        public static List<FileReferenceDB> getNewestFileReferenceByField(string fieldID)
        {
            DatabaseWrapper con = Global.navigationState.userDatabase.getCon();
            List<FileReferenceDB> returnValue_Filereferences = null;
            // A null or empty fieldID returns null rather than an empty list.
            if (fieldID != null && !fieldID.Equals(""))
            {
                // Links files to a field through each weed observation's fieldMapFileReferenceID,
                // with the newest observation first. A file used by several observations appears
                // once per observation.
                returnValue_Filereferences = con.Query<FileReferenceDB>("SELECT * from FileReferenceDB f " +
                    " JOIN WeedObservationDB w ON w.fieldMapFileReferenceID = f.fileReferenceID " +
                    " where w.fieldID = ? ORDER BY w.observationDate DESC ", fieldID);
            }
            return returnValue_Filereferences;
        }

        /// <summary>
        /// Resets newlyCreated on every row in the table. Returns false only when the statement
        /// throws, after writing the error to the console.
        /// </summary>
        public static bool ClearNewlyCreatedFlags()
        {
            bool retval = false;

            try
            {
                Global.navigationState.userDatabase.getCon().Query<FileReferenceDB>("update FileReferenceDB set newlyCreated = ? ",0);
                retval = true;
            }
            catch(Exception ex)
            {
                Console.WriteLine("ClearNewlyCreatedFlags Error:" + ex.ToString());
            }

            return retval;
        }

        public static List<FileReferenceDB> GetVideoFiles()
        {
            // Only rows whose fileName ends in .mp4 and whose haveFile is 1, oldest creation time
            // first.
            return Global.navigationState.userDatabase.getCon().Query<FileReferenceDB>("select * from FileReferenceDB where fileName like '%.mp4' and haveFile=1 order by fileDateCreatedTicks ", new object[]{});
        }


        /// <summary>
        /// Clears haveFile for this row only. The file on disk is not touched here, and the
        /// in-memory object keeps its old haveFile value.
        /// </summary>
        public static bool LocalFileRemoved(this FileReferenceDB fileReferenceDB)
        {
            bool retval = false;

            try
            {
                Global.navigationState.userDatabase.getCon().Query<FileReferenceDB>("update FileReferenceDB set haveFile = ? where fileReferenceID = ? ",0, fileReferenceDB.fileReferenceID);
                retval = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("ClearNewlyCreatedFlags Error:" + ex.ToString());
            }

            return retval;
        }

        /// <summary>
        /// Returns true when a row was inserted or updated and an upload was queued. An existing
        /// row that DataIsTheSameAs reports as equal is left alone and returns false, with no
        /// upload.
        /// </summary>
        public static bool Save(this FileReferenceDB fileReferenceDB)
        {
            bool savedSomething = false;

            UserDatabase userDB = Global.navigationState.userDatabase;
            DatabaseWrapper con = userDB.getCon();

            FileReferenceDB existing = FileReferenceDB_Manager.getFileReference(fileReferenceDB.fileReferenceID);

            if (existing != null)
            {
                if (!fileReferenceDB.DataIsTheSameAs(existing))
                {
                    // Stamped before the write, so the stored row and the queued JSON carry the
                    // same dateChanged. Ticks are formatted with the invariant culture so the
                    // string has no locale digits or separators.
                    fileReferenceDB.dateChanged = DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture);

                    con.Update(fileReferenceDB);
                    userDB.addUploadString(FileReferenceDB_Sync.toJsonObject(fileReferenceDB, false), fileReferenceDB.fileReferenceID, typeof(FileReferenceDB).ToString());
                    savedSomething = true;
                }
            }
            else
            {
                fileReferenceDB.dateChanged = DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture);

                con.Insert(fileReferenceDB);
                userDB.addUploadString(FileReferenceDB_Sync.toJsonObject(fileReferenceDB, false), fileReferenceDB.fileReferenceID, typeof(FileReferenceDB).ToString());
                savedSomething = true;
            }

            return savedSomething;
        }

        /// <summary>
        /// Compares only content fields. haveFile, dateChanged and previousDateChanged are ignored,
        /// so a change to only those fields makes Save skip the update.
        /// </summary>
        public static bool DataIsTheSameAs(this FileReferenceDB fileRef1, FileReferenceDB fileRef2)
        {

            if (fileRef1.fileReferenceID != fileRef2.fileReferenceID) {
                return false;    
            }

            if (fileRef1.fileName != fileRef2.fileName) {
                return false;    
            }

            if (fileRef1.fileDateChangedTicks != fileRef2.fileDateChangedTicks) {
                return false;    
            }

            if (fileRef1.fileDateCreatedTicks != fileRef2.fileDateCreatedTicks) {
                return false;    
            }

            if (fileRef1.mD5checksum != fileRef2.mD5checksum) {
                return false;    
            }

            if (fileRef1.sHA1checksum != fileRef2.sHA1checksum) {
                return false;    
            }

            if (fileRef1.fileSize != fileRef2.fileSize) {
                return false;    
            }

            if (fileRef1.obsolete != fileRef2.obsolete) {
                return false;    
            }

            return true;
        }

        /// <summary>
        /// Copies field by field into a new instance. Members not listed here keep the defaults of
        /// a freshly constructed FileReferenceDB.
        /// </summary>
        public static FileReferenceDB Clone(this FileReferenceDB source)
        {
            var retval = new FileReferenceDB();

            retval.fileReferenceID = source.fileReferenceID;
            retval.fileName = source.fileName;
            retval.fileDateChangedTicks = source.fileDateChangedTicks;
            retval.fileDateCreatedTicks = source.fileDateCreatedTicks;
            retval.mD5checksum = source.mD5checksum;
            retval.sHA1checksum = source.sHA1checksum;
            retval.fileSize = source.fileSize;
            retval.obsolete = source.obsolete;
            retval.haveFile = source.haveFile;
            retval.dateChanged = source.dateChanged;
            retval.previousDateChanged = source.previousDateChanged; 
            return retval;
        }

    }

}
