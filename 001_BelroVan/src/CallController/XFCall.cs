using System;
using System.Threading.Tasks;
using MiveNex.SignalR;
using MiveNex.Models;

namespace BelroVan.CallController
{
    /// <summary>
    /// Holds one conference call and raises its answer, decline and end events. Each Raise method
    /// returns the awaited handler result.
    /// </summary>
    public class XFCall
    {
        public StartConferenceCall_ConnectionDetails ConnectionDetails { get; set; }
        public ConferenceCallMessage_V1 ConferenceCallMessage { get; set; }
        public ConferenceCall ConferenceCall { get; set; }
        public Guid CallID { get; set; } = Guid.Empty;
        public string CallFrom { get; set; } = "";
        public event OnXFCallAnsweredHandler OnCallAnsweredHere; 
        public event OnXFCallAnsweredHandler OnCallAnsweredElsewhere;
        public event OnXFCallDeclinedHandler OnCallDeclinedHere; 
        public event OnXFCallEndedHandler OnCallEndedElsewhere; 
        public event OnXFCallEndedHandler OnCallEndedHere;

        public virtual void Disconnect()
        {
           
        }

        public async Task<bool> RaiseOnCallAnsweredHere()
        {
            // Needs a subscriber, since raising a null event throws NullReferenceException. With
            // several handlers, only the last one's Task is awaited.
            return await OnCallAnsweredHere("", Guid.Empty);
        }

        public async Task<bool> RaiseOnCallAnsweredElsewhere(string fromUser, Guid fromUserID)
        {
            // With no subscriber this reports false, while RaiseOnCallEndedElseWhere reports true
            // in the same case.
            if (OnCallAnsweredElsewhere == null) { return false;  }
            return await OnCallAnsweredElsewhere?.Invoke(fromUser, fromUserID);
        }

        public async Task<bool> RaiseOnCallDeclinedHere()
        {
            return await OnCallDeclinedHere();
        }

        public async Task<bool> RaiseOnCallEndedElseWhere()
        {
            if (OnCallEndedElsewhere == null) { return true; }

            return await OnCallEndedElsewhere("", Guid.Empty);
        }

        public async Task<bool> RaiseOnCallEndedHere()
        {
            return await OnCallEndedHere("", Guid.Empty);
        }

        /// <summary>
        /// Called by the Hangup/end call button on th lobby/talk pages.  Checks to see if the user needs to review the call, and if so returns
        /// a ViewModel.XFCallReviewRequest, to get the name of the user to review, indicate if review is required and then send the reivew.
        /// </summary>
        public async Task<XFCallReviewRequest> CheckIfCallNeedsReviewed()
        {
            if (ConferenceCall != null) 
            {
                // ConfigureAwait(false) only affects the rest of this method, which touches no UI.
                // Without a ConferenceCall the result is null rather than a request.
                ConferenceCallReviewRequest conferenceCallReviewRequest = await ConferenceCall_Manager.CheckIfReviewRequired(ConferenceCall).ConfigureAwait(false);
                return new XFCallReviewRequest(this, conferenceCallReviewRequest);
            }
            
            return null;
        }
    }

    public class XFCallReviewRequest
    {
        XFCall xFCall;
        ConferenceCallReviewRequest conferenceCallReviewRequest;
        public string FullName { get; set; } = "";
        public bool ReviewRequired { get; set; } // Will always be presented to user, but if not required then it is optional.

        public XFCallReviewRequest(XFCall xFCall, ConferenceCallReviewRequest conferenceCallReviewRequest)
        {
            this.xFCall = xFCall;
            this.conferenceCallReviewRequest = conferenceCallReviewRequest;
            // A null review request leaves an empty name and a review that is not required.
            FullName = this.conferenceCallReviewRequest?.ContactName ?? "";
            ReviewRequired = this.conferenceCallReviewRequest?.ReviewRequired ?? false;
        }
        public void SendReview(int stars, string reviewText)
        {
            // Does nothing without a ConferenceCall. Needs a non-null review request, since
            // ReviewedUserID is read from it.
            if (xFCall.ConferenceCall != null) 
            {
                // Throws OverflowException for stars outside the Int16 range. No other bounds are
                // checked.
                Int16 iStarsToSend = Convert.ToInt16(stars);
                ConferenceCall_Manager.AddReview(xFCall.ConferenceCall, conferenceCallReviewRequest.ReviewedUserID, iStarsToSend, reviewText); 
            }
        }
    }
}
