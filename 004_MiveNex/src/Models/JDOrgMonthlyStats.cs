/*
 * Holds an organization's monthly totals for one StatsDate. It has the same counts and sums as the
 * monthly leaderboard row, but no Ranking, CompanyName or StatsAreForThisUser.
 */
namespace MiveNex.Models
{
    public class JDOrgMonthlyStats
    {
        internal CropRecordsUser cropRecordsUser;
        public int StatsDate { get; set; } = 0;
        public string StatsDuration { get; set; } = "";
        public bool Complete { get; set; } = false;
        /// <summary>
        /// All totals start at zero and Complete starts at false, so an unfilled object reads as an
        /// incomplete record with no activity.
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
        public JDOrgMonthlyStats(CropRecordsUser cropRecordsUser)
        {
            this.cropRecordsUser = cropRecordsUser;
        }

    }
}
