/*
 * Keeps every call this phone knows of in one list, matched by CallID when looked up. Incoming
 * calls are listed and shown as an alert on the main page. The alert's answer counts only if the
 * call is still listed, so an EndCallRinging or EndCall made while the alert showed turns a later
 * tap into nothing. Outgoing calls and calls found through GetXFCall join the same list, and
 * EndCall removes and disconnects them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BelroVan.CallController;
using MiveNex.Models;
using MiveNex.SignalR;
using Xamarin.Forms;

[assembly: Dependency(typeof(CropPro_Android.Helper.XFCallController_Android))]

namespace CropPro_Android.Helper
{
    /// <summary>
    /// The phone's side of conference calls. An incoming call rings as an alert on the current page
    /// until it is answered, declined, or stops ringing because it was answered elsewhere.
    /// </summary>
    public class XFCallController_Android : IXFCallController
    {
        readonly List<XFCall> calls = new List<XFCall>();

        public Task<XFCall> StartIncomingCall(Guid callID, ConferenceCallMessage_V1 conferenceCallMessage)
        {
            var call = new XFCall { CallID = callID, ConferenceCallMessage = conferenceCallMessage, CallFrom = conferenceCallMessage.FromUser };
            calls.Add(call);
            // The alert is shown on the UI thread, and the call is returned at once, before the
            // user answers.
            Device.BeginInvokeOnMainThread(async () =>
            {
                bool answered = await Application.Current.MainPage.DisplayAlert("Incoming call", call.CallFrom, "Answer", "Decline");
                if (!calls.Contains(call))
                {
                    return;
                }
                if (answered)
                {
                    await call.RaiseOnCallAnsweredHere();
                }
                else
                {
                    // The call is removed before the declined handlers run. An answered call stays
                    // in the list until EndCall.
                    calls.Remove(call);
                    await call.RaiseOnCallDeclinedHere();
                }
            });
            return Task.FromResult(call);
        }

        public Task EndCallRinging(XFCall incomingCall)
        {
            calls.Remove(incomingCall);
            return Task.CompletedTask;
        }

        public Task EndCall(XFCall call)
        {
            calls.Remove(call);
            call.Disconnect();
            return Task.CompletedTask;
        }

        public Task<XFCall> StartOutgoingCall(Guid callID, string callFrom)
        {
            var call = new XFCall { CallID = callID, CallFrom = callFrom };
            calls.Add(call);
            return Task.FromResult(call);
        }

        public Task EndOutgoingCall(XFCall outgoingCall)
        {
            return EndCall(outgoingCall);
        }

        public Task<XFCall> GetXFCall(ConferenceCall conferenceCall)
        {
            // Reuses the listed call with the same ID, so one conference maps to one XFCall.
            // Otherwise a new call is listed, named by who was called.
            XFCall call = calls.FirstOrDefault(c => c.CallID == conferenceCall.ConferenceCallID);
            if (call == null)
            {
                call = new XFCall { CallID = conferenceCall.ConferenceCallID, CallFrom = conferenceCall.CallTo };
                calls.Add(call);
            }
            call.ConferenceCall = conferenceCall;
            call.ConnectionDetails = conferenceCall.ConnectionDetails;
            return Task.FromResult(call);
        }

        /// <summary>On this head the ringing alert is the incoming call screen; there is no other to open.</summary>
        public Task LaunchIncomingCallActivity(string data)
        {
            return Task.CompletedTask;
        }
    }
}
