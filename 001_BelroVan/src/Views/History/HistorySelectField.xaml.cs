/*
 * Code-behind for a Xamarin.Forms page whose layout comes entirely from XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace BelroVan.Views.History
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HistorySelectField : ContentPage
	{
		public HistorySelectField()
		{
			// Builds the page's controls from its compiled XAML.
			InitializeComponent();
		}
	}
}
