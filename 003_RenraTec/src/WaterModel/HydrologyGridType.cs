/*
 * Defines the abstract description shared by every hydrology grid type: display title, units, file
 * name, colour map, several flags and how layers are totalled. It also declares the calculation
 * hooks that each concrete type overrides.
 */
namespace RenraTec.WaterModel
{
    /// <summary>
    /// This is the base information for the grid type (i.e. what it's called and what units it uses).
    /// There is only one instance of HydrologyGridType created per type of grid (i.e. can't re-use one for another grid).
    /// </summary>
    public abstract class HydrologyGridType
    {
        private string title = "";
        /// <summary>
        /// All setters are protected, so these values are fixed by a subclass constructor and are
        /// read-only to everyone else.
        /// </summary>
        public string Title { get => title; protected set { title = value; } }

        private string gridUnits = "";
        public string GridUnits { get => gridUnits; protected set { gridUnits = value; } }

        private bool dynamicGrid;
        public bool DynamicGrid { get => dynamicGrid; protected set { dynamicGrid = value; } }

        private bool standardGrid;
        public bool StandardGrid { get => standardGrid; protected set { standardGrid = value; } }

        private bool productionGrid;
        public bool ProductionGrid { get => productionGrid; protected set { productionGrid = value; } }

        private bool evapoTranspirationConfigured;
        public bool EvapoTranspirationConfigured { get => evapoTranspirationConfigured; protected set { evapoTranspirationConfigured = value; } }

        private string fileName = "";
        public string FileName { get => fileName; protected set { fileName = value; } }

        /// <summary>
        /// "rainbow" applies only to types that never set ColorMap; the dynamic base class replaces
        /// it with "desert".
        /// </summary>
        private string colorMap = "rainbow";
        public string ColorMap { get => colorMap; protected set { colorMap = value; } }

        private bool usesPercentAvailableWaterDate;
        public bool UsesPercentAvailableWaterDate { get => usesPercentAvailableWaterDate; protected set { usesPercentAvailableWaterDate = value; } }

        public TotalGridOperation TotalGridOperation { get; protected set; }

        public abstract double GetHydrologyValueMid(SoilWaterCharacteristics soilWaterCharacteristics, double percentAvailableWaterLKG, double percentWaterUsedPerDay);

        /// <summary>
        /// Default for types that take no value from the evapotranspiration model. It ignores both
        /// arguments and returns 0, so a type that does not override it yields zeros instead of
        /// failing.
        /// </summary>
        public virtual double GetWaterModelValuesFromEvapoTranspiration(Evapotranspiration evapotranspiration, int intervalToAskFor)
        {
            return 0;
        }

        public abstract string GetCalculatedValue(SoilWaterCharacteristics soilWaterCharacteristics);

        protected HydrologyGridType()
        {
        }
    }
}
