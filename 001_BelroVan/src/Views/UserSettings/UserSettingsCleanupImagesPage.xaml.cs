/*
 * Code-behind for the user-settings image cleanup page; it only loads its compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.Views.UserSettings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserSettingsCleanupImagesPage : ContentPage
    {
        public UserSettingsCleanupImagesPage()
        {
            InitializeComponent();
        }
    }
}
