/*
 * Code-behind for a Xamarin.Forms page whose layout comes entirely from its compiled XAML.
 */
using BelroVan.Views.Templates;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.TissueTests
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TissueTestsList : ContentPage
	{
		public TissueTestsList ()
		{
			// Builds the page's controls from the XAML; without it the page stays empty.
			InitializeComponent ();
		}
	}
}
