/*
 * Activity that shows a web page in a WebView. The URL and the footer choice arrive as intent
 * extras. JavaScript, file access, plugins and zoom are enabled before the page loads, and the
 * accept button simply finishes the activity. As in GenericVideoActivity, a false CacheSetup sends
 * the user to SplashActivity. CRWebViewClient keeps navigation inside the WebView and cancels any
 * page load that hits an SSL error.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using CropPro_Android.Screens;

namespace CropPro_Android
{
    [Activity (Label = "WebScreenActivity")]
    public class WebScreenActivity : Activity
    {
        private WebView webView;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            if (!GenericActivityStateCache.CacheSetup)
            {
                // If this activity is on the stack after the statics have been removed (memory crunch) the restart anew
                Console.WriteLine("WebScreenActivity OnCreate - Detected Statics Not Setup - Restarting App ");
                StartActivity(typeof(SplashActivity));
                Finish();
                return;
            }

            // Window features must be requested before SetContentView, which comes next.
            RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.WebScreen);

            String urlPath = Intent.GetStringExtra("urlPath");
            String showFooter = Intent.GetStringExtra("showFooter");
            webView = FindViewById<WebView>(Resource.Id.content_webView);

            if (webView != null && !urlPath.Equals(""))
            {
                webView.SetWebViewClient(new CRWebViewClient()); //stops app from using built in browser

                String url = urlPath;
                webView.Settings.SetPluginState(WebSettings.PluginState.On);
                webView.Settings.AllowFileAccess = true;
                webView.Settings.JavaScriptEnabled = true;

                // Overview mode with a wide viewport starts the page zoomed out to fit the screen
                // width; built-in zoom allows pinching while the on-screen zoom buttons stay
                // hidden.
                webView.Settings.LoadWithOverviewMode = true;
                webView.Settings.UseWideViewPort = true;
                webView.Settings.SetSupportZoom(true);
                webView.Settings.BuiltInZoomControls = true;
                webView.Settings.DisplayZoomControls = false;
                webView.LoadUrl(url);
            }

            LinearLayout bottomToolbar = FindViewById<LinearLayout>(Resource.Id.bottomToolbar);
            // Only the exact string True, as produced by bool.ToString, shows the footer; a
            // missing extra hides it.
            if (showFooter == "True")
            {
                bottomToolbar.Visibility = ViewStates.Visible;
            }
            else
            {
                bottomToolbar.Visibility = ViewStates.Gone;
            }

            Button acceptButton = FindViewById<Button>(Resource.Id.acceptButton);

            acceptButton.Click += acceptButton_Click;

            Button refreshButton = FindViewById<Button>(Resource.Id.refreshButton);
            // The refresh button is always hidden on this screen.
            refreshButton.Visibility = ViewStates.Gone;
        }

        void acceptButton_Click(object sender, EventArgs e)
        {
            // Finishing returns the user to the activity that started this one.
            Finish();

        }
    }

    class CRWebViewClient : WebViewClient
    {
        public override void OnReceivedSslError(WebView view, SslErrorHandler handler, Android.Net.Http.SslError error)
        {
            // Cancelling stops the load instead of going past the certificate error.
            handler.Cancel();
        }
    }
}
