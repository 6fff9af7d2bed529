// Stand-in for Xamarin.Firebase.Messaging and Xamarin.GooglePlayServices.Maps: no messages arrive
// here, the device gets a registration token; a marker keeps its position.
using System.Collections.Generic;

namespace Firebase.Messaging
{
    public class RemoteMessage : Java.Lang.Object
    {
        readonly Notification notification;

        public RemoteMessage(string from, IDictionary<string, string> data, Notification notification)
        {
            From = from;
            Data = data;
            this.notification = notification;
        }

        public string From { get; }
        public IDictionary<string, string> Data { get; }

        public Notification GetNotification()
        {
            return notification;
        }

        public class Notification : Java.Lang.Object
        {
            public string Title { get; set; }
            public string Body { get; set; }
        }
    }

    public class FirebaseMessagingService : Android.App.Service
    {
        public virtual void OnMessageReceived(RemoteMessage message)
        {
        }

        public virtual void OnDeletedMessages()
        {
        }
    }
}

namespace Android.Gms.Maps.Model
{
    public class LatLng : Java.Lang.Object
    {
        public LatLng(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }
    }

    public class Marker : Java.Lang.Object
    {
        public LatLng Position { get; set; }
    }
}

namespace Firebase.Iid
{
    /// <summary>The device's registration with Firebase: a token made once per run of the app.</summary>
    public class FirebaseInstanceId : Java.Lang.Object
    {
        public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();

        /// <summary>
        /// A new GUID each run, whereas Firebase keeps a device's token across restarts until it
        /// rotates or the app data is cleared.
        /// </summary>
        public string Token { get; } = System.Guid.NewGuid().ToString("N");
    }
}
