// Stand-in for Mono.Android's Android.Content: contexts, intents and the package manager. The
// package name and version come from the AndroidManifest.xml beside the program, as a phone reads
// them from the installed package.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using Android.App;
using Android.Content.PM;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string AudioService = "audio";
        public const string LocationService = "location";
        public const string NotificationService = "notification";

        static readonly Dictionary<string, Java.Lang.Object> services = new Dictionary<string, Java.Lang.Object>
        {
            { AudioService, new Android.Media.AudioManager() },
            { LocationService, new Android.Locations.LocationManager() },
            { NotificationService, new NotificationManager() },
        };

        public Java.Lang.Object GetSystemService(string name)
        {
            services.TryGetValue(name, out Java.Lang.Object service);
            return service;
        }

        public string PackageName
        {
            get { return PackageManager.Manifest.Attribute("package")?.Value; }
        }

        public PackageManager PackageManager { get; } = new PackageManager();

        /// <summary>As on a phone, the activity is created and run later on the main thread.</summary>
        public virtual void StartActivity(Intent intent)
        {
            // Intent flags are not read when the activity is launched, and a new instance is
            // always pushed. So ClearTop does not finish the activities above an existing one of
            // the same class, as it does on Android.
            Android.OS.Looper.MainLooper.Post(() => Activity.Launch(intent));
        }

        public void StartActivity(Type type)
        {
            StartActivity(new Intent(this, type));
        }
    }

    public class ContextWrapper : Context
    {
    }

    [Flags]
    public enum ActivityFlags
    {
        ClearTop = 0x4000000,
    }

    public class Intent : Java.Lang.Object
    {
        readonly Dictionary<string, string> extras = new Dictionary<string, string>();

        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }

        public Type Component { get; }

        public ActivityFlags Flags { get; private set; }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            extras[name] = value;
            return this;
        }

        public string GetStringExtra(string name)
        {
            extras.TryGetValue(name, out string value);
            return value;
        }
    }

    public class ClipData : Java.Lang.Object
    {
        public string Label { get; private set; }
        public string Text { get; private set; }

        public static ClipData NewPlainText(string label, string text)
        {
            return new ClipData { Label = label, Text = text };
        }
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400,
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
    }

    [Flags]
    public enum PackageInfoFlags
    {
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string VersionName { get; set; }
    }

    public class PackageManager : Java.Lang.Object
    {
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
        static XElement manifest;

        internal static XElement Manifest
        {
            get
            {
                return manifest ??= XElement.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml"));
            }
        }

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            if (packageName != Manifest.Attribute("package")?.Value)
            {
                // For an unknown package Android throws PackageManager.NameNotFoundException,
                // while here it is an InvalidOperationException with the package name in its
                // message. The flags are ignored.
                throw new InvalidOperationException("NameNotFoundException: " + packageName);
            }
            return new PackageInfo { VersionName = Manifest.Attribute(android + "versionName")?.Value };
        }
    }
}
