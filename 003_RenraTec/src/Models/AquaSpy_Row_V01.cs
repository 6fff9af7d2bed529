/*
 * Holds one timestamped row of readings: a read time, a value MS, three parallel groups of twelve
 * values (M01–M12, C01–C12, T01–T12) and three weather values whose units are carried in the
 * property names. Every numeric field starts at double.MinValue and the timestamp at
 * DateTime.MinValue, so a field that was never filled can be told apart from a genuine zero.
 */
using System;

namespace RenraTec.Models
{
    /// <summary>
    /// One element of AquaSpy_V01.rows; its version tag is "V01", unlike the container's
    /// "VERSION_001".
    /// </summary>
    public class AquaSpy_Row_V01
    {
        public string version { get; set; } = "V01";
        /// <summary>
        /// DateTime.MinValue here means no read time has been set.
        /// </summary>
        public DateTime Read_TimeStamp { get; set; } = DateTime.MinValue;
        public double MS { get; set; } = double.MinValue;
        public double M01 { get; set; } = double.MinValue;
        public double M02 { get; set; } = double.MinValue;
        public double M03 { get; set; } = double.MinValue;
        public double M04 { get; set; } = double.MinValue;
        public double M05 { get; set; } = double.MinValue;
        public double M06 { get; set; } = double.MinValue;
        public double M07 { get; set; } = double.MinValue;
        public double M08 { get; set; } = double.MinValue;
        public double M09 { get; set; } = double.MinValue;
        public double M10 { get; set; } = double.MinValue;
        public double M11 { get; set; } = double.MinValue;
        public double M12 { get; set; } = double.MinValue;
        public double C01 { get; set; } = double.MinValue;
        public double C02 { get; set; } = double.MinValue;
        public double C03 { get; set; } = double.MinValue;
        public double C04 { get; set; } = double.MinValue;
        public double C05 { get; set; } = double.MinValue;
        public double C06 { get; set; } = double.MinValue;
        public double C07 { get; set; } = double.MinValue;
        public double C08 { get; set; } = double.MinValue;
        public double C09 { get; set; } = double.MinValue;
        public double C10 { get; set; } = double.MinValue;
        public double C11 { get; set; } = double.MinValue;
        public double C12 { get; set; } = double.MinValue;
        public double T01 { get; set; } = double.MinValue;
        public double T02 { get; set; } = double.MinValue;
        public double T03 { get; set; } = double.MinValue;
        public double T04 { get; set; } = double.MinValue;
        public double T05 { get; set; } = double.MinValue;
        public double T06 { get; set; } = double.MinValue;
        public double T07 { get; set; } = double.MinValue;
        public double T08 { get; set; } = double.MinValue;
        public double T09 { get; set; } = double.MinValue;
        public double T10 { get; set; } = double.MinValue;
        public double T11 { get; set; } = double.MinValue;
        public double T12 { get; set; } = double.MinValue;
        /// <summary>
        /// Weather values for the same row; double.MinValue again marks a missing value, which any
        /// averaging or charting of these fields has to exclude.
        /// </summary>
        public double Temp__degF { get; set; } = double.MinValue;
        public double Humidity__relPercentage { get; set; } = double.MinValue;
        public double Precipitation__inch { get; set; } = double.MinValue;
        /// <summary>
        /// Reassigns the same "V01" that the initializer already set.
        /// </summary>
        public AquaSpy_Row_V01()
        {
            this.version = "V01";
        }
    }
}
