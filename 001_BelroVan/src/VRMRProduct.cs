/*
 * Represents one product line of a variable-rate prescription, with a rate for each of ten zones
 * and an optional link to a fertilizer or blend. It computes the nutrient load for a zone and
 * resolves a display name and unit with fallbacks. A separate manager parses prescription JSON
 * into VariableRatePrescription_Data_V1 and gives null when parsing fails.
 */
using System;
using Newtonsoft.Json;

using SQLite;

using BelroVan.CoreModels;

namespace BelroVan
{
     /// <summary>
     /// Opt-in serialization: only members marked JsonProperty are written to or read from JSON.
     /// </summary>
     [JsonObject(MemberSerialization.OptIn)]
    public class VRMRProduct 
    {
        [JsonProperty]
		public string ProductName { get; set; }

		[JsonProperty]
		public double Average { get; set; }

		[JsonProperty]
		public double[] ZoneRates { get; set; }

        [JsonProperty]
        public string ProductUnit { get; set; } = "";

        [JsonProperty]
        public string TankOperation { get; set; } = "";

        [JsonProperty]
        public Guid FertilizerID { get; set; } = Guid.Empty;

        [JsonProperty]
        public Guid BlendID { get; set; } = Guid.Empty;

        /// <summary>
        /// Ten zone slots, all zero. Zone numbers 1 to 10 map to indices 0 to 9.
        /// </summary>
        public VRMRProduct()
		{
			ProductName = "";
			Average = 0.0;
			ZoneRates = new double[10];
			for (int a = 0; a < 10; a++)
			{
				ZoneRates[a] = 0.0;
			}
		}

	    /// <summary>
	    /// Seed tank operations carry no nutrients and return an empty result. Otherwise the
	    /// fertilizer link is checked before the blend link, and a product with neither also gives
	    /// an empty result.
	    /// </summary>
	    public static global::RenraTec.Models.NPKS_lbsPerAcre GetNPKS_LbsPerAcre(CRDataContext dataContext, VRMRProduct product, int zonenum)
	    {

		    if(product.TankOperation == "Seed")
		    {
			    return new global::RenraTec.Models.NPKS_lbsPerAcre();
		    }

		    // zonenum is 1-based, so zone 3 reads ZoneRates[2].
		    var appRate = product.ZoneRates[zonenum - 1];

		    if (product.FertilizerID != Guid.Empty)
		    {

			    FertilizerDB fertilizerDB = FertilizerDB_Manager.getFertilizer(product.FertilizerID.ToString());
				
		        // A fertilizer ID with no local row falls back to a default Fertilizer built only
		        // from the data context.
		        var fertilizer = fertilizerDB == null ? new Fertilizer(dataContext) : new Fertilizer(dataContext, fertilizerDB);

				return FertilizerDB_Manager.NPKS_lbsPerAcre_AtRate(fertilizer, appRate);

		    }
		    else if (product.BlendID != Guid.Empty)
		    {
			    var blendDB = BlendDB_Manager.getBlend(product.BlendID.ToString());

#pragma warning disable CS0618
                var blend = new Blend(dataContext, blendDB);
#pragma warning restore CS0618

                // The blend's defaultUnits tell the calculation what unit appRate is in.
                return BlendDB_Manager.NPKS_lbsPerAcre_AtRate(blend, appRate, blendDB.defaultUnits);
		
		    }
		    else
		    {
			    return new global::RenraTec.Models.NPKS_lbsPerAcre();
		    }
	    }

        /// <summary>
        /// Blend is checked after fertilizer, so when both IDs are set the blend's name and units
        /// win.
        /// </summary>
        private (string, string) GetOperationProductInformation(global::RenraTec.Models.ICRDataContext dataContext)
        {
            var productName = string.Empty;
            var productUNit = string.Empty;

            if (FertilizerID != Guid.Empty)
            {
                var fertilizer = dataContext.GetFertilizerRepository().GetByID(FertilizerID);
                productName = fertilizer.FertilizerName;
                productUNit = fertilizer.DefaultUnits;
            }

            if (BlendID != Guid.Empty)
            {
                var blend = dataContext.GetBlendRepository().GetByID(BlendID);
                productName = blend.Description;
                productUNit = blend.DefaultUnits;
            }

            return (productName, productUNit);
        }

        /// <summary>
        /// Falls back in three steps: the repository values, then the stored ProductName and
        /// ProductUnit, then "Unknown (id)" using the fertilizer ID first. Example: a fertilizer ID
        /// whose repository name is blank and an empty ProductName give "Unknown
        /// (&lt;FertilizerID&gt;)".
        /// </summary>
        public (string, string) GetProductInformation(global::RenraTec.Models.ICRDataContext dataContext)
        {
            var (productName, productUnit) = GetOperationProductInformation(dataContext);

            if (string.IsNullOrWhiteSpace(productName))
            {
                productName = ProductName;
            }

            if (string.IsNullOrWhiteSpace(productUnit))
            {
                productUnit = ProductUnit;
            }

            if (string.IsNullOrWhiteSpace(productName))
            {
                productName = "Unknown (";
                if (FertilizerID != Guid.Empty)
                {
                    productName += FertilizerID.ToString() + ")";
                }
                else
                {
                    productName += BlendID.ToString() + ")";
                }
            }

            if (string.IsNullOrWhiteSpace(productUnit))
            {
                productUnit = "Unknown (";
                if (FertilizerID != Guid.Empty)
                {
                    productUnit += FertilizerID.ToString() + ")";
                }
                else
                {
                    productUnit += BlendID.ToString() + ")";
                }

            }

            return (productName, productUnit);
        }
    }

    public static class VariableRatePrescription_Data_V1_Manager
    {

        /// <summary>
        /// Any exception during deserialization is swallowed and null is returned, so callers must
        /// check for null.
        /// </summary>
        public static VariableRatePrescription_Data_V1 FromJson(string Json)
        {
            VariableRatePrescription_Data_V1 retval = null;
            try
            {
                retval = JsonConvert.DeserializeObject<VariableRatePrescription_Data_V1>(Json);
            }
            catch
            {
                retval = null;
            }

            return retval;
        }

    }

}
