/*
 * Defines the local SQLite row for one piece of equipment, keyed by a GUID string. Almost every
 * attribute, including measurements such as weight, length and engineSize, is stored as free text.
 * Only mfgYear is an int and active a bool. The constructor gives every text field an empty string
 * rather than null, so a freshly built row sends empty strings through the outbound sync. It also
 * sets the usual change stamps.
 */
using SQLite;
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using static System.Net.Mime.MediaTypeNames;

namespace BelroVan
{
    public class EquipmentDB
    {
        [PrimaryKey]
        public string equipmentID { get; set; } 
        public string equipmentName { get; set; } 
        public string description { get; set; } 
        public string equipmentType { get; set; } 
        /// <summary>
        /// mfgYear defaults to 0. The sync layer sends it as a string and parses it back into an
        /// int with Convert.ToInt32.
        /// </summary>
        public int mfgYear { get; set; } 
        public string manufacturer { get; set; } 
        public string model { get; set; } 
        public string serialNumber { get; set; } 
        public string engine { get; set; } 
        public string transmission { get; set; } 
        public string tires { get; set; } 
        public string engineOil { get; set; } 
        public string transmissionFluid { get; set; } 
        public string notes { get; set; } 
        public string plateNumber { get; set; } 
        public string condition { get; set; } 
        public string engineSize { get; set; } 
        public string ownership { get; set; }
        public string fuel { get; set; }
        public string coolant { get; set; }
        public bool active { get; set; }
        public string meter1 { get; set; }
        public string meter2 { get; set; }
        public string VIN { get; set; }
        public string category { get; set; }
        public string oilFilter { get; set; }
        public string airFilter { get; set; }
        public string fuelFilter { get; set; }
        public string weight { get; set; }
        public string length { get; set; }
        public string width { get; set; }
        public string height { get; set; }
        public string wheelBase { get; set; }
        public string axles { get; set; }
        public string previousDateChanged { get; set; } 
        public string dateChanged { get; set; } 
        public EquipmentDB()
        {
            // Initialize data fields
            equipmentID = Guid.NewGuid().ToString();
            equipmentName = "";
            description = "";
            equipmentType = "";
            mfgYear = 0;
            manufacturer = "";
            model = "";
            serialNumber = "";
            engine = "";
            transmission = "";
            tires = "";
            engineOil = "";
            transmissionFluid = "";
            notes = "";
            plateNumber = "";
            condition = "";
            engineSize = "";
            ownership = "";
            fuel = "";
            coolant = "";
            // active is the only field that starts as true, so a new item is active until
            // something sets it otherwise.
            active = true;
            meter1 = "";
            meter2 = "";
            VIN = "";
            category = "";
            oilFilter = "";
            airFilter = "";
            fuelFilter = "";
            weight = "";
            length = "";
            width = "";
            height = "";
            wheelBase = "";
            axles = "";
            // previousDateChanged "0" sits below any real tick count, and dateChanged is the
            // current UTC tick count in invariant digits.
            previousDateChanged = "0";
            dateChanged = (DateTime.UtcNow.Ticks).ToString(CultureInfo.InvariantCulture);
        }
    }
}
