/*
 * Reads soil test sample names from the global user database, either one by ID or all of them for
 * a field.
 */
using System.Collections.Generic;

namespace BelroVan
{
    public static class SoilTestSampleNameDB_Manager
    {
        /// <summary>
        /// Returns null unless exactly one row has this soilTestSampleNameID.
        /// </summary>
        public static SoilTestDB getSoilTestSampleName(string soilTestSampleNameID)
        {
            var q = Global.navigationState.userDatabase.getCon().Query<SoilTestDB>("select * from SoilTestSampleNameDB where soilTestSampleNameID=?", soilTestSampleNameID);
            if (q.Count == 1)
            {
                return q[0];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Gets list of soil test sample name from the database.
        /// </summary>
        /// <param name="fieldDB">FieldDB object.</param>
        /// <returns>List of SoilTestSampleNameDB.</returns>
        public static List<SoilTestSampleNameDB> SoilTestSampleNames(this FieldDB fieldDB)
        {
            // Starts empty, so a null field returns an empty list rather than null and no query
            // runs.
            var fieldSoilSamplingSqids = new List<SoilTestSampleNameDB>();
            var con = Global.navigationState.userDatabase.getCon();
            if (fieldDB != null)
            {
                var q = @"SELECT * FROM SoilTestSampleNameDB
						WHERE fieldID=? ";

                // Rows come back in database order; no sorting is applied.
                fieldSoilSamplingSqids = con.Query<SoilTestSampleNameDB>(q, fieldDB.fieldID);
            }
            return fieldSoilSamplingSqids;
        }
    }
}
