/*
 * Wraps a FileReferenceDB row and exposes its columns as typed properties, turning stored GUID
 * strings and tick counts into Guid and DateTime values on each read. One constructor starts an
 * empty row. The other looks the row up by ID in the user database and marks the object as stored
 * only when exactly one row matches. Save hands the row to FileReferenceDB_Manager, and
 * CopyToTemporaryFile copies the locally held file into the daily temp directory under a fresh
 * name. Delete, IFileInstances and the path-taking CopyToTemporaryFile overload throw
 * NotSupportedException.
 */
using System;
using SQLite;
using System.Collections.Generic;
using System.Linq;
using RenraTec.Models;

namespace BelroVan
{
    public class FileReference : IFileReference
    {

        /// <summary>
        /// Supplies the user database connection, the IO helpers, the daily temp directory and the
        /// logger used below.
        /// </summary>
        CRDataContext dataContext = null;
        /// <summary>
        /// Backing row for every property, so property changes reach storage only through Save.
        /// </summary>
        FileReferenceDB fileReferenceDB = null;
        /// <summary>
        /// Set from the lookup result in the constructors; Save in this class does not change it.
        /// </summary>
        private bool _ExistsInDatabase;


        public FileReference(CRDataContext dataContext)
        {
            this.dataContext = dataContext;
            _ExistsInDatabase = false;
            fileReferenceDB = new FileReferenceDB();
        }

        /// <summary>
        /// If zero or several rows match the ID, the object gets a new row that carries this ID and
        /// reports ExistsInDatabase as false.
        /// </summary>
        public FileReference(CRDataContext dataContext, Guid fileReferenceID)
        {
            this.dataContext = dataContext;

            // IDs are stored as strings, so the Guid is passed in its string form to match the
            // column.
            var flds = dataContext.UserDatabase.getCon().Query<FileReferenceDB>("select * from FileReferenceDB where fileReferenceID=?", fileReferenceID.ToString());
            if (flds.Count() == 1)
            {
                fileReferenceDB = flds[0];
                _ExistsInDatabase = true;
            }
            else
            {
                fileReferenceDB = new FileReferenceDB();
                fileReferenceDB.fileReferenceID = fileReferenceID.ToString();
                _ExistsInDatabase = false;
            }
        }


        /// <summary>
        /// new Guid throws if the stored string is null or not a valid GUID, for example on a fresh
        /// row whose ID was never set.
        /// </summary>
        public Guid FileReferenceID { get {
                return new Guid(fileReferenceDB.fileReferenceID);
            }
            set { fileReferenceDB.fileReferenceID = value.ToString(); }
        }
        /// <summary>
        /// The getter labels the stored ticks as UTC. The setter keeps value.Ticks as given and
        /// does not convert by Kind, so a local time keeps its local clock ticks.
        /// </summary>
        public DateTime FileDateChanged { get {
                return new DateTime(fileReferenceDB.fileDateChangedTicks, DateTimeKind.Utc);
            }
            set { fileReferenceDB.fileDateChangedTicks = value.Ticks; }
        }
        /// <summary>
        /// Formats the raw ticks with millisecond precision, as in "yyyy-MM-dd HH:mm:ss.fff". The
        /// Kind does not affect this format.
        /// </summary>
        public string FileDateChangedString { get {
                DateTime dt = new DateTime(fileReferenceDB.fileDateChangedTicks);
                return dt.ToString("yyyy-MM-dd HH:mm:ss.fff");
            }
        }
        /// <summary>
        /// Raw tick access for callers that store or compare the number directly.
        /// </summary>
        public long FileDateChangedTicks {get{
                return fileReferenceDB.fileDateChangedTicks;
            }
            set { fileReferenceDB.fileDateChangedTicks = value; }
        
        }
        public DateTime FileDateCreated { get
            {
                return new DateTime(fileReferenceDB.fileDateCreatedTicks, DateTimeKind.Utc);
            }
            set { fileReferenceDB.fileDateCreatedTicks = value.Ticks; }
        }
        public string FileDateCreatedString { get
            {
                DateTime dt = new DateTime(fileReferenceDB.fileDateCreatedTicks);
                return dt.ToString("yyyy-MM-dd HH:mm:ss.fff");
            }
        }
        public long FileDateCreatedTicks { get
            {
                return fileReferenceDB.fileDateCreatedTicks;
            }
            set { fileReferenceDB.fileDateCreatedTicks = value; }
        }
        public string FileName { get
            {
                return fileReferenceDB.fileName;
            }
            set { fileReferenceDB.fileName = value; }
        }
        public long FileSize { get
            {
                return fileReferenceDB.fileSize;
            }
            set { fileReferenceDB.fileSize = value; }
        }
        public string Md5checksum { get
            {
                return fileReferenceDB.mD5checksum;
            }
            set { fileReferenceDB.mD5checksum = value; }
        }
        public bool Obsolete { get
            {
                return fileReferenceDB.obsolete;
            }
            set { fileReferenceDB.obsolete = value; }
        }
        public string SHA1checksum { get
            {
                return fileReferenceDB.sHA1checksum;
            }
            set { fileReferenceDB.sHA1checksum = value; }
        }


        public bool ExistsInDatabase { get { return _ExistsInDatabase; } set => _ExistsInDatabase = value; }
        public ICRDataContext CRDataContext { get => dataContext; }

        public bool Delete()
        {
            throw new NotSupportedException();
        }



        public List<IFileInstance> IFileInstances(bool OnlyCompleted)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Persistence is delegated to FileReferenceDB_Manager, and its result is returned
        /// unchanged.
        /// </summary>
        public bool Save()
        {
            return FileReferenceDB_Manager.Save(fileReferenceDB);
        }


        public string CopyToTemporaryFile()
        { 

            string retStr = "";

            FilePathApp tempDirectoryPath = dataContext.TempDirectoryDaily;
            string fileExtension = dataContext.IO.Path.GetExtension(FileName);

            // A new GUID plus the original extension avoids name clashes between calls and keeps
            // the file type, for example "report.pdf" becomes "<guid>.pdf".
            string tempFilePathStr = Guid.NewGuid().ToString() + fileExtension;
            FilePathApp tempFilePath = dataContext.IO.Path.Combine(tempDirectoryPath, new FilePathApp(tempFilePathStr));

            // The directory is created before the copy because File.Copy fails when the target
            // folder is missing.
            dataContext.IO.Directory.CreateDirectory(tempDirectoryPath);

            try
            {
                // An empty or null local path leaves nothing to copy, so the copy is skipped.
                string localFilePath = (fileReferenceDB != null ? FileReferenceDB_Manager.LocalFileName(fileReferenceDB) : null) ?? "";

                if (localFilePath != "")
                {
                    // GetFilePathOnDisk maps the app path to a real disk path. File.Copy without
                    // an overwrite flag fails if the target already exists.
                    System.IO.File.Copy(localFilePath, dataContext.IO.File.GetFilePathOnDisk(tempFilePath).ToString());
                }
            }
            catch (Exception ex)
            {
                // Copy failures are logged and not rethrown, so callers get no exception.
                dataContext.Logger.Error("Error 2342342342323 at FileReference CopyToTemporaryFile " + ex.ToString());
            }

            return retStr;
        }

        public string CopyToTemporaryFile(string tempDirectoryPath)
        {
            throw new NotSupportedException();
        }
    }

}
