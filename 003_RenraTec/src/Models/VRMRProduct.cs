/*
 * Holds one tank's product for a variable-rate prescription: a fertilizer or blend reference, a
 * stored name and unit, and ten per-zone rates, serialized opt-in so only the marked properties
 * reach JSON. GetNPKS_LbsPerAcre converts one zone's rate into nutrient pounds per acre by
 * fetching the referenced fertilizer or blend from the data context and passing it to the matching
 * manager. GetProductInformation resolves a display name and unit in three steps: the repository
 * record, then the stored ProductName and ProductUnit, then an "Unknown (id)" text.
 */
using System;
using System.Linq;
using Newtonsoft.Json;

namespace RenraTec.Models
{
    //
    // Version 1 Product for 1 tank
    //
    [JsonObject(MemberSerialization.OptIn)]
    public class VRMRProduct
    {
        [JsonProperty] public string ProductName { get; set; } = "";
        [JsonProperty] public string ProductUnit { get; set; } = "";
        [JsonProperty] public string TankOperation { get; set; } = "";
        [JsonProperty] public Guid FertilizerID { get; set; } = Guid.Empty;
        [JsonProperty] public Guid BlendID { get; set; } = Guid.Empty;
        [JsonProperty] public double Average { get; set; }
        /// <summary>
        /// Indexed by zone minus one; the constructor sizes it to ten, so zones 1 to 10 are the
        /// valid range for GetNPKS_LbsPerAcre.
        /// </summary>
        [JsonProperty] public double[] ZoneRates { get; set; }

        public VRMRProduct()
        {
            ZoneRates = new double[10];
            for (int i = 0; i < 10; i++)
                ZoneRates[i] = 0.0;
        }

        //
        // Get the product information from the data context
        //
        public static NPKS_lbsPerAcre GetNPKS_LbsPerAcre(ICRDataContext dataContext, VRMRProduct product, int zonenum)
        {
            // zonenum is one-based, so zone 3 reads ZoneRates[2]; zero or a zone above the array
            // length throws.
            double rate = product.ZoneRates[zonenum - 1];
            var npks = new NPKS_lbsPerAcre();
            // A fertilizer ID wins over a blend ID; with neither set, the default-constructed
            // result is returned unchanged.
            if (product.FertilizerID != Guid.Empty)
            {
                //
                // Get the fertilizer product nutrient information from it's ID
                //
                var fert = dataContext.GetFertilizerRepository().GetByID(product.FertilizerID);
                npks = IFertilizer_Manager.NPKS_lbsPerAcre_AtRate(fert, rate);
            }
            else if (product.BlendID != Guid.Empty)
            {
                var blend = dataContext.GetBlendRepository().GetByID(product.BlendID);
                npks = IBlend_Manager.NPKS_lbsPerAcre_AtRate(blend, rate, "");
            }
            return npks;
        }

        //
        // Returns the product name and product unit either from the operation or the prescription
        //

        private (string, string) GetOperationProductInformation(ICRDataContext dataContext)
        {
            string name = string.Empty;
            string units = string.Empty;
            //
            // Look in the current operation first
            //
            if (this.FertilizerID != Guid.Empty)
            {
                IFertilizer fertilizer = dataContext.GetFertilizerRepository().GetByID(FertilizerID);
                name = fertilizer.FertilizerName;
                units = fertilizer.DefaultUnits;
            }
            // Checked after the fertilizer, so when both IDs are set the blend's description and
            // units overwrite the fertilizer's.
            if (this.BlendID != Guid.Empty)
            {
                IBlend blend = dataContext.GetBlendRepository().GetByID(BlendID);
                name = blend.Description;
                units = blend.DefaultUnits;
            }
            return (name, units);
        }


        /// <summary>
        /// Name and unit fall back separately, so a repository name can pair with the stored
        /// ProductUnit.
        /// </summary>
        public (string, string) GetProductInformation(ICRDataContext dataContext)
        {

            var (hasname, hasunit) = this.GetOperationProductInformation(dataContext);
            string name = hasname;
            string units = hasunit;

            if (String.IsNullOrWhiteSpace(name))
                name = this.ProductName;
            if (String.IsNullOrWhiteSpace(units))
                units = this.ProductUnit;
            // Example: FertilizerID set, a blank record name and a blank ProductName give "Unknown
            // (" plus that GUID plus ")"; the blend ID is used only when no fertilizer ID is set.
            if (String.IsNullOrWhiteSpace(name))
            {
                name = "Unknown (";
                if (this.FertilizerID != Guid.Empty)
                    name += this.FertilizerID.ToString() + ")";
                else
                    name += this.BlendID.ToString() + ")";
            }
            if (String.IsNullOrWhiteSpace(units))
            {
                units = "Unknown (";
                if (this.FertilizerID != Guid.Empty)
                    units += this.FertilizerID.ToString() + ")";
                else
                    units += this.BlendID.ToString() + ")";
            }
            return (name, units);
            
        }

    }
}
