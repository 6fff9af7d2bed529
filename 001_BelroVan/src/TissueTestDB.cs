/*
 * Defines the SQLite row for one tissue test report. For each element it holds a measured value,
 * an interpretation, and a low and a high bound, all as strings. It also holds import metadata and
 * links to the field, field area, sample name and GPS location by ID. The constructor gives every
 * column a non-null default, so a new object can be inserted at once. TissueTestComparer orders
 * lists of these rows by import day, newest first, and uses the field areas' sortOrder to order
 * tests imported on the same day.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;


using SQLite;  //required for DB access

namespace BelroVan
{
    /// <summary>
    /// Keyed by tissueTestID. The links to other tables are plain string IDs with no foreign-key
    /// attributes, so keeping them consistent is left to callers and to the sync code.
    /// </summary>
    public class TissueTestDB
    {
        [PrimaryKey, Indexed]
        public string tissueTestID { get; set; }
        public string tissueTestFieldAreaID { get; set; }
        public string tissueTestSampleNameID { get; set; }
        public string fieldID { get; set; }
        public string gpsLocationID { get; set; }

        public string reportNumber { get; set; }
        public DateTime reportDate { get; set; }
        public string importPath { get; set; }
        public string importType { get; set; }
        public string importFileName { get; set; }
        public DateTime importDate { get; set; }
        public string importDescription { get; set; }
        public string sampleID { get; set; }
        public string labNumber { get; set; }
        public string growthStage { get; set; }
        /// <summary>
        /// Results are kept as text, so "" means no value, and any numeric use needs parsing first.
        /// </summary>
        public string ca_Percent { get; set; }
        public string k_Percent { get; set; }
        public string mg_Percent { get; set; }
        public string n_Percent { get; set; }
        public string na_Percent { get; set; }
        public string p_Percent { get; set; }
        public string s_Percent { get; set; }
        public string cl_Percent { get; set; }
        public string b_ppm { get; set; }
        public string cu_ppm { get; set; }
        public string fe_ppm { get; set; }
        public string mn_ppm { get; set; }
        public string zn_ppm { get; set; }
        public string ca_Interp { get; set; }
        public string k_Interp { get; set; }
        public string mg_Interp { get; set; }
        public string n_Interp { get; set; }
        public string na_Interp { get; set; }
        public string p_Interp { get; set; }
        public string s_Interp { get; set; }
        public string cl_Interp { get; set; }
        public string b_Interp { get; set; }
        public string cu_Interp { get; set; }
        public string fe_Interp { get; set; }
        public string mn_Interp { get; set; }
        public string zn_Interp { get; set; }
        public string ca_Percent_Low { get; set; }
        public string k_Percent_Low { get; set; }
        public string mg_Percent_Low { get; set; }
        public string n_Percent_Low { get; set; }
        public string na_Percent_Low { get; set; }
        public string p_Percent_Low { get; set; }
        public string s_Percent_Low { get; set; }
        public string cl_Percent_Low { get; set; }
        public string b_ppm_Low { get; set; }
        public string cu_ppm_Low { get; set; }
        public string fe_ppm_Low { get; set; }
        public string mn_ppm_Low { get; set; }
        public string zn_ppm_Low { get; set; }
        public string ca_Percent_High { get; set; }
        public string k_Percent_High { get; set; }
        public string mg_Percent_High { get; set; }
        public string n_Percent_High { get; set; }
        public string na_Percent_High { get; set; }
        public string p_Percent_High { get; set; }
        public string s_Percent_High { get; set; }
        public string cl_Percent_High { get; set; }
        public string b_ppm_High { get; set; }
        public string cu_ppm_High { get; set; }
        public string fe_ppm_High { get; set; }
        public string mn_ppm_High { get; set; }
        public string zn_ppm_High { get; set; }
        public string crop { get; set; }
        public string importedByFarmContactID { get; set; }

        /// <summary>
        /// The change stamps are strings, and dateChanged holds DateTime ticks as decimal text.
        /// </summary>
        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }

        public TissueTestDB()
        {
            // A new GUID per instance makes each new object a distinct row; the sync reader
            // replaces it with the server's ID.
            tissueTestID = Guid.NewGuid().ToString();
            // Unset links get the text of Guid.Empty rather than null.
            tissueTestFieldAreaID = Guid.Empty.ToString();
            tissueTestSampleNameID = Guid.Empty.ToString();
            fieldID = Guid.Empty.ToString();
            gpsLocationID = Guid.Empty.ToString();
            reportNumber = "";
            // Both dates default to the moment of construction in UTC.
            reportDate = DateTime.UtcNow;
            importPath = "";
            importType = "";
            importFileName = "";
            importDate = DateTime.UtcNow;
            importDescription = "";
            sampleID = "";
            labNumber = "";
            growthStage = "";
            ca_Percent = "";
            k_Percent = "";
            mg_Percent = "";
            n_Percent = "";
            na_Percent = "";
            p_Percent = "";
            s_Percent = "";
            cl_Percent = "";
            b_ppm = "";
            cu_ppm = "";
            fe_ppm = "";
            mn_ppm = "";
            zn_ppm = "";
            ca_Interp = "";
            k_Interp = "";
            mg_Interp = "";
            n_Interp = "";
            na_Interp = "";
            p_Interp = "";
            s_Interp = "";
            cl_Interp = "";
            b_Interp = "";
            cu_Interp = "";
            fe_Interp = "";
            mn_Interp = "";
            zn_Interp = "";
            ca_Percent_Low = "";
            k_Percent_Low = "";
            mg_Percent_Low = "";
            n_Percent_Low = "";
            na_Percent_Low = "";
            p_Percent_Low = "";
            s_Percent_Low = "";
            cl_Percent_Low = "";
            b_ppm_Low = "";
            cu_ppm_Low = "";
            fe_ppm_Low = "";
            mn_ppm_Low = "";
            zn_ppm_Low = "";
            ca_Percent_High = "";
            k_Percent_High = "";
            mg_Percent_High = "";
            n_Percent_High = "";
            na_Percent_High = "";
            p_Percent_High = "";
            s_Percent_High = "";
            cl_Percent_High = "";
            b_ppm_High = "";
            cu_ppm_High = "";
            fe_ppm_High = "";
            mn_ppm_High = "";
            zn_ppm_High = "";
            crop = "";
            importedByFarmContactID = Guid.Empty.ToString();

            // A new record starts with the previous stamp "0" and the current stamp set to now in
            // ticks. Ticks count 100-nanosecond steps, so two stamps taken one second apart differ
            // by 10,000,000.
            previousDateChanged = "0";
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Sorts tissue tests newest import day first and breaks same-day ties by field-area order. The
    /// field-area list is held by reference, so later edits to that list change the ordering.
    /// </summary>
    public class TissueTestComparer : IComparer<TissueTestDB>
    {

        private List<TissueTestFieldAreaDB> _TissueTestFieldAreas;
        public TissueTestComparer(List<TissueTestFieldAreaDB> tissuetestfieldareas) 
        {
            _TissueTestFieldAreas = tissuetestfieldareas;
            

        }


        /// <summary>
        /// Example: if item1 was imported one day after item2, the day comparison gives 1 and the
        /// method returns -1, placing item1 first. On the same day, with both areas found in the
        /// list, a sortOrder of 2 against 5 returns -1. If either area is missing, or the list is
        /// null or empty, the full import timestamps decide, earlier first.
        /// </summary>
        public int Compare(TissueTestDB item1, TissueTestDB item2)
        {
            try
            {
                // Rebuilding each date from year, month and day drops the time of day, so imports
                // at any time on one calendar day count as equal here.
                DateTime date1 = new DateTime(item1.importDate.Year, item1.importDate.Month, item1.importDate.Day);
                DateTime date2 = new DateTime(item2.importDate.Year, item2.importDate.Month, item2.importDate.Day);

                if (date1 != date2)
                {
                    return -1 * date1.CompareTo(date2);
                }
                else
                {
                    if(_TissueTestFieldAreas != null && _TissueTestFieldAreas.Count > 0)
                    {
                        // FirstOrDefault takes the first area with a matching ID and returns null
                        // when none matches, which sends the pair to the timestamp fallback.
                        TissueTestFieldAreaDB tissueTestFieldArea1 = _TissueTestFieldAreas.FirstOrDefault(t=>t.tissueTestFieldAreaID == item1.tissueTestFieldAreaID);
                        TissueTestFieldAreaDB tissueTestFieldArea2 = _TissueTestFieldAreas.FirstOrDefault(t => t.tissueTestFieldAreaID == item2.tissueTestFieldAreaID);

                        if(tissueTestFieldArea1 != null && tissueTestFieldArea2 != null)
                        {
                            return tissueTestFieldArea1.sortOrder.CompareTo(tissueTestFieldArea2.sortOrder);
                        }
                    }

                    return item1.importDate.CompareTo(item2.importDate);
                }
            }
            catch(Exception)
            {
                // Any exception, such as one caused by a null item, makes the pair compare as
                // equal instead of aborting the sort.
                return 0;
            }

        }
    }

}
