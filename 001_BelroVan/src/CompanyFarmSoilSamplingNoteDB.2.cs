/*
 * Defines the SQLite row for a soil sampling note tied to a company and a farm, holding a default
 * sample type, a season, the note text and change stamps.
 */
using System;
using System.Globalization;
using SQLite;

namespace BelroVan
{
    public class CompanyFarmSoilSamplingNoteDB
    {
        [PrimaryKey]
        public String companyFarmSoilSamplingNoteID { get; set; }

        public String companyID { get; set; }

        public String farmID { get; set; }

        public String defaultSampleType { get; set; }

        public String season { get; set; }

        public String note { get; set; }

        public String previousDateChanged { get; set; }

        public String dateChanged { get; set; }

        // Note that NEW properties need to be added to the top of the file until server updates

        public CompanyFarmSoilSamplingNoteDB()
        {
            // Each new note gets a fresh GUID key, while the company and farm links start as
            // Guid.Empty's text until the caller sets them.
            companyFarmSoilSamplingNoteID = Guid.NewGuid().ToString();
            companyID = Guid.Empty.ToString();
            farmID = Guid.Empty.ToString();
            defaultSampleType = "";
            season = "";
            note = "";
            previousDateChanged = "0";
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }
    }
}
