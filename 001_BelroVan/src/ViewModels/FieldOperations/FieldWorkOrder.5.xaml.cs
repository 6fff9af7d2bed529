/*
 * Builds the row template for a fertilizer list, where each row shows the item's label text beside
 * Edit and Delete links. Each link's tap command comes from the binding context of the element
 * named _fieldWorkOrder, and its parameter is the row item's Tag, so one shared command learns
 * which item was tapped.
 */
using BelroVan.Views.Components;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Point = System.Drawing.Point;
using SkiaSharp;
using MiveNex;

namespace BelroVan.ViewModels.FieldOperations
{
    public partial class FieldWorkOrder : ContentPage
    {
        private DataTemplate CreateFertilizerItemTemplate()
        {
            // The factory runs once for each row the list creates, so every row gets its own
            // labels and recognizers.
            return new DataTemplate(() =>
            {
                var row = new StackLayout { Orientation = StackOrientation.Horizontal };

                var title = new Label();
                title.SetBinding(Label.TextProperty, "label");
                row.Children.Add(title);

                var links = new StackLayout { HorizontalOptions = LayoutOptions.EndAndExpand };
                links.Children.Add(CreateLinkLabel("Edit", "BindingContext.EditFertilizerButtonPressed"));
                links.Children.Add(CreateLinkLabel("Delete", "BindingContext.DeleteFertilizerButtonPressed"));
                row.Children.Add(links);

                return row;
            });
        }

        private Label CreateLinkLabel(string text, string commandPath)
        {
            var link = new Label { Text = text };
            link.SetDynamicResource(Label.TextColorProperty, "LinkTextColor");

            var tap = new TapGestureRecognizer();
            // The explicit source makes the command path resolve against the named element instead
            // of the row item.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: FindByName("_fieldWorkOrder")));
            // With no source given, Tag is read from the row's own binding context.
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Tag");
            link.GestureRecognizers.Add(tap);

            return link;
        }
    }
}
