/*
 * Code-behind for a Community Toolkit popup whose content InitializeComponent loads from XAML.
 */
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.Views.QualeVex
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class WeatherStationInstructionPopup : Popup
	{
		public WeatherStationInstructionPopup()
		{
			InitializeComponent();
		}
	}
}
