/*
 * Builds the weed observation page in code: a scrolling stack of sections whose controls bind by
 * property name to the binding context, above a three-button bottom bar. Each list section is a
 * BindableLayout whose row template is produced by a small loader class calling the page's
 * template methods.
 */
using BelroVan.Models;
using BelroVan.ResX;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.WeedObservations
{
    public partial class WeedObservation : ContentPage
    {
        /// <summary>
        /// AddVisibilityTriggers shows an element only while its flag is false; for example, when
        /// HasGPSLocation is true, the GPS row appears and "Use Current Location" hides.
        /// </summary>
        private void InitializeComponent()
        {
            object StaticResource(string key) => Application.Current.Resources[key];

            Label CreateHeadingLabel(string text)
            {
                return new Label { Text = text, FontAttributes = FontAttributes.Bold };
            }

            Label CreateLinkLabel(string text, string commandPath, bool centered = true)
            {
                var label = new Label
                {
                    Text = text,
                    TextColor = (Color)StaticResource("LinkTextColor")
                };
                if (centered)
                    label.HorizontalOptions = LayoutOptions.CenterAndExpand;
                var tap = new TapGestureRecognizer();
                tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
                label.GestureRecognizers.Add(tap);
                return label;
            }

            void AddVisibilityTriggers(VisualElement element, Type targetType, string path)
            {
                var whenTrue = new DataTrigger(targetType) { Binding = new Binding(path), Value = true };
                whenTrue.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
                element.Triggers.Add(whenTrue);

                var whenFalse = new DataTrigger(targetType) { Binding = new Binding(path), Value = false };
                whenFalse.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
                element.Triggers.Add(whenFalse);
            }

            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("_weedObservation", this);
            if (StyleId == null)
                StyleId = "_weedObservation";
            _weedObservation = this;

            this.SetBinding(Page.TitleProperty, "ScreenTitle");
            SetDynamicResource(VisualElement.BackgroundColorProperty, "PageBackgroundColor");
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);

            var rootGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var scrollView = new ScrollView();
            Grid.SetRow(scrollView, 0);
            var mainStack = new StackLayout { Margin = new Thickness(10, 10, 10, 10) };

            // Field and crop
            mainStack.Children.Add(CreateHeadingLabel("FIELD AND CROP"));
            var fieldAndCropStack = new StackLayout();
            fieldAndCropStack.SetBinding(VisualElement.IsVisibleProperty, "HasFieldAndCrop");
            var fieldAndCropLabel = new Label();
            fieldAndCropLabel.SetBinding(Label.TextProperty, "FieldAndCrop.label");
            fieldAndCropStack.Children.Add(fieldAndCropLabel);
            var fieldAndCropValue = new Label();
            fieldAndCropValue.SetBinding(Label.TextProperty, "FieldAndCrop.value");
            fieldAndCropStack.Children.Add(fieldAndCropValue);
            mainStack.Children.Add(fieldAndCropStack);

            var cropVarietyList = new StackLayout();
            cropVarietyList.SetBinding(BindableLayout.ItemsSourceProperty, "CropVarietyCells");
            var cropVarietyTemplate = new DataTemplate();
            var cropVarietyLoader = new CropVarietyCellTemplate
            {
                parentValues = new object[] { cropVarietyTemplate, cropVarietyList, mainStack, scrollView, rootGrid, this },
                root = this
            };
            ((IDataTemplate)cropVarietyTemplate).LoadTemplate = cropVarietyLoader.LoadDataTemplate;
            BindableLayout.SetItemTemplate(cropVarietyList, cropVarietyTemplate);
            mainStack.Children.Add(cropVarietyList);

            var selectFieldCropLabel = CreateLinkLabel("Select Field and Crop", "SelectFieldCropButtonPressed");
            AddVisibilityTriggers(selectFieldCropLabel, typeof(Label), "HasFieldAndCrop");
            mainStack.Children.Add(selectFieldCropLabel);

            // Observation date
            var observationDateHeading = new Label { FontAttributes = FontAttributes.Bold };
            observationDateHeading.SetBinding(Label.TextProperty, "ObservationDateHeading");
            mainStack.Children.Add(observationDateHeading);

            var createdDateStack = new StackLayout { Orientation = StackOrientation.Horizontal };
            createdDateStack.Children.Add(new Label { Text = "Created:", VerticalOptions = LayoutOptions.CenterAndExpand });
            var createdDatePicker = new DatePicker
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Format = "ddd MMM dd",
                WidthRequest = 150
            };
            createdDatePicker.SetBinding(DatePicker.DateProperty, "CreatedDate");
            createdDateStack.Children.Add(createdDatePicker);
            mainStack.Children.Add(createdDateStack);

            var createdByStack = new StackLayout { Orientation = StackOrientation.Horizontal };
            createdByStack.Children.Add(new Label
            {
                Text = "Created By:",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontAttributes = FontAttributes.Bold
            });
            var createdByLabel = new Label { HorizontalOptions = LayoutOptions.EndAndExpand };
            createdByLabel.SetBinding(Label.TextProperty, "CreatedBy");
            createdByStack.Children.Add(createdByLabel);
            mainStack.Children.Add(createdByStack);

            // GPS location
            mainStack.Children.Add(CreateHeadingLabel("GPS LOCATION"));
            var gpsLocationStack = new StackLayout { Orientation = StackOrientation.Horizontal };
            gpsLocationStack.SetBinding(VisualElement.IsVisibleProperty, "HasGPSLocation");
            var gpsLocationLabel = new Label { HorizontalOptions = LayoutOptions.StartAndExpand };
            gpsLocationLabel.SetBinding(Label.TextProperty, "GPSLocationString");
            gpsLocationStack.Children.Add(gpsLocationLabel);
            var gpsActionsStack = new StackLayout { HorizontalOptions = LayoutOptions.End };
            gpsActionsStack.Children.Add(CreateLinkLabel("View", "DisplayGPSPoint", false));
            gpsActionsStack.Children.Add(CreateLinkLabel("Delete", "DeleteGPSPoint", false));
            gpsLocationStack.Children.Add(gpsActionsStack);
            mainStack.Children.Add(gpsLocationStack);

            var useCurrentLocationLabel = CreateLinkLabel("Use Current Location", "UseGPSLocationButtonPressed");
            AddVisibilityTriggers(useCurrentLocationLabel, typeof(Label), "HasGPSLocation");
            mainStack.Children.Add(useCurrentLocationLabel);

            // Crop stage
            mainStack.Children.Add(CreateHeadingLabel("CROP STAGE"));
            var cropStageList = new StackLayout();
            cropStageList.SetBinding(BindableLayout.ItemsSourceProperty, "CropStageCells");
            var cropStageTemplate = new DataTemplate();
            var cropStageLoader = new CropStageCellTemplate
            {
                parentValues = new object[] { cropStageTemplate, cropStageList, mainStack, scrollView, rootGrid, this },
                root = this
            };
            ((IDataTemplate)cropStageTemplate).LoadTemplate = cropStageLoader.LoadDataTemplate;
            BindableLayout.SetItemTemplate(cropStageList, cropStageTemplate);
            mainStack.Children.Add(cropStageList);

            // Report type
            mainStack.Children.Add(CreateHeadingLabel("REPORT TYPE"));
            var reportTypeLabel = new Label();
            reportTypeLabel.SetBinding(Label.TextProperty, "ReportType");
            mainStack.Children.Add(reportTypeLabel);
            mainStack.Children.Add(CreateLinkLabel("Select Report Type From List", "SelectReportTypeFromListButtonPressed"));

            // Weed rating
            mainStack.Children.Add(CreateHeadingLabel("WEED RATING"));
            var weedRatingLabel = new Label();
            weedRatingLabel.SetBinding(Label.TextProperty, "WeedRating");
            mainStack.Children.Add(weedRatingLabel);
            mainStack.Children.Add(CreateLinkLabel("Select Weed Rating From List", "SelectWeedRatingFromListButtonPressed"));

            // Volunteer rating
            mainStack.Children.Add(CreateHeadingLabel("VOLUNTEER RATING"));
            var volunteerRatingLabel = new Label();
            volunteerRatingLabel.SetBinding(Label.TextProperty, "VolunteerRating");
            mainStack.Children.Add(volunteerRatingLabel);
            mainStack.Children.Add(CreateLinkLabel("Select Volunteer Rating From List", "SelectVolunteerRatingFromListButtonPressed"));

            var sybebexMapButton = new Button
            {
                Text = "View SYBEBEX Map",
                FontFamily = "WelsaRexHemiFont",
                CornerRadius = 10,
                BackgroundColor = (Color)StaticResource("ButtonBackgroundColor"),
                TextColor = (Color)StaticResource("ButtonTextColor")
            };
            sybebexMapButton.SetBinding(VisualElement.IsVisibleProperty, "HasSybebexMap");
            sybebexMapButton.SetBinding(Button.CommandProperty, "SybebexMapButtonPressed");
            mainStack.Children.Add(sybebexMapButton);

            // Notes
            mainStack.Children.Add(CreateHeadingLabel("NOTES"));
            var notesEditor = new Editor { AutoSize = EditorAutoSizeOption.TextChanges };
            notesEditor.SetBinding(Editor.TextProperty, "Notes");
            mainStack.Children.Add(new Frame { Content = notesEditor });

            // Weeds
            mainStack.Children.Add(CreateHeadingLabel("WEEDS"));
            var weedList = new StackLayout();
            weedList.SetBinding(BindableLayout.ItemsSourceProperty, "WeedCells");
            var weedTemplate = new DataTemplate();
            var weedLoader = new WeedCellTemplate
            {
                parentValues = new object[] { weedTemplate, weedList, mainStack, scrollView, rootGrid, this },
                root = this
            };
            ((IDataTemplate)weedTemplate).LoadTemplate = weedLoader.LoadDataTemplate;
            BindableLayout.SetItemTemplate(weedList, weedTemplate);
            mainStack.Children.Add(weedList);
            mainStack.Children.Add(CreateLinkLabel("Add Weeds", "AddWeedsPressed"));

            // Insects
            mainStack.Children.Add(CreateHeadingLabel("INSECTS"));
            var insectList = new StackLayout();
            insectList.SetBinding(BindableLayout.ItemsSourceProperty, "InsectCells");
            var insectTemplate = new DataTemplate();
            var insectLoader = new InsectCellTemplate
            {
                parentValues = new object[] { insectTemplate, insectList, mainStack, scrollView, rootGrid, this },
                root = this
            };
            ((IDataTemplate)insectTemplate).LoadTemplate = insectLoader.LoadDataTemplate;
            BindableLayout.SetItemTemplate(insectList, insectTemplate);
            mainStack.Children.Add(insectList);
            mainStack.Children.Add(CreateLinkLabel("Add Insects", "AddInsectsPressed"));

            // Crop health
            mainStack.Children.Add(CreateHeadingLabel("CROP HEALTH"));
            var cropHealthList = new StackLayout();
            cropHealthList.SetBinding(BindableLayout.ItemsSourceProperty, "CropHealthCells");
            var cropHealthTemplate = new DataTemplate();
            var cropHealthLoader = new CropHealthCellTemplate
            {
                parentValues = new object[] { cropHealthTemplate, cropHealthList, mainStack, scrollView, rootGrid, this },
                root = this
            };
            ((IDataTemplate)cropHealthTemplate).LoadTemplate = cropHealthLoader.LoadDataTemplate;
            BindableLayout.SetItemTemplate(cropHealthList, cropHealthTemplate);
            mainStack.Children.Add(cropHealthList);
            mainStack.Children.Add(CreateLinkLabel("Add Crop Health", "AddCropHealthPressed"));

            // Diseases
            mainStack.Children.Add(CreateHeadingLabel("DISEASES"));
            var diseaseList = new StackLayout();
            diseaseList.SetBinding(BindableLayout.ItemsSourceProperty, "DiseaseCells");
            var diseaseTemplate = new DataTemplate();
            var diseaseLoader = new DiseaseCellTemplate
            {
                parentValues = new object[] { diseaseTemplate, diseaseList, mainStack, scrollView, rootGrid, this },
                root = this
            };
            ((IDataTemplate)diseaseTemplate).LoadTemplate = diseaseLoader.LoadDataTemplate;
            BindableLayout.SetItemTemplate(diseaseList, diseaseTemplate);
            mainStack.Children.Add(diseaseList);
            mainStack.Children.Add(CreateLinkLabel("Add Diseases", "AddDiseasesPressed"));

            // Map
            mainStack.Children.Add(CreateHeadingLabel("MAP"));
            var mapImage = new Image
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Aspect = Aspect.AspectFit,
                HeightRequest = 100
            };
            mapImage.SetBinding(Image.SourceProperty, "ImageData.displayImage");
            mapImage.SetBinding(VisualElement.IsVisibleProperty, "HasMapImage");
            mainStack.Children.Add(mapImage);

            var mapOptionsStack = new StackLayout();
            AddVisibilityTriggers(mapOptionsStack, typeof(StackLayout), "HasMapImage");
            mapOptionsStack.Children.Add(CreateLinkLabel("Use Previous Map", "UsePreviousMapButtonPressed"));
            mapOptionsStack.Children.Add(CreateLinkLabel("Find New Map", "FindNewMapButtonPressed"));
            mainStack.Children.Add(mapOptionsStack);

            // Picture options
            mainStack.Children.Add(CreateHeadingLabel("PICTURE OPTIONS"));
            var pictureOptionsStack = new StackLayout { Orientation = StackOrientation.Horizontal };
            pictureOptionsStack.Children.Add(new Label
            {
                Text = "Keep Original Picture Sizes",
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.StartAndExpand
            });
            var keepOriginalSizesSwitch = new Switch { HorizontalOptions = LayoutOptions.End };
            keepOriginalSizesSwitch.SetBinding(Switch.IsToggledProperty, "KeepOriginalPictureSizes");
            pictureOptionsStack.Children.Add(keepOriginalSizesSwitch);
            mainStack.Children.Add(pictureOptionsStack);

            // Comments and pictures
            mainStack.Children.Add(CreateHeadingLabel("COMMENTS/PICTURES"));
            var commentImageList = new StackLayout();
            commentImageList.SetBinding(BindableLayout.ItemsSourceProperty, "CommentImageCells");
            var commentImageTemplate = new DataTemplate();
            var commentImageLoader = new CommentImageCellTemplate
            {
                parentValues = new object[] { commentImageTemplate, commentImageList, mainStack, scrollView, rootGrid, this },
                root = this
            };
            ((IDataTemplate)commentImageTemplate).LoadTemplate = commentImageLoader.LoadDataTemplate;
            BindableLayout.SetItemTemplate(commentImageList, commentImageTemplate);
            mainStack.Children.Add(commentImageList);
            mainStack.Children.Add(CreateLinkLabel("Add Comment", "AddCommentsPressed"));
            mainStack.Children.Add(CreateLinkLabel("Take Picture", "TakePicturePressed"));
            mainStack.Children.Add(CreateLinkLabel("Attach Picture", "AttachPicturePressed"));

            scrollView.Content = mainStack;
            rootGrid.Children.Add(scrollView);

            // Bottom bar
            var bottomBar = new Grid { BackgroundColor = (Color)StaticResource("BottomBarBackgroundColor") };
            Grid.SetRow(bottomBar, 1);
            bottomBar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            bottomBar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            bottomBar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var cancelButton = new Button
            {
                Text = AppResources.ButtonText_Cancel,
                Style = (Style)StaticResource("BottomBarButtonStyle"),
                Margin = new Thickness(5)
            };
            Grid.SetColumn(cancelButton, 0);
            cancelButton.SetBinding(Button.CommandProperty, "CancelButtonPressed");
            bottomBar.Children.Add(cancelButton);

            var deleteButton = new Button
            {
                Text = AppResources.ButtonText_Delete,
                Style = (Style)StaticResource("BottomBarButtonStyle"),
                Margin = new Thickness(5)
            };
            Grid.SetColumn(deleteButton, 1);
            deleteButton.SetBinding(Button.CommandProperty, "DeleteButtonPressed");
            bottomBar.Children.Add(deleteButton);

            var acceptButton = new Button
            {
                Text = AppResources.ButtonText_Accept,
                Style = (Style)StaticResource("BottomBarButtonStyle"),
                Margin = new Thickness(5)
            };
            Grid.SetColumn(acceptButton, 2);
            acceptButton.SetBinding(Button.CommandProperty, "AcceptButtonPressed");
            bottomBar.Children.Add(acceptButton);

            rootGrid.Children.Add(bottomBar);

            Content = rootGrid;
        }

        // The loaders of the lists' row templates; the rows are built by the page's template methods.
        private class CellTemplate
        {
            internal object[] parentValues;
            /// <summary>
            /// Page whose template methods build each row; it must be set before the list renders
            /// items.
            /// </summary>
            internal WeedObservation root;
        }
        private sealed class CropVarietyCellTemplate : CellTemplate { internal object LoadDataTemplate() => root.CreateTextItemTemplate().CreateContent(); }
        private sealed class CropStageCellTemplate : CellTemplate { internal object LoadDataTemplate() => root.CreateCropStageTemplate().CreateContent(); }
        /// <summary>
        /// The four detail lists share one template method and differ only by the kind string
        /// passed in.
        /// </summary>
        private sealed class WeedCellTemplate : CellTemplate { internal object LoadDataTemplate() => root.CreateDetailItemTemplate("Weed").CreateContent(); }
        private sealed class InsectCellTemplate : CellTemplate { internal object LoadDataTemplate() => root.CreateDetailItemTemplate("Insect").CreateContent(); }
        private sealed class CropHealthCellTemplate : CellTemplate { internal object LoadDataTemplate() => root.CreateDetailItemTemplate("CropHealth").CreateContent(); }
        private sealed class DiseaseCellTemplate : CellTemplate { internal object LoadDataTemplate() => root.CreateDetailItemTemplate("Disease").CreateContent(); }
        private sealed class CommentImageCellTemplate : CellTemplate { internal object LoadDataTemplate() => root.CreateNoteTemplate().CreateContent(); }
    }
}
