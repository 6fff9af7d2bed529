/*
 * Code-behind for a Xamarin.Forms page whose XAML is compiled at build time.
 */
namespace BelroVan.ViewModels.FieldOperations {
	
	
	[global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class FieldWorkOrder_SelectCropPlanting : global::Xamarin.Forms.ContentPage {
		
		public FieldWorkOrder_SelectCropPlanting() {
			// Builds the page's XAML-declared elements; named elements are unset until this runs.
			this.InitializeComponent();
		}
	}
}
