/*
 * Builds the row template for a fertilizer list, with the item's bound name on the left and two
 * link-colored tappable labels on the right. Tapping either label runs an edit or delete command
 * taken from the page's binding context, passing the item's Tag as the parameter.
 */
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.FieldOperations
{
    public partial class FieldOperation : ContentPage
    {
        private DataTemplate CreateFertilizerItemTemplate()
        {
            // The factory runs once per displayed item, so each row gets its own labels and
            // recognizers.
            return new DataTemplate(() =>
            {
                var row = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };

                var nameLabel = new Label();
                nameLabel.SetBinding(Label.TextProperty, "label");
                var nameLayout = new StackLayout();
                nameLayout.Children.Add(nameLabel);
                row.Children.Add(nameLayout);

                // EndAndExpand pushes both action labels to the row's right edge.
                var buttonsLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };

                var editLabel = new Label();
                editLabel.SetBinding(Label.TextProperty, "button1Text");
                // A dynamic resource lets the color follow later changes to LinkTextColor.
                editLabel.SetDynamicResource(Label.TextColorProperty, "LinkTextColor");
                var editTap = new TapGestureRecognizer();
                // Using the page as source makes the path reach the page's commands rather than
                // the item's properties.
                editTap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.EditFertilizerButtonPressed", source: this));
                editTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Tag");
                editLabel.GestureRecognizers.Add(editTap);
                buttonsLayout.Children.Add(editLabel);

                var deleteLabel = new Label();
                deleteLabel.SetBinding(Label.TextProperty, "button2Text");
                deleteLabel.SetDynamicResource(Label.TextColorProperty, "LinkTextColor");
                var deleteTap = new TapGestureRecognizer();
                deleteTap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.DeleteFertilizerButtonPressed", source: this));
                deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Tag");
                deleteLabel.GestureRecognizers.Add(deleteTap);
                buttonsLayout.Children.Add(deleteLabel);

                row.Children.Add(buttonsLayout);
                return row;
            });
        }
    }
}
