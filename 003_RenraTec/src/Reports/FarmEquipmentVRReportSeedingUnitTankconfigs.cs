/*
 * Holds the air cart tank setup of a seeding unit for the VR equipment report. It has a
 * configuration type and, for each of five tanks, a TankConfigTank value, operation, product,
 * percentage, fertilizer placement and rate, plus three Show switches. All values are preformatted
 * strings that default to empty, so toXML can run on a fresh instance and yields every element
 * with blank text. toXML wraps the values in SeedingUnitAirCartTankconfigs and, inside it,
 * AirCartTankConfigs, and passes each value through ReportsHelper.CleanXML.
 */
using RenraTec.Models;

namespace RenraTec.Reports
{
    public class FarmEquipmentVRReportSeedingUnitTankconfigs
    {
        /// <summary>
        /// Serialized under the tag TankConfigurationType, not under its own field name.
        /// </summary>
        public string TankConfiguration = "";
        /// <summary>
        /// TankConfigTank1 to TankConfigTank5 are written under matching tag names. The per-tank
        /// fields below follow the pattern Tank plus a number from 1 to 5 plus a kind, and keep
        /// that name as their tag.
        /// </summary>
        public string TankConfigTank1 = "";
        public string TankConfigTank2 = "";
        public string TankConfigTank3 = "";
        public string TankConfigTank4 = "";
        public string TankConfigTank5 = "";
        public string Tank1Operation = "";
        public string Tank2Operation = "";
        public string Tank3Operation = "";
        public string Tank4Operation = "";
        public string Tank5Operation = "";
        public string Tank1Product = "";
        public string Tank2Product = "";
        public string Tank3Product = "";
        public string Tank4Product = "";
        public string Tank5Product = "";
        public string Tank1Pct = "";
        public string Tank2Pct = "";
        public string Tank3Pct = "";
        public string Tank4Pct = "";
        public string Tank5Pct = "";
        public string Tank1FertPlacement = "";
        public string Tank2FertPlacement = "";
        public string Tank3FertPlacement = "";
        public string Tank4FertPlacement = "";
        public string Tank5FertPlacement = "";

        public string Tank1Rate = "";
        public string Tank2Rate = "";
        public string Tank3Rate = "";
        public string Tank4Rate = "";
        public string Tank5Rate = "";
        /// <summary>
        /// These switches are strings as well. toXML copies their text into elements and never
        /// reads them to decide anything, so every tank element is written whatever their values
        /// are.
        /// </summary>
        public string ShowRates = "";
        public string ShowPercentages = "";
        public string ShowTankSizes = "";

        /// <summary>
        /// Empty on purpose: every field already has its empty-string initializer.
        /// </summary>
        public FarmEquipmentVRReportSeedingUnitTankconfigs()
        {
        }

        /// <summary>
        /// Element order is fixed. First come the type and the five tank values, then operations,
        /// products, percentages and placements for tanks 1 to 5. The three Show switches follow,
        /// and the five rates come last, even though the rates are declared before the switches.
        /// </summary>
        public string toXML()
        {
            string x = "<SeedingUnitAirCartTankconfigs>\r";
            x += "<AirCartTankConfigs>\r";
            x += "<TankConfigurationType>" + ReportsHelper.CleanXML(TankConfiguration) + "</TankConfigurationType>\r";
            x += "<TankConfigTank1>" + ReportsHelper.CleanXML(TankConfigTank1) + "</TankConfigTank1>\r";
            x += "<TankConfigTank2>" + ReportsHelper.CleanXML(TankConfigTank2) + "</TankConfigTank2>\r";
            x += "<TankConfigTank3>" + ReportsHelper.CleanXML(TankConfigTank3) + "</TankConfigTank3>\r";
            x += "<TankConfigTank4>" + ReportsHelper.CleanXML(TankConfigTank4) + "</TankConfigTank4>\r";
            x += "<TankConfigTank5>" + ReportsHelper.CleanXML(TankConfigTank5) + "</TankConfigTank5>\r";

            // Each group writes tanks 1 through 5 in turn, so all five elements of a group appear
            // even when later tanks hold empty strings.
            x += "<Tank1Operation>" + ReportsHelper.CleanXML(Tank1Operation) + "</Tank1Operation>\r";
            x += "<Tank2Operation>" + ReportsHelper.CleanXML(Tank2Operation) + "</Tank2Operation>\r";
            x += "<Tank3Operation>" + ReportsHelper.CleanXML(Tank3Operation) + "</Tank3Operation>\r";
            x += "<Tank4Operation>" + ReportsHelper.CleanXML(Tank4Operation) + "</Tank4Operation>\r";
            x += "<Tank5Operation>" + ReportsHelper.CleanXML(Tank5Operation) + "</Tank5Operation>\r";
            x += "<Tank1Product>" + ReportsHelper.CleanXML(Tank1Product) + "</Tank1Product>\r";
            x += "<Tank2Product>" + ReportsHelper.CleanXML(Tank2Product) + "</Tank2Product>\r";
            x += "<Tank3Product>" + ReportsHelper.CleanXML(Tank3Product) + "</Tank3Product>\r";
            x += "<Tank4Product>" + ReportsHelper.CleanXML(Tank4Product) + "</Tank4Product>\r";
            x += "<Tank5Product>" + ReportsHelper.CleanXML(Tank5Product) + "</Tank5Product>\r";
            x += "<Tank1Pct>" + ReportsHelper.CleanXML(Tank1Pct) + "</Tank1Pct>\r";
            x += "<Tank2Pct>" + ReportsHelper.CleanXML(Tank2Pct) + "</Tank2Pct>\r";
            x += "<Tank3Pct>" + ReportsHelper.CleanXML(Tank3Pct) + "</Tank3Pct>\r";
            x += "<Tank4Pct>" + ReportsHelper.CleanXML(Tank4Pct) + "</Tank4Pct>\r";
            x += "<Tank5Pct>" + ReportsHelper.CleanXML(Tank5Pct) + "</Tank5Pct>\r";
            x += "<Tank1FertPlacement>" + ReportsHelper.CleanXML(Tank1FertPlacement) + "</Tank1FertPlacement>\r";
            x += "<Tank2FertPlacement>" + ReportsHelper.CleanXML(Tank2FertPlacement) + "</Tank2FertPlacement>\r";
            x += "<Tank3FertPlacement>" + ReportsHelper.CleanXML(Tank3FertPlacement) + "</Tank3FertPlacement>\r";
            x += "<Tank4FertPlacement>" + ReportsHelper.CleanXML(Tank4FertPlacement) + "</Tank4FertPlacement>\r";
            x += "<Tank5FertPlacement>" + ReportsHelper.CleanXML(Tank5FertPlacement) + "</Tank5FertPlacement>\r";

            // The switches sit between the placements and the rates in the output.
            x += "<ShowRates>" + ReportsHelper.CleanXML(ShowRates) + "</ShowRates>\r";
            x += "<ShowPercentages>" + ReportsHelper.CleanXML(ShowPercentages) + "</ShowPercentages>\r";
            x += "<ShowTankSizes>" + ReportsHelper.CleanXML(ShowTankSizes) + "</ShowTankSizes>\r";
            x += "<Tank1Rate>" + ReportsHelper.CleanXML(Tank1Rate) + "</Tank1Rate>\r";
            x += "<Tank2Rate>" + ReportsHelper.CleanXML(Tank2Rate) + "</Tank2Rate>\r";
            x += "<Tank3Rate>" + ReportsHelper.CleanXML(Tank3Rate) + "</Tank3Rate>\r";
            x += "<Tank4Rate>" + ReportsHelper.CleanXML(Tank4Rate) + "</Tank4Rate>\r";
            x += "<Tank5Rate>" + ReportsHelper.CleanXML(Tank5Rate) + "</Tank5Rate>\r";

            // Closes the two wrapper elements in reverse order of opening.
            x += "</AirCartTankConfigs>\r";
            x += "</SeedingUnitAirCartTankconfigs>\r";
            return x;
        }
    }
}
