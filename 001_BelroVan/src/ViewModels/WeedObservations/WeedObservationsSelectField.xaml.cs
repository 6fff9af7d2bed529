/*
 * Code-behind for a Xamarin.Forms page whose layout comes from build-time compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.WeedObservations
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class WeedObservationsSelectField : ContentPage
	{
		public WeedObservationsSelectField()
		{
            // Loads the XAML-defined controls; they don't exist before this call.
            InitializeComponent();
		}
	}
}
