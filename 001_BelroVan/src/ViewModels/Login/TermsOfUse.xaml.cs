using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels
{
    /// <summary>
    /// The licence agreement, shown modally after login until it is accepted; every button and
    /// the back button complete TermsOfUse_ViewModel.CompletionResult.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TermsOfUse : ContentPage
    {
        public TermsOfUse()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            (this.BindingContext as TermsOfUse_ViewModel)?.BackButtonPressed();
            return true;
        }
    }
}
