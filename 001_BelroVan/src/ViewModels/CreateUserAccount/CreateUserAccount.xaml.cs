/*
 * Xamarin.Forms page whose paired XAML is compiled at build time; the constructor only loads that
 * markup.
 */
using BelroVan.ViewModels.CreateUserAccount;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using System.Runtime.CompilerServices;
using NLog.LayoutRenderers;
using BelroVan.Services;
using BelroVan.Views.Components;

namespace BelroVan.ViewModels.CreateUserAccount
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateUserAccount : ContentPage
    {
        public CreateUserAccount()
        {
            // Builds the page's controls from its XAML; named elements are unavailable until this
            // call runs.
            InitializeComponent();
        }
    }
}
