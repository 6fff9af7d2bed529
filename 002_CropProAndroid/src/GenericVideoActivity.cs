/*
 * Full-screen video player activity. It reads its URL from the shared AndroidGlobal.ActivityArg
 * when that holds GenericVideoActivity_Args, loads it into the layout's VideoView and starts
 * playback. If the static cache was never set up in this process, it relaunches SplashActivity and
 * closes itself instead.
 */
using Android.App;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Util;
using Android.Widget;
using BelroVan;

namespace CropPro_Android
{
    /// <summary>
    /// Declaring orientation and screen size changes stops Android from recreating the activity on
    /// rotation, so playback does not restart.
    /// </summary>
    [Activity(Label = "GenericVideoActivity", ConfigurationChanges = (ConfigChanges.Orientation | ConfigChanges.ScreenSize))]
    public class GenericVideoActivity : Activity
    {
        private string videoURL = "";

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            if (!GenericActivityStateCache.CacheSetup)
            {
                // If this activity is on the stack after the statics have been removed (memory crunch) the restart anew
                System.Console.WriteLine("GenericVideoActivity OnCreate - Detected Statics Not Setup - Restarting App ");
                StartActivity(typeof(CropPro_Android.Screens.SplashActivity));
                Finish();
                return;
            }

            SetContentView(Resource.Layout.GenericVideoActivity);
            
            VideoView _video = FindViewById<VideoView>(Resource.Id.GenericVideo);

            if (AndroidGlobal.ActivityArg != null && AndroidGlobal.ActivityArg is GenericVideoActivity_Args)
            {
                GenericVideoActivity_Args thisArg = AndroidGlobal.ActivityArg as GenericVideoActivity_Args;
                videoURL = thisArg.videoURL;
            }

            // With no argument or an empty URL, the VideoView is left without a source.
            if (videoURL != "")
            {
                Android.Net.Uri uri = Android.Net.Uri.Parse(videoURL);
                _video.SetVideoURI(uri);
                _video.Start();
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
    }

    /// <summary>
    /// Carries the video URL through AndroidGlobal.ActivityArg; this activity reads only videoURL.
    /// </summary>
    public class GenericVideoActivity_Args
    {
        public string videoURL { get; set; }
        public string videoMode { get; set; }      // Landscape or Portrait - determines where to find media on the CDN server
        public GenericVideoActivity_Args()
        {
        }
    }
}
