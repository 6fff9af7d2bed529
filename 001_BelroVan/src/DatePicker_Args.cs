/*
 * Carries the starting date, the screen title and the result callback into the date picker screen.
 */
using System;

namespace BelroVan
{
    public class DatePicker_Args
    {
        public DateTime selectedDateTime { get; set; } = DateTime.UtcNow;
        public string ScreenTitle { get; set; } = "Select Date";

        public DatePickerChangedEvent callback = null; 
    }
}
