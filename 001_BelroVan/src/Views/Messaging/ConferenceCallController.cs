/*
 * Handles conference-call push notifications. ReceivedPushNotification turns the JSON body into a
 * ConferenceCallMessage_V1 and dispatches on MessageType; any other type is ignored. A Ring
 * message starts an incoming call through the platform IXFCallController, adds it to the static
 * calls list and wires answer, decline and end handlers that report to the server. Answered and
 * CallEnded messages find that call by ID in the same list, and act only on iOS and Android.
 */
using BelroVan.CallController;
using MiveNex.Models;
using MiveNex.SignalR;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BelroVan.Views.Messaging
{
    public class ConferenceCallEventArgs : EventArgs
    {
        public XFCall xfCall { get; set; }
        public bool callOriginatedHere { get; set; }
    }

    public class ConferenceCallController
    {
        /// <summary>
        /// Shared by all handlers: a call is added on Ring and removed only when a CallEnded
        /// message matches it.
        /// </summary>
        public static List<XFCall> calls = new List<XFCall>();

        public ConferenceCallController()
        {
        }

        public static async Task ReceivedPushNotification(string body)
        {      
            try
            {
                var conferenceCallMessage = Newtonsoft.Json.JsonConvert.DeserializeObject<ConferenceCallMessage_V1>(body);

                if (conferenceCallMessage.MessageType == "Ring")
                {                                   
                   await ReceiveRingMessage(conferenceCallMessage).ConfigureAwait(false); ;
                }
                else if (conferenceCallMessage.MessageType == "Answered")
                {  
                   await ReceiveAnsweredMessage(conferenceCallMessage).ConfigureAwait(false);
                }
                else if (conferenceCallMessage.MessageType == "CallEnded")
                {
                   await ReceiveCallEndedMessage(conferenceCallMessage).ConfigureAwait(false);
                }
            }
            catch (Exception)
            {
                // Rethrowing keeps the stack trace, so errors in deserialization or in a handler
                // reach the caller.
                throw;
            }
        }

        private static async Task ReceiveRingMessage(ConferenceCallMessage_V1 conferenceCallMessage)
        {
            IXFCallController callService = DependencyService.Get<IXFCallController>();

            // Rings older than 15 seconds are dropped; a message stamped 20 seconds ago in UTC
            // ticks falls below this cutoff and returns here.
            var timeStamp = DateTime.UtcNow.AddSeconds(-15).Ticks;
            if (conferenceCallMessage.TimeStamp < timeStamp) { return; }

            List<ClientDeviceUser> allDeviceUsers = new List<ClientDeviceUser>();

            if (conferenceCallMessage.FromUserID.ToString() == Global.navigationState.ClientDeviceUserDB.userid.ToString() && allDeviceUsers.Any(t => t.UserID == conferenceCallMessage.FromUserID))
            {
                return;
            }

            // Only this provider value creates a call; a Ring with any other provider does
            // nothing.
            if (conferenceCallMessage.CallProvider == "Agora")
            {
                var incomingCall = await callService.StartIncomingCall(conferenceCallMessage.ConferenceCallID, conferenceCallMessage).ConfigureAwait(false);
                calls.Add(incomingCall);

                // Answering on this device tells the server with an https prefix on the address,
                // then opens the call page with callOriginatedHere false; exceptions are swallowed
                // and the handler still returns true.
                incomingCall.OnCallAnsweredHere += async (fromUser, FromUserID) =>
                {
                    try
                    {
                        ConferenceCall_Manager.AnsweredConferenceCall("https://" + Global.navigationState.ServerAddress, conferenceCallMessage.ConferenceCallID, conferenceCallMessage.UserID, Guid.Empty);

                        ConferenceCallEventArgs ccea = new ConferenceCallEventArgs()
                        {
                            xfCall = incomingCall,
                            callOriginatedHere = false
                        };                       

                        Global.navigationState.navigationCoordinator.DisplayCallPage(incomingCall, false);

                    }
                    catch (Exception ex)
                    {

                    }

                    return true;
                };

                // Declining and ending both report the call and user IDs to the server, passing
                // ServerAddress as it is.
                incomingCall.OnCallDeclinedHere += async () =>
                {
                    ConferenceCall_Manager.DeclinedConferenceCall(Global.navigationState.ServerAddress, conferenceCallMessage.ConferenceCallID, conferenceCallMessage.UserID, Guid.Empty);
                    return true;
                };

                incomingCall.OnCallEndedHere += async (fromUser, FromUserID) =>
                {
                    ConferenceCall_Manager.EndedConferenceCall(Global.navigationState.ServerAddress, conferenceCallMessage.ConferenceCallID, conferenceCallMessage.UserID, Guid.Empty);
                    return true;
                };
            }
        }

        private static async Task ReceiveAnsweredMessage(ConferenceCallMessage_V1 conferenceCallMessage)
        {
            if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS || Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android)
            {
                var callService = DependencyService.Get<IXFCallController>();

                // Matches on CallID; when no call is listed, the message does nothing.
                var existingCall = calls.FirstOrDefault(t => t.CallID == conferenceCallMessage.ConferenceCallID);
                if (existingCall != null)
                {
                    // Another device answered, so ringing stops here.
                    await callService.EndCallRinging(existingCall);
                }
            }
        }

        private static async Task ReceiveCallEndedMessage(ConferenceCallMessage_V1 conferenceCallMessage)
        {

            if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS || Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android)
            {
                var callService = DependencyService.Get<IXFCallController>();

                var existingCall = calls.FirstOrDefault(t => t.CallID == conferenceCallMessage.ConferenceCallID);

                if (existingCall != null)
                {
                    // Raises ended-elsewhere, which the call screen's view model handles by
                    // completing and navigating back; the call is then removed, so later messages
                    // for it find nothing.
                    await existingCall.RaiseOnCallEndedElseWhere().ConfigureAwait(false);
                    calls.Remove(existingCall);
                }
            }
        }

        public static event EventHandler<ConferenceCallEventArgs> openCallScreen;
    }
}
