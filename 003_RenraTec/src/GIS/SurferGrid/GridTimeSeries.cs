/*
 * Holds the description of one grid in a time series: file and PNG image locations, the date span
 * it covers, its north, south, east and west bounds, a grid number and a grid type, all as plain
 * properties whose setters store values without checks.
 */
using System;

using RenraTec;
using RenraTec.WaterModel;

namespace RenraTec.GIS.SurferGrid {
    public class GridTimeSeries {
        /// <summary>
        /// How the grid was entered.
        /// </summary>
        public enum HowThisWasEnteredIs {
            Manually, CalculatedInterpolated, CalculatedBestFitByDalvoria
        }

        private String filename;
        private String fullPath;
        private DateTime dtFrom;
        private DateTime dtTo;
        private int gridNumber;
        private String fullPNGPath;
        /// <summary>
        /// No setter checks that North is above South or East above West, so keeping that order is
        /// up to the caller.
        /// </summary>
        private double north;
        private double south;
        private double east;
        private double west;
        private TypeOfTimeSeriesGrid typeOfTimeSeriesGrid;

        /// <summary>
        /// Constructor to create a GridTimeSeries with default values covering the current year.
        /// </summary>
        public GridTimeSeries() {
            GridNumber = 0;
            // The bounds, FullPNGPath and TypeOfGrid are not set here, so they keep their field
            // defaults: zero, null and the enum's zero value.
            this.Filename = "UNKNOWN";
            this.FullPath = "UNKNOWN";
            this.DTFrom = new DateTime(DateTime.Now.Year, 1, 1);
            // DTTo is midnight at the start of December 31, so a run begun this year spans January
            // 1 00:00 to December 31 00:00, not the last day's end.
            this.DTTo = new DateTime(DateTime.Now.Year, 12, 31);
        }

        public int GridNumber {
            get { return gridNumber; }
            set { gridNumber = value; }
        }

        public String Filename {
            get { return filename; }
            set { filename = value; }
        }

        public double North {
            get { return north; }
            set { north = value; }
        }

        public double South {
            get { return south; }
            set { south = value; }
        }

        public double West {
            get { return west; }
            set { west = value; }
        }

        public double East {
            get { return east; }
            set { east = value; }
        }

        public DateTime DTFrom {
            get { return dtFrom; }
            set { dtFrom = value; }
        }

        public DateTime DTTo {
            get { return dtTo; }
            set { dtTo = value; }
        }

        public String FullPath {
            get { return fullPath; }
            set { fullPath = value; }
        }

        public String FullPNGPath {
            get { return fullPNGPath; }
            set { fullPNGPath = value; }
        }

        public TypeOfTimeSeriesGrid TypeOfGrid {
            get { return typeOfTimeSeriesGrid; }
            set { typeOfTimeSeriesGrid = value; }
        }
    }
}
