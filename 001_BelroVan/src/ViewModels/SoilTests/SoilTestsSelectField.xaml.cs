/*
 * Xamarin.Forms page that, each time it appears, asks its bound SoilTestsSelectField_ViewModel, if
 * one is set, to reload its data.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.SoilTests
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SoilTestsSelectField : ContentPage
    {
        public SoilTestsSelectField()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // The as-cast gives null for a missing or differently typed binding context, so the
            // refresh is then skipped.
            var dataContext = this.BindingContext as SoilTestsSelectField_ViewModel;
            if (dataContext != null)
            {
                dataContext.RefreshData();
            }
        }
    }
}
