/*
 * Builds a data template that shows each bound item as text, in a label inside a stack layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.PlantStandObservations
{
    public partial class PlantStandObservation : ContentPage
    {
        private static DataTemplate CreateTextItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label();
                // Binding to "." uses the item itself, so the label shows the item's string form
                // rather than one of its properties.
                label.SetBinding(Label.TextProperty, ".");

                var layout = new StackLayout();
                layout.Children.Add(label);
                return layout;
            });
        } // end of CreateTextItemTemplate
    } // end of class PlantStandObservation
} // end of namespace BelroVan.ViewModels.PlantStandObservations
