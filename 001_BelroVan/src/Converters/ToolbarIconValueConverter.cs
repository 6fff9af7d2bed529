/*
 * Builds a FontImageSource from a bound glyph string. Because ProvideValue returns the converter
 * itself, XAML can use it inline without a resource entry.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Globalization;

namespace BelroVan.Converters
{
    [ContentProperty("Text")]
    public class ToolbarIconValueConverter : IValueConverter, IMarkupExtension
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The "MaterialFontFamily" application resource must exist as an OnPlatform<string>,
            // whose conversion picks the current platform's font name. A new source is built on
            // each call.
            return new FontImageSource
            {
                FontFamily = (OnPlatform<string>)Application.Current.Resources["MaterialFontFamily"],
                Glyph = (string)value
            };
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
