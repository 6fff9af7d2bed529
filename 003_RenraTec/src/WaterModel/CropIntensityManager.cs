/*
 * Hourly weather samples and a routine that turns a sparse list of them into one entry per hour
 * across a time range. FillInWeatherDetails first walks the range hour by hour, reusing samples
 * whose timestamp matches exactly and adding zeroed placeholders flagged as interpolated for
 * missing hours. A second pass fills each placeholder's temperatures, wind, humidity and radiation
 * from the last real sample before it, or from the list's first sample when no real hour has
 * appeared yet. CI_LastKnownGood is a separate holder for an available-water value, its timestamp
 * and an evapotranspiration rate.
 */
using RenraTec;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraTec.WaterModel
{
    /// <summary>
    /// One hour's weather sample; CompareTo orders by timestamp, so List.Sort arranges samples
    /// chronologically.
    /// </summary>
    public class WeatherDetailsForADay : IComparable<WeatherDetailsForADay>
    {
        /// <summary>
        /// Set only on hours that FillInWeatherDetails created to close a gap.
        /// </summary>
        public bool interpolated = false;
        public int index = int.MinValue;
        public DateTime dt = DateTime.MinValue;
        public double maxTemp_degC = double.NaN;
        public double minTemp_degC = double.NaN;
        public double precipitation_mm = double.NaN;
        public double windSpeed_km_per_h = double.NaN;
        public double humidity_percentage = double.NaN;
        public double solarRadiation_w_per_m2 = double.NaN;
        public double irrigation_mm = double.NaN;

        public WeatherDetailsForADay(int Index, DateTime DateTime, double MaxTempInDegC, double MinTempInDegC, double PrecipitationInmm, double WindSpeedInkmperh, double HumidityInPercentage, double SolarRadiation_w_per_m2)
        {
            this.index = Index;
            this.dt = DateTime;
            this.maxTemp_degC = MaxTempInDegC;
            this.minTemp_degC = MinTempInDegC;
            this.precipitation_mm = PrecipitationInmm;
            this.windSpeed_km_per_h = WindSpeedInkmperh;
            this.humidity_percentage = HumidityInPercentage;
            this.solarRadiation_w_per_m2 = SolarRadiation_w_per_m2;
            this.irrigation_mm = 0;
        }

        /// <summary>
        /// In this overload precipitation_mm takes RainfallInmm, and irrigation takes the given
        /// value instead of 0.
        /// </summary>
        public WeatherDetailsForADay(int Index, DateTime DateTime, double MaxTempInDegC, double MinTempInDegC, double PrecipitationInmm, double WindSpeedInkmperh, double HumidityInPercentage, double SolarRadiation_w_per_m2, double RainfallInmm, double IrrigationInmm)
        {
            this.index = Index;
            this.dt = DateTime;
            this.maxTemp_degC = MaxTempInDegC;
            this.minTemp_degC = MinTempInDegC;
            this.precipitation_mm = RainfallInmm;
            this.windSpeed_km_per_h = WindSpeedInkmperh;
            this.humidity_percentage = HumidityInPercentage;
            this.solarRadiation_w_per_m2 = SolarRadiation_w_per_m2;
            this.irrigation_mm = IrrigationInmm;
        }

        public int CompareTo(WeatherDetailsForADay other)
        {
            return this.dt.CompareTo(other.dt);
        }
    }

    public static class WeatherDetailsForADay_Manager
    {
        /// <summary>
        /// Hours are startTime, startTime+1h, and so on up to and including endTime; samples
        /// falling outside the range or off these steps are left out of the result.
        /// </summary>
        public static List<WeatherDetailsForADay> FillInWeatherDetails(List<WeatherDetailsForADay> weatherDetails, DateTime startTime, DateTime endTime)
        {
            // With no samples there is nothing to copy from, so the input comes back unchanged,
            // with no hours added.
            if (weatherDetails.Count == 0)
            {
                return weatherDetails;
            }

            List<WeatherDetailsForADay> ret = new List<WeatherDetailsForADay>();

            int counter = 1;

            for (DateTime someHour = startTime;
                someHour <= endTime;
                someHour = someHour.AddHours(1))
            {
                // Matches on exact Ticks, so a sample stamped even one tick off the hour is not
                // found and its hour becomes a gap; among duplicates the first in list order wins.
                WeatherDetailsForADay existing = weatherDetails.FirstOrDefault(t => t.dt.Ticks == someHour.Ticks);

                if (existing != null)
                {
                    // Reuses the caller's object and overwrites its index, so items in the input
                    // list are changed too.
                    existing.index = counter;
                    ret.Add(existing);
                }
                else
                {
                    // The placeholder starts at all zeros; precipitation and irrigation stay 0
                    // because the second pass never copies them.
                    WeatherDetailsForADay interpolated = new WeatherDetailsForADay(counter, someHour, 0, 0, 0, 0, 0, 0);
                    interpolated.interpolated = true;

                    ret.Add(interpolated);
                }

                counter++;
            }

            // Fills gaps by carrying values forward; with start 00:00, end 03:00 and samples at
            // 01:00 and 03:00, the result has indexes 1 to 4, 00:00 copies weatherDetails[0] and
            // 02:00 copies the 01:00 sample.
            bool foundFirstOriginalData = false;
            WeatherDetailsForADay currentWD = null;
            counter = 0;

            foreach(WeatherDetailsForADay wd in ret)
            {
                if (foundFirstOriginalData == false)
                {
                    if (wd.interpolated)
                    {
                        // Leading gaps copy weatherDetails[0], the first item in list order, which
                        // need not be the earliest sample or the one matched in the range.
                        WeatherDetailsForADay firstWD = weatherDetails[0];

                        wd.maxTemp_degC = firstWD.maxTemp_degC;
                        wd.minTemp_degC = firstWD.minTemp_degC;
                        wd.windSpeed_km_per_h = firstWD.windSpeed_km_per_h;
                        wd.humidity_percentage = firstWD.humidity_percentage;
                        wd.solarRadiation_w_per_m2 = firstWD.solarRadiation_w_per_m2;
                    }
                    else
                    {
                        foundFirstOriginalData = true;
                        currentWD = wd;
                    }
                }
                else if (wd.interpolated)
                {
                    wd.maxTemp_degC = currentWD.maxTemp_degC;
                    wd.minTemp_degC = currentWD.minTemp_degC;
                    wd.windSpeed_km_per_h = currentWD.windSpeed_km_per_h;
                    wd.humidity_percentage = currentWD.humidity_percentage;
                    wd.solarRadiation_w_per_m2 = currentWD.solarRadiation_w_per_m2;
                }
                else
                {
                    // Each real sample becomes the source for the gaps that follow it.
                    currentWD = wd;

                    // A real sample with zero max, min and humidity calls Debugger.Break, which
                    // stops there when debugging.
                    if (currentWD.maxTemp_degC == 0 && currentWD.minTemp_degC == 0 && currentWD.humidity_percentage == 0)
                    {
                        System.Diagnostics.Debugger.Break();
                    }
                }

                counter++;
            }

            return ret;
        }
    }

    /// <summary>
    /// Holds mmAvailableWaterLKG with its timestamp mmAvailableWaterLKGDT, plus
    /// evapotranspirationRateInMMPerDay; the timestamp starts as DateTime.MinValue and both doubles
    /// as 0.
    /// </summary>
    public class CI_LastKnownGood
    {
        public DateTime mmAvailableWaterLKGDT { get; set; } = DateTime.MinValue;
        public double mmAvailableWaterLKG { get; set; }
        public double evapotranspirationRateInMMPerDay { get; set; }
    }
}
