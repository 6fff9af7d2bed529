/*
 * Builds, in code, the list row shown for one zone: a "Zone" caption beside the bound Label, two
 * tappable links for taking or attaching a picture, and a nested list of the zone's images.
 * Triggers on HasImage show either the links or the image list. Image rows come from a
 * ZoneImageTemplate that is given this row's elements followed by the chain in parentValues, so
 * its style and colour lookups search outward from the row. The link commands bind to the
 * BindingContext of the element named _vrZoneObservation, not to the item, and the item's Tag is
 * passed as the command parameter.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using BelroVan.Helper;
using SQLite;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

#pragma warning disable XAOBS001 // Type or member is obsolete

namespace BelroVan.ViewModels.VRZoneObservations
{
    public partial class VRZoneObservation : ContentPage
    {
        private sealed partial class ZoneDetailItemTemplate
        {
            /// <summary>
            /// Builds a new element tree on each call. Relative paths such as "Label", "HasImage",
            /// "Tag" and "ImageSet" resolve against whatever BindingContext the returned tree
            /// receives.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var zoneLayout = new StackLayout();

                var zoneRow = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };

                var zoneNameLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Start,
                    Orientation = StackOrientation.Horizontal
                };

                var zoneCaptionLabel = new Label
                {
                    Text = "Zone",
                    Style = (Style)FindStaticResource("GeneralLabelStyle")
                };
                zoneNameLayout.Children.Add(zoneCaptionLabel);

                var zoneNameLabel = new Label();
                zoneNameLabel.SetBinding(Label.TextProperty, "Label");
                zoneNameLabel.Style = (Style)FindStaticResource("GeneralLabelStyle");
                zoneNameLayout.Children.Add(zoneNameLabel);

                zoneRow.Children.Add(zoneNameLayout);

                var pictureLinksLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };

                // The trigger values are the strings "True" and "False", matched against the bound
                // HasImage value. With HasImage true the links are hidden. The opposite trigger
                // below shows them again when HasImage is false.
                var hideLinksWhenImage = new DataTrigger(typeof(StackLayout))
                {
                    Binding = new Binding("HasImage"),
                    Value = "True"
                };
                hideLinksWhenImage.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
                pictureLinksLayout.Triggers.Add(hideLinksWhenImage);

                var showLinksWithoutImage = new DataTrigger(typeof(StackLayout))
                {
                    Binding = new Binding("HasImage"),
                    Value = "False"
                };
                showLinksWithoutImage.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
                pictureLinksLayout.Triggers.Add(showLinksWithoutImage);

                var takePictureLabel = new Label
                {
                    Text = "Take Zone Picture",
                    TextColor = (Color)FindStaticResource("LinkTextColor")
                };
                var takePictureTap = new TapGestureRecognizer();
                // The binding source is the named element found through root, so the path walks
                // that element's BindingContext to reach the command. A path bound against the
                // row's own context would look for the command on the zone item instead.
                takePictureTap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.TakePictureButtonPressed", source: root.FindByName<object>("_vrZoneObservation")));
                // Tag comes from the zone item, so the shared command receives the zone that was
                // tapped.
                takePictureTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Tag");
                takePictureLabel.GestureRecognizers.Add(takePictureTap);
                pictureLinksLayout.Children.Add(takePictureLabel);

                var attachPictureLabel = new Label
                {
                    Text = "Attach Zone Picture",
                    TextColor = (Color)FindStaticResource("LinkTextColor")
                };
                var attachPictureTap = new TapGestureRecognizer();
                attachPictureTap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.AttachPictureButtonPressed", source: root.FindByName<object>("_vrZoneObservation")));
                attachPictureTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Tag");
                attachPictureLabel.GestureRecognizers.Add(attachPictureTap);
                pictureLinksLayout.Children.Add(attachPictureLabel);

                zoneRow.Children.Add(pictureLinksLayout);

                var imagesLayout = new StackLayout();
                imagesLayout.SetBinding(BindableLayout.ItemsSourceProperty, "ImageSet");
                // IsVisible is also bound straight to HasImage, and the triggers below set the
                // same values for true and false.
                imagesLayout.SetBinding(VisualElement.IsVisibleProperty, "HasImage");
                imagesLayout.HorizontalOptions = LayoutOptions.CenterAndExpand;

                var imageTemplateLoader = new ZoneImageTemplate();
                var imageTemplate = new DataTemplate(imageTemplateLoader.LoadDataTemplate);
                // The nearest elements come first, then this template's own parents, so the
                // child's lookup tries imagesLayout, then zoneRow, then zoneLayout, then the outer
                // chain. The DataTemplate in the array is not a VisualElement, so the lookup skips
                // it.
                imageTemplateLoader.parentValues = new object[] { imageTemplate, imagesLayout, zoneRow, zoneLayout }
                    .Concat(parentValues)
                    .ToArray();
                // Passing root lets the image template resolve named elements the same way this
                // template does.
                imageTemplateLoader.root = root;
                BindableLayout.SetItemTemplate(imagesLayout, imageTemplate);

                var showImagesWithImage = new DataTrigger(typeof(StackLayout))
                {
                    Binding = new Binding("HasImage"),
                    Value = "True"
                };
                showImagesWithImage.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
                imagesLayout.Triggers.Add(showImagesWithImage);

                var hideImagesWithoutImage = new DataTrigger(typeof(StackLayout))
                {
                    Binding = new Binding("HasImage"),
                    Value = "False"
                };
                hideImagesWithoutImage.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
                imagesLayout.Triggers.Add(hideImagesWithoutImage);

                zoneRow.Children.Add(imagesLayout);
                zoneLayout.Children.Add(zoneRow);

                // A one-unit transparent box adds a small gap between zone rows without drawing a
                // line.
                var separator = new BoxView
                {
                    HeightRequest = 1,
                    Color = Color.Transparent
                };
                zoneLayout.Children.Add(separator);

                return zoneLayout;
            }

            /// <summary>
            /// The first VisualElement in parentValues whose Resources contains the key wins, in
            /// array order. If no element has it, the application resources are used, and their
            /// indexer throws when the key is missing there too.
            /// </summary>
            private object FindStaticResource(string key)
            {
                foreach (var parent in parentValues.OfType<VisualElement>())
                {
                    if (parent.Resources.TryGetValue(key, out var value))
                        return value;
                }

                return Application.Current.Resources[key];
            }
        }
    }
}
