/*
 * Declares the contract for starting, ending and looking up incoming and outgoing calls, plus
 * handler delegates for answer, decline and end events. Every method and handler is asynchronous.
 */
using System;
using System.Threading.Tasks;
using MiveNex.Models;
using MiveNex.SignalR;

namespace BelroVan.CallController
{
    public interface IXFCallController
    {
        Task<XFCall> StartIncomingCall(Guid callID, ConferenceCallMessage_V1 conferenceCallMessage);
        Task EndCallRinging(XFCall incomingCall);
        Task EndCall(XFCall call);
        Task<XFCall> StartOutgoingCall(Guid callID, string callFrom);
        Task EndOutgoingCall(XFCall outgoingCall);
        Task<XFCall> GetXFCall(ConferenceCall conferenceCall);
        Task LaunchIncomingCallActivity(string data);
    }

    /// <summary>
    /// Each handler returns Task&lt;bool&gt;, so a caller awaits it to get a result. The answered
    /// and ended handlers carry the caller's name and ID; the other two take no arguments.
    /// </summary>
    public delegate Task<bool> OnXFCallAnsweredHandler(string fromUser, Guid fromUserID);
    public delegate Task<bool> OnXFCallDeclinedHandler();
    public delegate Task<bool> OnXFCallEndedHandler(string fromUser, Guid fromUserID);
    public delegate Task<bool> OnXFCallEndedHereHandler();
}
