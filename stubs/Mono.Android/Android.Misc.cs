// Stand-in for the rest of Mono.Android that the head uses: location (the position set for the
// device, no updates), media, URIs, logging, the web view, animators, permissions and the platform's
// own resource ids (their real values).
using System;
using System.Collections.Generic;
using System.Globalization;
using Android.Content;
using Android.OS;

namespace Android
{
    public sealed class Manifest
    {
        public static class Permission
        {
            public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
        }
    }

    public sealed class Resource
    {
        public static class Id
        {
            public const int Text1 = 16908308;
        }

        public static class Layout
        {
            public const int SimpleListItem1 = 17367043;
        }
    }
}

namespace Android.Runtime
{
    /// <summary>An exception that reaches the main looper goes here first; unhandled, it ends the app.</summary>
    public static class AndroidEnvironment
    {
        public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;

        internal static bool RaiseUnhandled(Exception e)
        {
            var args = new RaiseThrowableEventArgs(e);
            UnhandledExceptionRaiser?.Invoke(null, args);
            return args.Handled;
        }
    }

    public class RaiseThrowableEventArgs : EventArgs
    {
        public RaiseThrowableEventArgs(Exception e)
        {
            Exception = e;
        }

        public Exception Exception { get; }
        public bool Handled { get; set; }
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }
}

namespace Android.Util
{
    public interface IAttributeSet
    {
    }

    public static class Log
    {
        /// <summary>
        /// Writes to System.Diagnostics.Debug and always returns 0, unlike Android, where Log.d
        /// writes to logcat and returns the number of bytes written.
        /// </summary>
        public static int Debug(string tag, string msg)
        {
            System.Diagnostics.Debug.WriteLine(tag + ": " + msg);
            return 0;
        }
    }
}

namespace Android.Animation
{
    public class StateListAnimator : Java.Lang.Object
    {
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly string uriString;

        Uri(string uriString)
        {
            this.uriString = uriString;
        }

        public static Uri Parse(string uriString)
        {
            return new Uri(uriString);
        }

        public override string ToString()
        {
            return uriString;
        }
    }
}

namespace Android.Net.Http
{
    public class SslError : Java.Lang.Object
    {
    }
}

namespace Android.Media
{
    public class AudioManager : Java.Lang.Object
    {
    }

    public class MediaPlayer : Java.Lang.Object
    {
    }

    public enum Orientation
    {
        Undefined = 0,
        Normal = 1,
        Rotate180 = 3,
        Rotate90 = 6,
        Rotate270 = 8,
    }

    public enum RingtoneType
    {
        Notification = 2,
    }

    public static class RingtoneManager
    {
        /// <summary>
        /// The type is ignored: this stub gives the notification sound URI for any type, while
        /// Android gives the default URI for the type asked.
        /// </summary>
        public static Android.Net.Uri GetDefaultUri(RingtoneType type)
        {
            return Android.Net.Uri.Parse("content://settings/system/notification_sound");
        }
    }
}

namespace Android.Locations
{
    public enum Accuracy
    {
        Fine = 1,
        Coarse = 2,
    }

    public enum Availability
    {
        OutOfService = 0,
        TemporarilyUnavailable = 1,
        Available = 2,
    }

    public class Criteria : Java.Lang.Object
    {
        public Accuracy Accuracy { get; set; }
    }

    public class Location : Java.Lang.Object
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Altitude { get; set; }
        public float Accuracy { get; set; }
        public float Bearing { get; set; }
    }

    public interface ILocationListener
    {
        void OnLocationChanged(Location location);
        void OnProviderDisabled(string provider);
        void OnProviderEnabled(string provider);
        void OnStatusChanged(string provider, Availability status, Bundle extras);
    }

    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";
        readonly List<ILocationListener> listeners = new List<ILocationListener>();

        /// <summary>
        /// Criteria and enabledOnly are ignored and only the gps provider is listed, whereas
        /// Android lists the providers that match.
        /// </summary>
        public IList<string> GetProviders(Criteria criteria, bool enabledOnly)
        {
            return new List<string> { GpsProvider };
        }

        /// <summary>
        /// The device's position is the one set in CROPPRO_LOCATION ("latitude,longitude[,altitude]",
        /// invariant culture), as Xamarin.Essentials' stand-in reads it; without it there is no fix.
        /// </summary>
        public Location GetLastKnownLocation(string provider)
        {
            if (provider != GpsProvider)
            {
                throw new ArgumentException("provider doesn't exist: " + provider);
            }
            string setting = System.Environment.GetEnvironmentVariable("CROPPRO_LOCATION");
            if (string.IsNullOrEmpty(setting))
            {
                return null;
            }
            double[] parts = Array.ConvertAll(setting.Split(','), p => double.Parse(p, CultureInfo.InvariantCulture));
            return new Location { Latitude = parts[0], Longitude = parts[1], Altitude = parts.Length > 2 ? parts[2] : 0 };
        }

        /// <summary>
        /// The listener is only stored: this stub never calls OnLocationChanged or the other
        /// callbacks, unlike Android, which delivers updates. The call below throws for any
        /// provider other than gps.
        /// </summary>
        public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener)
        {
            GetLastKnownLocation(provider);
            listeners.Add(listener);
        }

        public void RemoveUpdates(ILocationListener listener)
        {
            listeners.Remove(listener);
        }
    }
}

namespace Android.Webkit
{
    public class SslErrorHandler : Java.Lang.Object
    {
        public bool Cancelled { get; private set; }

        public void Cancel()
        {
            Cancelled = true;
        }
    }

    public class WebSettings : Java.Lang.Object
    {
        public bool AllowFileAccess { get; set; }
        public bool BuiltInZoomControls { get; set; }
        public bool DisplayZoomControls { get; set; }
        public bool JavaScriptEnabled { get; set; }
        public bool LoadWithOverviewMode { get; set; }
        public bool UseWideViewPort { get; set; }
        public PluginState Plugins { get; private set; }
        public bool SupportZoom { get; private set; }

        public void SetPluginState(PluginState state)
        {
            Plugins = state;
        }

        public void SetSupportZoom(bool support)
        {
            SupportZoom = support;
        }

        public enum PluginState
        {
            On,
            OnDemand,
            Off,
        }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual void OnReceivedSslError(WebView view, SslErrorHandler handler, Android.Net.Http.SslError error)
        {
            handler.Cancel();
        }
    }

    public class WebView : Android.Views.ViewGroup
    {
        public WebView(Context context) : base(context)
        {
        }

        public WebSettings Settings { get; } = new WebSettings();
        public string Url { get; private set; }
        public WebViewClient Client { get; private set; }

        public void SetWebViewClient(WebViewClient client)
        {
            Client = client;
        }

        /// <summary>
        /// Only records the URL: nothing is fetched or shown, and the client's callbacks are never
        /// called.
        /// </summary>
        public void LoadUrl(string url)
        {
            Url = url;
        }
    }
}
