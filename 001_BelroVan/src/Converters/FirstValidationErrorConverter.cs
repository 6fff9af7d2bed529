/*
 * Reduces a collection of error messages to its first entry for display. It returns null when the
 * value is not an ICollection<string> or holds no items, so an empty error list shows nothing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace BelroVan.Converters
{
    public class FirstValidationErrorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var errors = value as ICollection<string>;

            if (errors == null || errors.Count <= 0)
            {
                return null;
            }

            // ElementAt uses the list indexer when the collection is an IList; otherwise the
            // enumeration order decides which message counts as first.
            return errors.ElementAt(0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
