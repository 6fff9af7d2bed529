/*
 * Code-behind for a Xamarin.Forms page whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.WeedObservations
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DiseaseObservationDetail : ContentPage
	{
		public DiseaseObservationDetail()
		{
			// Builds the controls declared in XAML; run this before using them.
			InitializeComponent();
		}
    }
}
