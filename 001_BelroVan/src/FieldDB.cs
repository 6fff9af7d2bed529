/*
 * Describes one farm field as a SQLite row. It holds the field's name and land location, its GPS
 * and nominal acreage with their unit, its sync directory, warnings and soil-survey link, and the
 * change stamps used by FieldDB_Sync.
 */
using System;
using SQLite;
using System.Globalization;

namespace BelroVan
{
    public class FieldDB
    {
        /// <summary>
        /// fieldID is both the primary key and indexed. Sync deletes and rebuilds rows by this
        /// value.
        /// </summary>
        [PrimaryKey, Indexed]
        public String fieldID { get; set; }
        public String fieldName { get; set; }
        public String landLocation { get; set; }

        public double acresGPS { get; set; }
        public double acresNominal { get; set; }
        public String previousDateChanged { get; set; }
        public String dateChanged { get; set; }

        public bool active { get; set; }  

        public String farmFieldSettingID { get; set; }

        public String fileSyncDirectoryName { get; set; }
        public String vrWarnings { get; set; }
        public bool testField { get; set; }

        public String landForms { get; set; }

        public long soilSurveyPolygonID { get; set; }

        public String acresUnit { get; set; }

        public FieldDB()
        {

            fieldID = Guid.NewGuid().ToString();
            fieldName = "";
            landLocation = "";

            acresGPS = 0;
            acresNominal = 0;
            active = false;

            // farmFieldSettingID starts as the Guid.Empty text rather than a new GUID.
            // FieldDB_Sync neither sends nor reads it.
            farmFieldSettingID = Guid.Empty.ToString();

            previousDateChanged = "0";
            dateChanged = System.DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);

            fileSyncDirectoryName = "";
            vrWarnings = "";
            testField = false;
            // "acres" is the default unit. FieldDB_Sync keeps it for payloads older than version
            // 5, which carry no AcresUnit.
            acresUnit = "acres";

            landForms = "";
            soilSurveyPolygonID = 0;
        }

    }
}
