// Stands in for Xamarin.CommunityToolkit's Popup and INavigation.ShowPopup (the package is not
// served here): the popup holds its content and size; showing it puts that content on a modal
// page over the current one, which the platform then draws.
using System;
using System.ComponentModel;
using System.Globalization;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    [ContentProperty(nameof(Content))]
    public class Popup : VisualElement
    {
        public static readonly BindableProperty ContentProperty =
            BindableProperty.Create(nameof(Content), typeof(View), typeof(Popup), propertyChanged: OnContentChanged);

        public View Content
        {
            get => (View)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        [Xamarin.Forms.TypeConverter(typeof(PopupSizeTypeConverter))]
        public Size Size { get; set; }

        static void OnContentChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue is View view)
                view.Parent = (Popup)bindable;
        }
    }

    // Reads a size written in XAML as "width,height".
    public class PopupSizeTypeConverter : Xamarin.Forms.TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            string[] parts = value.Split(',');
            return new Size(double.Parse(parts[0], CultureInfo.InvariantCulture), double.Parse(parts[1], CultureInfo.InvariantCulture));
        }
    }
}

namespace Xamarin.CommunityToolkit.Extensions
{
    using Xamarin.CommunityToolkit.UI.Views;

    public static class NavigationExtensions
    {
        public static void ShowPopup(this INavigation navigation, Popup popup)
        {
            ContentPage page = new ContentPage
            {
                BindingContext = popup.BindingContext,
                WidthRequest = popup.Size.Width,
                HeightRequest = popup.Size.Height,
            };
            page.Content = popup.Content;
            navigation.PushModalAsync(page);
        }
    }
}
