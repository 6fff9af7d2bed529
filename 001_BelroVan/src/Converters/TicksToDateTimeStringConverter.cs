/*
 * Formats a tick count, boxed as a long, in one of four invariant-culture patterns chosen by the
 * converter parameter; the culture argument is ignored.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BelroVan.Converters
{
    class TicksToDateTimeStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Throws when value is not a boxed long or the ticks fall outside DateTime's range.
            // The result has Kind Unspecified, so no time-zone shift is applied.
            DateTime dt = new DateTime((long)value);

            if (parameter as string == "style1")
            {
               return dt.ToString("dddd, dd MMMM yyyy h:mm tt", System.Globalization.CultureInfo.InvariantCulture);
            }

            if (parameter as string == "style2")
            {
                return dt.ToString("yyyy-MM-dd HH:mm", System.Globalization.CultureInfo.InvariantCulture); ;
            }

            if (parameter as string == "style3")
            {
                return dt.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture); ;
            }

            // Any other parameter, including null or a non-string, gets this month-first, 24-hour
            // form.
            return dt.ToString("MM/dd/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);

        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
