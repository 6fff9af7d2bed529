/*
 * Xamarin.Forms page whose code-behind only loads its compiled XAML layout.
 */
namespace BelroVan.ViewModels.WeedObservations;

[Xamarin.Forms.Xaml.XamlCompilationAttribute(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
public partial class WeedObservationDetail : global::Xamarin.Forms.ContentPage
{
	/// <summary>
	/// InitializeComponent builds the page's elements from its XAML markup.
	/// </summary>
	public WeedObservationDetail() => InitializeComponent();
}
