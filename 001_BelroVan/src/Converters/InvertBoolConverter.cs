/*
 * Negates a boxed bool. The class has no access modifier, so it is internal to its assembly, and
 * null or non-bool input makes the cast throw.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BelroVan.Converters
{
    class InvertBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
