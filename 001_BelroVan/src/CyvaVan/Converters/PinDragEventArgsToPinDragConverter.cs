using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;

namespace CyvaVan.Converters
{
    /// <summary>
    /// Hands a map's pin-drag event on as the PinDragEventArgs that the drag commands take.
    /// </summary>
    public class PinDragEventArgsToPinDragConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value as PinDragEventArgs;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
