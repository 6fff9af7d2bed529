using System;
using System.Collections.Generic;
using System.Linq;
using RenraTec.Models;

namespace RenraTec.Helper
{
    public class DateRange
    {
        public DateTime StartDate;
        public DateTime EndDate;
    }

    public static class DateRangeHelper
    {
        /// <summary>
        /// Joins the ranges, in the farm's local time, into text such as "Jun 3-Jun 5, Jun 9":
        /// ranges that overlap or touch on the same day print as one span, and a span within one
        /// day prints as that day.
        /// </summary>
        public static string DateRangesToDateString(List<DateRange> dateRanges, IFarm farm)
        {
            List<(DateTime Start, DateTime End)> merged = new List<(DateTime Start, DateTime End)>();
            foreach (DateRange range in dateRanges.OrderBy(t => t.StartDate))
            {
                DateTime start = IFarm_Manager.ToFarmLocalTime(range.StartDate, farm).Date;
                DateTime end = IFarm_Manager.ToFarmLocalTime(range.EndDate, farm).Date;
                if (merged.Count > 0 && start <= merged[merged.Count - 1].End)
                {
                    if (end > merged[merged.Count - 1].End)
                        merged[merged.Count - 1] = (merged[merged.Count - 1].Start, end);
                }
                else
                {
                    merged.Add((start, end));
                }
            }
            return string.Join(", ", merged.Select(t => t.Start == t.End ? t.Start.ToString("MMM d") : t.Start.ToString("MMM d") + "-" + t.End.ToString("MMM d")));
        }
    }
}
