/*
 * Builds the plant stand observation page in code. It lays out a grid with a scrolling form over a
 * three-button bottom bar, and binds each control by path to the page's binding context. The
 * crop-variety and zone lists get their row templates from nested loader objects.
 */
using BelroVan.Views.Components;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.PlantStandObservations
{
    public partial class PlantStandObservation : ContentPage
    {
        private PlantStandObservation _plantStandObservationPage;
        private StackLayout _zoneDetails;

        /// <summary>
        /// Reads the colour once when the page is built, so later changes to the resource are not
        /// picked up, unlike the SetDynamicResource calls.
        /// </summary>
        private static Color StaticColor(string key)
        {
            return (Color)Application.Current.Resources[key];
        }

        private void InitializeComponent()
        {
            _plantStandObservationPage = this;
            StyleId = "_plantStandObservationPage";
            _zoneDetails = new StackLayout { StyleId = "_zoneDetails" };

            var nameScope = new NameScope();
            NameScope.SetNameScope(this, nameScope);
            ((INameScope)nameScope).RegisterName("_plantStandObservationPage", this);
            ((INameScope)nameScope).RegisterName("_zoneDetails", _zoneDetails);

            SetDynamicResource(VisualElement.BackgroundColorProperty, "PageBackgroundColor");
            this.SetBinding(TitleProperty, "ScreenTitle");
            NavigationPage.SetHasBackButton(this, false);
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);

            Resources.Add(new Style(typeof(RadioButton))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = VisualStateManager.VisualStateGroupsProperty,
                        Value = new VisualStateGroupList
                        {
                            new VisualStateGroup
                            {
                                Name = "CheckedStates",
                                States =
                                {
                                    new VisualState
                                    {
                                        Name = "Checked",
                                        Setters =
                                        {
                                            new Setter { Property = RadioButton.TextColorProperty, Value = new DynamicResource("WelsaRexOrange") },
                                            new Setter { Property = VisualElement.OpacityProperty, Value = 1d }
                                        }
                                    },
                                    new VisualState
                                    {
                                        Name = "Unchecked",
                                        Setters =
                                        {
                                            new Setter { Property = RadioButton.TextColorProperty, Value = new DynamicResource("PrimaryTextColor") },
                                            new Setter { Property = VisualElement.OpacityProperty, Value = 0.5 }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            });

            var grid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            var scrollView = new ScrollView { Margin = new Thickness(5) };
            Grid.SetRow(scrollView, 0);

            var content = new StackLayout { Margin = new Thickness(10) };
            Grid.SetRow(content, 0);

            content.Children.Add(new Label { Text = "Field and Crop", FontAttributes = FontAttributes.Bold });

            var fieldNameLabel = new Label { FontAttributes = FontAttributes.Bold };
            fieldNameLabel.SetBinding(Label.TextProperty, "FieldDB.fieldName");
            content.Children.Add(fieldNameLabel);

            var landLocationLabel = new Label { TextColor = StaticColor("PrimaryTextColor") };
            landLocationLabel.SetBinding(Label.TextProperty, "FieldDB.landLocation");
            content.Children.Add(landLocationLabel);

            var cropVarieties = new StackLayout();
            cropVarieties.SetBinding(BindableLayout.ItemsSourceProperty, "CropVarietyName");
            var cropVarietyTemplate = new DataTemplate();
            var cropVarietyLoader = new CropVarietyItemTemplate
            {
                parentValues = new object[] { cropVarietyTemplate, cropVarieties, content, scrollView, grid, this },
                root = this
            };
            ((IDataTemplate)cropVarietyTemplate).LoadTemplate = cropVarietyLoader.LoadDataTemplate;
            BindableLayout.SetItemTemplate(cropVarieties, cropVarietyTemplate);
            content.Children.Add(cropVarieties);

            var selectFieldCropLabel = new Label
            {
                Text = "Select Field and Crop",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = StaticColor("LinkTextColor")
            };
            selectFieldCropLabel.SetBinding(VisualElement.IsVisibleProperty, "ShowCropSelectLink");
            var selectFieldCropTap = new TapGestureRecognizer();
            selectFieldCropTap.SetBinding(TapGestureRecognizer.CommandProperty, "SelectFieldCropButtonPressed");
            selectFieldCropLabel.GestureRecognizers.Add(selectFieldCropTap);
            content.Children.Add(selectFieldCropLabel);

            content.Children.Add(new Label { Text = "Observation", FontAttributes = FontAttributes.Bold });

            var createdRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            createdRow.Children.Add(new Label { Text = "Created:", VerticalOptions = LayoutOptions.CenterAndExpand });
            var createdDatePicker = new DatePicker
            {
                Format = "ddd MMM dd",
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            createdDatePicker.SetBinding(DatePicker.DateProperty, "CreatedDate");
            createdDatePicker.SetBinding(DatePicker.MinimumDateProperty, "MinimumDate");
            createdDatePicker.SetBinding(DatePicker.MaximumDateProperty, "MaximumDate");
            createdRow.Children.Add(createdDatePicker);
            content.Children.Add(createdRow);

            var createdByRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            createdByRow.Children.Add(new Label { Text = "Created By:" });
            var createdByLabel = new Label { HorizontalOptions = LayoutOptions.EndAndExpand };
            createdByLabel.SetBinding(Label.TextProperty, "CreatedByCell");
            createdByRow.Children.Add(createdByLabel);
            content.Children.Add(createdByRow);

            content.Children.Add(new Label { Text = "Picture Options", FontAttributes = FontAttributes.Bold });

            var keepOriginalRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            keepOriginalRow.Children.Add(new Label { Text = "Keep Original Picture Sizes" });
            keepOriginalRow.Children.Add(new Switch { HorizontalOptions = LayoutOptions.EndAndExpand });
            content.Children.Add(keepOriginalRow);

            content.Children.Add(new Label { Text = "Plant Stands", FontAttributes = FontAttributes.Bold });

            var calculationTypes = new StackLayout();
            RadioButtonGroup.SetGroupName(calculationTypes, "calculationTypes");
            calculationTypes.SetBinding(RadioButtonGroup.SelectedValueProperty, "CalculationTypeSelection");
            calculationTypes.Children.Add(new Label { Text = "Calculation" });

            var plantsPerSquareFootButton = new RadioButton { Value = "plants/ft2", Content = "Plants/ft2" };
            plantsPerSquareFootButton.SetDynamicResource(RadioButton.BorderColorProperty, "PrimaryTextColor");
            plantsPerSquareFootButton.Triggers.Add(new DataTrigger(typeof(RadioButton))
            {
                Binding = new Binding("CalculateByPlantsPerAcre"),
                Value = "False",
                Setters = { new Setter { Property = RadioButton.IsCheckedProperty, Value = true } }
            });
            calculationTypes.Children.Add(plantsPerSquareFootButton);

            var plantsPerAcreButton = new RadioButton { Value = "plants/acre", Content = "Plants/acre" };
            plantsPerAcreButton.SetDynamicResource(RadioButton.BorderColorProperty, "PrimaryTextColor");
            plantsPerAcreButton.Triggers.Add(new DataTrigger(typeof(RadioButton))
            {
                Binding = new Binding("CalculateByPlantsPerAcre"),
                Value = "True",
                Setters = { new Setter { Property = RadioButton.IsCheckedProperty, Value = true } }
            });
            calculationTypes.Children.Add(plantsPerAcreButton);
            content.Children.Add(calculationTypes);

            var plantStandOptions = new StackLayout { Orientation = StackOrientation.Horizontal };
            var plantStandOptionsTap = new TapGestureRecognizer();
            plantStandOptionsTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.plantStandOptionsButtonPressed", source: _plantStandObservationPage));
            plantStandOptionsTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Tag");
            plantStandOptions.GestureRecognizers.Add(plantStandOptionsTap);

            var plantStandDetails = new StackLayout();

            var rowSpacingRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            rowSpacingRow.Children.Add(new Label { Text = "Row Spacing: " });
            var rowSpacingValueLabel = new Label();
            rowSpacingValueLabel.SetBinding(Label.TextProperty, "RowSpacingValue");
            rowSpacingRow.Children.Add(rowSpacingValueLabel);
            rowSpacingRow.Children.Add(new Label { Text = " " });
            var rowSpacingUnitLabel = new Label();
            rowSpacingUnitLabel.SetBinding(Label.TextProperty, "RowSpacingUnit");
            rowSpacingRow.Children.Add(rowSpacingUnitLabel);
            plantStandDetails.Children.Add(rowSpacingRow);

            var countLengthRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            countLengthRow.Children.Add(new Label { Text = "Count Length" });
            var countLengthValueLabel = new Label();
            countLengthValueLabel.SetBinding(Label.TextProperty, "CountLengthValue");
            countLengthRow.Children.Add(countLengthValueLabel);
            countLengthRow.Children.Add(new Label { Text = " " });
            var countLengthUnitLabel = new Label();
            countLengthUnitLabel.SetBinding(Label.TextProperty, "CountLengthUnit");
            countLengthRow.Children.Add(countLengthUnitLabel);
            plantStandDetails.Children.Add(countLengthRow);

            plantStandOptions.Children.Add(plantStandDetails);

            var arrowLabel = new Label();
            arrowLabel.SetDynamicResource(VisualElement.StyleProperty, "RightArrowStyle");
            plantStandOptions.Children.Add(arrowLabel);
            content.Children.Add(plantStandOptions);

            var sybebexMapButton = new Button
            {
                Text = "View SYBEBEX Map",
                FontFamily = "WelsaRexHemiFont",
                CornerRadius = 10,
                BackgroundColor = StaticColor("ButtonBackgroundColor"),
                TextColor = StaticColor("ButtonTextColor")
            };
            sybebexMapButton.SetBinding(VisualElement.IsVisibleProperty, "HasSybebexMap");
            sybebexMapButton.SetBinding(Button.CommandProperty, "SybebexMapButtonPressed");
            content.Children.Add(sybebexMapButton);

            var multipleZoneMapsLabel = new Label { Text = "Warning: Multiple Zone Maps" };
            multipleZoneMapsLabel.SetBinding(VisualElement.IsVisibleProperty, "HasMultipleZoneMaps");
            content.Children.Add(multipleZoneMapsLabel);

            _zoneDetails.SetBinding(BindableLayout.ItemsSourceProperty, "ZoneDetails");
            var zoneDetailTemplate = new DataTemplate();
            var zoneDetailLoader = new ZoneDetailItemTemplate
            {
                parentValues = new object[] { zoneDetailTemplate, _zoneDetails, content, scrollView, grid, this },
                root = this
            };
            ((IDataTemplate)zoneDetailTemplate).LoadTemplate = zoneDetailLoader.LoadDataTemplate;
            BindableLayout.SetItemTemplate(_zoneDetails, zoneDetailTemplate);
            content.Children.Add(_zoneDetails);

            var fieldSection = new StackLayout();
            fieldSection.Children.Add(new Label { Text = "Field", FontAttributes = FontAttributes.Bold });

            var calculateAverageLabel = new Label
            {
                Text = "Calculate Average Plant Stand",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = StaticColor("LinkTextColor")
            };
            var calculateAverageTap = new TapGestureRecognizer();
            calculateAverageTap.SetBinding(TapGestureRecognizer.CommandProperty, "CalculateAvgButtonPressed");
            calculateAverageLabel.GestureRecognizers.Add(calculateAverageTap);
            fieldSection.Children.Add(calculateAverageLabel);

            var averageRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            var averageEntry = new Entry { WidthRequest = 120d };
            averageEntry.SetBinding(Entry.TextProperty, new Binding("PlantStandAverage", stringFormat: "{0:F2}"));
            averageRow.Children.Add(averageEntry);
            var averageUnitLabel = new Label { VerticalOptions = LayoutOptions.CenterAndExpand };
            averageUnitLabel.SetBinding(Label.TextProperty, "PlantStandObservationUnit");
            averageRow.Children.Add(averageUnitLabel);
            fieldSection.Children.Add(averageRow);

            var fieldImageRow = new StackLayout { Orientation = StackOrientation.Horizontal, IsVisible = true };
            fieldImageRow.Triggers.Add(new DataTrigger(typeof(StackLayout))
            {
                Binding = new Binding("HasGeneralFieldImage"),
                Value = "True",
                Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = true } }
            });
            fieldImageRow.Triggers.Add(new DataTrigger(typeof(StackLayout))
            {
                Binding = new Binding("HasGeneralFieldImage"),
                Value = "False",
                Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = false } }
            });

            var generalFieldImage = new Image
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 100d,
                Aspect = Aspect.AspectFit
            };
            generalFieldImage.SetBinding(Image.SourceProperty, "GeneralFieldImage.displayImage");
            var generalFieldImageTap = new TapGestureRecognizer();
            generalFieldImageTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.onImagePressed", source: _plantStandObservationPage));
            generalFieldImageTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "GeneralFieldImage");
            generalFieldImage.GestureRecognizers.Add(generalFieldImageTap);
            fieldImageRow.Children.Add(generalFieldImage);

            var deleteImageLabel = new Label
            {
                Text = "Delete",
                TextColor = StaticColor("LinkTextColor"),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            var deleteImageTap = new TapGestureRecognizer();
            deleteImageTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.onDeleteImagePressed", source: _plantStandObservationPage));
            deleteImageTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "GeneralFieldImage");
            deleteImageLabel.GestureRecognizers.Add(deleteImageTap);
            fieldImageRow.Children.Add(deleteImageLabel);
            fieldSection.Children.Add(fieldImageRow);

            var fieldPictureOptions = new StackLayout { IsVisible = false };
            fieldPictureOptions.Triggers.Add(new DataTrigger(typeof(StackLayout))
            {
                Binding = new Binding("HasGeneralFieldImage"),
                Value = "True",
                Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = false } }
            });
            fieldPictureOptions.Triggers.Add(new DataTrigger(typeof(StackLayout))
            {
                Binding = new Binding("HasGeneralFieldImage"),
                Value = "False",
                Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = true } }
            });

            var takePictureLabel = new Label
            {
                Text = "Take General Field Picture",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = StaticColor("LinkTextColor")
            };
            var takePictureTap = new TapGestureRecognizer { CommandParameter = "field" };
            takePictureTap.SetBinding(TapGestureRecognizer.CommandProperty, "TakePictureButtonPressed");
            takePictureLabel.GestureRecognizers.Add(takePictureTap);
            fieldPictureOptions.Children.Add(takePictureLabel);

            var attachPictureLabel = new Label
            {
                Text = "Attach General Field Picture",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = StaticColor("LinkTextColor")
            };
            var attachPictureTap = new TapGestureRecognizer { CommandParameter = "field" };
            attachPictureTap.SetBinding(TapGestureRecognizer.CommandProperty, "AttachPictureButtonPressed");
            attachPictureLabel.GestureRecognizers.Add(attachPictureTap);
            fieldPictureOptions.Children.Add(attachPictureLabel);
            fieldSection.Children.Add(fieldPictureOptions);

            content.Children.Add(fieldSection);

            content.Children.Add(new Label { Text = "Notes" });

            var noteEditor = new ExpandableEditor();
            noteEditor.SetBinding(Editor.TextProperty, "Note");
            noteEditor.SetDynamicResource(VisualElement.BackgroundColorProperty, "TextBoxColor");
            noteEditor.SetDynamicResource(Editor.TextColorProperty, "TextBoxEntryColor");
            content.Children.Add(noteEditor);

            scrollView.Content = content;
            grid.Children.Add(scrollView);

            var bottomBar = new Grid
            {
                Margin = new Thickness(5d, 5d, 5d, 5d),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            Grid.SetRow(bottomBar, 1);
            bottomBar.SetDynamicResource(VisualElement.BackgroundColorProperty, "BottomBarBackgroundColor");

            var cancelButton = new Button { Text = "Cancel" };
            Grid.SetColumn(cancelButton, 0);
            cancelButton.SetBinding(Button.CommandProperty, "CancelButtonPressed");
            cancelButton.SetDynamicResource(VisualElement.StyleProperty, "BottomBarButtonStyle");
            bottomBar.Children.Add(cancelButton);

            var deleteButton = new Button { Text = "Delete" };
            Grid.SetColumn(deleteButton, 1);
            deleteButton.SetBinding(Button.CommandProperty, "DeleteButtonPressed");
            deleteButton.SetDynamicResource(VisualElement.StyleProperty, "BottomBarButtonStyle");
            bottomBar.Children.Add(deleteButton);

            var acceptButton = new Button { Text = "Accept" };
            Grid.SetColumn(acceptButton, 2);
            acceptButton.SetBinding(Button.CommandProperty, "AcceptButtonPressed");
            acceptButton.SetDynamicResource(VisualElement.StyleProperty, "BottomBarButtonStyle");
            bottomBar.Children.Add(acceptButton);

            grid.Children.Add(bottomBar);

            Content = grid;
        }

        private object LoadObservationImageTemplate() => CreateImageItemTemplate().CreateContent();

        // The loaders of the lists' row templates; the rows are built by the page's template methods.
        private class ItemTemplate
        {
            internal object[] parentValues;
            internal PlantStandObservation root;
        }
        private sealed class CropVarietyItemTemplate : ItemTemplate { internal object LoadDataTemplate() => CreateTextItemTemplate().CreateContent(); }
        /// <summary>
        /// Zone rows come from the page instance through root, so root must be set before the list
        /// loads a row.
        /// </summary>
        private sealed class ZoneDetailItemTemplate : ItemTemplate { internal object LoadDataTemplate() => root.LoadObservationItemTemplate(); }
    }
}
