/*
 * Defines the local row for one fuel fill of a piece of equipment, linked by equipmentID and
 * farmContactID. Quantity, price, machine hours, taxes and total cost are stored as doubles. The
 * units, vendor and other descriptive details are free text.
 */
using SQLite;
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using static System.Net.Mime.MediaTypeNames;

namespace BelroVan
{
    public class EquipmentFuelDB
    {
        [PrimaryKey]
        public string equipmentFuelID { get; set; } 
        public string equipmentID { get; set; } 
        public DateTime fuelTimeStamp { get; set; } 
        public Double quantity { get; set; } 
        public string quantityUnit { get; set; } 
        public double price { get; set; } 
        public string priceUnit { get; set; } 
        public double machineHours { get; set; } 
        public string vendor { get; set; } 
        public string filledBy { get; set; } 
        public string farmContactID { get; set; } 
        public string fuelType { get; set; } 
        public string notes { get; set; } 
        public string description { get; set; } 
        public string transactionNumber { get; set; } 
        /// <summary>
        /// totalCost is a stored value in its own right; nothing in this class derives it from
        /// quantity, price, tax1 or tax2.
        /// </summary>
        public double totalCost { get; set; } 
        public double tax1 { get; set; } 
        public double tax2 { get; set; }  
        public string previousDateChanged { get; set; } 
        public string dateChanged { get; set; } 
        public EquipmentFuelDB()
        {
            // Initialize data fields
            equipmentFuelID = Guid.NewGuid().ToString();
            equipmentID = Guid.Empty.ToString();
            // fuelTimeStamp starts at the moment the object is built, in UTC, and stays a real
            // DateTime rather than a tick string.
            fuelTimeStamp = DateTime.UtcNow;
            quantity = 0;
            quantityUnit = "";
            price = 0;
            priceUnit = "";
            machineHours = 0;
            vendor = "";
            filledBy = "";
            farmContactID = Guid.Empty.ToString();
            fuelType = "";
            notes = "";
            description = "";
            transactionNumber = "";
            totalCost = 0;
            tax1 = 0;
            tax2 = 0;
            previousDateChanged = "0";
            // previousDateChanged "0" sits below any real tick count, and dateChanged is the
            // current UTC tick count in invariant digits, the same scheme the other tables use.
            dateChanged = (DateTime.UtcNow.Ticks).ToString(CultureInfo.InvariantCulture);
        }
    }
}
