using System;
using System.Globalization;
using Xamarin.Forms;

namespace BelroVan.Converters
{
    public class InverseBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // if we don't have a boolean, throw exception
            if (!(value is bool))
            {
                throw new InvalidOperationException("The target must be a boolean");
            }

            // invert the bool value and return back
            return !(bool)value;
        }

        /// <summary>
        /// Returns null rather than an inverted value, so only the source-to-target direction is
        /// converted.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
