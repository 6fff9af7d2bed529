/*
 * Settings page for the user password; its code-behind only loads the compiled XAML layout.
 */
using BelroVan.Models;
using BelroVan.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.Views.UserSettings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserSettingsPassword : ContentPage
    {
        public UserSettingsPassword()
        {
            InitializeComponent();
        }
    }
}
