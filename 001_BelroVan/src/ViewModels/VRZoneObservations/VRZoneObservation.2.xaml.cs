/*
 * Builds the observation page's view tree in code: a scrolling column of bound labels, a date
 * picker, lists and picture links above a three-button bar, bound by property name to the binding
 * context. Data triggers on ShowCropSelectLink and HasGeneralFieldImage switch which sections
 * show. List rows come from loader objects that call back into the page.
 */
using BelroVan.Views.Components;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BelroVan.ViewModels.VRZoneObservations {
    public partial class VRZoneObservation : ContentPage {

        /// <summary>
        /// The cast throws if the stored value has another type, so each key must hold the Style or
        /// Color its caller asks for.
        /// </summary>
        private static T StaticResource<T>(string key) {
            return (T)Application.Current.Resources[key];
        }

        private void InitializeComponent() {
            _vrZoneObservation = this;
            NameScope.SetNameScope(this, new NameScope());
            NameScope.GetNameScope(this).RegisterName("_vrZoneObservation", this);
            this.SetBinding(TitleProperty, "ScreenTitle");
            SetDynamicResource(BackgroundColorProperty, "PageBackgroundColor");
            NavigationPage.SetHasBackButton(this, false);
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);

            var homeItem = new ToolbarItem();
            homeItem.SetBinding(MenuItem.IconImageSourceProperty, "PlatformSpecificHomeIcon");
            homeItem.SetBinding(MenuItem.CommandProperty, "HomeButtonClicked");
            ToolbarItems.Add(homeItem);

            var mainGrid = new Grid {
                RowDefinitions = {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                },
                Margin = new Thickness(10)
            };

            var scrollView = new ScrollView { Margin = new Thickness(5) };
            Grid.SetRow(scrollView, 0);

            var contentStack = new StackLayout { Margin = new Thickness(10) };
            Grid.SetRow(contentStack, 0);

            // Field and crop summary, shown only when no field/crop selection is needed
            var fieldCropStack = new StackLayout { IsVisible = false };
            fieldCropStack.Triggers.Add(new DataTrigger(typeof(StackLayout)) {
                Binding = new Binding("ShowCropSelectLink"),
                Value = "False",
                Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = true } }
            });
            fieldCropStack.Triggers.Add(new DataTrigger(typeof(StackLayout)) {
                Binding = new Binding("ShowCropSelectLink"),
                Value = "True",
                Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = false } }
            });
            fieldCropStack.Children.Add(new Label { Text = "Field and Crop" });

            var fieldNameLabel = new Label();
            fieldNameLabel.SetBinding(Label.TextProperty, "FieldName");
            fieldNameLabel.Style = StaticResource<Style>("GeneralLabelStyle");
            fieldCropStack.Children.Add(fieldNameLabel);

            var fieldLocationLabel = new Label();
            fieldLocationLabel.SetBinding(Label.TextProperty, "FieldLocation");
            fieldLocationLabel.Style = StaticResource<Style>("GeneralLabelStyle");
            fieldCropStack.Children.Add(fieldLocationLabel);

            var cropVarietyStack = new StackLayout();
            cropVarietyStack.SetBinding(BindableLayout.ItemsSourceProperty, "CropVarietyName");
            var cropVarietyLoader = new CropVarietyItemTemplate { root = this };
            var cropVarietyTemplate = new DataTemplate(cropVarietyLoader.LoadDataTemplate);
            cropVarietyLoader.parentValues = new object[] { cropVarietyTemplate, cropVarietyStack, fieldCropStack, contentStack, scrollView, mainGrid, this };
            BindableLayout.SetItemTemplate(cropVarietyStack, cropVarietyTemplate);
            fieldCropStack.Children.Add(cropVarietyStack);
            contentStack.Children.Add(fieldCropStack);

            var selectFieldCropLabel = new Label { Text = "Select Field and Crop" };
            selectFieldCropLabel.SetBinding(VisualElement.IsVisibleProperty, "ShowCropSelectLink");
            selectFieldCropLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            selectFieldCropLabel.TextColor = StaticResource<Color>("LinkTextColor");
            var selectFieldCropTap = new TapGestureRecognizer();
            selectFieldCropTap.SetBinding(TapGestureRecognizer.CommandProperty, "SelectFieldCropButtonPressed");
            selectFieldCropLabel.GestureRecognizers.Add(selectFieldCropTap);
            contentStack.Children.Add(selectFieldCropLabel);

            contentStack.Children.Add(new Label { Text = "Observation" });

            var createdStack = new StackLayout { Orientation = StackOrientation.Horizontal };
            var createdLabel = new Label { Text = "Created:" };
            createdLabel.SetDynamicResource(VisualElement.StyleProperty, "GeneralLabelStyle");
            createdStack.Children.Add(createdLabel);
            var createdDatePicker = new DatePicker();
            createdDatePicker.SetBinding(DatePicker.DateProperty, "CreatedDate");
            createdDatePicker.Format = "ddd MMM dd";
            createdDatePicker.HorizontalOptions = LayoutOptions.EndAndExpand;
            createdStack.Children.Add(createdDatePicker);
            contentStack.Children.Add(createdStack);

            var createdByStack = new StackLayout { Orientation = StackOrientation.Horizontal };
            var createdByLabel = new Label { Text = "Created By:" };
            createdByLabel.SetDynamicResource(VisualElement.StyleProperty, "GeneralLabelStyle");
            createdByStack.Children.Add(createdByLabel);
            var createdByValueLabel = new Label();
            createdByValueLabel.SetBinding(Label.TextProperty, "CreatedByCell");
            createdByValueLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
            createdByStack.Children.Add(createdByValueLabel);
            contentStack.Children.Add(createdByStack);

            contentStack.Children.Add(new Label { Text = "Picture Options" });

            var pictureOptionsStack = new StackLayout { Orientation = StackOrientation.Horizontal };
            var keepOriginalLabel = new Label { Text = "Keep Original Picture Sizes" };
            keepOriginalLabel.SetDynamicResource(VisualElement.StyleProperty, "GeneralLabelStyle");
            keepOriginalLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            pictureOptionsStack.Children.Add(keepOriginalLabel);
            var keepOriginalCheckBox = new CheckBox { HorizontalOptions = LayoutOptions.EndAndExpand };
            keepOriginalCheckBox.SetBinding(CheckBox.IsCheckedProperty, "KeepOriginalImageSize");
            pictureOptionsStack.Children.Add(keepOriginalCheckBox);
            contentStack.Children.Add(pictureOptionsStack);

            contentStack.Children.Add(new Label { Text = "VR Zones" });

            var zoneDetailsStack = new StackLayout();
            zoneDetailsStack.SetBinding(BindableLayout.ItemsSourceProperty, "ZoneDetails");
            var zoneDetailLoader = new ZoneDetailItemTemplate { root = this };
            var zoneDetailTemplate = new DataTemplate(zoneDetailLoader.LoadDataTemplate);
            zoneDetailLoader.parentValues = new object[] { zoneDetailTemplate, zoneDetailsStack, contentStack, scrollView, mainGrid, this };
            BindableLayout.SetItemTemplate(zoneDetailsStack, zoneDetailTemplate);
            contentStack.Children.Add(zoneDetailsStack);

            var fieldLabel = new Label { Text = "Field" };
            fieldLabel.Style = StaticResource<Style>("GeneralLabelStyle");
            contentStack.Children.Add(fieldLabel);

            // Take/attach links, shown while there is no general field picture
            var pictureLinksStack = new StackLayout { IsVisible = false };
            pictureLinksStack.Triggers.Add(new DataTrigger(typeof(StackLayout)) {
                Binding = new Binding("HasGeneralFieldImage"),
                Value = "True",
                Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = false } }
            });
            pictureLinksStack.Triggers.Add(new DataTrigger(typeof(StackLayout)) {
                Binding = new Binding("HasGeneralFieldImage"),
                Value = "False",
                Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = true } }
            });

            var takePictureLabel = new Label { Text = "Take General Field Picture" };
            takePictureLabel.TextColor = StaticResource<Color>("LinkTextColor");
            takePictureLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            var takePictureTap = new TapGestureRecognizer();
            takePictureTap.SetBinding(TapGestureRecognizer.CommandProperty, "TakePictureButtonPressed");
            takePictureTap.CommandParameter = "field";
            takePictureLabel.GestureRecognizers.Add(takePictureTap);
            pictureLinksStack.Children.Add(takePictureLabel);

            var attachPictureLabel = new Label { Text = "Attach General Field Picture" };
            attachPictureLabel.TextColor = StaticResource<Color>("LinkTextColor");
            attachPictureLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            var attachPictureTap = new TapGestureRecognizer();
            attachPictureTap.SetBinding(TapGestureRecognizer.CommandProperty, "AttachPictureButtonPressed");
            attachPictureTap.CommandParameter = "field";
            attachPictureLabel.GestureRecognizers.Add(attachPictureTap);
            pictureLinksStack.Children.Add(attachPictureLabel);
            contentStack.Children.Add(pictureLinksStack);

            // General field picture with its delete link
            var fieldImageStack = new StackLayout { Orientation = StackOrientation.Horizontal, IsVisible = true };
            fieldImageStack.Triggers.Add(new DataTrigger(typeof(StackLayout)) {
                Binding = new Binding("HasGeneralFieldImage"),
                Value = "True",
                Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = true } }
            });
            fieldImageStack.Triggers.Add(new DataTrigger(typeof(StackLayout)) {
                Binding = new Binding("HasGeneralFieldImage"),
                Value = "False",
                Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = false } }
            });

            var fieldImage = new Image();
            fieldImage.SetBinding(Image.SourceProperty, "GeneralFieldImage.displayImage");
            fieldImage.HorizontalOptions = LayoutOptions.CenterAndExpand;
            fieldImage.HeightRequest = 100;
            fieldImage.Aspect = Aspect.AspectFit;
            var fieldImageTap = new TapGestureRecognizer();
            fieldImageTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.onImagePressed", source: this));
            fieldImageTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "GeneralFieldImage");
            fieldImage.GestureRecognizers.Add(fieldImageTap);
            fieldImageStack.Children.Add(fieldImage);

            var deleteImageLabel = new Label { Text = "Delete" };
            deleteImageLabel.TextColor = StaticResource<Color>("LinkTextColor");
            deleteImageLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
            deleteImageLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            var deleteImageTap = new TapGestureRecognizer();
            deleteImageTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.onDeleteImagePressed", source: this));
            deleteImageTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "GeneralFieldImage");
            deleteImageLabel.GestureRecognizers.Add(deleteImageTap);
            fieldImageStack.Children.Add(deleteImageLabel);
            contentStack.Children.Add(fieldImageStack);

            contentStack.Children.Add(new BoxView { HeightRequest = 1, Color = Color.Transparent });

            var sybebexMapButton = new Button { Text = "View SYBEBEX Map" };
            sybebexMapButton.SetBinding(VisualElement.IsVisibleProperty, "HasSybebexMap");
            sybebexMapButton.SetBinding(Button.CommandProperty, "SybebexMapButtonPressed");
            sybebexMapButton.FontFamily = "WelsaRexHemiFont";
            sybebexMapButton.CornerRadius = 10;
            sybebexMapButton.BackgroundColor = StaticResource<Color>("ButtonBackgroundColor");
            sybebexMapButton.TextColor = StaticResource<Color>("ButtonTextColor");
            contentStack.Children.Add(sybebexMapButton);

            var notesLabel = new Label { Text = "Notes" };
            notesLabel.Style = StaticResource<Style>("GeneralLabelStyle");
            contentStack.Children.Add(notesLabel);

            var notesEditor = new ExpandableEditor();
            notesEditor.SetBinding(Editor.TextProperty, "Notes");
            contentStack.Children.Add(notesEditor);

            scrollView.Content = contentStack;
            mainGrid.Children.Add(scrollView);

            // Bottom button bar
            var bottomBar = new Grid {
                ColumnDefinitions = {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            Grid.SetRow(bottomBar, 1);
            bottomBar.BackgroundColor = StaticResource<Color>("BottomBarBackgroundColor");
            bottomBar.Margin = new Thickness(5, 10, 5, 5);

            var cancelButton = new Button { Text = "Cancel" };
            cancelButton.Style = StaticResource<Style>("BottomBarButtonStyle");
            cancelButton.SetBinding(Button.CommandProperty, "CancelButtonPressed");
            Grid.SetColumn(cancelButton, 0);
            bottomBar.Children.Add(cancelButton);

            var deleteButton = new Button { Text = "Delete" };
            deleteButton.Style = StaticResource<Style>("BottomBarButtonStyle");
            deleteButton.SetBinding(Button.CommandProperty, "DeleteButtonPressed");
            Grid.SetColumn(deleteButton, 1);
            bottomBar.Children.Add(deleteButton);

            var acceptButton = new Button { Text = "Accept" };
            acceptButton.Style = StaticResource<Style>("BottomBarButtonStyle");
            acceptButton.SetBinding(Button.CommandProperty, "AcceptButtonPressed");
            Grid.SetColumn(acceptButton, 2);
            bottomBar.Children.Add(acceptButton);

            mainGrid.Children.Add(bottomBar);
            Content = mainGrid;
        }

        private ContentPage _vrZoneObservation;

        // The loaders of the lists' row templates; the rows are built by the page's template methods.
        private partial class ZoneDetailItemTemplate
        {
            internal object[] parentValues;
            internal VRZoneObservation root;
        }
        private sealed class CropVarietyItemTemplate
        {
            internal object[] parentValues;
            internal VRZoneObservation root;
            internal object LoadDataTemplate() => root.CreateTextItemTemplate().CreateContent();
        }
        private sealed class ZoneImageTemplate
        {
            internal object[] parentValues;
            internal VRZoneObservation root;
            internal object LoadDataTemplate() => root.CreateImageItemTemplate().CreateContent();
        }
    }
}
