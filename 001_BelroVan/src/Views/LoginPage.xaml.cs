/*
 * Code-behind for the login page: on first appearance with storage-write permission granted it
 * sets up global services, the navigation coordinator and the login view model, while later
 * appearances only reset the start tab.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        public LoginPage()
        {
            InitializeComponent();

        }

        protected override async void OnAppearing()
        {
            // Skip if permissions were not granted
            if (await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.StorageWrite>() ==
                Xamarin.Essentials.PermissionStatus.Granted)
            {             // Skip if view model is already initialized.
                // BindingContext doubles as the already-initialized flag; a denied permission
                // leaves it null, so setup is tried again on the next appearance.
                if (this.BindingContext == null)
                {
                    DependencyService.Get<Interfaces.IGlobalInitializer>().init();
                    Global.navigationState.navigationCoordinator = new NavigationCoordinator(this.Navigation, Global.navigationState);
                    Login_ViewModel Viewmodel = new Login_ViewModel(Global.navigationState);
                    BindingContext = Viewmodel;

                    Viewmodel.RefreshData();
                }
                else
                {
                    (this.BindingContext as Login_ViewModel)?.SetStartTab();
                }


            }
        }

        protected override bool OnBackButtonPressed()
        {
            Global.navigationState.navigationCoordinator.StopThisApplication();

            // Returning false lets the platform's default back handling run after
            // StopThisApplication.
            return false;
        }
    }
}
