/*
 * Builds, in code, the item templates for the view-only work order page, with each label styled by
 * a shared style lookup. The details template lays out a grid of text bound to the item's
 * productCell, totalCell, noteCell and rainfastCell members. The flattened template shows an
 * item's own Label and Value side by side. The style is looked up in the page resources first,
 * then in the application resources.
 */
using Xamarin.Forms;

namespace BelroVan.ViewModels.FieldOperations
{
    public partial class FieldWorkOrder_ViewOnly : ContentPage
    {
        private Style GetGeneralLabelStyle()
        {
            // If the key is found here but its entry is not a Style, the method returns null
            // without checking the application resources.
            if (this.Resources.TryGetValue("GeneralLabelStyle", out var style))
                return style as Style;

            // Returns null when there is no current Application.
            return Application.Current?.Resources["GeneralLabelStyle"] as Style;
        }

        private DataTemplate CreateWorkOrderDetailsTemplate()
        {
            // The factory runs once for each item the template displays, so every item gets its
            // own set of labels and looks up the style again.
            return new DataTemplate(() =>
            {
                // All four rows size to their content; column 0 takes the leftover width and
                // column 1 fits the value text.
                var grid = new Grid
                {
                    RowDefinitions =
                    {
                        new RowDefinition{ Height = GridLength.Auto },
                        new RowDefinition{ Height = GridLength.Auto },
                        new RowDefinition{ Height = GridLength.Auto },
                        new RowDefinition{ Height = GridLength.Auto }
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition{ Width = GridLength.Star },
                        new ColumnDefinition{ Width = GridLength.Auto }
                    }
                };

                var productLabel = new Label
                {
                    Style = GetGeneralLabelStyle(),
                };
                productLabel.SetBinding(Label.TextProperty, "productCell.Label");
                grid.Children.Add(productLabel, 0, 0);

                var productValue = new Label();
                productValue.SetBinding(Label.TextProperty, "productCell.Value");
                grid.Children.Add(productValue, 1, 0);

                var totalLabel = new Label
                {
                    Style = GetGeneralLabelStyle(),
                };
                totalLabel.SetBinding(Label.TextProperty, "totalCell.Label");
                grid.Children.Add(totalLabel, 0, 1);

                var totalValue = new Label();
                totalValue.SetBinding(Label.TextProperty, "totalCell.Value");
                grid.Children.Add(totalValue, 1, 1);

                var noteLabel = new Label
                {
                    Style = GetGeneralLabelStyle(),
                };
                noteLabel.SetBinding(Label.TextProperty, "noteCell.Text");
                // The arguments are left 0, right 2, top 2 and bottom 3, so the note spans both
                // columns on row 2 only.
                grid.Children.Add(noteLabel, 0, 2, 2, 3);

                var rainfastValue = new Label();
                rainfastValue.SetBinding(Label.TextProperty, "rainfastCell.Value");
                // Only column 1 of row 3 is filled, so the rainfast value sits under the other
                // values with no caption beside it.
                grid.Children.Add(rainfastValue, 1, 3);

                return new StackLayout
                {
                    Children =
                    {
                        grid
                    }
                };
            });
        }

        private DataTemplate CreateFlattenedCellTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    Style = GetGeneralLabelStyle(),
                };
                // These bindings resolve against the item itself, unlike the nested cell paths
                // used in the details template.
                label.SetBinding(Label.TextProperty, "Label");

                // EndAndExpand takes the remaining row width and pushes the value to the right
                // edge.
                var value = new Label
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                };
                value.SetBinding(Label.TextProperty, "Value");

                return new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children =
                    {
                        label,
                        value
                    }
                };
            });
        }
    }
}
