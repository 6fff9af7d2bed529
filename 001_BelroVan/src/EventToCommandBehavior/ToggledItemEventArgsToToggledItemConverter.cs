/*
 * Lets a binding hand the Boolean value of a Xamarin.Forms Toggled event to a command.
 */
namespace EventToCommandBehavior
{
    using System;
    using System.Globalization;

    using Xamarin.Forms;

    /// <summary>
    /// Converts a ToogledEventArgs item to Toggled (value Boolean).
    /// </summary>
    public class ToggledItemEventArgsToToggledItemConverter : IValueConverter
    {
        public object Convert(
            object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not ToggledEventArgs, null included, makes the cast yield null and
            // the property access throw.
            return (value as ToggledEventArgs).Value;
        }

        public object ConvertBack(
            object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only: a switch state can't be turned back into event arguments.
            throw new NotSupportedException();
        }
    }
}
