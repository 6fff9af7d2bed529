// Stands in for Xamarin.Essentials' DeviceInfo, DevicePlatform, DeviceDisplay, AppInfo and AppTheme
// (the served package throws on this platform): the platform is the one Xamarin.Forms reports,
// the display a plain phone screen and the theme light.
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    public readonly struct DevicePlatform
    {
        readonly string name;

        DevicePlatform(string name)
        {
            this.name = name;
        }

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");
        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.name == right.name;
        public static bool operator !=(DevicePlatform left, DevicePlatform right) => left.name != right.name;
        public override bool Equals(object obj) => obj is DevicePlatform other && other.name == name;
        public override int GetHashCode() => name == null ? 0 : name.GetHashCode();
        public override string ToString() => name ?? string.Empty;
    }

    public static class DeviceInfo
    {
        /// <summary>
        /// Every platform other than iOS, UWP included, reports Android here, whereas Essentials
        /// has its own value for each platform.
        /// </summary>
        public static DevicePlatform Platform => Device.RuntimePlatform == Device.iOS ? DevicePlatform.iOS : DevicePlatform.Android;
    }

    public enum DisplayOrientation
    {
        Portrait,
        Landscape,
    }

    public readonly struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density, DisplayOrientation orientation)
        {
            Width = width;
            Height = height;
            Density = density;
            Orientation = orientation;
        }

        public double Width { get; }
        public double Height { get; }
        public double Density { get; }
        public DisplayOrientation Orientation { get; }
    }

    public static class DeviceDisplay
    {
        /// <summary>
        /// These values are fixed. Essentials reports the real screen, whose orientation follows
        /// the device.
        /// </summary>
        public static DisplayInfo MainDisplayInfo => new DisplayInfo(1080, 1920, 2.625, DisplayOrientation.Portrait);
    }

    public enum AppTheme
    {
        Light,
        Dark,
    }

    public static class AppInfo
    {
        public static AppTheme RequestedTheme => AppTheme.Light;
    }
}
