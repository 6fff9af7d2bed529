/*
 * Unit-tagged amounts and prices for costing. QuantityWithUnits converts among lb, kg, tonne,
 * imperial gallons and US gallons, crossing between mass and volume through its
 * LbsPerImperialGallon density. A sum keeps the left operand's unit and recomputes the density
 * from the combined pounds and gallons. A quantity times a PricePerQuantity gives a total; a
 * PricePerQuantity times an acre-based QuantityPerArea gives a CostPerAcre, which times an
 * AcresQuantity gives a Cost. Unit names are exact, case-sensitive strings, and an unrecognised
 * one yields a zero amount rather than an error.
 */
using System;
using System.Globalization;
using RenraTec;

namespace RenraTec
{
    /// <summary>
    /// Defaults to 0 lb with density 0. With density 0, any mass-to-gallon conversion divides by
    /// zero and yields infinity, or NaN for a zero amount.
    /// </summary>
    public class QuantityWithUnits
    {
        public string Unit = "lb";
        public double Quantity = 0;
        public double LbsPerImperialGallon = 0;

        public override string ToString()
        {
            return string.Format("{0} {1}", Quantity.ToString(CultureInfo.InvariantCulture), Unit);
        }

        /// <summary>
        /// The result takes quantity1's unit, with quantity2 converted into it. For example, 16 lb
        /// plus 1 gal IMP, both at density 8, gives 16 + 8 = 24 lb; the pounds total 24 and the
        /// gallons 2 + 1 = 3, so the new density is 8.
        /// </summary>
        public static QuantityWithUnits operator +(QuantityWithUnits quantity1, QuantityWithUnits quantity2)
        {
            QuantityWithUnits sum = new QuantityWithUnits();
            sum.Quantity = quantity1.Quantity;
            sum.Unit = quantity1.Unit;
            if (quantity1.Unit == quantity2.Unit)
            {
                sum.Quantity += quantity2.Quantity;
            }
            else
            {
                // quantity2 is converted using its own density, not quantity1's.
                var quantity2Converted = QuantityWithUnits.ConvertUnits(quantity2, sum.Unit);
                sum.Quantity = sum.Quantity + quantity2Converted.Quantity;
            }
            // Calculate LbsPerImperialGallon
            double quantity1LbsConverted = QuantityWithUnits.ConvertUnits(quantity1, "lb").Quantity;
            double quantity2LbsConverted = QuantityWithUnits.ConvertUnits(quantity2, "lb").Quantity;
            double totalLbsConverted = quantity1LbsConverted + quantity2LbsConverted;
            double quantity1GallonsConverted = QuantityWithUnits.ConvertUnits(quantity1, "gal IMP").Quantity;
            double quantity2GallonsConverted = QuantityWithUnits.ConvertUnits(quantity2, "gal IMP").Quantity;
            double totalGallonsConverted = quantity1GallonsConverted + quantity2GallonsConverted;
            // When total gallons come to zero, as when both amounts are zero, density is set to 0
            // instead of dividing.
            if (totalGallonsConverted != 0)
            {
                sum.LbsPerImperialGallon = totalLbsConverted / totalGallonsConverted;
            }
            else
            {
                sum.LbsPerImperialGallon = 0;
            }
            return sum;
        }

        /// <summary>
        /// A matching unit returns a copy that keeps the same density. Otherwise the target unit
        /// picks the converter, and any target outside the five listed names returns a default 0
        /// lb. 'Kg' is accepted as a source by some converters but is not accepted as a target.
        /// </summary>
        public static QuantityWithUnits ConvertUnits(QuantityWithUnits quantity1, string newUnit)
        {
            if (quantity1.Unit == newUnit)
            {
                QuantityWithUnits convertedQuantity = new QuantityWithUnits();
                convertedQuantity.Quantity = quantity1.Quantity;
                convertedQuantity.Unit = quantity1.Unit;
                convertedQuantity.LbsPerImperialGallon = quantity1.LbsPerImperialGallon;
                return convertedQuantity;
            }
            switch (newUnit)
            {
                case "lb":
                    return convertToLbs(quantity1);
                case "kg":
                    return convertToKgs(quantity1);
                case "tonne":
                    return convertToTonnes(quantity1);
                case "gal IMP":
                    return convertToGalIMP(quantity1);
                case "gal US":
                    return convertToGalUS(quantity1);
            }
            QuantityWithUnits quantity = new QuantityWithUnits();
            return quantity;
        }

        /// <summary>
        /// Mass sources use fixed factors: 1 kg = 2.20462 lb and 1 tonne = 2204.62 lb. Volume
        /// sources go through the density, with US gallons first turned into imperial gallons by
        /// 0.832674. For example, 2 gal US at density 10 gives 2 × 0.832674 × 10 = 16.65348 lb. An
        /// unknown source gives 0 lb.
        /// </summary>
        private static QuantityWithUnits convertToLbs(QuantityWithUnits quantity1)
        {
            QuantityWithUnits convertedQuantity = new QuantityWithUnits();
            convertedQuantity.Unit = "lb";
            convertedQuantity.LbsPerImperialGallon = quantity1.LbsPerImperialGallon;
            switch (quantity1.Unit)
            {
                case "kg":
                    convertedQuantity.Quantity = quantity1.Quantity * 2.20462;
                    return convertedQuantity;
                case "Kg":
                    convertedQuantity.Quantity = quantity1.Quantity * 2.20462;
                    return convertedQuantity;
                case "tonne":
                    convertedQuantity.Quantity = quantity1.Quantity * 2204.62;
                    return convertedQuantity;
                case "gal IMP":
                    convertedQuantity.Quantity = quantity1.Quantity * quantity1.LbsPerImperialGallon;
                    return convertedQuantity;
                case "gal US":
                    convertedQuantity.Quantity = quantity1.Quantity * 0.832674 * quantity1.LbsPerImperialGallon;
                    return convertedQuantity;
            }
            return convertedQuantity;
        }

        /// <summary>
        /// Pounds are divided by 2.20462, so 11.0231 lb gives 5 kg. Gallons are first turned into
        /// pounds through the density. Any source not listed, including 'Kg', yields 0 kg.
        /// </summary>
        private static QuantityWithUnits convertToKgs(QuantityWithUnits quantity1)
        {
            QuantityWithUnits convertedQuantity = new QuantityWithUnits();
            convertedQuantity.Unit = "kg";
            convertedQuantity.LbsPerImperialGallon = quantity1.LbsPerImperialGallon;
            switch (quantity1.Unit)
            {
                case "lb":
                    convertedQuantity.Quantity = quantity1.Quantity / 2.20462;
                    return convertedQuantity;
                case "tonne":
                    convertedQuantity.Quantity = quantity1.Quantity / 1000.0;
                    return convertedQuantity;
                case "gal IMP":
                    convertedQuantity.Quantity = (quantity1.Quantity * quantity1.LbsPerImperialGallon) / 2.20462;
                    return convertedQuantity;
                case "gal US":
                    convertedQuantity.Quantity = (quantity1.Quantity * 0.832674 * quantity1.LbsPerImperialGallon) / 2.20462;
                    return convertedQuantity;
            }
            return convertedQuantity;
        }

        /// <summary>
        /// Everything is taken to kilograms or pounds and then scaled. For example, 500 kg gives
        /// 0.5 tonne, and 10 gal IMP at density 220.462 gives 2204.62 lb, which is 1 tonne.
        /// </summary>
        private static QuantityWithUnits convertToTonnes(QuantityWithUnits quantity1)
        {
            QuantityWithUnits convertedQuantity = new QuantityWithUnits();
            convertedQuantity.Unit = "tonne";
            convertedQuantity.LbsPerImperialGallon = quantity1.LbsPerImperialGallon;
            switch (quantity1.Unit)
            {
                case "kg":
                    convertedQuantity.Quantity = quantity1.Quantity / 1000;
                    return convertedQuantity;
                case "Kg":
                    convertedQuantity.Quantity = quantity1.Quantity / 1000;
                    return convertedQuantity;
                case "lb":
                    convertedQuantity.Quantity = quantity1.Quantity / 2204.62;
                    return convertedQuantity;
                case "gal IMP":
                    convertedQuantity.Quantity = (quantity1.Quantity * quantity1.LbsPerImperialGallon) / 2204.62;
                    return convertedQuantity;
                case "gal US":
                    convertedQuantity.Quantity = (quantity1.Quantity * 0.832674 * quantity1.LbsPerImperialGallon) / 2204.62;
                    return convertedQuantity;
            }
            return convertedQuantity;
        }

        /// <summary>
        /// Mass sources become pounds and are divided by the density, so density 0 gives infinity.
        /// For example, 1 tonne at density 10 gives 2204.62 / 10 = 220.462 gal IMP. US gallons need
        /// only the 0.832674 factor.
        /// </summary>
        private static QuantityWithUnits convertToGalIMP(QuantityWithUnits quantity1)
        {
            QuantityWithUnits convertedQuantity = new QuantityWithUnits();
            convertedQuantity.Unit = "gal IMP";
            convertedQuantity.LbsPerImperialGallon = quantity1.LbsPerImperialGallon;
            switch (quantity1.Unit)
            {
                case "kg":
                    convertedQuantity.Quantity = quantity1.Quantity * 2.20462 / convertedQuantity.LbsPerImperialGallon;
                    return convertedQuantity;
                case "Kg":
                    convertedQuantity.Quantity = quantity1.Quantity * 2.20462 / convertedQuantity.LbsPerImperialGallon;
                    return convertedQuantity;
                case "lb":
                    convertedQuantity.Quantity = quantity1.Quantity / convertedQuantity.LbsPerImperialGallon;
                    return convertedQuantity;
                case "tonne":
                    convertedQuantity.Quantity = quantity1.Quantity * 2204.62 / convertedQuantity.LbsPerImperialGallon;
                    return convertedQuantity;
                case "gal US":
                    convertedQuantity.Quantity = quantity1.Quantity * 0.832674;
                    return convertedQuantity;
            }
            return convertedQuantity;
        }

        /// <summary>
        /// Follows the same path as the imperial converter, then divides by 0.832674. For example,
        /// 1 gal IMP gives about 1.20095 gal US.
        /// </summary>
        private static QuantityWithUnits convertToGalUS(QuantityWithUnits quantity1)
        {
            QuantityWithUnits convertedQuantity = new QuantityWithUnits();
            convertedQuantity.Unit = "gal US";
            convertedQuantity.LbsPerImperialGallon = quantity1.LbsPerImperialGallon;
            switch (quantity1.Unit)
            {
                case "kg":
                    convertedQuantity.Quantity = (quantity1.Quantity * 2.20462 / convertedQuantity.LbsPerImperialGallon) / 0.832674;
                    return convertedQuantity;
                case "Kg":
                    convertedQuantity.Quantity = (quantity1.Quantity * 2.20462 / convertedQuantity.LbsPerImperialGallon) / 0.832674;
                    return convertedQuantity;
                case "lb":
                    convertedQuantity.Quantity = (quantity1.Quantity / convertedQuantity.LbsPerImperialGallon) / 0.832674;
                    return convertedQuantity;
                case "tonne":
                    convertedQuantity.Quantity = (quantity1.Quantity * 2204.62 / convertedQuantity.LbsPerImperialGallon) / 0.832674;
                    return convertedQuantity;
                case "gal IMP":
                    convertedQuantity.Quantity = quantity1.Quantity / 0.832674;
                    return convertedQuantity;
            }
            return convertedQuantity;
        }

        /// <summary>
        /// Converts the quantity into the price's unit using the quantity's own density, then
        /// multiplies. For example, 5 kg at 2 $/lb gives 11.0231 × 2 = 22.0462.
        /// </summary>
        public static double operator *(QuantityWithUnits quantity1, PricePerQuantity pricePerQuantity)
        {
            var convertedQuantity = QuantityWithUnits.ConvertUnits(quantity1, pricePerQuantity.UnitPer);
            return convertedQuantity.Quantity * pricePerQuantity.Price;
        }
    }

    /// <summary>
    /// A price per area with a free-text unit. Value is private and is set only by the + operator.
    /// </summary>
    public class PricePerArea
    {
        private double Value = 0;
        private AreaUOM AreaUOM;
        private string Unit = "";

        public PricePerArea()
        {
        }

        public PricePerArea(string Unit)
        {
            this.Unit = Unit;
        }

        public double PerAcre
        {
            get
            {
                return Value;
            }
        }

        public double PerHectare
        {
            get
            {
                return Value;
            }
        }

        public string ToString(string Format)
        {
            // Format ignored
            return this.Value.ToString(CultureInfo.InvariantCulture) + " $/" + Unit;
        }

        /// <summary>
        /// Adds only when both unit strings match exactly under a culture-sensitive, case-sensitive
        /// compare. Otherwise the result is 0 with an empty unit.
        /// </summary>
        public static PricePerArea operator +(PricePerArea PricePerArea1, PricePerArea PricePerArea2)
        {
            PricePerArea SumPricePerArea = new PricePerArea();
            // Make sure the area's are the same
            if (string.Compare(PricePerArea1.Unit, PricePerArea2.Unit) == 0)
            {
                SumPricePerArea.Value = PricePerArea1.Value + PricePerArea2.Value;
                SumPricePerArea.Unit = PricePerArea1.Unit;
            }

            return SumPricePerArea;
        }

        public static Cost operator *(PricePerArea price, Area area)
        {
            Cost cost = new Cost();
            return cost;
        }
    }

    public class CostPerAcre
    {
        public double Value = new double();

        /// <summary>
        /// For example, 12.5 $/ac over 40 ac gives a Cost of 500.
        /// </summary>
        public static Cost operator *(CostPerAcre CostPerAcre1, AcresQuantity Acres1)
        {
            Cost Cost1 = new Cost();
            Cost1.Value = CostPerAcre1.Value * Acres1.Value;
            return Cost1;
        }

        /// <summary>
        /// Rates add directly because both are per acre.
        /// </summary>
        public static CostPerAcre operator +(CostPerAcre CostPerAcre1, CostPerAcre CostPerAcre2)
        {
            CostPerAcre res = new CostPerAcre();
            res.Value = CostPerAcre1.Value + CostPerAcre2.Value;
            return res;
        }
    }

    public class AcresQuantity
    {
        public double Value = 0;
    }

    public class PricePerQuantity
    {
        /// <summary>
        /// Price per one UnitPer. LbsPerImperialGallon is used only when a per-pound price is
        /// turned into a per-gallon price.
        /// </summary>
        public string UnitPer = "lb";
        public double Price = 0;
        public double LbsPerImperialGallon = 0;

        /// <summary>
        /// Aligns the price's unit with the rate's unit, then multiplies. The checks run in order,
        /// so one call can chain steps: 1102 $/tonne becomes 0.5 $/lb, which at density 10 becomes
        /// 5 $/gal IMP, and at 2 gal IMP/ac gives 10 $/ac. The conversions overwrite UnitPer and
        /// Price on the caller's PricePerQuantity object, so later uses see the converted values.
        /// </summary>
        public static CostPerAcre operator *(PricePerQuantity PricePerQuantity1, QuantityPerArea QuantityPerArea1)
        {
            // Convert the Price unit to match the QuantityPerArea
            CostPerAcre CostPerAcre1 = new CostPerAcre();
            if (string.Compare(PricePerQuantity1.UnitPer, "tonne") == 0)
            {
                PricePerQuantity1.UnitPer = "lb";
                PricePerQuantity1.Price = PricePerQuantity1.Price / 2204;
            }
            if ((string.Compare(PricePerQuantity1.UnitPer, "gal US") == 0) & (string.Compare(QuantityPerArea1.UnitOf, "gal IMP") == 0))
            {
                PricePerQuantity1.UnitPer = "gal IMP";
                PricePerQuantity1.Price = PricePerQuantity1.Price / 0.8327;
            }
            if ((string.Compare(PricePerQuantity1.UnitPer, "gal IMP") == 0) & (string.Compare(QuantityPerArea1.UnitOf, "gal US") == 0))
            {
                PricePerQuantity1.UnitPer = "gal US";
                PricePerQuantity1.Price = PricePerQuantity1.Price * 0.8327;
            }
            if ((string.Compare(PricePerQuantity1.UnitPer, "lb") == 0) & (string.Compare(QuantityPerArea1.UnitOf, "gal IMP") == 0))
            {
                PricePerQuantity1.UnitPer = "gal IMP";
                PricePerQuantity1.Price = PricePerQuantity1.Price * PricePerQuantity1.LbsPerImperialGallon;
            }
            if ((string.Compare(PricePerQuantity1.UnitPer, "lb") == 0) & (string.Compare(QuantityPerArea1.UnitOf, "gal US") == 0))
            {
                PricePerQuantity1.UnitPer = "gal US";
                PricePerQuantity1.Price = PricePerQuantity1.Price * PricePerQuantity1.LbsPerImperialGallon * 0.8327;
            }
            // Cost is set only when the units now match exactly and AreaUnit is 'acres', 'ac' or
            // 'acre'; any other case returns a CostPerAcre of 0. The rate's default UnitOf of
            // 'lbs' does not match the price's 'lb'.
            if (string.Compare(PricePerQuantity1.UnitPer, QuantityPerArea1.UnitOf) == 0)
            {
                // We can compute the cost per acre if we know AreaUnit is ac or acre
                bool AreaUnitsAreOK = false;
                switch (QuantityPerArea1.AreaUnit)
                {
                    case "acres":
                        AreaUnitsAreOK = true;
                        break;
                    case "ac":
                        AreaUnitsAreOK = true;
                        break;
                    case "acre":
                        AreaUnitsAreOK = true;
                        break;
                }
                if (AreaUnitsAreOK)
                {
                    CostPerAcre1.Value = PricePerQuantity1.Price * QuantityPerArea1.Quantity;
                    return CostPerAcre1;
                }
            }
            return CostPerAcre1;
        }

        /// <summary>
        /// Uses two decimals and, since no culture is given, the current culture's number format,
        /// unlike the invariant format used by QuantityWithUnits.ToString.
        /// </summary>
        public override string ToString()
        {
            return this.Price.ToString("0.00") + " $/" + this.UnitPer;
        }
    }

    /// <summary>
    /// An application rate: Quantity of UnitOf per one AreaUnit, such as 2 gal IMP per ac.
    /// </summary>
    public class QuantityPerArea
    {
        public double Quantity = 0;
        public string UnitOf = "lbs";
        public string AreaUnit = "ac";

        public double PerAcre
        {
            get { return 0; }
        }

        public double PerHectare
        {
            get { return 0; }
        }
    }

    public class Cost
    {
        public double Value;
    }

    public class Area
    {
        public double Value;
        public AreaUOM UOM;

        public Area()
        {
        }

        public Area(string Value)
        {
        }

        /// <summary>
        /// A matching unit returns this same instance rather than a copy. Any other unit returns a
        /// new Area with default values.
        /// </summary>
        public Area Convert(AreaUOM newUOM)
        {
            Area convertedArea = new Area();
            if (newUOM == UOM)
            {
                convertedArea = this;
            }
            return convertedArea;
        }
    }
}
