/*
 * Builds the row template for a product list. Each row shows the item's "label" value on the left
 * and Edit and Delete links on the right. Tapping a link runs a command taken from the page's
 * binding context and passes the item's "Tag" value to it.
 */
using BelroVan.Helper;
using BelroVan.Interfaces;
using BelroVan.Models;
using TimeZoneConverter;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.FieldOperations
{
    public partial class FieldWorkOrder : ContentPage
    {
        private DataTemplate CreateProductItemTemplate()
        {
            // The factory lambda runs once for each displayed item, so every row gets its own
            // views and gesture recognizers.
            return new DataTemplate(() =>
            {
                var row = new StackLayout { Orientation = StackOrientation.Horizontal };

                var nameLabel = new Label();
                nameLabel.SetBinding(Label.TextProperty, "label");
                var nameLayout = new StackLayout();
                nameLayout.Children.Add(nameLabel);
                row.Children.Add(nameLayout);

                // EndAndExpand pushes the Edit and Delete links to the row's right edge.
                var actionsLayout = new StackLayout { HorizontalOptions = LayoutOptions.EndAndExpand };

                var editLabel = new Label { Text = "Edit" };
                // As a dynamic resource, the link colour follows later changes to "LinkTextColor".
                editLabel.SetDynamicResource(Label.TextColorProperty, "LinkTextColor");
                var editTap = new TapGestureRecognizer();
                // Inside a row, the binding context is the list item, so the source is set to the
                // page to find the command on the page's view model.
                editTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EditProductButtonPressed", source: this));
                editTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Tag");
                editLabel.GestureRecognizers.Add(editTap);
                actionsLayout.Children.Add(editLabel);

                var deleteLabel = new Label { Text = "Delete" };
                deleteLabel.SetDynamicResource(Label.TextColorProperty, "LinkTextColor");
                var deleteTap = new TapGestureRecognizer();
                deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteProductButtonPressed", source: this));
                // The command parameter binds to the item, so the delete command receives that
                // row's "Tag".
                deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Tag");
                deleteLabel.GestureRecognizers.Add(deleteTap);
                actionsLayout.Children.Add(deleteLabel);

                row.Children.Add(actionsLayout);
                return row;
            });
        }
    }
}
