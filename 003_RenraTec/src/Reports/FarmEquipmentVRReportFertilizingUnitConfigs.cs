/*
 * Holds one tank-settings row of a fertilizing unit in the VR equipment report and turns it into
 * an XML fragment. Every field is a display string that starts empty, so a row with nothing set
 * still serializes with all eight child elements present but blank.
 * FarmEquipmentVRReportFertilizingUnits collects these rows and calls toXML on each inside its
 * FertilizingUnitConfigs element.
 */
using RenraTec.Models;

namespace RenraTec.Reports
{
       /*
        * Report is sorted by Fertilizing Units:
        *   FarmEquipmentVRReportHeader
        *       FertilizingUnit1
        *           FertilizingUnitConfigs
        *           FertilizingUnitConfigs
        *       FertilizingUnit2
        *           FertilizingUnitConfigs
        *           FertilizingUnitConfigs
        *   
        *   
        *   FarmEquipmentVRReportFooter
        *   
        *   
        *   
        */

    public class FarmEquipmentVRReportFertilizingUnitConfigs
    {
        public string Tank1product = "";
        public string Tank1min = "";
        public string Tank1max = "";

        public string Tank2product = "";
        public string Tank2min = "";
        public string Tank2max = "";

        /// <summary>
        /// Percentages arrive already formatted as text: the fertilizer loader appends the percent
        /// sign, so a value of 40 is stored here as "40%".
        /// </summary>
        public string Tank1productpct = "";
        public string Tank2productpct = "";


        /// <summary>
        /// Writes tank 1's product, min, max and percentage, then the same four for tank 2. This
        /// differs from the order the fields are declared in. Each value passes through
        /// ReportsHelper.CleanXML, and each element ends with a carriage return.
        /// </summary>
        public string toXML()
        {
            string x = "<FertilizingUnitConfig>\r";

            x += "<FertilizingUnitConfigTank1product>" + ReportsHelper.CleanXML(Tank1product) + "</FertilizingUnitConfigTank1product>\r";
            x += "<FertilizingUnitConfigTank1min>" + ReportsHelper.CleanXML(Tank1min) + "</FertilizingUnitConfigTank1min>\r";
            x += "<FertilizingUnitConfigTank1max>" + ReportsHelper.CleanXML(Tank1max) + "</FertilizingUnitConfigTank1max>\r";

            x += "<FertilizingUnitConfigTank1productpct>" + ReportsHelper.CleanXML(Tank1productpct) + "</FertilizingUnitConfigTank1productpct>\r";

            x += "<FertilizingUnitConfigTank2product>" + ReportsHelper.CleanXML(Tank2product) + "</FertilizingUnitConfigTank2product>\r";
            x += "<FertilizingUnitConfigTank2min>" + ReportsHelper.CleanXML(Tank2min) + "</FertilizingUnitConfigTank2min>\r";
            x += "<FertilizingUnitConfigTank2max>" + ReportsHelper.CleanXML(Tank2max) + "</FertilizingUnitConfigTank2max>\r";

            x += "<FertilizingUnitConfigTank2productpct>" + ReportsHelper.CleanXML(Tank2productpct) + "</FertilizingUnitConfigTank2productpct>\r";

            x += "</FertilizingUnitConfig>\r";
            return x;
        }
    }
}
