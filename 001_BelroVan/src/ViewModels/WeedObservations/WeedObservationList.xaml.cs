using BelroVan.ResX;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.WeedObservations
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WeedObservationList
    {
        public WeedObservationList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs on every showing, including on return from a pushed page, so entries added or
        /// edited elsewhere appear in the list.
        /// </summary>
        protected override void OnAppearing()
        {
            // With any other binding context, the page shows without refreshing.
            if (BindingContext is WeedObservationList_ViewModel viewModel)
            {
                // Force a refresh of the observations data each time the page is appeared in the view.
                viewModel.RefreshData();
            }
        }
    }
}
