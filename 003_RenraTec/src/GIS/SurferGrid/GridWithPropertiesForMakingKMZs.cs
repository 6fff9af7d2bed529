using System;

namespace RenraTec.GIS.SurferGrid {
    /// <summary>
    /// Pairs a Grid with the dates and value range needed to place it as a map overlay; all fields
    /// are public and none are checked.
    /// </summary>
    public class GridWithPropertiesForMakingKMZs {
        /// <summary>
        /// The grid that is part of this grid and these properties.
        /// </summary>
        public Grid grid;

        /// <summary>
        /// This is the first date of data used in this grid.  For example,
        /// if a grid of irrigation is for the week 5/13 to 5/19 and the saturation for 5/19 to 5/26,
        /// the <i>start date</i> for this grid would be 5/13 and the end date would be 5/19.
        /// </summary>
        public DateTime startDate;

        /// <summary>
        /// This is the nominal date that will be displayed in the KMZ grid for data in this grid.
        /// </summary>
        public DateTime nominalDate;

        /// <summary>
        /// This is the last date of data used in this grid.  For example,
        /// if a grid of irrigation is for the week 5/13 to 5/19 and the saturation for 5/19 to 5/26,
        /// the <i>start date</i> for this grid would be 5/13 and the end date would be 5/19.
        /// </summary>
        public DateTime endDate;

        /// <summary>
        /// If we know the lower end
        /// </summary>
        public double lowerRange;

        /// <summary>
        /// the upper range.
        /// </summary>
        public double upperRange;

        /// <summary>
        /// The default constructor (NOT PREFERRED)
        /// </summary>
        public GridWithPropertiesForMakingKMZs() {
        }

        /// <summary>
        /// Only the grid is set; the dates stay DateTime.MinValue and both range ends stay 0.
        /// </summary>
        public GridWithPropertiesForMakingKMZs(Grid g) {
            grid = g;
        }

        /// <summary>
        /// The nominal date and the value range stay at their defaults.
        /// </summary>
        public GridWithPropertiesForMakingKMZs(Grid g, DateTime start, DateTime end) {
            grid = g;
            startDate = start;
            endDate = end;
        }

        /// <summary>
        /// lower and upper are stored as given; nothing checks that lower is not above upper.
        /// </summary>
        public GridWithPropertiesForMakingKMZs(Grid g, DateTime start, DateTime end, double lower, double upper) {
            grid = g;
            startDate = start;
            endDate = end;
            lowerRange = lower;
            upperRange = upper;
        }

        /// <summary>
        /// Only the nominal date is set; startDate and endDate stay DateTime.MinValue.
        /// </summary>
        public GridWithPropertiesForMakingKMZs(Grid g, DateTime dateTime) {
            grid = g;
            nominalDate = dateTime;
        }
    }
}
