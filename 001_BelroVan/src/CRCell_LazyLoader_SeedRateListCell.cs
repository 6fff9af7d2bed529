/*
 * Fills one row of a seed rate calculation list. Title is the stored crop variety name or, when
 * that is empty, a name built from the variety id. Value1 is the seed lot, and Value2 holds three
 * lines of inputs and results. The private FormatDouble helper renders the seeding rate with two
 * decimals.
 */
using System;
using System.Globalization;

namespace BelroVan
{
    public class CRCell_LazyLoader_SeedRateListCell : CRCell_LazyLoader
    {

        private String _FarmSeedRateCalcID = "";

        public CRCell_LazyLoader_SeedRateListCell(String farmSeedRateCalcID)
        {

            _FarmSeedRateCalcID = farmSeedRateCalcID;

        }
        public override void Reload()
        {

            if (Loaded == false)
            {

                // The calculation is read from Global.navigationState.userDatabase by its id.
                FarmSeedRateCalcDB farmSeedRateCalcDB = FarmSeedRateCalcDB_Manager.getSeedRateCalc(_FarmSeedRateCalcID, Global.navigationState.userDatabase);

                String value2 = "";
                // Value2 layout: line one has TKW and the desired stand with their units; line two
                // has the germination and mortality percentages; line three has the formatted
                // seeding rate and the alternate rate, each with its unit.
                value2 = "TKW:" + farmSeedRateCalcDB.TKW + " " + farmSeedRateCalcDB.TKW_Unit + "; " + farmSeedRateCalcDB.desiredPlantStand + " " + farmSeedRateCalcDB.desiredPlantStandUnit;
                value2 = value2 + "\nGermination:" + farmSeedRateCalcDB.germinationPct + "%; Mortality:" + farmSeedRateCalcDB.mortalityPct + "%";
                // seedingRate is turned into an invariant string and parsed back before
                // formatting. For example, 1.5 becomes "1.50".
                value2 = value2 + "\n" + FormatDouble(farmSeedRateCalcDB.seedingRate.ToString(CultureInfo.InvariantCulture), "{0:0.00}") + " " + farmSeedRateCalcDB.seedingRateUnit + "; " + farmSeedRateCalcDB.altSeedingRate + " " + farmSeedRateCalcDB.altSeedingRateUnit;

                // A stored variety name takes priority. The variety lookup by id runs only when
                // that name is null or empty.
                if (String.IsNullOrEmpty(farmSeedRateCalcDB.cropVarietyName))
                {
                    Title = CropVarietyDB_Manager.CropAndVarietyString(CropVarietyDB_Manager.getCropVariety(farmSeedRateCalcDB.cropVarietyID));
                }
                else
                {
                    Title = farmSeedRateCalcDB.cropVarietyName;
                }

                Value1 = "Seed Lot: " + farmSeedRateCalcDB.seedLot;
                Value2 = value2;

                Loaded = true;

            }

        }

        /// <summary>
        /// Parses doubleString with invariant rules, then formats it using the given pattern in the
        /// current culture. An unparseable string gives 0, so "abc" with {0:0.00} yields "0.00".
        /// </summary>
        private String FormatDouble(String doubleString, String doubleformat)
        {

            double temp = 0;
            if (Double.TryParse(doubleString, NumberStyles.Any, CultureInfo.InvariantCulture, out temp) == false)
            {
                temp = 0;
            }

            return String.Format(doubleformat, temp);

        }

    }
}
