/*
 * Turns a boxed bool into the display text "Yes" or "No"; the unboxing cast throws on null or
 * non-bool input.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BelroVan.Converters
{
    public class BoolToYesNoConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Starts from "Yes", so only an explicit false changes the result.
            string ret = "Yes";

            if ((bool)value == false)
            {
                ret = "No";
            }

            return ret;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
