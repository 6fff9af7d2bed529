/*
 * Turns an incoming Firebase message into a local notification and an in-app routing call.
 * OnMessageReceived passes on only messages that carry a notification payload. SendNotification
 * posts a system notification whose tap opens SplashActivity with every data entry copied into the
 * intent extras. It then builds a CRNotificationMessage from the title, body and data and hands it
 * to CRNotificationRouter.Router. The data payload is expected to hold a messagetype key, and
 * Conversation or ConversationPost messages also need conversationid and userid.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Firebase.Messaging;
using AndroidX.Core.App;
using CropPro_Android.Screens;
using Android.Graphics;
using BelroVan;
using System.Collections.Generic;


namespace CropPro_Android
{
    [Service(Exported=true,Enabled=true)]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class CRFirebaseMessagingService : FirebaseMessagingService
    {
        const string TAG = "CRFirebaseMsgService";
        public override void OnMessageReceived(RemoteMessage message)
        {
            Log.Debug(TAG, "From: " + message.From);
            // Dispatch notification.
            RemoteMessage.Notification notification = (RemoteMessage.Notification)message.GetNotification();
            // Data-only messages have no notification part, so they are only logged and never
            // reach SendNotification.
            if (notification != null) {
                Log.Debug(TAG, "Notification Message Body: " + notification.Body);
                SendNotification(notification.Body, notification.Title, message.Data);
            }
        }
        void SendNotification(string messageBody, string messageTitle, IDictionary<string, string> data)
        {
            var intent = new Intent(this, typeof(SplashActivity));
            // With ClearTop, if SplashActivity is already in the task, the activities above it are
            // closed rather than a second copy being stacked.
            intent.AddFlags(ActivityFlags.ClearTop);


            foreach (var key in data.Keys)
            {
                intent.PutExtra(key, data[key]);
            }

            // OneShot lets this pending intent be sent only once.
            var pendingIntent = PendingIntent.GetActivity(this, 0 /* Request code */, intent, PendingIntentFlags.OneShot);

            var defaultSoundUri = Android.Media.RingtoneManager.GetDefaultUri(Android.Media.RingtoneType.Notification);
            var notificationBuilder = new NotificationCompat.Builder(this)
                                      .SetContentTitle(messageTitle)
                                      .SetContentText(messageBody)
                                      .SetAutoCancel(true)
                                      .SetSound(defaultSoundUri)
                                      .SetContentIntent(pendingIntent)
                                      .SetSmallIcon(Resource.Drawable.Crop_Circle);

            var notificationManager = NotificationManager.FromContext(this);


            // Because the ID is always 0, each new notification replaces the one still shown
            // instead of adding another.
            notificationManager.Notify(0 /* ID of notification */, notificationBuilder.Build());

            var messageType = data["messagetype"].ToString();
            var conversationID = "";
            var userId = "";

            // For any other message type, conversationID and userId stay empty strings.
            if (messageType == "Conversation" || messageType == "ConversationPost") 
            {
                conversationID = data["conversationid"].ToString();
                userId = data["userid"].ToString();
            }

            var crNotificationMessage = new CRNotificationMessage();
            crNotificationMessage.Title = messageTitle;
            crNotificationMessage.Body = messageBody;
            crNotificationMessage.MessageType = messageType;
            crNotificationMessage.ConversationID = conversationID;
            crNotificationMessage.UserID = userId;



            CRNotificationRouter.Router.ProcessMessage(crNotificationMessage);

        }

        public override void OnDeletedMessages() 
        {
        }
    }
}
