/*
 * Code-behind for a XAML page compiled ahead of time; the constructor only builds its markup.
 */
namespace BelroVan.ViewModels.VRZoneObservations
{
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectVRZoneCropPlantings : ContentPage
	{
		public SelectVRZoneCropPlantings ()
		{
			// Builds the controls declared in the XAML, so it must run before any named element is
			// used.
			InitializeComponent ();
		}
	}
}
