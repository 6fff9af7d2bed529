/*
 * Builds the row layout for a list of observation details: a name bound to each item's "label",
 * plus Edit and Delete links. Each link's tap runs a command found through the element named
 * "_weedObservation", and it passes the row item's Tag as the parameter. Colours come from page
 * resources first, then from application resources.
 */
using BelroVan.ResX;
using BelroVan.Services;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Page = Xamarin.Forms.Page;

namespace BelroVan.ViewModels.WeedObservations
{
    public partial class WeedObservation : ContentPage
    {
        /// <summary>
        /// The detail word picks which pair of commands the links call, so one method can serve
        /// several kinds of detail lists.
        /// </summary>
        private DataTemplate CreateDetailItemTemplate(string detail)
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };

                var nameLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                nameLabel.SetBinding(Label.TextProperty, "label");
                layout.Children.Add(nameLabel);

                var actions = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    WidthRequest = 50d
                };
                // For example, a detail of "Soil" gives the path
                // "BindingContext.EditSoilObservationDetailPressed", and Delete follows the same
                // pattern.
                actions.Children.Add(CreateActionLabel(AppResources.ButtonText_Edit, "BindingContext.Edit" + detail + "ObservationDetailPressed"));
                actions.Children.Add(CreateActionLabel(AppResources.ButtonText_Delete, "BindingContext.Delete" + detail + "ObservationDetailPressed"));
                layout.Children.Add(actions);

                return layout;
            });
        }

        private Label CreateActionLabel(string text, string commandPath)
        {
            var label = new Label
            {
                Text = text,
                TextColor = (Color)FindStaticResource("LinkTextColor")
            };

            var tap = new TapGestureRecognizer();
            // The path starts with BindingContext, so the command is read from that named
            // element's binding context, not from the row item.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: this.FindByName<object>("_weedObservation")));
            // This binding has no source, so Tag is read from the row item that the label and tap
            // inherit.
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Tag");
            label.GestureRecognizers.Add(tap);

            return label;
        }

        private object FindStaticResource(string key)
        {
            // A key defined on the page takes precedence over one with the same name in the
            // application.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
