/*
 * Holds the settings for a recurring schedule: its frequency, the weekday used for weekly runs,
 * and the local time of day. The defaults are daily at 04:30, with Sunday as the weekly day.
 */
using System;

namespace RenraTec.Models
{
    public class WelsaRexcheduler_V01
    {
        public DayOfWeek dayOfGenerationIfWeekly { get; set; }
        public string version = "VERSION_001";

        public WelsaRexchedulerFrequency frequency { get; set; } = WelsaRexchedulerFrequency.Daily;

        public int localHour { get; set; } = 4;

        public int localMinute { get; set; } = 30;

        public WelsaRexcheduler_V01() 
        {
            version = "VERSION_001";
            frequency = WelsaRexchedulerFrequency.Daily;
            dayOfGenerationIfWeekly = DayOfWeek.Sunday;
            localHour = 4;
            localMinute = 30;
        }

    }
}
