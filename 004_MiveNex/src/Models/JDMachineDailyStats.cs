/*
 * Holds one machine's statistics for a single StatsDate as settable numbers. JDMachine_Manager
 * fills it from the Hub's records, and it keeps a reference to the owning user.
 */
namespace MiveNex.Models
{
    public class JDMachineDailyStats
    {
        internal CropRecordsUser cropRecordsUser;
        public string MachineID { get; set; } = "";
        public int StatsDate { get; set; } = 0;
        /// <summary>
        /// Complete is copied from the Hub as is; nothing here checks it before the numbers are
        /// used.
        /// </summary>
        public bool Complete { get; set; } = false;
        public double EngineHours { get; set; } = 0.0;
        public double WorkHours { get; set; } = 0.0;
        public double TransportHours { get; set; } = 0.0;
        public double PeriodFuel { get; set; } = 0.0;
        public double PeriodDef { get; set; } = 0.0;
        public double PeriodEngineHours { get; set; } = 0.0;
        public double PeriodChopperHours { get; set; } = 0.0;
        public double PeriodSeparatorHours { get; set; } = 0.0;
        public double Acres { get; set; } = 0.0;

        public JDMachineDailyStats(CropRecordsUser cropRecordsUser)
        {
            this.cropRecordsUser = cropRecordsUser;
        }
    }
}
