using System;
using System.Collections.Generic;
using System.Linq;

namespace BelroVan
{
    // Used for both Consultant/CompanyDB relationship as well as company level settings data storage
    public static class CompanyDB_Manager
    {
        /// <summary>
        /// Returns null both when there is no row and when more than one row shares the ID.
        /// </summary>
        public static CompanyDB getCompany(UserDatabase dbconn, string companyID)
        {
            // check in local database for company
            List<CompanyDB> companies = dbconn.getCon().Query<CompanyDB>("select * from CompanyDB where companyID=?", companyID);
            if (companies.Count == 1) // should be 1 or 0 in the list...
            {
                return companies[0];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns true only when a row was inserted or updated; an unchanged company is neither
        /// written nor queued for upload.
        /// </summary>
        public static bool Save(this CompanyDB companyDB, UserDatabase userDatabase)
        {
            bool dataChanged = false;
            DatabaseWrapper dbconn = userDatabase.getCon();

            CompanyDB companyDBInLocal = null;
            List<CompanyDB> companys = dbconn.Query<CompanyDB>("select * from CompanyDB where companyID=?", companyDB.companyID);
            if (companys != null && companys.Count > 0)
                companyDBInLocal = companys[0];

            if (companyDBInLocal != null)     // RECORD exists locally
            {
                // Only the fields compared in DataIsTheSameAs can make an existing row count as
                // changed.
                if (!(companyDB.DataIsTheSameAs(companyDBInLocal)))  // if NOT the same, then update
                {
                    // Update local DB
                    companyDB.dateChanged = DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    dbconn.Update(companyDB);

                    // Add to upload list so other app's will get a new value from server
                    userDatabase.addUploadString(CompanyDB_Sync.toJsonObject(companyDB, false), companyDB.companyID, typeof(CompanyDB).ToString());
                    dataChanged = true;
                }
            }
            else    // RECORD does not exist locally
            {
                // Add it to the local database
                companyDB.dateChanged = DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture);
                dbconn.Insert(companyDB);

                // Add to upload list so other app's will get a new value from server
                userDatabase.addUploadString(CompanyDB_Sync.toJsonObject(companyDB, false), companyDB.companyID, typeof(CompanyDB).ToString());
                dataChanged = true;
            }

            return dataChanged;

        }
        
        /// <summary>
        /// Private comparison used only by Save; a field not listed here never triggers an update
        /// or an upload.
        /// </summary>
        private static bool DataIsTheSameAs(this CompanyDB companyDB1, CompanyDB companyDB2)
        {
            if (companyDB1.companyID != companyDB2.companyID)
                return false;
            if (companyDB1.companyName != companyDB2.companyName)
                return false;
            if (companyDB1.description != companyDB2.description)
                return false;
            if (companyDB1.website != companyDB2.website)
                return false;
            if (companyDB1.companyType != companyDB2.companyType)
                return false;
            if (companyDB1.logoFileReferenceID != companyDB2.logoFileReferenceID)
                return false;
            if (companyDB1.fileSyncDirectoryName != companyDB2.fileSyncDirectoryName)
                return false;

            return true;
        }

    }
}
