/*
 * Holds static string keys, action names and a notification channel ID, plus an integer
 * notification ID, for use across the app.
 */
namespace CropPro_Android.Screens
{
    public class IncomingCallConstants
    {
        public static string CALL_RESPONSE_ACTION_KEY = "call_response_action_key";
        public static string FCM_DATA_KEY = "fcm_data_key";
        public static string CALL_RECEIVE_ACTION = "call_receive_action";
        public static string CALL_CANCEL_ACTION = "cancel_call_action";
        public static string MESSAGING_CHANNEL_ID = "welreza_notification_channel";
        public static int incomingCallNotificationID = 1000;
    }
}
