/*
 * Plain data holder for one planting, with every property settable and initialised to an empty
 * string, Guid.Empty, 0 or false, so a new instance carries no nulls; it makes no hub calls.
 */
using System;
using System.Net.Http;
using MiveNex.SignalR;

namespace MiveNex.Models
{
    public class CropPlanting
    {
        public Guid CropPlantingID { get; set; } = System.Guid.Empty;
        public Guid FieldID { get; set; } = System.Guid.Empty;
        public Guid FarmID { get; set; } = System.Guid.Empty;
        public string PlantingDescription { get; set; } = "";
        public int CropYear { get; set; } = 0;
        public double Acres { get; set; } = 0.0d;
        public bool AcresLinkedToField { get; set; } = false;
        public string CropToNorth { get; set; } = "";
        public string CropToSouth { get; set; } = "";
        public string CropToEast { get; set; } = "";
        public string CropToWest { get; set; } = "";
    }
}
