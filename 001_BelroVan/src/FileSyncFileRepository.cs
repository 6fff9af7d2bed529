/*
 * Queries and bulk-deletes FileSyncFileDB rows in the file sync database, wrapping each row it
 * reads as a FileSyncFile that is flagged as already stored. Lookups run on the connection from
 * the shared CRDataContext: by path ignoring case, by topic joined to farm and field, by the
 * changed or downloaded flags, and by directory prefix. The aggregate queries map their single
 * column into small private result classes. Each returned wrapper can then be edited and saved on
 * its own through FileSyncFile.Save.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using RenraTec.Models;
using RenraTec.Models.FileSync;

namespace BelroVan
{
    public class FileSyncFileRepository : IFileSyncFileRepository
    {
        private CRDataContext dataContext;

        public FileSyncFileRepository(CRDataContext dataContext)
        {
            this.dataContext = dataContext;
        }



        public async Task <List<IFileSyncFile>> ChangedLocalFiles()
        {
            var con = dataContext.FileSyncDatabase.getCon();
            List<IFileSyncFile> FileSyncFiles = new List<IFileSyncFile>();
            var results = new List<FileSyncFileDB>();
            // Returns only rows whose changed flag is 1.
            var query = "SELECT * FROM FileSyncFileDB where changed=1";
            foreach (FileSyncFileDB o in con.Query<FileSyncFileDB>(query))
            {
                FileSyncFiles.Add(new FileSyncFile(dataContext, o));
            }
            return FileSyncFiles;
        }


        public  IFileSyncFile CreateNew()
        {
            return new FileSyncFile(dataContext);
        }

        /// <summary>
        /// Always returns a wrapper; an unknown ID gives an unsaved blank FileSyncFile with
        /// ExistsInDatabase false.
        /// </summary>
        public async Task<IFileSyncFile> GetByID(Guid id)
        {
            return new FileSyncFile(dataContext, id);
        }
        public async Task<IFileSyncFile> GetFileSyncFileAsync(FilePathApp FilePath)
        {
            return this.GetFileSyncFile(FilePath);
        }
        /// <summary>
        /// Matches the path ignoring case. When several rows share the path, the first one returned
        /// is used; null means no row matched.
        /// </summary>
        public IFileSyncFile GetFileSyncFile(FilePathApp FilePath)
        {
            var con = dataContext.FileSyncDatabase.getCon();
            List<FileSyncFileDB> results = new List<FileSyncFileDB>();
            var query = "SELECT * FROM FileSyncFileDB where filePath = ? COLLATE NOCASE";
            results = con.Query<FileSyncFileDB>(query, FilePath.ToString());
            if (results != null)
            {
                if (results.Count > 0)
                {
                    return new FileSyncFile(dataContext, results[0]);
                }
            }
            return null;
        }

        /// <summary>
        /// Uses the same case-insensitive match as GetFileSyncFile but returns every matching row,
        /// so all duplicates under one path come back. An empty list means there was no match.
        /// </summary>
        public async Task<List<IFileSyncFile>> GetFileSyncFiles(FilePathApp FilePath)
        {
            var con = dataContext.FileSyncDatabase.getCon();
            List<IFileSyncFile> FileSyncFiles = new List<IFileSyncFile>();
            var results = new List<FileSyncFileDB>();
            var query = "SELECT * FROM FileSyncFileDB where filePath = ? COLLATE NOCASE";
            results = con.Query<FileSyncFileDB>(query, FilePath.ToString());
            if (results != null)
            {
                foreach(FileSyncFileDB o in results)
                {
                    FileSyncFiles.Add(new FileSyncFile(dataContext, o));
                }
            }
            return FileSyncFiles;
        }


        /// <summary>
        /// Joins each file to its topic and keeps files whose topic has this field and farm;
        /// directories are included. An empty extension keeps every row; otherwise the name must
        /// end with it, ignoring case, so ".PDF" matches "map.pdf".
        /// </summary>
        public List<IFileSyncFile> GetFileSyncFilesForField(Guid farmID, Guid fieldID, bool downloadedOnly, string extension)
        {
            var con = dataContext.FileSyncDatabase.getCon();
            List<IFileSyncFile> FileSyncFiles = new List<IFileSyncFile>();
            var query = "SELECT fsf.* FROM FileSyncTopicDB as fst INNER JOIN FileSyncFileDB as fsf on fst.fileSyncTopicID == fsf.fileSyncTopicID WHERE fst.fieldID = ? and  fst.farmID = ?";
            // The arguments follow the placeholder order in the query: field ID first, then farm
            // ID.
            foreach(FileSyncFileDB o in con.Query<FileSyncFileDB>(query, fieldID.ToString(), farmID.ToString()))
            {
                if (extension == "" || o.fileName.EndsWith(extension, StringComparison.InvariantCultureIgnoreCase))
                {
                    FileSyncFiles.Add(new FileSyncFile(dataContext, o));
                }
            }

            return FileSyncFiles;
        }

        /// <summary>
        /// Works like the field query, except that the topic's fieldID must equal the string of
        /// Guid.Empty and directories are left out.
        /// </summary>
        public List<IFileSyncFile> GetFileSyncFilesForFarm(Guid FarmID, bool DownloadedOnly, string Extension)
        {
            var con = dataContext.FileSyncDatabase.getCon();
            List<IFileSyncFile> FileSyncFiles = new List<IFileSyncFile>();
            var query = "SELECT fsf.* FROM FileSyncTopicDB as fst INNER JOIN FileSyncFileDB as fsf on fst.fileSyncTopicID == fsf.fileSyncTopicID WHERE fst.farmID = ? and fst.fieldID=? and fsf.isDirectory=0";
            foreach (FileSyncFileDB o in con.Query<FileSyncFileDB>(query, FarmID.ToString(), Guid.Empty.ToString()))
            {
                if (Extension == "" || o.fileName.EndsWith(Extension, StringComparison.InvariantCultureIgnoreCase))
                {
                    FileSyncFiles.Add(new FileSyncFile(dataContext, o));
                }
            }

            return FileSyncFiles;
        }

        /// <summary>
        /// Builds the WHERE clause from the two flags. With neither flag, every row is returned.
        /// DownloadedOnly alone gives "WHERE downloaded=1", and both flags give "WHERE downloaded=1
        /// AND isdirectory=0".
        /// </summary>
        public async Task<List<IFileSyncFile>> GetAllFileSyncFiles(bool DownloadedOnly, bool ExcludeDirectories)
        {
            var con = dataContext.FileSyncDatabase.getCon();
            List<IFileSyncFile> FileSyncFiles = new List<IFileSyncFile>();
            var query = "SELECT fsf.* FROM FileSyncFileDB as fsf";
            if(DownloadedOnly || ExcludeDirectories)
            {
                query += " WHERE ";
            }
            if (DownloadedOnly)
            {
                query += " downloaded=1 ";
            }
            if(DownloadedOnly && ExcludeDirectories)
            {
                query += " AND ";
            }
            if (ExcludeDirectories)
            {
                query += " isdirectory=0";
            }
            foreach (FileSyncFileDB o in con.Query<FileSyncFileDB>(query))
            {
                FileSyncFiles.Add(new FileSyncFile(dataContext, o));
            }
            return FileSyncFiles;
        }

        public async Task<long> GetTotalBytesDownloaded()
        {
            var con = dataContext.FileSyncDatabase.getCon();
            long bytesDownloaded = 0;
            // SQLite's total() returns a floating-point sum that is 0.0 when no row matches, so
            // the method then returns 0; the double is converted to long.
            var query = "SELECT total(fileSize) as sumFileSize FROM FileSyncFileDB WHERE downloaded = 1";
            List<GetBytesDownloadedResult> res = con.Query<GetBytesDownloadedResult>(query);
            if (res != null)
            {
                if (res.Count > 0)
                {
                    bytesDownloaded = Convert.ToInt64(res[0].sumFileSize);
                }
            }
            return bytesDownloaded;
        }

        /// <summary>
        /// Only a directory has sub-files; for a file the list is empty. The LIKE pattern appends a
        /// backslash and % to the directory path, so "Maps\North" becomes "Maps\North\%" and
        /// matches every descendant at any depth within the same topic.
        /// </summary>
        public async Task<List<IFileSyncFile>> GetSubFiles(IFileSyncFile fileSyncFile)
        {
            List<IFileSyncFile> FileSyncFiles = new List<IFileSyncFile>();
            if(fileSyncFile.IsDirectory)
            {
                var con = dataContext.FileSyncDatabase.getCon();
                var query = "SELECT * FROM FileSyncFileDB where fileSyncTopicID=? and filepath like ?";
                string directorypath = fileSyncFile.FilePath?.ToString() +"\\%";
                foreach (FileSyncFileDB o in con.Query<FileSyncFileDB>(query, fileSyncFile.FileSyncTopicID.ToString(), directorypath))
                {
                    FileSyncFiles.Add(new FileSyncFile(dataContext, o));
                }
            }

            return FileSyncFiles;
        }

        public Task<List<IFileSyncFile>> GetImmediateSubFilesOfDirectory(FilePathApp filePath)
        {
            throw new NotImplementedException();
        }

        public List<IFileSyncFile> GetAllWelsaRex()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Removes every file row in the table, across all topics.
        /// </summary>
        public void DeleteAll()
        {
            var con = dataContext.FileSyncDatabase.getCon();
            con.Query<FileSyncFileDB>("delete from FileSyncFileDB");
        }

        /// <summary>
        /// Receives the sumFileSize alias from GetTotalBytesDownloaded; the property is a double
        /// because total() yields a floating-point value.
        /// </summary>
        private class GetBytesDownloadedResult
        {
            public double sumFileSize { get; set; }
        }
        /// <summary>
        /// Groups rows by filePath and returns, once each, every path that more than one
        /// fileSyncFileID shares.
        /// </summary>
        public async Task<List<RenraTec.Models.FilePathApp>> GetDuplicateFileSyncFilePaths()
        {
            var duplicateFilePaths = new List<RenraTec.Models.FilePathApp>();
            var con = dataContext.FileSyncDatabase.getCon();

            var query = "select filePath from FileSyncFileDB group by filePath having count(fileSyncFileID) > 1";
            List<GetDuplicateFileSyncFilePathsStruct> res = con.Query<GetDuplicateFileSyncFilePathsStruct>(query);
            if (res != null)
            {
                foreach (var entry in res)
                {
                    duplicateFilePaths.Add(new RenraTec.Models.FilePathApp(entry.filePath));
                }
            }
            
            return duplicateFilePaths;
        }
        /// <summary>
        /// Receives the single filePath column of the duplicate query, and defaults to an empty
        /// string.
        /// </summary>
        private class GetDuplicateFileSyncFilePathsStruct
        {
            public string filePath { get; set; } = "";
        }

        /// <summary>
        /// Removes every file row of one topic; this statement deletes only from FileSyncFileDB.
        /// </summary>
        public async Task DeleteFileSyncFilesForTopic( Guid FileSyncTopicID)
        {
            var con = dataContext.FileSyncDatabase.getCon();
            con.Query<FileSyncFileDB>("delete from FileSyncFileDB where fileSyncTopicID=?", FileSyncTopicID.ToString());
        }
    }
}
