/*
 * Matches product names from variable-rate prescriptions to the products of a fertility plan and
 * derives nutrient, unit and cost figures for them. Each FertilityPlanCropPlantingBlendExtended
 * pairs a plan entry with its blend or fertilizer and fixes three display names at construction;
 * FindFertilityPlanCropPlantingBlendExtended searches a list of these by name and then by built-in
 * aliases, and GetNPKS_LbsPerAcre turns a zone rate for the match into nutrient pounds. The second
 * class adds extension methods on the plan entry for cost, quantity and nutrients at its own rate.
 */
using RenraTec.Helper;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraTec.Models
{
    /// <summary>
    /// Read-only after construction: the display names are copied once and do not follow later
    /// changes to the blend or fertilizer.
    /// </summary>
    public class FertilityPlanCropPlantingBlendExtended
    {
        private IFertilityPlanCropPlantingBlend fertilityPlanCropPlantingBlend;
        public IFertilityPlanCropPlantingBlend FertilityPlanCropPlantingBlend
        {
            get { return this.fertilityPlanCropPlantingBlend; }
        }
        private IFertilizer fertilizer;
        public IFertilizer Fertilizer
        {
            get { return this.fertilizer; }
        }
        private IBlend blend;
        public IBlend Blend
        {
            get { return this.blend; }
        }
        private string description = "";
        public string Description { get { return this.description; } }
        private string vrShortName = "";
        public string VRShortName { get { return this.vrShortName; } }
        private string colDescLine1 = "";
        public string ColDescLine1 { get { return this.colDescLine1; } }

        public FertilityPlanCropPlantingBlendExtended(
              IFertilityPlanCropPlantingBlend fertilityPlanCropPlantingBlend
            , IBlend blend
            , IFertilizer fertilizer
            )
        {
            this.fertilityPlanCropPlantingBlend = fertilityPlanCropPlantingBlend;
            this.blend = blend;
            this.fertilizer = fertilizer;
            // A non-empty BlendID takes precedence over FertilizerID; if the chosen object is
            // null, or neither ID is set, all three names stay empty, and such an entry can never
            // be found by name because empty product names are rejected before searching.
            if (fertilityPlanCropPlantingBlend.BlendID != Guid.Empty)
            {
                if (blend != null)
                {
                    this.description = blend.Description;
                    this.vrShortName = blend.VRShortName;
                    this.colDescLine1 = blend.ColDescLine1;
                }
            }
            else if (fertilityPlanCropPlantingBlend.FertilizerID != Guid.Empty)
            {
                if (fertilizer != null)
                {
                    this.description = fertilizer.Description;
                    this.vrShortName = fertilizer.VRShortName;
                    this.colDescLine1 = fertilizer.ColDescLine1;
                }
            }

        }

        public static FertilityPlanCropPlantingBlendExtended FindFertilityPlanCropPlantingBlendExtended(string productName, List<FertilityPlanCropPlantingBlendExtended> fertilityPlanCropPlantingBlendExtendeds, IVariableRatePrescription prescription, string prescriptionFileName)
        {
            string productname = productName;
            // The trimmed name is what every later comparison uses.
            productname = productname.Trim();
            if (productname == "")
            {
                return null;
            }
            // Seed names and the placeholders "Blank 1" to "Blank 5" are never fertilizer matches
            // and return null, compared case-insensitively.
            List<string> seedGroups = new List<string>() { "Canola", "Barley", "Oats" }.ToList();
            if (seedGroups.Contains(productname, StringComparer.InvariantCultureIgnoreCase))
            {
                return null;
            }
            List<string> fertilizerGroups = new List<string>() { "Blank 1", "Blank 2", "Blank 3", "Blank 4", "Blank 5" }.ToList();
            if (fertilizerGroups.Contains(productname, StringComparer.InvariantCultureIgnoreCase))
            {
                return null;
            }

            // Matching runs in a fixed order, Description then VRShortName then ColDescLine1,
            // returning the first entry in list order on the earliest field that matches, so a
            // Description match wins even if another entry matches on VRShortName.
            if (fertilityPlanCropPlantingBlendExtendeds.Any(t => t.Description.Equals(productname, StringComparison.OrdinalIgnoreCase)))
            {
                return fertilityPlanCropPlantingBlendExtendeds.FirstOrDefault(t => t.Description.Equals(productname, StringComparison.OrdinalIgnoreCase));
            }
            else if (fertilityPlanCropPlantingBlendExtendeds.Any(t => t.VRShortName.Equals(productname, StringComparison.OrdinalIgnoreCase)))
            {
                return fertilityPlanCropPlantingBlendExtendeds.FirstOrDefault(t => t.VRShortName.Equals(productname, StringComparison.OrdinalIgnoreCase));
            }
            else if (fertilityPlanCropPlantingBlendExtendeds.Any(t => t.ColDescLine1 == productname))
            {
                // The existence test for ColDescLine1 is case-sensitive while this lookup ignores
                // case, so a ColDescLine1 differing from the name only in case is not taken here
                // and the name goes on to the alias step.
                return fertilityPlanCropPlantingBlendExtendeds.FirstOrDefault(t => t.ColDescLine1.Equals(productname, StringComparison.OrdinalIgnoreCase));
            }
            else
            {
                // Alias step: the name is mapped to one or more alternative descriptions; apart
                // from the PK list and the "PK."/"PKS." prefixes, every test is an exact,
                // case-sensitive comparison.
                List<string> alternateNames = new List<string>();

                if (new List<string>()
                {
                        "PK", "PK.1", "PK.2", "PK.3", "PK.4", "PK.5","PK.6", "PK.7", "PK.8", "PK.9",
                        "PK 1", "PK 2", "PK 3", "PK 4", "PK 5"
                }.Contains(productname, StringComparer.InvariantCultureIgnoreCase)
                )
                {
                    alternateNames.Add("PK Blend");
                }
                else if (productname == "PKS")
                {
                    alternateNames.Add("PKS Blend");
                }
                else if (productname == "Sulphur")
                {
                    alternateNames.Add("Sulphur Fines");
                }
                else if (productname == "P SR")
                {
                    alternateNames.Add("Phos SR");
                }
                else if (productname == "P MRB")
                {
                    alternateNames.Add("Phos MRB");
                }
                else if (productname == "PK SR")
                {
                    alternateNames.Add("PK Blend SR");
                }
                else if (productname == "PK MRB")
                {
                    alternateNames.Add("PK Blend MRB");
                }
                else if (productname == "Urea")
                {
                    alternateNames.Add("Urea (46-0-0)");
                }
                else if (productname == "AMS")
                {
                    alternateNames.Add("Sulphur Prill (21-0-0-24)");
                }
                else if (productname == "Phos")
                {
                    alternateNames.Add("Phosphorus");
                }
                else if (productname == "NS" || productname == "N/S Blend")
                {
                    alternateNames.Add("NS Blend");
                }
                else if (productname == "NH3")
                {
                    string fileName = prescriptionFileName.ToLower();
                    // The season comes from the prescription object's own PrescriptionFileName,
                    // not from the prescriptionFileName argument; when it cannot be told, both NH3
                    // descriptions are allowed.
                    string springFall = TryToGetSpringOrFall(prescription);
                    if (springFall == "Spring" || springFall == "Unknown")
                    {
                        alternateNames.Add("NH3 Spring"); ;
                    }
                    if (springFall == "Fall" || springFall == "Unknown")
                    {
                        alternateNames.Add("NH3 Fall"); ;
                    }

                }
                else if (productname.StartsWith("PKS.", StringComparison.OrdinalIgnoreCase))
                {
                    // Catches numbered names beyond the explicit list, e.g. "PKS.3" accepts "PKS"
                    // or "PKS Blend" and, in the branch below, "PK.12" accepts "PK" or "PK Blend";
                    // "PK.1" to "PK.9" were already matched by the list above.
                    alternateNames.Add("PKS");
                    alternateNames.Add("PKS Blend");
                }
                else if (productname.StartsWith("PK.", StringComparison.OrdinalIgnoreCase))
                {
                    alternateNames.Add("PK");
                    alternateNames.Add("PK Blend");
                }

                if (alternateNames.Count > 0)
                {
                    // Aliases are compared with Description only, ignoring case; the result is the
                    // first entry in list order whose Description equals any alias, so alias order
                    // does not decide ties, or null if none matches.
                    FertilityPlanCropPlantingBlendExtended fpcpbe = fertilityPlanCropPlantingBlendExtendeds.FirstOrDefault(t => alternateNames.Any(s => s.Equals(t.Description, StringComparison.OrdinalIgnoreCase)));
                    return fpcpbe;

                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// zonenum is 1-based: zone 1 reads ZoneRates[0], so it must lie between 1 and the number
        /// of zone rates.
        /// </summary>
        public static NPKS_lbsPerAcre GetNPKS_LbsPerAcre(FertilityPlanCropPlantingBlendExtended fertilityPlanCropPlantingBlendExtended, VRMRProduct product, int zonenum)
        {
            NPKS_lbsPerAcre ret = new NPKS_lbsPerAcre();
            double lbsPerAcre = product.ZoneRates[zonenum - 1];
            // A null match, or one with neither blend nor fertilizer, yields a default
            // NPKS_lbsPerAcre; a blend is preferred when both are present, and its rate is read in
            // the blend's default units because the unit argument is empty.
            if (fertilityPlanCropPlantingBlendExtended != null)
            {
                if (fertilityPlanCropPlantingBlendExtended.Blend != null)
                {
                    ret = fertilityPlanCropPlantingBlendExtended.Blend.NPKS_lbsPerAcre_AtRate(lbsPerAcre, "");
                }
                else if (fertilityPlanCropPlantingBlendExtended.Fertilizer != null)
                {
                    ret = fertilityPlanCropPlantingBlendExtended.Fertilizer.NPKS_lbsPerAcre_AtRate(lbsPerAcre);
                }
            }
            return ret;
        }

        /// <summary>
        /// Reads the season from a file name ending in a three-letter month and a four-digit year:
        /// for "north_apr2050" the last four characters "2050" pass the 2001–2099 check and "apr"
        /// gives "Spring". Names of seven characters or fewer, an extension after the year, a year
        /// out of range or an unknown month all give "Unknown".
        /// </summary>
        public static string TryToGetSpringOrFall(IVariableRatePrescription variableRatePrescription)
        {
            var ret = "Unknown";
            var name = variableRatePrescription.PrescriptionFileName.ToLower();
            if (name.Length > 7)
            {
                var yearstr = name.Substring(name.Length - 4, 4);
                int yearnum = 0;
                if (int.TryParse(yearstr, out yearnum))
                {
                    if (yearnum > 2000 && yearnum < 2100)
                    {
                        switch (name.Substring(name.Length - 7, 3))
                        {
                            // January to July count as Spring and August to December as Fall.
                            case "jan":
                            case "feb":
                            case "mar":
                            case "apr":
                            case "may":
                            case "jun":
                            case "jul":
                                {
                                    ret = "Spring";
                                    break;
                                }
                            case "aug":
                            case "sep":
                            case "oct":
                            case "nov":
                            case "dec":
                                {
                                    ret = "Fall";
                                    break;
                                }
                            default:
                                {
                                    break;
                                }
                        }
                    }
                }
            }
            return (ret);
        }


    }
    /// <summary>
    /// Extension methods computing cost, quantity and nutrients for a plan entry; each takes the
    /// blend path when BlendID is set and the fertilizer path otherwise.
    /// </summary>
    public static class IFertilityPlanCropPlantingBlend_Manager
    {
        public static CostPerAcre FertilizerCostPerAcre(this IFertilityPlanCropPlantingBlend fertilityPlanCropPlantingBlend, int CropYear, IFarm farm)
        {
            CostPerAcre ret = new CostPerAcre();
            // Blend prices are looked up by crop year alone, while fertilizer prices also use the
            // farm and the entry's ApplicationPeriod; either price is multiplied by the quantity
            // from UnitsPerArea.
            if (fertilityPlanCropPlantingBlend.BlendID != Guid.Empty)
            {
                ret = fertilityPlanCropPlantingBlend.IBlend.IPricePerUnit(CropYear) * fertilityPlanCropPlantingBlend.UnitsPerArea();
            }
            else
            {
                PricePerQuantity pricePerUnit = fertilityPlanCropPlantingBlend.IFertilizer.PricePerUnit(farm, CropYear, fertilityPlanCropPlantingBlend.ApplicationPeriod);
                QuantityPerArea quantityPerArea = fertilityPlanCropPlantingBlend.UnitsPerArea();
                ret = pricePerUnit * quantityPerArea;
            }
            return ret;
        }

        public static QuantityPerArea UnitsPerArea(this IFertilityPlanCropPlantingBlend fpcpb)
        {
            // Quantity starts as the raw Rate with empty units; only the recognized default units
            // below fill in AreaUnit and UnitOf, so an unrecognized unit returns the rate with
            // blank units.
            QuantityPerArea ret = new QuantityPerArea();
            ret.Quantity = fpcpb.Rate;
            ret.AreaUnit = "";
            ret.UnitOf = "";
            string defaultUnits = "";
            if (fpcpb.BlendID != Guid.Empty)
            {
                defaultUnits = fpcpb.IBlend.DefaultUnits;
            }
            else
            {
                defaultUnits = fpcpb.IFertilizer.DefaultUnits;
            }

            switch (defaultUnits)
            {
                case "lbs/ac Actual N":
                    {
                        if (fpcpb.BlendID != Guid.Empty)
                        {

                            var NPKS = IBlend_Manager.NPKS_Total_Percent(fpcpb.IBlend);
                            // Turns a rate in pounds of actual N into pounds of product: 40 lbs N
                            // of a 46% N product gives 100 × 40 / 46 ≈ 87 lb/ac.
                            ret.Quantity = ((100 * fpcpb.Rate) / Convert.ToDouble(NPKS.N));
                        }
                        else
                        {
                            var NPKS = fpcpb.IFertilizer.npks;
                            ret.Quantity = ((100 * fpcpb.Rate) / Convert.ToDouble(NPKS.N));
                        }
                        ret.AreaUnit = "ac";
                        ret.UnitOf = "lb";
                        break;
                    }

                // Both spellings are accepted, and the rate is already pounds of product per acre.
                case "lbs/ac":
                case "lb/ac":
                    ret.AreaUnit = "ac";
                    ret.UnitOf = "lb";
                    break;

                case "gal/ac US":
                    ret.AreaUnit = "ac";
                    ret.UnitOf = "gal US";
                    break;
                case "gal/ac IMP":
                    ret.AreaUnit = "ac";
                    ret.UnitOf = "gal IMP";
                    break;

                default:
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Nutrient pounds at the entry's own rate: the blend overload reads the rate in the
        /// blend's default units, while the fertilizer overload takes the rate alone.
        /// </summary>
        public static NPKS_lbsPerAcre npks_lbsPerAcre(this IFertilityPlanCropPlantingBlend fertilityPlanCropPlantingBlend)
        {
            if (fertilityPlanCropPlantingBlend.BlendID != Guid.Empty)
            {
                IBlend blend = fertilityPlanCropPlantingBlend.IBlend;
                double rate = fertilityPlanCropPlantingBlend.Rate;
                return blend.NPKS_lbsPerAcre_AtRate(rate, "");
            }
            else
            {
                IFertilizer fertilizer = fertilityPlanCropPlantingBlend.IFertilizer;
                double rate = fertilityPlanCropPlantingBlend.Rate;
                return fertilizer.NPKS_lbsPerAcre_AtRate(rate);
            }

        }
    }
}
