/*
 * Describes an amount of grain with its unit and description, and splits that amount across crop
 * varieties by percentage. Both constructors start numbers at zero, strings empty and the variety
 * list empty, so none of these values is null.
 */
using System;
using System.Collections.Generic;

namespace RenraTec.Models.Inventory
{
	public class GrainQuantity
	{
		public double Quantity { get; set; }
		public string QuantityUnit { get; set; }
		public string Description { get; set; }
		public List<GrainQuantityVariety> Varieties { get; set; }

		public GrainQuantity ()
		{
			Quantity = 0;
			QuantityUnit = "";
			Description = "";
			Varieties = new List<GrainQuantityVariety> ();
		}
	}

    public class GrainQuantityVariety
    {
        public Guid CropVarietyID { get; set; }
        public string CropVarietyDescription { get; set; }
        public string CropVarietyName { get; set; }
        public double Percentage { get; set; }

        public GrainQuantityVariety()
        {
            CropVarietyID = Guid.Empty;
            CropVarietyDescription = "";
            CropVarietyName = "";
            Percentage = 0;
        }
    }
}
