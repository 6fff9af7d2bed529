/*
 * Supplies a template in which each bound item appears as one label inside a stack layout, showing
 * the item's Text property.
 */
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NLog;
using SlideOverKit;
using Xamarin.Forms.GoogleMaps;
using Xamarin.Essentials;

namespace BelroVan.ViewModels.WeedObservations {
	public partial class WeedObservation : ContentPage {
		private ContentPage _weedObservation;

		private DataTemplate CreateTextItemTemplate () {
			// The factory runs once for each displayed item, so every item gets its own layout and
			// label.
			return new DataTemplate (() => {
				var layout = new StackLayout ();
				var label = new Xamarin.Forms.Label ();
				label.SetBinding (Xamarin.Forms.Label.TextProperty, "Text");
				layout.Children.Add (label);
				return layout;
			});
		}
	}
}
