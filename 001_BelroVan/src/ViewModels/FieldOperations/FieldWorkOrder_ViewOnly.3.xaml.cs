/*
 * Builds the view-only field work order page's list item templates in code and resolves their
 * styles and colours. One template shows a label and value row. The other shows an operation card
 * with a date row, wrapped description and an edit link. Tapping that link runs a command taken
 * from the page's binding context, passing the item's Tag. Style and colour lookups go through
 * FindResource.
 */
using BelroVan.Models;
using BelroVan.Views.Components;
using Xamarin.Forms;
using Xamarin.Essentials;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using System.Net.Http;
using Newtonsoft.Json;
using BelroVan.ResX;
using BelroVan.Services;

namespace BelroVan.ViewModels.FieldOperations
{
    public partial class FieldWorkOrder_ViewOnly : ContentPage
    {
        public FieldWorkOrder_ViewOnly()
        {
            InitializeComponent();
        }

        internal DataTemplate CreateLabelValueTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout { Orientation = StackOrientation.Horizontal };

                var label = new Label();
                // Each item must expose "Label" and "Value" properties; a missing property leaves
                // the text empty rather than throwing.
                label.SetBinding(Label.TextProperty, "Label");
                // The as cast yields null when the key is absent or not a Style, so the label
                // keeps the default style.
                label.Style = FindResource("GeneralLabelStyle") as Style;
                layout.Children.Add(label);

                var value = new Label();
                value.SetBinding(Label.TextProperty, "Value");
                // EndAndExpand pushes the value to the row's right edge, opposite its label.
                value.HorizontalOptions = LayoutOptions.EndAndExpand;
                layout.Children.Add(value);

                return layout;
            });
        }

        internal DataTemplate CreateOperationTemplate()
        {
            return new DataTemplate(() =>
            {
                var container = new StackLayout();

                var dateRow = new StackLayout { Orientation = StackOrientation.Horizontal };

                var dateLabel = new Label();
                // The dotted paths read into nested objects on the item, here operationdatecell,
                // and textView for the description.
                dateLabel.SetBinding(Label.TextProperty, "operationdatecell.Label");
                dateRow.Children.Add(dateLabel);

                var dateValue = new Label();
                dateValue.SetBinding(Label.TextProperty, "operationdatecell.Value");
                dateValue.HorizontalOptions = LayoutOptions.EndAndExpand;
                dateRow.Children.Add(dateValue);

                container.Children.Add(dateRow);

                var description = new Label();
                description.SetBinding(Label.TextProperty, "textView.Text");
                description.LineBreakMode = LineBreakMode.WordWrap;
                container.Children.Add(description);

                var editLabel = new Label();
                editLabel.Text = AppResources.Edit_Operation;
                editLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
                // The pattern match skips the colour when the resource is missing or not a Color,
                // leaving the default text colour.
                if (FindResource("LinkTextColor") is Color linkColor)
                {
                    editLabel.TextColor = linkColor;
                }

                var tap = new TapGestureRecognizer();
                // Source is the page, so the command resolves against the page's BindingContext
                // instead of the list item's.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EditFieldOperationPressed", source: this));
                // With no source, this binds against the item, so the command receives that item's
                // Tag.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Tag");
                editLabel.GestureRecognizers.Add(tap);

                container.Children.Add(editLabel);

                return container;
            });
        }

        /// <summary>
        /// Page resources win over application resources; null when neither has the key.
        /// </summary>
        private object FindResource(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
            {
                return value;
            }
            var application = Xamarin.Forms.Application.Current;
            if (application != null && application.Resources != null && application.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }
    }
}
