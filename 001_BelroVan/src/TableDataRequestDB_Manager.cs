/*
 * Manages TableDataRequestDB rows, which track table downloads for each object type through a
 * queueSeq and a targetQueueSeq. Requests are listed, optionally without errored ones, passed to
 * SyncServer.DownloadChangesForOneTable, and updated as their sequence values change.
 * RemoveCompletedRequests then deletes every request whose queueSeq equals its targetQueueSeq.
 * SetTargetQueueSeq and SetAllDownloaded catch exceptions, write them to the console and return
 * false; RemoveCompletedRequests only catches and writes them.
 */
using System;
using System.Collections.Generic;

namespace BelroVan
{
    public static class TableDataRequestDB_Manager
    {
        /// <summary>
        /// Passing false keeps only rows whose errors column is 0.
        /// </summary>
        public static List<TableDataRequestDB> TableDownloadRequests(Boolean IncludedErrored)
        {
            DatabaseWrapper db = Global.navigationState.userDatabase.getCon();

            if (IncludedErrored)
            {
                return db.Query<TableDataRequestDB>("SELECT * from TableDataRequestDB"); ;
            }
            else
                return db.Query<TableDataRequestDB>("SELECT * from TableDataRequestDB WHERE errors=0 "); ;

        }

        /// <summary>
        /// Requests already marked errors are skipped without contacting the server; otherwise the
        /// request row itself is passed along with the sync status and the cancellation token.
        /// </summary>
        public static bool ProcessTableDownloadRequest(this TableDataRequestDB tableDownloadRequestDB, UserDatabase db, GlobalDatabase globalDB,
            ClientDeviceUserDB clientDeviceUserDb, SyncServer syncServer, SyncStatus syncStatus, System.Threading.CancellationToken cancellationToken)
        {
            Boolean errors = false;
            if (!tableDownloadRequestDB.errors)
            {
                syncServer.DownloadChangesForOneTable(db, globalDB, clientDeviceUserDb, tableDownloadRequestDB.objectType, tableDownloadRequestDB,
                    syncStatus, cancellationToken);
            }
            return errors;
        }

        /// <summary>
        /// Stores the new queueSeq on the passed object and writes the row back through Update.
        /// </summary>
        public static Boolean SetQueueSeq(this TableDataRequestDB tableDownloadRequestDB, string queueSeq)
        {
            Boolean saved = false;

            DatabaseWrapper db = Global.navigationState.userDatabase.getCon();
            tableDownloadRequestDB.queueSeq = queueSeq;
            db.Update(tableDownloadRequestDB);

            return saved;
        }

        /// <summary>
        /// Sets the target on every row with this objectType; true means the statement ran without
        /// throwing, not that any row matched.
        /// </summary>
        public static Boolean SetTargetQueueSeq(String objectType, string targetQueueSeq)
        {
            Boolean saved = false;

            try
            {
                Global.navigationState.userDatabase.getCon().Query<TableDataRequestDB>
                        ("update TableDataRequestDB set targetQueueSeq= ? where objectType=?",
                                 targetQueueSeq, objectType);
                saved = true;

            }
            catch (Exception e)
            {
                Console.WriteLine("TableDataRequestDB_Manager-->SetTargetQueueSeq(String objectType , String targetQueueSeq) Error:" + e.ToString());
            }

            return saved;
        }

        /// <summary>
        /// Returns null unless exactly one request exists for the object type.
        /// </summary>
        public static TableDataRequestDB GetTableDataRequestDB(String objectType)
        {
            TableDataRequestDB tableDataRequestDB = null;
            List<TableDataRequestDB> TableDataRequestList = Global.navigationState.userDatabase.getCon()
                .Query<TableDataRequestDB>("SELECT * from TableDataRequestDB WHERE objectType=?", objectType);
            if (TableDataRequestList.Count == 1)
                tableDataRequestDB = TableDataRequestList[0];

            return tableDataRequestDB;
        }


        /// <summary>
        /// Writes the passed row back through Update.
        /// </summary>
        public static Boolean Save(this TableDataRequestDB tableDataRequestDB)
        {
            Boolean saved = false;
            Global.navigationState.userDatabase.getCon().Update(tableDataRequestDB);
            return saved;
        }

        public static Boolean RemoveCompletedRequests()
        {
            Boolean saved = false;
            DatabaseWrapper db = Global.navigationState.userDatabase.getCon();

            try
            {
                // A request counts as complete once its queue sequence equals its target.
                db.Execute("DELETE FROM TableDataRequestDB WHERE QueueSeq = TargetQueueSeq");
            }
            catch (Exception e)
            {
                Console.WriteLine("TableDataRequestDB_Manager.RemoveCompletedRequests Failed, Error:" + e.ToString());
            }
            return saved;
        }



        public static Boolean SetAllDownloaded(String objectType, Boolean AllDownloaded)
        {
            Boolean saved = false;
            String strsql = "";
            try
            {
                DatabaseWrapper db = Global.navigationState.userDatabase.getCon();
                String allDown = AllDownloaded ? "1" : "0";
                // The flag is inlined as a literal 1 or 0, while objectType stays a bound
                // parameter.
                strsql = "update TableDataRequestDB set allDownloaded = " + allDown +
                    " where objectType=?";

                db.Query<TableDataRequestDB>(strsql, objectType);
                saved = true;
            }
            catch (Exception e)
            {
                Console.WriteLine("TableDataRequestDB_Manager.SetAllDownloaded strsql:" + strsql  + " Error:" + e.ToString());
                saved = false;
            }

            return saved;

        }
    }
}
