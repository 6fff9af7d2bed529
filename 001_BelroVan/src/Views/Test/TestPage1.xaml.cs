/*
 * Test page whose constructor loads its compiled XAML and whose appearing override adds nothing to
 * the base behaviour.
 */
using BelroVan.Models;
using BelroVan.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.Views.Test
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TestPage1 : ContentPage
    {
        public TestPage1()
        {
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
