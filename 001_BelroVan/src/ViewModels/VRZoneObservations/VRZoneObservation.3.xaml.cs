/*
 * Loads this page's XAML at runtime, looks up its named page element, and builds an item template
 * that shows each bound item as a single label.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.VRZoneObservations
{
    public partial class VRZoneObservation : ContentPage
    {
        private void __InitComponentRuntime()
        {
            this.LoadFromXaml(typeof(VRZoneObservation));
            _vrZoneObservation = this.FindByName<ContentPage>("_vrZoneObservation");
        }

        private DataTemplate CreateTextItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label();
                // The "." path binds to the whole item rather than a property, so the label
                // displays the item itself.
                label.SetBinding(Label.TextProperty, new Binding("."));

                var layout = new StackLayout();
                layout.Children.Add(label);
                return layout;
            });
        }
    }
}
