/*
 * Xamarin.Forms entry point. On start it applies a light or dark theme on Android only, switches
 * off two RenraTec tracing flags and makes a login page the root of a navigation stack. Sleep and
 * resume are broadcast through MessagingCenter so that other subscribers can react.
 */
using BelroVan.Views;
using Microsoft.Extensions.Logging;
using Xamarin.Forms;

namespace BelroVan
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        /// <summary>
        /// Shared static screen size; nothing in this class assigns it.
        /// </summary>
        public static int screenHeight;
        public static int screenWidth;

        public App()
        {
            InitializeComponent();
        }

        protected override void OnStart()
        {
            base.OnStart();

            if (Device.RuntimePlatform == Device.Android)
            {
                ApplyTheme();
            }

            RenraTec.CropRecordsCoreTrace.UrhoTracingEnabled = false;
            RenraTec.CropRecordsCoreTrace.FileSyncTracingEnabled = false;

            var loginPage = new LoginPage();
            try
            {
                // If this throws, the error is logged only when Global.Logger is set, and MainPage
                // stays unassigned.
                MainPage = new NavigationPage(loginPage);
            }
            catch (System.Exception Ex)
            {
                Global.Logger?.LogError("LoginPage Exception creating NavigationPage: " + Ex.Message);
            }

        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
            MessagingCenter.Send<App>(this, "AppMovingToBackground");
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
            MessagingCenter.Send<App>(this, "AppMovingToForeground");
        }

        public static void ApplyTheme()
        {
            // Any requested theme other than Dark, including an unspecified one, gets LightTheme.
            if (Xamarin.Essentials.AppInfo.RequestedTheme == Xamarin.Essentials.AppTheme.Dark)
            {
                if (Application.Current != null)
                {
                    if (Application.Current.Resources.MergedDictionaries != null)
                    {
                        // Adding a dictionary merges it, so clearing first keeps repeated calls
                        // from stacking themes.
                        Application.Current.Resources.MergedDictionaries.Clear();
                    }
                    Application.Current.Resources.Add(new Themes.DarkTheme());
                }
            }
            else
            {
                if (Application.Current != null)
                {
                    if (Application.Current.Resources.MergedDictionaries != null)
                    {
                        Application.Current.Resources.MergedDictionaries.Clear();
                    }
                    Application.Current.Resources.Add(new Themes.LightTheme());
                }
            }
        }
    }
}
