/*
 * Builds a list item template that shows each item's image at a fixed height and sends taps to a
 * command on the page, passing along the tapped item.
 */
using System.Json;
using System.Timers;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Xamarin.Essentials;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Plugin.Media;
using BelroVan.Models;
using BelroVan.Views;
using BelroVan.Views.Components;
using ImageCircle.Forms.Plugin.Abstractions;

namespace BelroVan.ViewModels.PlantStandObservations
{
	public partial class PlantStandObservation : ContentPage
    {
        private DataTemplate CreateImageItemTemplate()
        {
            // The factory runs for each rendered item, so every item gets its own Image and
            // gesture recognizer.
            return new DataTemplate(() =>
            {
                var image = new Image
                {
                    HeightRequest = 100d,
                    Aspect = Aspect.AspectFit,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                image.SetBinding(Image.SourceProperty, new Binding("displayImage"));

                var tapGesture = new TapGestureRecognizer();
                // Because the source is the page itself, the command is resolved from the page's
                // BindingContext rather than from the item.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.onImagePressed", source: this));
                // The "." path passes the whole bound item as the command parameter.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                image.GestureRecognizers.Add(tapGesture);

                return image;
            });
        }
	}
}
