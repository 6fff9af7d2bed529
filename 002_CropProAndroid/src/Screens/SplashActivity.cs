/*
 * Launcher activity shown with the splash theme that starts MainActivity right away; NoHistory
 * drops it from the back stack once it is left.
 */
using System.Threading.Tasks;

using Android.App;
using Android.Util;
using Android.Content;
using AndroidX.AppCompat.App;

namespace CropPro_Android.Screens
{
    [Activity(Theme = "@style/Theme.Splash", Label = "JalmeDor", MainLauncher = true, NoHistory = true, Icon = "@mipmap/ic_launcher")]
    public class SplashActivity : AppCompatActivity

    {
        static readonly string TAG = "X:" + typeof(SplashActivity).Name;

        public override void OnCreate(Android.OS.Bundle savedInstanceState, Android.OS.PersistableBundle persistentState)
        {
            base.OnCreate(savedInstanceState, persistentState);
            Log.Debug(TAG, "SplashActivity.OnCreate");
        }


        protected override void OnResume()
        {
            base.OnResume();
            // The start request runs on a background task. Because it runs on every OnResume, each
            // return to this activity starts MainActivity again.
            Task startupWork = new Task(() => { SimulateStartup(); });
            startupWork.Start();
        }
        async void SimulateStartup()
        {
            StartActivity(
                new Intent(Application.Context, typeof(MainActivity)));
        }


    }

}
