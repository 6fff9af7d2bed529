/*
 * Manages weed observation detail rows in the user database: lookup by ID, and saving or deleting
 * with an upload entry queued for each change. It also provides change detection, navigation to
 * the parent observation and weed, and two ways of copying. It follows the same save, upload and
 * delete pattern as the parent observation's manager.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace BelroVan
{
    public static class WeedObservationDetailDB_Manager
    {
        /// <summary>
        /// Returns a row only when exactly one matches; zero or several matches give null.
        /// </summary>
        public static WeedObservationDetailDB getWeedObservationDetail(string weedObservationDetailID)
        {
            List<WeedObservationDetailDB> l_WeedObservationDetailDB = Global.navigationState.userDatabase.getCon().Query<WeedObservationDetailDB>("select * from WeedObservationDetailDB where weedObservationDetailID=?", weedObservationDetailID);
            if (l_WeedObservationDetailDB.Count == 1)
            {
                return l_WeedObservationDetailDB[0];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Looks up the stored row by weedObservationDetailID to choose between update and insert.
        /// An existing row that matches in every compared field is left untouched and false is
        /// returned. Otherwise the row is timestamped, written, queued for upload, and true is
        /// returned.
        /// </summary>
        public static bool Save(this WeedObservationDetailDB weedObservationDetailDB)
        {
            bool recordChanged = false;
            UserDatabase userDataBase = Global.navigationState.userDatabase;
            DatabaseWrapper db = userDataBase.getCon();
            WeedObservationDetailDB previousWeedObservationDetailDB = null;
            List<WeedObservationDetailDB> l_WeedObservationDetailDB = db.Query<WeedObservationDetailDB>("select * from WeedObservationDetailDB where weedObservationDetailID=?", weedObservationDetailDB.weedObservationDetailID);
            if (l_WeedObservationDetailDB != null && l_WeedObservationDetailDB.Count > 0)
            {
                previousWeedObservationDetailDB = l_WeedObservationDetailDB[0];
            }

            if (previousWeedObservationDetailDB != null)
            {
                // Update existing record
                if (!DataIsTheSameAs(weedObservationDetailDB, previousWeedObservationDetailDB))
                {
                    // Stamped before Update and toJsonObject so the stored row and the queued JSON
                    // carry the same value. dateChanged is not among the compared fields.
                    weedObservationDetailDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                    db.Update(weedObservationDetailDB);
                    userDataBase.addUploadString(WeedObservationDetailDB_Sync.toJsonObject(weedObservationDetailDB, false), weedObservationDetailDB.weedObservationDetailID, typeof(WeedObservationDetailDB).ToString());
                    recordChanged = true;
                }
            }
            else
            {
                // Insert new record
                weedObservationDetailDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                db.Insert(weedObservationDetailDB);
                userDataBase.addUploadString(WeedObservationDetailDB_Sync.toJsonObject(weedObservationDetailDB, false), weedObservationDetailDB.weedObservationDetailID, typeof(WeedObservationDetailDB).ToString());
                recordChanged = true;
            }
            return recordChanged;
        }

        /// <summary>
        /// Queues the upload entry, with true as the second toJsonObject argument, before removing
        /// the row by weedObservationDetailID.
        /// </summary>
        public static void Delete(this WeedObservationDetailDB weedObservationDetailDB)
        {
            UserDatabase userDataBase = Global.navigationState.userDatabase;
            DatabaseWrapper db = userDataBase.getCon();
            weedObservationDetailDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
            userDataBase.addUploadString(WeedObservationDetailDB_Sync.toJsonObject(weedObservationDetailDB, true), weedObservationDetailDB.weedObservationDetailID, typeof(WeedObservationDetailDB).ToString());
            db.Query<WeedObservationDetailDB>("delete from WeedObservationDetailDB where weedObservationDetailID=?", weedObservationDetailDB.weedObservationDetailID);
        }

        /// <summary>
        /// Returns true if the compared data fields of weedObservationDetail1 
        /// contain the same data as in weedObservationDetail2.
        /// </summary>
        private static bool DataIsTheSameAs(this WeedObservationDetailDB weedObservationDetail1, WeedObservationDetailDB weedObservationDetail2)
        {
            // Compares nine fields, dateCreated among them, and skips dateChanged and
            // previousDateChanged. It is private, so only Save uses it.
            if (weedObservationDetail1.weedObservationDetailID != weedObservationDetail2.weedObservationDetailID)
                return false;
            if (weedObservationDetail1.weedObservationID != weedObservationDetail2.weedObservationID)
                return false;
            if (weedObservationDetail1.weedID != weedObservationDetail2.weedID)
                return false;
            if (weedObservationDetail1.weedStage != weedObservationDetail2.weedStage)
                return false;
            if (weedObservationDetail1.severity != weedObservationDetail2.severity)
                return false;
            if (weedObservationDetail1.distribution != weedObservationDetail2.distribution)
                return false;
            // dateCreated is compared with CompareTo, so equal values held in separate objects
            // still match.
            if (weedObservationDetail1.dateCreated.CompareTo(weedObservationDetail2.dateCreated) != 0)
                return false;
            if (weedObservationDetail1.weedName != weedObservationDetail2.weedName)
                return false;
            if (weedObservationDetail1.weedType != weedObservationDetail2.weedType)
                return false;
            return true;
        }

        public static WeedObservationDB getWeedObservation(this WeedObservationDetailDB weedObservationDetailDB)
        {
            return WeedObservationDB_Manager.getWeedObservation(weedObservationDetailDB.weedObservationID);
        }
        
        public static WeedDB getWeed(this WeedObservationDetailDB weedObservationDetailDB)
        {
            return WeedDB_Manager.getWeed(weedObservationDetailDB.weedID);
        }

        /// <summary>
        /// Copies every field, including the detail's own ID and its parent ID, so saving the clone
        /// targets the source's row.
        /// </summary>
        public static WeedObservationDetailDB Clone(this WeedObservationDetailDB source)
        {
            WeedObservationDetailDB destination = new WeedObservationDetailDB
            {
                dateChanged = source.dateChanged,
                dateCreated = source.dateCreated,
                distribution = source.distribution,
                previousDateChanged = source.previousDateChanged,
                severity = source.severity,
                weedID = source.weedID,
                weedName = source.weedName,
                weedObservationDetailID = source.weedObservationDetailID,
                weedObservationID = source.weedObservationID,
                weedStage = source.weedStage,
                weedType = source.weedType
            };
            return destination;
        }

        /// <summary>
        /// Unlike Clone, this overwrites an existing instance in place, including its
        /// weedObservationDetailID. A destination saved afterwards therefore updates the source's
        /// row.
        /// </summary>
        public static void CopyInto(this WeedObservationDetailDB source, WeedObservationDetailDB destination)
        {
            destination.dateChanged = source.dateChanged;
            destination.dateCreated = source.dateCreated;
            destination.distribution = source.distribution;
            destination.previousDateChanged = source.previousDateChanged;
            destination.severity = source.severity;
            destination.weedID = source.weedID;
            destination.weedName = source.weedName;
            destination.weedObservationDetailID = source.weedObservationDetailID;
            destination.weedObservationID = source.weedObservationID;
            destination.weedStage = source.weedStage;
            destination.weedType = source.weedType;
        }
    }
}
