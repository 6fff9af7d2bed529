/*
 * Loads tissue test rows by ID and lets a test reach its field area and its field. An ID equal to
 * Guid.Empty's string form is treated as no link, so the method returns null without querying.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelroVan
{
    public static class TissueTestDB_Manager
    {
        public static TissueTestDB getTissueTest(string tissueTestID)
        {
            List<TissueTestDB> tissueTestDBs = Global.navigationState.userDatabase.getCon().Query<TissueTestDB>("select * from TissueTestDB where tissueTestID=?", tissueTestID);

            if (tissueTestDBs.Count == 1)
                return tissueTestDBs[0];

            return null;
        }

        public static TissueTestFieldAreaDB TissueTestFieldArea(this TissueTestDB tissueTestDB)
        {
            TissueTestFieldAreaDB tissueTestFieldAreaDB = null;

            // A null ID does not equal that string, so it still goes on to the lookup.
            if (tissueTestDB.tissueTestFieldAreaID != Guid.Empty.ToString())
                tissueTestFieldAreaDB = TissueTestFieldAreaDB_Manager.getTissueTestFieldArea(tissueTestDB.tissueTestFieldAreaID);

            return tissueTestFieldAreaDB;
        }

        public static FieldDB FieldDB(this TissueTestDB tissueTestDB)
        {
            FieldDB fieldDB = null;

            if (tissueTestDB.fieldID != Guid.Empty.ToString())
                fieldDB = FieldDB_Manager.getField(tissueTestDB.fieldID);

            return fieldDB;
        }
    }
}
