// Stand-in for the AndroidX libraries the head uses (AppCompat, Core's NotificationCompat, and
// ExifInterface, which reads the EXIF orientation through SkiaSharp).
using System.IO;
using Android.App;
using Android.Content;
using SkiaSharp;

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : Activity
    {
    }
}

namespace AndroidX.Core.App
{
    public class NotificationCompat : Java.Lang.Object
    {
        public class Builder : Java.Lang.Object
        {
            readonly Notification notification = new Notification();

            public Builder(Context context)
            {
            }

            public Builder SetContentTitle(string title) { notification.Title = title; return this; }
            public Builder SetContentText(string text) { notification.Text = text; return this; }
            /// <summary>
            /// AndroidX keeps auto-cancel, sound and small icon on the built notification; this
            /// stub drops them.
            /// </summary>
            public Builder SetAutoCancel(bool autoCancel) { return this; }
            public Builder SetSound(Android.Net.Uri sound) { return this; }
            public Builder SetContentIntent(PendingIntent intent) { notification.ContentIntent = intent; return this; }
            public Builder SetSmallIcon(int icon) { return this; }

            public Notification Build()
            {
                return notification;
            }
        }
    }
}

namespace AndroidX.ExifInterface.Media
{
    public class ExifInterface : Java.Lang.Object
    {
        public const string TagOrientation = "Orientation";
        readonly int orientation;

        public ExifInterface(Stream inputStream)
        {
            using (SKCodec codec = SKCodec.Create(inputStream))
            {
                orientation = codec == null ? 0 : (int)codec.EncodedOrigin;
            }
        }

        public int GetAttributeInt(string tag, int defaultValue)
        {
            // Other tags give the default; an image lacking an EXIF orientation gives 1 here,
            // where AndroidX gives the default.
            return tag == TagOrientation && orientation != 0 ? orientation : defaultValue;
        }
    }
}
