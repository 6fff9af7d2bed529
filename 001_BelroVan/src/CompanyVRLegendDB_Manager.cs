/*
 * Reads and writes CompanyVRLegendDB rows through the connection a UserDatabase hands out, and
 * queues a JSON copy of every write for upload. Save looks up the stored row by companyVrLegendID.
 * It updates only when one of the compared columns differs, inserts when no row exists, and
 * records an upload string in both cases. Delete queues the upload first and then removes the row.
 * The single-row lookup returns null unless exactly one row matches.
 */
namespace BelroVan
{
    /// <summary>
    /// This class handles CompanyVRLegendDB database operations.
    /// </summary>
    public static class CompanyVRLegendDB_Manager
    {
        /// <summary>
        /// Fetches a legend from the database.
        /// </summary>
        /// <param name="dbconn">this is a UserDatabase</param>
        /// <param name="companyVRLegendID">this is a string representing the GUID of a legend</param>
        /// <returns>CompanyVRLegendDB</returns>
        public static CompanyVRLegendDB getCompanyLegend(UserDatabase dbconn, string companyVRLegendID)
        {
            // The ID is bound to the ? placeholder; zero matches and duplicate matches both fall
            // through to null.
            var userLegends = dbconn.getCon().Query<CompanyVRLegendDB>("select * from CompanyVRLegendDB where companyVRLegendID=?", companyVRLegendID);
            if (userLegends.Count == 1)
                return userLegends[0];
            
            return null;
        }

        /// <summary>
        /// Fetches a list of legends from the database
        /// </summary>
        /// <param name="dbconn">this is a UserDatabase object</param>
        /// <param name="companyID">this is a string represenging a GUID of a company</param>
        /// <returns>List of CompanyVRLegendDB</returns>
        public static System.Collections.Generic.List<CompanyVRLegendDB> getCustomCompanyLegends(UserDatabase dbconn, string companyID)
        {
            // The list comes back as the query gives it, holding every legend whose companyID
            // matches.
            var userLegends = dbconn.getCon().Query<CompanyVRLegendDB>("select * from CompanyVRLegendDB where companyID=?", companyID);

            return userLegends;
        }

        public static bool Save(this CompanyVRLegendDB legendDB, UserDatabase userDatabase)
        {
            bool wasChanged = false;
            var dbconn = userDatabase.getCon();

            CompanyVRLegendDB existingLegend = null!;
            // Only the first matching row is treated as the stored copy; the null check guards the
            // list itself, not its items.
            System.Collections.Generic.List<CompanyVRLegendDB> companyLegend = dbconn.Query<CompanyVRLegendDB>("select * from CompanyVRLegendDB where companyVrLegendID=?", legendDB.companyVrLegendID);
            if ((companyLegend!=null)&&(companyLegend.Count>0))
                existingLegend = companyLegend[0];

            if (existingLegend != null)
            {
                // Only the five columns in DataIsTheSameAs are compared, so if nothing else
                // differs no update or upload happens and Save returns false.
                bool isTheSame = DataIsTheSameAs(legendDB, existingLegend);
                if (!isTheSame)
                {
                    dbconn.Update(legendDB);
                    userDatabase.addUploadString(CompanyVRLegendDB_Sync.toJsonObject(legendDB, false), legendDB.companyVrLegendID, typeof(CompanyVRLegendDB).ToString());
                    wasChanged = true;
                }
            }
            else
            {
                 // No stored row has this ID, so the legend is inserted and queued, and this path
                 // always reports a change.
                 dbconn.Insert(legendDB);
                 userDatabase.addUploadString(CompanyVRLegendDB_Sync.toJsonObject(legendDB, false), legendDB.companyID, typeof(CompanyVRLegendDB).ToString());
                 wasChanged = true;
            }

            return wasChanged; 
        }

        /// <summary>
        /// Returns false at the first mismatch among ID, companyID, legendData, deleted and
        /// revisionID, and true only if all five match.
        /// </summary>
        private static bool DataIsTheSameAs(this CompanyVRLegendDB companyDB1, CompanyVRLegendDB companyDB2)
        {
            if (companyDB1.companyVrLegendID != companyDB2.companyVrLegendID)
                return false;
            if (companyDB1.companyID != companyDB2.companyID)
                return false;
            if (companyDB1.legendData != companyDB2.legendData)
                return false;
            if (companyDB1.deleted != companyDB2.deleted)
                return false;
            if (companyDB1.revisionID != companyDB2.revisionID)
                return false;
            return true;
        }

        public static void Delete(this CompanyVRLegendDB legendDB, UserDatabase dbconn)
        {
            var _DB = dbconn.getCon();
            // The upload is queued with the delete flag true before the row is removed; nothing
            // checks that the row existed first.
            dbconn.addUploadString(CompanyVRLegendDB_Sync.toJsonObject(legendDB,true), legendDB.companyVrLegendID, typeof(CompanyVRLegendDB).ToString());
            _DB.Query<CompanyVRLegendDB>("delete from CompanyVRLegendDB where companyVrLegendID=?", legendDB.companyVrLegendID);
        }


    }
}
