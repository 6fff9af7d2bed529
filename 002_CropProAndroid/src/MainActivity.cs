using System;
using System.IO;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using BelroVan;
using BelroVan.Interfaces;
using CropPro_Android.Helper;
using CyvaVan.Helper;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: Dependency(typeof(CropPro_Android.GlobalInitializer))]
[assembly: Dependency(typeof(CropPro_Android.CloseApplication))]

namespace CropPro_Android
{
    /// <summary>
    /// The activity that hosts the Xamarin.Forms app, started by SplashActivity. It sets up the
    /// platform and what the head gives the app (the Global settings and factories over the head's
    /// own classes), then loads the app, which opens on its login page.
    /// </summary>
    [Activity(Label = "JalmeDor", Icon = "@mipmap/ic_launcher", Theme = "@style/MainTheme", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustResize)]
    public class MainActivity : FormsAppCompatActivity
    {
        internal static MainActivity Current { get; private set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Current = this;
            Forms.Init(this, savedInstanceState);

            Global.platform = "Android";
            Global.version = PackageManager.GetPackageInfo(PackageName, 0).VersionName;
            Global.TimeZone_Manager = new CRTimeZone_Manager();
            var factories = new AndroidFactories();
            Global.CRGPSLocation_Factory = factories;
            Global.CRGPSLocationListener_Factory = factories;
            Global.CRJpg_Factory = factories;
            Global.CRFireBase = new CRFireBase_Android();
            GenericActivityStateCache.CacheSetup = true;

            LoadApplication(new App());
        }
    }

    /// <summary>The platform classes the app asks Global for, made from the head's own.</summary>
    public class AndroidFactories : ICRGPSLocation_Factory, ICRGPSLocationListener_Factory, ICRJpg_Factory
    {
        public ICRGPSController GetICRGPSLocation()
        {
            return new CRGPSController_Android();
        }

        public ICRGPS_LocationListener GetICRGPSLocationListener()
        {
            return new CRGPS_LocationListener_Android();
        }

        public ICRJpg GetICRJpg(string path, bool resizeImage)
        {
            return new CRJpg_Android(path, resizeImage);
        }
    }

    /// <summary>
    /// Sets the app's globals when the login page first shows: the data folder (the app's own
    /// files folder), its temp folder, the debug log that NLog writes, a new navigation state and
    /// the server address setting.
    /// </summary>
    public class GlobalInitializer : IGlobalInitializer
    {
        public void init()
        {
            Global.dataDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            Global.dataUnitTestDirectory = Path.Combine(Global.dataDirectory, "unittest");
            Global.TempDirectoryRelative = "temp";
            Global.TempDirectory = Path.Combine(Global.dataDirectory, Global.TempDirectoryRelative);
            Global.TemporaryImageFolder = Global.TempDirectory;
            Directory.CreateDirectory(Global.TempDirectory);

            string debugFilePath = Path.Combine(Global.dataDirectory, "debug.log");
            var logConfig = new NLog.Config.LoggingConfiguration();
            logConfig.AddRuleForAllLevels(new NLog.Targets.FileTarget("debug") { FileName = debugFilePath });
            NLog.LogManager.Configuration = logConfig;
            Global.Logger = new CRAppLogger2(debugFilePath, Global.version);

            Global.navigationState = new NavigationState();

            // CROPPRO_SERVER, when set, is stored as the app's server address (host:port, without https://).
            string server = System.Environment.GetEnvironmentVariable("CROPPRO_SERVER");
            if (!string.IsNullOrEmpty(server))
            {
                var globalDatabase = new GlobalDatabase();
                globalDatabase.init(false);
                globalDatabase.getGlobalConnection().Execute("update GlobalInfoDB set serverAddress=?", server);
            }
        }
    }

    /// <summary>Closing the app finishes its activities, as the back key does on the last one.</summary>
    public class CloseApplication : ICloseApplication
    {
        public void closeApplication()
        {
            MainActivity.Current?.FinishAffinity();
        }
    }
}
