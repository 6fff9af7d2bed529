/*
 * Builds a work-order editing page in code: a scrolling stack of sections above a three-button
 * bottom bar. The sections' text, visibility, gestures and buttons are bound to properties and
 * commands on the page's BindingContext. The page registers itself under the name
 * "_fieldWorkOrder" so that row templates and link bindings can reach that context through the
 * page. The crop, product, fertilizer and blend lists are BindableLayouts whose templates load
 * rows through loader objects given the chain of parent elements. Static helpers build the
 * repeated headers, arrows, links, colors and triggers.
 */
using System;
using System.Collections.Generic;
using BelroVan.Views.Components;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.FieldOperations
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FieldWorkOrder : ContentPage
    {
        /// <summary>
        /// Assigned first in InitializeComponent, because CreateLinkLabel and the other-crop
        /// triggers bind with this field as their source.
        /// </summary>
        private FieldWorkOrder _fieldWorkOrder;
        private DatePicker startDatePicker;
        private DatePicker endDatePicker;

        public FieldWorkOrder()
        {
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, false);
        }

        /// <summary>
        /// Sections are added to mainLayout in display order, and mainLayout is placed in the
        /// scroll view before the bottom bar takes grid row 1.
        /// </summary>
        private void InitializeComponent()
        {
            _fieldWorkOrder = this;
            // Named as the XAML would name it, so the row templates can find the page.
            INameScope nameScope = new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("_fieldWorkOrder", this);

            NavigationPage.SetHasBackButton(this, false);
            this.SetBinding(TitleProperty, "ScreenTitle");
            SetDynamicResource(BackgroundColorProperty, "PageBackgroundColor");
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);

            var pageGrid = new Grid
            {
                Margin = new Thickness(5),
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            pageGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            pageGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var scrollView = new ScrollView();
            Grid.SetRow(scrollView, 0);

            var mainLayout = new StackLayout { Margin = new Thickness(0, 0, 0, 20) };

            // Field
            var fieldHeader = CreateHeader("Field");
            fieldHeader.Margin = new Thickness(0);
            mainLayout.Children.Add(fieldHeader);

            var fieldRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            var fieldNameLabel = new Label
            {
                Margin = new Thickness(0),
                FontAttributes = FontAttributes.Bold
            };
            fieldNameLabel.SetBinding(Label.TextProperty, "FieldName");
            fieldRow.Children.Add(fieldNameLabel);
            var landLocationLabel = new Label
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(0)
            };
            landLocationLabel.SetBinding(Label.TextProperty, "LandLocation");
            fieldRow.Children.Add(landLocationLabel);
            mainLayout.Children.Add(fieldRow);

            // Crops
            mainLayout.Children.Add(CreateBoundHeader("CropHeadingLabel"));

            var cropCells = new StackLayout();
            cropCells.SetBinding(BindableLayout.ItemsSourceProperty, "CropCells");
            cropCells.SetBinding(IsVisibleProperty, "IsSeedWorkOrder");
            var cropTemplate = new DataTemplate();
            var cropTemplateLoader = new CropCellTemplate
            {
                parentValues = new object[] { cropTemplate, cropCells, mainLayout, scrollView, pageGrid, this },
                root = this
            };
            ((IDataTemplate)cropTemplate).LoadTemplate = cropTemplateLoader.LoadDataTemplate;
            BindableLayout.SetItemTemplate(cropCells, cropTemplate);
            mainLayout.Children.Add(cropCells);

            var otherCropCells = new StackLayout { IsVisible = false };
            otherCropCells.SetBinding(BindableLayout.ItemsSourceProperty, "CropCells");
            var otherCropTemplate = new DataTemplate();
            var otherCropTemplateLoader = new OtherCropCellTemplate
            {
                parentValues = new object[] { otherCropTemplate, otherCropCells, mainLayout, scrollView, pageGrid, this },
                root = this
            };
            ((IDataTemplate)otherCropTemplate).LoadTemplate = otherCropTemplateLoader.LoadDataTemplate;
            BindableLayout.SetItemTemplate(otherCropCells, otherCropTemplate);
            otherCropCells.Triggers.Add(CreateVisibilityTrigger(typeof(StackLayout),
                new Binding("BindingContext.IsSeedWorkOrder", source: _fieldWorkOrder), "False", true));
            otherCropCells.Triggers.Add(CreateVisibilityTrigger(typeof(StackLayout),
                new Binding("BindingContext.IsSeedWorkOrder", source: _fieldWorkOrder), "True", false));
            mainLayout.Children.Add(otherCropCells);

            // Window
            mainLayout.Children.Add(CreateBoundHeader("WindowLabel"));

            var windowRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            var windowTap = new TapGestureRecognizer();
            windowTap.SetBinding(TapGestureRecognizer.CommandProperty, "WindowPressed");
            windowRow.GestureRecognizers.Add(windowTap);
            windowRow.Children.Add(new Label
            {
                Text = "Type",
                HorizontalOptions = LayoutOptions.StartAndExpand
            });
            var windowButtonLabel = new Label { HorizontalOptions = LayoutOptions.End };
            windowButtonLabel.SetBinding(Label.TextProperty, "WindowButtonText");
            windowRow.Children.Add(windowButtonLabel);
            windowRow.Children.Add(CreateArrowLabel());
            mainLayout.Children.Add(windowRow);

            var startDateRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            startDateRow.SetBinding(IsVisibleProperty, "NeedsStartDateControl");
            startDateRow.Children.Add(CreateDateCaption("Start Date"));
            startDatePicker = new DatePicker
            {
                Format = "ddd MMM d, yyyy",
                HorizontalOptions = LayoutOptions.End
            };
            startDatePicker.SetBinding(DatePicker.MinimumDateProperty, "MinimumDate");
            startDatePicker.SetBinding(DatePicker.MaximumDateProperty, "MaximumDate");
            startDatePicker.Margin = new Thickness(0, 0, 5, 0);
            startDatePicker.SetBinding(DatePicker.DateProperty, "WindowStartDate");
            startDateRow.Children.Add(startDatePicker);
            mainLayout.Children.Add(startDateRow);

            var endDateRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            endDateRow.SetBinding(IsVisibleProperty, "NeedsEndDateControl");
            endDateRow.Children.Add(CreateDateCaption("End Date"));
            endDatePicker = new DatePicker
            {
                Format = "ddd MMM d, yyyy",
                HorizontalOptions = LayoutOptions.End
            };
            endDatePicker.SetBinding(DatePicker.MaximumDateProperty, "MaximumDate");
            endDatePicker.Margin = new Thickness(0, 0, 5, 0);
            endDatePicker.SetBinding(DatePicker.DateProperty, "WindowEndDate");
            endDateRow.Children.Add(endDatePicker);
            mainLayout.Children.Add(endDateRow);

            var windowDetailsEntry = new Entry { Placeholder = "Window Description" };
            windowDetailsEntry.SetBinding(Entry.TextProperty, "WindowDetails");
            ApplyTextBoxColors(windowDetailsEntry, Entry.TextColorProperty);
            mainLayout.Children.Add(new Frame { Content = windowDetailsEntry });

            // Priority
            mainLayout.Children.Add(CreateHeader("Priority"));

            var priorityRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            var priorityTap = new TapGestureRecognizer();
            priorityTap.SetBinding(TapGestureRecognizer.CommandProperty, "PickJobPriorityPressed");
            priorityRow.GestureRecognizers.Add(priorityTap);
            var priorityLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontAttributes = FontAttributes.Bold
            };
            priorityLabel.SetBinding(Label.TextProperty, "JobPriorityString");
            priorityRow.Children.Add(priorityLabel);
            priorityRow.Children.Add(CreateArrowLabel());
            mainLayout.Children.Add(priorityRow);

            // Approvals
            var approvalsLayout = new StackLayout();
            approvalsLayout.SetBinding(IsVisibleProperty, "IsConsultant");
            approvalsLayout.Children.Add(CreateHeader("Approvals"));

            var farmerRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            farmerRow.Children.Add(new Label
            {
                Text = "Approved by farmer",
                FontAttributes = FontAttributes.Bold
            });
            var approvedByFarmerLabel = new Label { HorizontalOptions = LayoutOptions.EndAndExpand };
            approvedByFarmerLabel.SetBinding(Label.TextProperty, "ApprovedByFarmer");
            farmerRow.Children.Add(approvedByFarmerLabel);
            approvalsLayout.Children.Add(farmerRow);

            var consultantRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            consultantRow.Children.Add(new Label
            {
                Text = "Approved by consultant",
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.CenterAndExpand
            });
            var approvedByConsultantCheckBox = new CheckBox();
            approvedByConsultantCheckBox.SetBinding(CheckBox.IsCheckedProperty, "ApprovedByConsultant");
            approvedByConsultantCheckBox.HorizontalOptions = LayoutOptions.EndAndExpand;
            consultantRow.Children.Add(approvedByConsultantCheckBox);
            approvalsLayout.Children.Add(consultantRow);
            mainLayout.Children.Add(approvalsLayout);

            // Acres
            mainLayout.Children.Add(CreateBoundHeader("AcresHeading"));

            var acresRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            var acresEntry = new Entry();
            acresEntry.SetBinding(Entry.TextProperty, "NumberOfAcres");
            acresEntry.Keyboard = Keyboard.Numeric;
            acresEntry.WidthRequest = 100;
            ApplyTextBoxColors(acresEntry, Entry.TextColorProperty);
            acresRow.Children.Add(new Frame { Content = acresEntry });
            var totalAcresLabel = new Label { VerticalOptions = LayoutOptions.CenterAndExpand };
            var totalAcresBinding = new MultiBinding { StringFormat = "of {0} {1}" };
            totalAcresBinding.Bindings.Add(new Binding("TotalNumberOfAcres"));
            totalAcresBinding.Bindings.Add(new Binding("FieldUnits"));
            totalAcresLabel.SetBinding(Label.TextProperty, totalAcresBinding);
            acresRow.Children.Add(totalAcresLabel);
            mainLayout.Children.Add(acresRow);

            // Products
            var productsLayout = new StackLayout();
            productsLayout.SetBinding(IsVisibleProperty, "IsSprayWorkOrder");
            productsLayout.Children.Add(CreateHeader("Products"));
            var productCells = new StackLayout();
            productCells.SetBinding(BindableLayout.ItemsSourceProperty, "ProductCells");
            var productTemplate = new DataTemplate();
            var productTemplateLoader = new ProductCellTemplate
            {
                parentValues = new object[] { productTemplate, productCells, productsLayout, mainLayout, scrollView, pageGrid, this },
                root = this
            };
            ((IDataTemplate)productTemplate).LoadTemplate = productTemplateLoader.LoadDataTemplate;
            BindableLayout.SetItemTemplate(productCells, productTemplate);
            productsLayout.Children.Add(productCells);
            productsLayout.Children.Add(CreateLinkLabel("Add Another Product", "BindingContext.AddProductButtonPressed", false));
            productsLayout.Children.Add(CreateLinkLabel("Add Mix", "BindingContext.AddMixButtonPressed", false));
            mainLayout.Children.Add(productsLayout);

            // Fertilizers
            var fertilizersLayout = new StackLayout();
            fertilizersLayout.SetBinding(IsVisibleProperty, "IsSeedOrFertilizeWorkOrder");
            fertilizersLayout.Children.Add(CreateBoundHeader("FertilizerHeader"));
            var fertilizerCells = new StackLayout();
            fertilizerCells.SetBinding(BindableLayout.ItemsSourceProperty, "FertilizerCells");
            var fertilizerTemplate = new DataTemplate();
            var fertilizerTemplateLoader = new FertilizerCellTemplate
            {
                parentValues = new object[] { fertilizerTemplate, fertilizerCells, fertilizersLayout, mainLayout, scrollView, pageGrid, this },
                root = this
            };
            ((IDataTemplate)fertilizerTemplate).LoadTemplate = fertilizerTemplateLoader.LoadDataTemplate;
            BindableLayout.SetItemTemplate(fertilizerCells, fertilizerTemplate);
            fertilizersLayout.Children.Add(fertilizerCells);
            fertilizersLayout.Children.Add(CreateLinkLabel("Add Another Fertilizer", "BindingContext.AddFertilizerButtonPressed", true));
            mainLayout.Children.Add(fertilizersLayout);

            // Blends
            var blendsLayout = new StackLayout();
            blendsLayout.SetBinding(IsVisibleProperty, "IsSeedOrFertilizeWorkOrder");
            blendsLayout.Children.Add(CreateHeader("Fertilizer (Blend)"));
            var blendCells = new StackLayout();
            blendCells.SetBinding(BindableLayout.ItemsSourceProperty, "BlendCells");
            var blendTemplate = new DataTemplate();
            var blendTemplateLoader = new BlendCellTemplate
            {
                parentValues = new object[] { blendTemplate, blendCells, blendsLayout, mainLayout, scrollView, pageGrid, this },
                root = this
            };
            ((IDataTemplate)blendTemplate).LoadTemplate = blendTemplateLoader.LoadDataTemplate;
            BindableLayout.SetItemTemplate(blendCells, blendTemplate);
            blendsLayout.Children.Add(blendCells);
            blendsLayout.Children.Add(CreateLinkLabel("Add Another Blend", "BindingContext.AddBlendButtonPressed", true));
            mainLayout.Children.Add(blendsLayout);

            // Weed observations
            var weedObservationsLayout = new StackLayout();
            weedObservationsLayout.SetBinding(IsVisibleProperty, "IsWeedObservationWorkOrder");
            weedObservationsLayout.Children.Add(CreateHeader("Weed Observations"));
            mainLayout.Children.Add(weedObservationsLayout);

            // Field work type
            var fieldWorkLayout = new StackLayout();
            fieldWorkLayout.SetBinding(IsVisibleProperty, "IsFieldWorkWorkOrder");
            fieldWorkLayout.Children.Add(CreateHeader("Field Work Type"));
            var fieldWorkTypeEntry = new Entry();
            fieldWorkTypeEntry.SetBinding(Entry.TextProperty, "FieldWorkType");
            fieldWorkLayout.Children.Add(new Frame { Content = fieldWorkTypeEntry });
            fieldWorkLayout.Children.Add(CreateLinkLabel("Select Work From List", "BindingContext.SelectFieldWorkTypeButtonPressed", true));
            mainLayout.Children.Add(fieldWorkLayout);

            // Harvest type
            var harvestLayout = new StackLayout();
            harvestLayout.SetBinding(IsVisibleProperty, "IsHarvestWorkOrder");
            harvestLayout.Children.Add(CreateHeader("Harvest Type"));
            var harvestTypeEntry = new Entry();
            harvestTypeEntry.SetBinding(Entry.TextProperty, "HarvestType");
            harvestLayout.Children.Add(new Frame { Content = harvestTypeEntry });
            mainLayout.Children.Add(harvestLayout);

            // Notes
            mainLayout.Children.Add(CreateHeader("Notes"));
            var notesEditor = new Editor();
            notesEditor.SetBinding(Editor.TextProperty, "Notes");
            notesEditor.AutoSize = EditorAutoSizeOption.TextChanges;
            ApplyTextBoxColors(notesEditor, Editor.TextColorProperty);
            mainLayout.Children.Add(new Frame { Content = notesEditor });

            scrollView.Content = mainLayout;
            pageGrid.Children.Add(scrollView);

            // Bottom bar
            var bottomBar = new Grid();
            Grid.SetRow(bottomBar, 1);
            bottomBar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            bottomBar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            bottomBar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            bottomBar.SetDynamicResource(BackgroundColorProperty, "BottomBarBackgroundColor");
            bottomBar.Margin = new Thickness(5, 5, 5, 5);

            var cancelButton = new Button { Text = "Cancel" };
            Grid.SetColumn(cancelButton, 0);
            cancelButton.SetBinding(Button.CommandProperty, "CancelButtonPressed");
            cancelButton.Style = (Style)GetStaticResource("BottomBarButtonStyle");
            bottomBar.Children.Add(cancelButton);

            var deleteButton = new Button { Text = "Delete" };
            Grid.SetColumn(deleteButton, 1);
            deleteButton.SetBinding(Button.CommandProperty, "DeleteButtonPressed");
            deleteButton.Style = (Style)GetStaticResource("BottomBarButtonStyle");
            deleteButton.IsVisible = false;
            deleteButton.Triggers.Add(CreateVisibilityTrigger(typeof(Button), new Binding("IsAdd"), "False", true));
            deleteButton.Triggers.Add(CreateVisibilityTrigger(typeof(Button), new Binding("IsAdd"), "True", false));
            bottomBar.Children.Add(deleteButton);

            var acceptButton = new Button { Text = "Accept" };
            Grid.SetColumn(acceptButton, 2);
            acceptButton.Style = (Style)GetStaticResource("BottomBarButtonStyle");
            acceptButton.SetBinding(Button.CommandProperty, "AcceptButtonPressed");
            bottomBar.Children.Add(acceptButton);

            pageGrid.Children.Add(bottomBar);

            Content = pageGrid;
        }

        /// <summary>
        /// Reads only application-level resources, not the page's own, so each key used here must
        /// exist there.
        /// </summary>
        private static object GetStaticResource(string key)
        {
            return Application.Current.Resources[key];
        }

        private static ListGroupHeader CreateHeader(string text)
        {
            var header = new ListGroupHeader();
            header.SetValue(ListGroupHeader.LabelTextProperty, text);
            return header;
        }

        /// <summary>
        /// Unlike CreateHeader, the header text follows a BindingContext property, not a fixed
        /// string.
        /// </summary>
        private static ListGroupHeader CreateBoundHeader(string path)
        {
            var header = new ListGroupHeader();
            header.SetBinding(ListGroupHeader.LabelTextProperty, path);
            return header;
        }

        private static Label CreateDateCaption(string text)
        {
            return new Label
            {
                Text = text,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontAttributes = FontAttributes.Bold
            };
        }

        private static Label CreateArrowLabel()
        {
            var arrow = new Label
            {
                Text = (string)GetStaticResource("ArrowRightIcon"),
                FontFamily = "MaterialFontFamily",
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 24
            };
            arrow.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");
            arrow.BackgroundColor = Color.Transparent;
            return arrow;
        }

        /// <summary>
        /// When passTag is true, the tap passes the inherited context's Tag as the command
        /// parameter. The command itself resolves through the page's BindingContext.
        /// </summary>
        private Label CreateLinkLabel(string text, string commandPath, bool passTag)
        {
            var link = new Label { Text = text };
            link.SetDynamicResource(Label.TextColorProperty, "LinkTextColor");
            link.HorizontalOptions = LayoutOptions.CenterAndExpand;

            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: _fieldWorkOrder));
            if (passTag)
            {
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Tag");
            }
            link.GestureRecognizers.Add(tap);
            return link;
        }

        /// <summary>
        /// Dynamic resources let the colors change if those resource entries are replaced at
        /// runtime.
        /// </summary>
        private static void ApplyTextBoxColors(VisualElement element, BindableProperty textColorProperty)
        {
            element.SetDynamicResource(VisualElement.BackgroundColorProperty, "TextBoxColor");
            element.SetDynamicResource(textColorProperty, "TextBoxEntryColor");
        }

        /// <summary>
        /// These triggers are used in pairs on elements that start hidden. For example, a "False"
        /// match sets IsVisible to true and a "True" match sets it to false, so with any other
        /// bound value the element stays hidden.
        /// </summary>
        private static DataTrigger CreateVisibilityTrigger(Type targetType, BindingBase binding, string value, bool isVisible)
        {
            var trigger = new DataTrigger(targetType)
            {
                Binding = binding,
                Value = value
            };
            trigger.Setters.Add(new Setter
            {
                Property = VisualElement.IsVisibleProperty,
                Value = isVisible
            });
            return trigger;
        }
    }
}
