/*
 * Builds FileSyncArchiveHistory objects, either new or loaded by ID, and queries the file-sync
 * database for the history of one topic and file path. Query results are wrapped with the
 * constructor that marks rows as already stored. The query methods log exceptions and return null
 * or the list gathered so far instead of throwing. DeleteAllFileSyncArchiveHistories clears the
 * whole table.
 */
using System;
using System.Collections.Generic;
using RenraTec;
using SQLite;
using RenraTec.Models.FileSync;
using System.Threading.Tasks;
using RenraTec.Models;
using System.Linq;

namespace BelroVan
{
    public class FileSyncArchiveHistoryRepository : IFileSyncArchiveHistoryRepository
    {
        CRDataContext dataContext;

        public FileSyncArchiveHistoryRepository(CRDataContext dataContext)
        {
            this.dataContext = dataContext;
        }


        /// <summary>
        /// Does not check whether the row exists. A missing ID gives an object whose
        /// ExistsInDatabase is false.
        /// </summary>
        public async Task<IFileSyncArchiveHistory> GetByID(Guid id)
        {
            return new FileSyncArchiveHistory(dataContext, id);
        }

        public IFileSyncArchiveHistory CreateNew()
        {
            return new FileSyncArchiveHistory(this.dataContext);
        }

        /// <summary>
        /// Matches the topic ID and the exact string form of the file path. Returns the row with
        /// the highest opTimeStamp, or null when nothing matches or the query fails.
        /// </summary>
        public async Task<IFileSyncArchiveHistory> GetMostRecentFileSyncArchiveHistory(IFileSyncTopic fileSyncTopic, IFileSyncFile fileSyncFile)
        {
            IFileSyncArchiveHistory ret = null;


            DatabaseWrapper dbWrapper = dataContext.FileSyncDatabase.getCon();
            try
            {
                // When two rows share the highest opTimeStamp, this SQL does not fix which one is
                // returned.
                var sqlStr = "SELECT * FROM FileSyncArchiveHistoryDB WHERE fileSyncTopicID=? and filePath=? ORDER BY opTimeStamp desc limit 1;";
                var flds = dbWrapper.Query<FileSyncArchiveHistoryDB>(sqlStr, fileSyncTopic.FileSyncTopicID.ToString(),fileSyncFile.FilePath.ToString());

                if (flds != null && flds.Count > 0)
                {
                    ret = new FileSyncArchiveHistory(dataContext, flds[0]);
                }
            }
            catch(Exception ex)
            {
                dataContext.Logger.Error("FileSyncArchiveHistoryRepository - GetMostRecentFileSyncArchiveHistory - " + ex.ToString());
            }

            return ret;
        }

        /// <summary>
        /// Returns rows oldest first by opTimeStamp. After an error the list may be empty or only
        /// partly filled.
        /// </summary>
        public async Task<List<IFileSyncArchiveHistory>> FileSyncArchiveHistories(IFileSyncTopic fileSyncTopic, IFileSyncFile fileSyncFile)
        {

            var ret = new List<IFileSyncArchiveHistory>();
            DatabaseWrapper dbWrapper = dataContext.FileSyncDatabase.getCon();
            try
            {
                var sqlStr = "SELECT * FROM FileSyncArchiveHistoryDB WHERE fileSyncTopicID=? and filePath=? ORDER BY opTimeStamp;";
                var flds = dbWrapper.Query<FileSyncArchiveHistoryDB>(sqlStr, fileSyncTopic.FileSyncTopicID.ToString(), fileSyncFile.FilePath.ToString());

                if (flds != null)
                {
                    foreach (FileSyncArchiveHistoryDB fld in flds)
                    {
                        ret.Add(new FileSyncArchiveHistory(dataContext, fld));
                    }
                }
            }
            catch(Exception ex)
            {
                dataContext.Logger.Error(String.Format("FileSyncArchiveHistoryRepository - FileSyncArchiveHistories - {0}", ex));
            }

            return ret;

        }

        /// <summary>
        /// Removes every archive history row for all topics and files.
        /// </summary>
        public async Task DeleteAllFileSyncArchiveHistories()
        {
            dataContext.FileSyncDatabase.getCon().Query<FileSyncArchiveHistoryDB>("delete from FileSyncArchiveHistoryDB");
        }
    }


}
