/*
 * Builds a read-only page whose list shows each item as a name/value row with a tappable link
 * beneath it. Tapping the link runs the edit-observation command, passing the item's Tag.
 */
using BelroVan.ViewModels.FieldOperations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.FieldOperations
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FieldWorkOrder_ViewOnly : ContentPage
    {
        public FieldWorkOrder_ViewOnly()
        {
            // Must run before the template is assigned, because it creates the named list
            // referenced below.
            InitializeComponent();
            // The factory runs once per row, so each row gets its own labels and tap gesture.
            _fieldWorkOrderViewOnly.ItemTemplate = new DataTemplate(() =>
            {
                var nameLabel = new Label();
                nameLabel.SetBinding(Label.TextProperty, "Label");

                // EndAndExpand pushes the value to the row's right edge.
                var valueLabel = new Label { HorizontalOptions = LayoutOptions.EndAndExpand };
                valueLabel.SetBinding(Label.TextProperty, "Value");

                var tapGesture = new TapGestureRecognizer();
                // With the list as source, the command comes from the list's BindingContext, not
                // from the row item.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.EditWeedObservationPressed", source: _fieldWorkOrderViewOnly));
                // Tag is read from the row item, identifying which entry was tapped.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Tag");

                return new StackLayout()
                {
                    Children = {
                            new StackLayout
                            {
                                 Orientation = StackOrientation.Horizontal,
                                 Children = {
                                        nameLabel,
                                        valueLabel
                                    }
                            },
                            new Label {
                                Text = BelroVan.ResX.AppResources.View_Observation, HorizontalOptions = LayoutOptions.CenterAndExpand,
                                TextColor = (Color)App.Current.Resources["LinkTextColor"],
                                GestureRecognizers = {
                                            tapGesture
                                            }
                                }
                        }
                };
            });
        }
    }
}
