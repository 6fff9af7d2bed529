/*
 * Page base class that lets the bound view model decide how the back button is handled.
 */
using Xamarin.Forms;

namespace BelroVan.Views.Components
{
    public class JalmeDorBasePage : ContentPage  {
        protected override bool OnBackButtonPressed() {
            // If BindingContext is null or not a ViewModel_Base, the default page behavior
            // applies.
            return (BindingContext is ViewModel_Base ViewModel ) ? ViewModel.OnBackButtonPressed() : base.OnBackButtonPressed(); 
        }
    }
}
