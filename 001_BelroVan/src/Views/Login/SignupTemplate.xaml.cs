/*
 * Code-behind for a XAML-compiled content view; its constructor only loads the layout defined in
 * markup.
 */
using BelroVan.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BelroVan.Services;

namespace BelroVan.Views.Login
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignupTemplate : ContentView
    {
        public SignupTemplate()
        {
            // Builds the controls declared in the paired XAML; named elements stay null until this
            // call.
            InitializeComponent();
        }
    }
}
