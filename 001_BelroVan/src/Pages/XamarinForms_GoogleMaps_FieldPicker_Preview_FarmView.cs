/*
 * A preview panel for the map field picker. The constructor builds a hidden label and three hidden
 * buttons and stacks them as the page content. SetField fills in the farm and field names and
 * shows the controls, so nothing is visible until SetField has been called. Each button runs a
 * navigation call that reads appNavigation, farm and field when it is tapped, not when it is
 * created. Those calls open the soil sampling, field scouting or plant stand screens.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.Pages
{
    public class XamarinForms_GoogleMaps_FieldPicker_Preview_FarmView : CyvaVan.Pages.XamarinForms_GoogleMaps_FieldPicker_Preview
    {
        /// <summary>
        /// The initial text is never shown: SetField replaces it before making the label visible.
        /// </summary>
        Label fieldNameLabel = null;

        #region Buttons
        Button viewSoilSamplingButton = null;
        Button viewFieldScoutingButton = null;
        Button viewPlantStandsButton = null;
        #endregion

        public XamarinForms_GoogleMaps_FieldPicker_Preview_FarmView(BelroVan.NavigationCoordinator appNavigation) : base(appNavigation)
        {
            fieldNameLabel = new Label()
            {
                Text = "Pick Fields 2 ",
                TextColor = Color.Black,
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                Margin = new Thickness(5),
                HorizontalTextAlignment = TextAlignment.Center,
                IsVisible = false
            };

            // Each Command getter builds a new Command on every read. Here it is read once, when
            // the button is created.
            viewSoilSamplingButton = new Button()
            {
                Text = "View Soil Sampling >>",
                WidthRequest = 200,
                Command = ViewSoilSamplingCommand,
                IsVisible = false
            };
            viewFieldScoutingButton = new Button()
            {
                Text = "View Field Scouting >>",
                WidthRequest = 200,
                Command = ViewFieldScoutingCommand,
                IsVisible = false
            };
            viewPlantStandsButton = new Button()
            {
                Text = "View Plant Stands >>",
                WidthRequest = 200,
                Command = ViewPlantStandsCommand,
                IsVisible = false
            };


            StackLayout featureEditorPopoverStackLayout = new StackLayout();
            featureEditorPopoverStackLayout.Children.Add(fieldNameLabel);
            featureEditorPopoverStackLayout.Children.Add(viewSoilSamplingButton);
            featureEditorPopoverStackLayout.Children.Add(viewFieldScoutingButton);
            featureEditorPopoverStackLayout.Children.Add(viewPlantStandsButton);
            featureEditorPopoverStackLayout.BackgroundColor = Color.White;

            this.Content = featureEditorPopoverStackLayout;
        }

        /// <summary>
        /// The base implementation runs first. The label then reads "farm - field", for example
        /// "North - Field 7". A null farm or field throws at the label line.
        /// </summary>
        public override void SetField(FarmDB farm, FieldDB field)
        {
            base.SetField(farm, field);
            fieldNameLabel.Text = farm.farmName + " - " + field.fieldName;
            // Shows all three buttons together. Nothing in this class hides them again.
            viewSoilSamplingButton.IsVisible = viewFieldScoutingButton.IsVisible = viewPlantStandsButton.IsVisible = true;
            fieldNameLabel.IsVisible = true;
        }


        public Command ViewSoilSamplingCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await this.appNavigation.DisplaySoilSamplingFieldScreen(farm, field);
                });
            }
        }

        public Command ViewFieldScoutingCommand
        {
            get
            {
                return new Command(async () =>
                {
                    // Unlike soil sampling, the scouting and plant stand screens receive only the
                    // field, not the farm.
                    await this.appNavigation.DisplayWeedObservationsForSingleFieldListScreen(field, false);
                });
            }
        }

        public Command ViewPlantStandsCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await this.appNavigation.DisplayPlantStandObservationListScreen(field);
                });
            }
        }

    }
}
