/*
 * Builds, in code, the view used for each observation in a list. Each view shows a header, a count
 * entry, a numeric value entry with the page's unit, and then either the item's image strip with a
 * Delete link or take/attach picture links, depending on the item's HasImage. Text and images bind
 * to the observation item. Commands and the unit bind to the page's own BindingContext through
 * source: this. Colors come from the page's resources first and then from the application's
 * resources.
 */
using System.Runtime.CompilerServices;
using Xamarin.CommunityToolkit.UI.Views;
using BelroVan;
using Plugin.Media;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.PlantStandObservations
{
    public partial class PlantStandObservation : ContentPage
    {
        /// <summary>
        /// Called once per item through a DataTemplate; each call makes a new, unshared tree of
        /// views.
        /// </summary>
        private View LoadObservationItemTemplate()
        {
            var itemLayout = new StackLayout();

            var headerLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            var headerLabel = new Label { FontAttributes = FontAttributes.Bold };
            headerLabel.SetBinding(Label.TextProperty, new Binding("Label"));
            headerLayout.Children.Add(headerLabel);
            headerLayout.Children.Add(new Label { Text = ":", FontAttributes = FontAttributes.Bold });
            itemLayout.Children.Add(headerLayout);

            var countEntry = new Entry { Placeholder = "Enter counts" };
            // Entry.Text binds two-way by default, so typed counts are written back to the item's
            // ObservationCount.
            countEntry.SetBinding(Entry.TextProperty, new Binding("ObservationCount"));
            countEntry.SetDynamicResource(Entry.TextColorProperty, "TextBoxEntryColor");
            countEntry.SetDynamicResource(VisualElement.BackgroundColorProperty, "TextBoxColor");
            itemLayout.Children.Add(countEntry);

            var valueLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            var valueEntry = new Entry { WidthRequest = 100d };
            valueEntry.SetBinding(Entry.TextProperty, new Binding("Value"));
            valueEntry.SetDynamicResource(VisualElement.BackgroundColorProperty, "TextBoxColor");
            valueEntry.SetDynamicResource(Entry.TextColorProperty, "TextBoxEntryColor");
            // Only the value entry gets the numeric keyboard; the count entry uses the default
            // keyboard.
            valueEntry.Keyboard = Keyboard.Numeric;
            valueLayout.Children.Add(valueEntry);
            var unitLabel = new Label { VerticalOptions = LayoutOptions.CenterAndExpand };
            // With source: this, the path is resolved on the page, not the item, so every row
            // shows the same page-wide unit.
            unitLabel.SetBinding(Label.TextProperty, new Binding("BindingContext.PlantStandObservationUnit", source: this));
            valueLayout.Children.Add(unitLabel);
            itemLayout.Children.Add(valueLayout);

            // Starts hidden, so it stays hidden while HasImage matches neither trigger.
            var imageSection = new StackLayout { IsVisible = false };
            imageSection.Triggers.Add(CreateVisibilityTrigger("False", false));
            imageSection.Triggers.Add(CreateVisibilityTrigger("True", true));
            var imageRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            var imageList = new StackLayout { Orientation = StackOrientation.Horizontal };
            imageList.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("ImageSet"));
            // Each element of the item's ImageSet gets its own view from
            // LoadObservationImageTemplate.
            BindableLayout.SetItemTemplate(imageList, new DataTemplate(LoadObservationImageTemplate));
            imageRow.Children.Add(imageList);
            var deleteLabel = new Label
            {
                Text = "Delete",
                TextColor = GetResourceColor("LinkTextColor"),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            var deleteTap = new TapGestureRecognizer();
            // The command lives on the page's BindingContext, and the parameter "." passes the
            // whole observation item, so one command can serve every row.
            deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.onDeleteImagePressed", source: this));
            deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            deleteLabel.GestureRecognizers.Add(deleteTap);
            imageRow.Children.Add(deleteLabel);
            imageSection.Children.Add(imageRow);
            itemLayout.Children.Add(imageSection);

            var pictureSection = new StackLayout { IsVisible = false };
            // These triggers are the inverse of the image section's, so for True or False exactly
            // one of the two sections shows.
            pictureSection.Triggers.Add(CreateVisibilityTrigger("True", false));
            pictureSection.Triggers.Add(CreateVisibilityTrigger("False", true));
            var takePictureLabel = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0d, 20d, 0d, 0d)
            };
            takePictureLabel.SetBinding(Label.TextProperty, new Binding("TakePicturePrompt"));
            takePictureLabel.TextColor = GetResourceColor("LinkTextColor");
            var takePictureTap = new TapGestureRecognizer();
            takePictureTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.TakePictureButtonPressed", source: this));
            // This passes only the item's Tag, not the whole item as the delete link does.
            takePictureTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("Tag"));
            takePictureLabel.GestureRecognizers.Add(takePictureTap);
            pictureSection.Children.Add(takePictureLabel);
            var attachPictureLabel = new Label
            {
                Margin = new Thickness(0d, 20d, 0d, 0d),
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            attachPictureLabel.SetBinding(Label.TextProperty, new Binding("AttachPicturePrompt"));
            attachPictureLabel.TextColor = GetResourceColor("LinkTextColor");
            var attachPictureTap = new TapGestureRecognizer();
            attachPictureTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.AttachPictureButtonPressed", source: this));
            attachPictureTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("Tag"));
            attachPictureLabel.GestureRecognizers.Add(attachPictureTap);
            pictureSection.Children.Add(attachPictureLabel);
            itemLayout.Children.Add(pictureSection);

            // A one-unit transparent box that adds space after each item.
            itemLayout.Children.Add(new BoxView { HeightRequest = 1d, BackgroundColor = Color.Transparent });

            return itemLayout;
        }

        /// <summary>
        /// Makes a trigger that sets IsVisible to isVisible while the item's HasImage matches
        /// hasImageValue; when it stops matching, the setter is undone and IsVisible returns to its
        /// base value. For example, ("True", true) shows the layout only while HasImage is true.
        /// </summary>
        private static DataTrigger CreateVisibilityTrigger(string hasImageValue, bool isVisible)
        {
            var trigger = new DataTrigger(typeof(StackLayout))
            {
                Binding = new Binding("HasImage"),
                Value = hasImageValue
            };
            trigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = isVisible });
            return trigger;
        }

        /// <summary>
        /// Page resources win over application resources with the same key; the cast requires the
        /// stored value to be a Color.
        /// </summary>
        private Color GetResourceColor(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (Color)value;
            return (Color)Application.Current.Resources[key];
        }
    }
}
