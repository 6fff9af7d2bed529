/*
 * Defines the local row for one disease observation detail, with severity, distribution and
 * disease name as text. It is linked to a parent record through weedObservationID and keyed by its
 * own GUID string.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SQLite;
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using static System.Net.Mime.MediaTypeNames;

namespace BelroVan
{
    public class DiseaseObservationDetailDB
    {
        [PrimaryKey]
        public string diseaseObservationDetailID { get; set; } 
        public string weedObservationID { get; set; } 
        public string severity { get; set; } 
        public string distribution { get; set; } 
        public string diseaseName { get; set; } 
        public DateTime dateCreated { get; set; } 
        public string previousDateChanged { get; set; } 
        public string dateChanged { get; set; } 
        
        public DiseaseObservationDetailDB()
        {
            // Initialize data fields
            diseaseObservationDetailID = Guid.NewGuid().ToString();
            weedObservationID = Guid.Empty.ToString();
            severity = "";
            distribution = "";
            diseaseName = "";
            // dateCreated is a real UTC DateTime, unlike the change stamps, which are tick counts
            // kept as strings. The two come from separate UtcNow reads, so they can differ
            // slightly.
            dateCreated = DateTime.UtcNow;
            previousDateChanged = "0";
            dateChanged = (DateTime.UtcNow.Ticks).ToString(CultureInfo.InvariantCulture);
        }
    }
}
