/*
 * Holds one ranked row of a weekly machine leaderboard: the machine's identity, a company name,
 * summed hours, fuel and acres, and a ranking. All of these are plain settable properties with
 * zero, false or empty defaults.
 */
namespace MiveNex.Models
{
    public class JDMachineWeeklyLeaderboard
    {
        internal CropRecordsUser cropRecordsUser;
        public bool StatsAreForThisUser { get; set; } = false;
        /// <summary>
        /// Ranking is a long that starts at 0, so an unfilled row reads as rank 0 rather than as
        /// missing.
        /// </summary>
        public long Ranking { get; set; } = 0;
        public string CompanyName { get; set; } = "";
        public int StatsDate { get; set; } = 0;
        public string StatsDuration { get; set; } = "";
        public bool Complete { get; set; } = false;
        public string MachineName { get; set; } = "";
        public string Make { get; set; } = "";
        public string Model { get; set; } = "";
        public string ModelYear { get; set; } = "";
        public string Category { get; set; } = "";
        public double TotalEngineHours { get; set; } = 0.0;
        public double TotalWorkHours { get; set; } = 0.0;
        public double TotalTransportHours { get; set; } = 0.0;
        public double TotalPeriodFuel { get; set; } = 0.0;
        public double TotalPeriodDef { get; set; } = 0.0;
        public double TotalPeriodEngineHours { get; set; } = 0.0;
        public double TotalPeriodChopperHours { get; set; } = 0.0;
        public double TotalPeriodSeparatorHours { get; set; } = 0.0;
        public double TotalAcres { get; set; } = 0.0;
        /// <summary>
        /// Nothing computes this ratio from the totals above: TotalAcres of 300 with
        /// TotalEngineHours of 6 still leaves it at 0.0 unless it is set directly.
        /// </summary>
        public double AcresPerEngineHour { get; set; } = 0.0;
        public JDMachineWeeklyLeaderboard(CropRecordsUser cropRecordsUser)
        {
            this.cropRecordsUser = cropRecordsUser;
        }
    }
}
