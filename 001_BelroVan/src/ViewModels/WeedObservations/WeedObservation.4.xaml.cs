/*
 * Builds, in code, the per-item template for a weed observation's crop stage list. Each item gets
 * two horizontal rows whose visibility follows the item's hasCropStage value. One row shows the
 * stage label with Edit and Delete links, and the other shows an add link. Every tap runs a
 * command taken from the page element's view model and passes a tag from the item as the
 * parameter.
 */
using Microsoft.Data.Sqlite;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.WeedObservations {
    public partial class WeedObservation : ContentPage {
        // Item template showing an observation's crop stage, or a link to add one.
        private DataTemplate CreateCropStageTemplate () {
            // The factory runs each time the template creates content, so each item gets its own
            // views and gesture recognizers, and no view is shared between items.
            return new DataTemplate (() => {
                var root = new StackLayout ();

                var stageRow = new StackLayout {
                    Orientation = StackOrientation.Horizontal
                };
                // Binds straight to the item's flag, so this row is shown only while the item
                // reports a crop stage.
                stageRow.SetBinding (VisualElement.IsVisibleProperty, new Binding ("hasCropStage"));

                var stageLabel = new Label ();
                stageLabel.SetBinding (Label.TextProperty, new Binding ("cropStage.label"));
                stageRow.Children.Add (stageLabel);

                var actions = new StackLayout {
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };

                var editLabel = new Label { Text = "Edit" };
                // Uses a dynamic resource instead of a fixed color, so the link color follows
                // whatever LinkTextColor the app resources hold, including later changes to it.
                editLabel.SetDynamicResource (Label.TextColorProperty, "LinkTextColor");
                var editTap = new TapGestureRecognizer ();
                // The binding source is _weedObservation, so the path resolves against that
                // element's BindingContext rather than the item. The command comes from the
                // page-level view model, while the parameter below still comes from the item.
                editTap.SetBinding (TapGestureRecognizer.CommandProperty,
                    new Binding ("BindingContext.EditWeedObservationCropStagePressed", source: _weedObservation));
                editTap.SetBinding (TapGestureRecognizer.CommandParameterProperty, new Binding ("cropStage.Tag"));
                editLabel.GestureRecognizers.Add (editTap);
                actions.Children.Add (editLabel);

                var deleteLabel = new Label { Text = "Delete" };
                deleteLabel.SetDynamicResource (Label.TextColorProperty, "LinkTextColor");
                var deleteTap = new TapGestureRecognizer ();
                deleteTap.SetBinding (TapGestureRecognizer.CommandProperty,
                    new Binding ("BindingContext.DeleteWeedObservationCropStagePressed", source: _weedObservation));
                deleteTap.SetBinding (TapGestureRecognizer.CommandParameterProperty, new Binding ("cropStage.Tag"));
                deleteLabel.GestureRecognizers.Add (deleteTap);
                actions.Children.Add (deleteLabel);

                stageRow.Children.Add (actions);
                root.Children.Add (stageRow);

                // Starts hidden and relies on the two triggers below to show it when hasCropStage
                // reads false, giving it the opposite visibility of stageRow.
                var addRow = new StackLayout {
                    Orientation = StackOrientation.Horizontal,
                    IsVisible = false
                };
                addRow.Triggers.Add (new DataTrigger (typeof (StackLayout)) {
                    Binding = new Binding ("hasCropStage"),
                    Value = "True",
                    Setters = {
                        new Setter { Property = VisualElement.IsVisibleProperty, Value = false }
                    }
                });
                addRow.Triggers.Add (new DataTrigger (typeof (StackLayout)) {
                    Binding = new Binding ("hasCropStage"),
                    Value = "False",
                    Setters = {
                        new Setter { Property = VisualElement.IsVisibleProperty, Value = true }
                    }
                });

                var addLabel = new Label {
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                // The text and tag for the add link come from the item's csbtn object, so this row
                // never reads cropStage.
                addLabel.SetBinding (Label.TextProperty, new Binding ("csbtn.Text"));
                addLabel.SetDynamicResource (Label.TextColorProperty, "LinkTextColor");
                var addTap = new TapGestureRecognizer ();
                addTap.SetBinding (TapGestureRecognizer.CommandProperty,
                    new Binding ("BindingContext.AddWeedObservationCropStagePressed", source: _weedObservation));
                addTap.SetBinding (TapGestureRecognizer.CommandParameterProperty, new Binding ("csbtn.Tag"));
                addLabel.GestureRecognizers.Add (addTap);
                addRow.Children.Add (addLabel);

                root.Children.Add (addRow);

                // root holds both rows, and the bindings above decide per item which one is
                // visible.
                return root;
            });
        }
    }
}
