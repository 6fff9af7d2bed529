using BelroVan;
using Firebase.Iid;

namespace CropPro_Android.Helper
{
    /// <summary>
    /// The app's side of Firebase messaging: the device's token for the server, and messages handed
    /// to the app's router as CRFirebaseMessagingService does with those that arrive.
    /// </summary>
    public class CRFireBase_Android : ICRFireBase
    {
        public string GetToken()
        {
            return FirebaseInstanceId.Instance.Token;
        }

        public void SendCRNotificationMessage(string title, string body, string messageType, string conversationid, string userid)
        {
            var crNotificationMessage = new CRNotificationMessage();
            crNotificationMessage.Title = title;
            crNotificationMessage.Body = body;
            crNotificationMessage.MessageType = messageType;
            crNotificationMessage.ConversationID = conversationid;
            crNotificationMessage.UserID = userid;
            CRNotificationRouter.Router.ProcessMessage(crNotificationMessage);
        }

        /// <summary>Nothing on this head opens a screen from a notification; the app's router does.</summary>
        public void NavigateToScreen(OpenScreenRequest openScreenRequest)
        {
        }
    }
}
