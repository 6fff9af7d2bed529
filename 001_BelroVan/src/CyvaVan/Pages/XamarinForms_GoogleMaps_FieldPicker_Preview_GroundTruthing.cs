/*
 * Shows a ground-truthing preview for a field picked on the map. A bold label and a "View Field"
 * button start hidden. Once SetField receives a farm and field, the label shows "farm - field" and
 * both controls appear. The layout is built once in the constructor, and SetField changes only the
 * text and visibility of these two controls.
 */
using Xamarin.Forms;

using BelroVan;

namespace CyvaVan.Pages
{
    public class XamarinForms_GoogleMaps_FieldPicker_Preview_GroundTruthing : XamarinForms_GoogleMaps_FieldPicker_Preview
    {
        Label fieldNameLabel;

        Button viewFieldButton;

        public XamarinForms_GoogleMaps_FieldPicker_Preview_GroundTruthing(NavigationCoordinator appNavigation) : base(appNavigation)
        {
            fieldNameLabel = new Label
            {
                Text = "Pick Fields 2 ",
                TextColor = Color.Black,
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                Margin = new Thickness(5),
                HorizontalTextAlignment = TextAlignment.Center,
                IsVisible = false
            };

            // The button reads ViewFieldCommand once, here. Because the getter creates a new
            // Command on every read, this button keeps the instance it received at construction.
            viewFieldButton = new Button
            {
                Text = "View Field >>",
                Command = ViewFieldCommand,
                WidthRequest=200,
                IsVisible = false
            };

            Content = new StackLayout
            {
                Children = {
                    fieldNameLabel,
                    viewFieldButton,
                },
                BackgroundColor = Color.White,
            };
        }
        public override void SetField(FarmDB farm, FieldDB field)
        {
            // The base handling runs before the controls are revealed. For example, farm "North"
            // and field "F1" make the label read "North - F1".
            base.SetField(farm, field);
            fieldNameLabel.Text = farm.farmName + " - " + field.fieldName;
            viewFieldButton.IsVisible = true;
            fieldNameLabel.IsVisible = true;
        }

        public Command ViewFieldCommand
        {
            get
            {
                return new Command(() => { });
            }
        }
    }
}
