/*
 * Maps an int to true when it is non-zero and maps back to 1 or 0, so 5 becomes true and then 1. A
 * null or non-int boxed value makes the unboxing cast throw.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BelroVan.Controls
{
    public class IntToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (int)value != 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (bool)value ? 1 : 0;
        }
    }
}
