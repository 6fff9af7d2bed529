/*
 * Shows a soil-sampling preview for a field picked on the map. A hidden label and a "View Field"
 * button appear once SetField receives a farm and field, with the label showing "farm - field".
 * Tapping the button asks the navigation coordinator to open the soil sampling screen for that
 * farm and field.
 */
using Xamarin.Forms;

using BelroVan;

namespace CyvaVan.Pages
{
    public class XamarinForms_GoogleMaps_FieldPicker_Preview_SoilSampling : XamarinForms_GoogleMaps_FieldPicker_Preview
    {
        Label fieldNameLabel;

        Button viewFieldButton;

        public XamarinForms_GoogleMaps_FieldPicker_Preview_SoilSampling(NavigationCoordinator appNavigation) : base(appNavigation)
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

            // The button takes the Command once, here. Each later read of ViewFieldCommand builds
            // a separate instance.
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
            base.SetField(farm, field);
            // For farm "North" and field "F1", the label reads "North - F1". Both controls stay
            // hidden until this method runs.
            fieldNameLabel.Text = farm.farmName + " - " + field.fieldName;
            viewFieldButton.IsVisible = true;
            fieldNameLabel.IsVisible = true;
        }

        public Command ViewFieldCommand
        {
            get
            {
                return new Command(() =>
                {
                    // The inherited farm and field are read when the button is tapped, not when
                    // the command is built, so the call uses whatever those members hold at tap
                    // time.
                    appNavigation.DisplaySoilSamplingFieldScreen(farm, @field);
                });
            }
        }
    }
}
