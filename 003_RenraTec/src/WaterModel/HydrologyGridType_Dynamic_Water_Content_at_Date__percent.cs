/*
 * Describes a dynamic grid of volumetric water content, in percent, at a chosen interval. The
 * value is read from the Evapotranspiration model rather than from static soil characteristics,
 * and Average is set as its total-grid operation.
 */
using RenraTec.Helper;

namespace RenraTec.WaterModel
{
    public class HydrologyGridType_Dynamic_Water_Content_at_date__percent : HydrologyGridType_Dynamic
    {
        public HydrologyGridType_Dynamic_Water_Content_at_date__percent()
        {
            Title = "Water Content [at date] (%)";
            GridUnits = "%";
            this.StandardGrid = false;
            this.EvapoTranspirationConfigured = true;
            this.FileName = "Water_Content";
            this.ProductionGrid = true;
            this.TotalGridOperation = TotalGridOperation.Average;
            this.ColorMap = "desert";
            this.UsesPercentAvailableWaterDate = false;
        }

        /// <summary>
        /// Passes the interval index unchanged to VMC__percent, so what an interval means is
        /// decided by Evapotranspiration.
        /// </summary>
        public override double GetWaterModelValuesFromEvapoTranspiration(Evapotranspiration evapotranspiration, int intervalToAskFor)
        {
            return evapotranspiration.VMC__percent(intervalToAskFor);
        }
    }
}
