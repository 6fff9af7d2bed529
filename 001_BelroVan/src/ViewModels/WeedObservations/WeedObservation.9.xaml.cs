/*
 * Builds, in code, the item template for a list of notes on the weed observation page.
 * CreateNoteTemplate gives CreateNoteView to a DataTemplate as a factory, so each note gets its
 * own row. Each row holds a row of images built by CreateNoteImageView. Inside a template the
 * binding context is the item, so both tap commands reach the BindingContext of the page element
 * named "_weedObservation", and the "." binding passes the tapped item itself as the parameter.
 */
using NLog;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.WeedObservations
{
    public partial class WeedObservation : ContentPage
    {
        private DataTemplate CreateNoteTemplate()
        {
            // Passing the method instead of a built view lets the template create a separate view
            // tree for each item, since a view can have only one parent.
            return new DataTemplate(CreateNoteView);
        }

        private object CreateNoteView()
        {
            var noteLayout = new StackLayout();

            var noteTap = new TapGestureRecognizer();
            // The gesture sits on the outer layout, so a tap anywhere in the row raises
            // EditNotePressed with that note as its parameter.
            noteTap.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding("BindingContext.EditNotePressed", source: this.FindByName<object>("_weedObservation")));
            noteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            noteLayout.GestureRecognizers.Add(noteTap);

            var rowLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };

            var contentLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand
            };

            var commentLabel = new Label();
            commentLabel.SetBinding(Label.TextProperty, new Binding("comment"));
            contentLayout.Children.Add(commentLabel);

            var imagesLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };
            // Each element of the note's cellImages becomes one image view, placed side by side.
            imagesLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("cellImages"));
            BindableLayout.SetItemTemplate(imagesLayout, new DataTemplate(CreateNoteImageView));
            contentLayout.Children.Add(imagesLayout);

            rowLayout.Children.Add(contentLayout);

            // The arrow is a font glyph taken from a resource and drawn with the named icon font.
            var arrowLabel = new Label
            {
                Text = (string)FindStaticResource("ArrowRightIcon"),
                FontFamily = "MaterialFontFamily",
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 24d,
                Margin = new Thickness(0d, 0d, 20d, 0d),
                TextColor = (Color)FindStaticResource("PrimaryTextColor"),
                BackgroundColor = Color.Transparent
            };
            rowLayout.Children.Add(arrowLabel);

            noteLayout.Children.Add(rowLayout);

            // A black box one unit high draws the divider under each note.
            var separator = new BoxView
            {
                BackgroundColor = Color.Black,
                HeightRequest = 1d
            };
            noteLayout.Children.Add(separator);

            return noteLayout;
        }

        private object CreateNoteImageView()
        {
            var imageLayout = new StackLayout();

            var image = new Image
            {
                HeightRequest = 80d,
                Aspect = Aspect.AspectFit
            };
            image.SetBinding(Image.SourceProperty, new Binding("displayImage"));

            var imageTap = new TapGestureRecognizer();
            // Tapping an image raises onImagePressed with that image item as its parameter.
            imageTap.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding("BindingContext.onImagePressed", source: this.FindByName<object>("_weedObservation")));
            imageTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            image.GestureRecognizers.Add(imageTap);

            imageLayout.Children.Add(image);

            return imageLayout;
        }
    }
}
