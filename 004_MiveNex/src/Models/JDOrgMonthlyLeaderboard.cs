/*
 * Holds one ranked row of a monthly organization leaderboard. It carries a company name, a
 * ranking, counts of combines, sprayers and tractors, and summed hours, fuel and acres, all as
 * plain settable properties.
 */
namespace MiveNex.Models
{
    public class JDOrgMonthlyLeaderboard
    {
        internal CropRecordsUser cropRecordsUser;
        public bool StatsAreForThisUser { get; set; } = false;
        /// <summary>
        /// Ranking starts at 0 until filled.
        /// </summary>
        public long Ranking { get; set; } = 0;
        public string CompanyName { get; set; } = "";
        public int StatsDate { get; set; } = 0;
        public string StatsDuration { get; set; } = "";
        public bool Complete { get; set; } = false;
        /// <summary>
        /// Machine counts are ints while the summed measures are doubles; unlike the machine
        /// leaderboard rows, this row has no per-engine-hour ratio.
        /// </summary>
        public int TotalCombines { get; set; } = 0;
        public int TotalSprayers { get; set; } = 0;
        public int TotalTractors { get; set; } = 0;
        public double TotalEngineHours { get; set; } = 0.0;
        public double TotalWorkHours { get; set; } = 0.0;
        public double TotalTransportHours { get; set; } = 0.0;
        public double TotalPeriodFuel { get; set; } = 0.0;
        public double TotalPeriodDef { get; set; } = 0.0;
        public double TotalPeriodEngineHours { get; set; } = 0.0;
        public double TotalPeriodChopperHours { get; set; } = 0.0;
        public double TotalPeriodSeparatorHours { get; set; } = 0.0;
        public double TotalAcres { get; set; } = 0.0;
        public JDOrgMonthlyLeaderboard(CropRecordsUser cropRecordsUser)
        {
            this.cropRecordsUser = cropRecordsUser;
        }
    }
}
