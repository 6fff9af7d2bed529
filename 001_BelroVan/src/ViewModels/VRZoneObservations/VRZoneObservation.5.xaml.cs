/*
 * Builds the row template for a list of images: each row shows an item's image beside a "Delete"
 * label, and tapping either one runs a command from the page's view model with that row's item as
 * the parameter. LookupResource looks up a resource in the page's resources first, then in the
 * application's.
 */
using Xamarin.Forms;

namespace BelroVan.ViewModels.VRZoneObservations
{
    public partial class VRZoneObservation : ContentPage
    {
        private DataTemplate CreateImageItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var image = new Image
                {
                    Aspect = Aspect.AspectFit,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    HeightRequest = 100.0
                };
                image.SetBinding(Image.SourceProperty, new Binding("displayImage"));

                var imageTap = new TapGestureRecognizer();
                // The binding source is the page itself, because a row's BindingContext is its
                // item; the path then reaches the command on the page's view model.
                imageTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.onImagePressed", source: this));
                // "." passes the row's whole item as the command parameter.
                imageTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                image.GestureRecognizers.Add(imageTap);

                var deleteLabel = new Label
                {
                    Text = "Delete",
                    TextColor = (Color)LookupResource("LinkTextColor"),
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };

                var deleteTap = new TapGestureRecognizer();
                deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.onDeleteImagePressed", source: this));
                deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                deleteLabel.GestureRecognizers.Add(deleteTap);

                var layout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };
                layout.Children.Add(image);
                layout.Children.Add(deleteLabel);
                return layout;
            });
        }

        private object LookupResource(string key)
        {
            // A page-level entry overrides an application-wide one with the same key.
            if (Resources != null && Resources.TryGetValue(key, out var pageValue))
            {
                return pageValue;
            }
            // Fallback for keys the page does not define; the key is expected to exist here.
            return Application.Current.Resources[key];
        }
    }
}
