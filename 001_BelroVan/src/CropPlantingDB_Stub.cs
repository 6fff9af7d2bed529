/*
 * A light row for lists of plantings, holding field name, acres, unit and crop year. It sorts by
 * crop year with the newest first, then by field name using StringLogicalComparer, then by acres
 * with the largest first.
 */
using System;
using RenraTec.Helper;

namespace BelroVan
{
    /// <summary>
    /// This class represents a minimal set of data needed for
    /// lists of field crop plantings.
    /// </summary>
    public class CropPlantingDB_Stub : IComparable<CropPlantingDB_Stub>
    {
        public string cropPlantingID { get; set; }
        public string fieldName { get; set; }

        public double acres { get; set; }
        public int cropYear { get; set; }
        public string acresUnit { get; set; }

        /// <summary>
        /// Defaults: the Guid.Empty string as ID, an empty name, zero acres, year zero and the unit
        /// "acres".
        /// </summary>
        public CropPlantingDB_Stub()
        {
            cropPlantingID = Guid.Empty.ToString();
            fieldName = "";
            acres = 0.00;
            cropYear = 0;
            acresUnit = "acres";
        }

        public int  CompareTo(CropPlantingDB_Stub cropplanting2)
        {
            int result = 0;
            if (this.cropYear != cropplanting2.cropYear)
            {
                // The year comparison is negated, so later years sort first: 2023 against 2022
                // gives 1 from CompareTo, which becomes -1, and 2023 comes first.
                result = -1 * this.cropYear.CompareTo(cropplanting2.cropYear);
            }
            else if (this.fieldName != cropplanting2.fieldName)
            {
                result = result = StringLogicalComparer.Compare(this.fieldName, cropplanting2.fieldName);
            }
            else
            {
                // With the same year and field name, the larger acreage sorts first; equal acres
                // give 0.
                result = -1 * this.acres.CompareTo(cropplanting2.acres);
            }
            return result;
        }

    }
}
