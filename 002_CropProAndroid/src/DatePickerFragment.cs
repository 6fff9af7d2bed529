/*
 * Dialog fragment showing the platform date picker. NewInstance stores a callback and a starting
 * date, and OnCreateDialog opens the picker on that date. OnDateSet builds a local DateTime from
 * the picked day, keeps the starting date's time of day, and hands the result to the callback.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace CropPro_Android
{
    public class DatePickerFragment : DialogFragment, DatePickerDialog.IOnDateSetListener
    {
        public static readonly string TAG = "X:" + typeof (DatePickerFragment).Name.ToUpper();

        public static DatePickerFragment NewInstance(Action<DateTime> onDateSelected, DateTime startingDate)
        {
            DatePickerFragment frag = new DatePickerFragment();
            frag._dateSelectedHandler = onDateSelected;
            frag.startingDate = startingDate;
            return frag;
        }

        DateTime startingDate = DateTime.Now;

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            DateTime currently = startingDate;
            // Android months run from 0 to 11, so March (3) is passed as 2.
            DatePickerDialog dialog = new DatePickerDialog(Activity,
                this,
                currently.Year,
                currently.Month - 1,
                currently.Day);
            return dialog;
        }
        /// <summary>
        /// An empty delegate as default means a date set without a handler does nothing instead of
        /// failing.
        /// </summary>
        Action<DateTime> _dateSelectedHandler = delegate { };

        public void OnDateSet(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // Adds the month back, so a picked 2 becomes March, at the same hour, minute and
            // second as startingDate.
            DateTime currently = new DateTime(year, monthOfYear + 1, dayOfMonth,
                                              startingDate.Hour, startingDate.Minute, startingDate.Second,
                                              DateTimeKind.Local);
            _dateSelectedHandler(currently);
        }
    }
}
