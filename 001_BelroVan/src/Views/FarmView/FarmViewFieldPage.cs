/*
 * Field page with compiled XAML whose constructor builds its controls, then binds them to the
 * supplied view model.
 */
using BelroVan.Views.Components;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.Views.FarmView
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FarmViewFieldPage : ContentPage
    {
        public FarmViewFieldPage (FarmViewFieldPage_ViewModel vm)
        {
            InitializeComponent();

            // Set after InitializeComponent, so the XAML bindings resolve against this view model.
            this.BindingContext = vm;
        }
    }
}
