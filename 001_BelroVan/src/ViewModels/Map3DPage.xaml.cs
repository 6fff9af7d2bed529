/*
 * Xamarin.Forms page that only loads its XAML-defined layout, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Model3DScreenPage : ContentPage
	{
		public Model3DScreenPage ()
		{
			// Builds the page's XAML-declared elements.
			InitializeComponent ();
		}
	}
}
