/*
 * Models one started conference call and the review step after it, through extension methods that
 * reach the hub of the user who built the call. Reporting that a call was answered, declined or
 * ended does not use the hub: those three methods differ only in a message type string and share
 * one JSON HTTP post. The review methods therefore need a ConferenceCall whose user has a
 * connected hub, while the status methods need only the server address.
 */
using MiveNex.SignalR;
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace MiveNex.Models
{
    /// <summary>
    /// A call this user started; CallTo is the label shown for the other side.
    /// </summary>
    public class ConferenceCall
    {
        internal CropRecordsUser cropRecordsUser;
        public StartConferenceCall_ConnectionDetails ConnectionDetails { get; private set; }
        public string CallTo { get; private set; } = "";
        internal ConferenceCall(CropRecordsUser cropRecordsUser, StartConferenceCall_ConnectionDetails connectionDetails, string callTo)
        {
            this.cropRecordsUser = cropRecordsUser;
            this.ConnectionDetails = connectionDetails;
            this.CallTo = callTo;
        }
        /// <summary>
        /// With no connection details this is Guid.Empty, and that empty ID is then what
        /// CheckIfReviewRequired and AddReview send to the hub.
        /// </summary>
        public Guid ConferenceCallID { get { return ConnectionDetails?.ConferenceCallID ?? Guid.Empty; } }
    }

    /// <summary>
    /// Whom to review after a call, and whether a review is required.
    /// </summary>
    public class ConferenceCallReviewRequest
    {
        public string ContactName { get; set; } = "";
        public bool ReviewRequired { get; set; } = false;
        public Guid ReviewedUserID { get; set; } = Guid.Empty;
    }

    /// <summary>
    /// Extension methods, so review calls read as members of ConferenceCall while still reaching
    /// its internal cropRecordsUser.
    /// </summary>
    public static class ConferenceCall_Manager
    {
        public static async Task<ConferenceCallReviewRequest> CheckIfReviewRequired(this ConferenceCall conferenceCall)
        {
            CheckIfReviewsRequired_Result_V1 result = await conferenceCall.cropRecordsUser.Hub.CheckIfReviewsRequired(conferenceCall.ConferenceCallID);
            // The hub result is copied field by field, so callers get ConferenceCallReviewRequest
            // rather than the hub's result type.
            return new ConferenceCallReviewRequest() { ContactName = result.ContactName, ReviewRequired = result.ReviewRequired, ReviewedUserID = result.ReviewedUserID };
        }

        public static async Task<bool> AddReview(this ConferenceCall conferenceCall, Guid reviewedUserID, short stars, string review)
        {
            // No range check on stars happens here; the value goes to the hub exactly as given.
            return await conferenceCall.cropRecordsUser.Hub.AddConferenceCallReview(conferenceCall.ConferenceCallID, reviewedUserID, stars, review);
        }

        /// <summary>
        /// Answered, declined and ended calls are told to the server as a ConferenceCallMessage_V1,
        /// the shape the hub's call messages have; these need no signed-in hub, only the server's
        /// address. Failures are written to the debug output and give false.
        /// </summary>
        public static Task<bool> AnsweredConferenceCall(string serverURL, Guid conferenceCallID, Guid userID, Guid clientDeviceID) => SendConferenceCallMessage(serverURL, "Answered", conferenceCallID, userID, clientDeviceID);
        public static Task<bool> DeclinedConferenceCall(string serverURL, Guid conferenceCallID, Guid userID, Guid clientDeviceID) => SendConferenceCallMessage(serverURL, "Declined", conferenceCallID, userID, clientDeviceID);
        public static Task<bool> EndedConferenceCall(string serverURL, Guid conferenceCallID, Guid userID, Guid clientDeviceID) => SendConferenceCallMessage(serverURL, "CallEnded", conferenceCallID, userID, clientDeviceID);

        /// <summary>
        /// TimeStamp is taken here at send time as UTC ticks, not from the caller, so a delayed
        /// retry carries the time of the retry.
        /// </summary>
        private static async Task<bool> SendConferenceCallMessage(string serverURL, string messageType, Guid conferenceCallID, Guid userID, Guid clientDeviceID)
        {
            try
            {
                ConferenceCallMessage_V1 message = new ConferenceCallMessage_V1() { MessageType = messageType, ConferenceCallID = conferenceCallID, UserID = userID, ClientDeviceID = clientDeviceID, TimeStamp = DateTime.UtcNow.Ticks };
                StringContent content = new StringContent(JsonConvert.SerializeObject(message), Encoding.UTF8, "application/json");
                // The URL is serverURL plus a fixed path, so a serverURL ending in a slash gives a
                // doubled slash. Only the status code decides the result; the response body is
                // never read.
                using (HttpResponseMessage response = await HttpClientFactory.getHttpClient().PostAsync(serverURL + "/api1/ConferenceCall/ConferenceCallMessage", content).ConfigureAwait(false))
                {
                    return response.IsSuccessStatusCode;
                }
            }
            catch (Exception ex)
            {
                // Any failure, from building the message to the network, ends here as false, so
                // callers cannot tell a thrown error from a non-success status.
                Debug.WriteLine("Error at ConferenceCall_Manager " + messageType + " " + ex.ToString());
                return false;
            }
        }
    }
}
