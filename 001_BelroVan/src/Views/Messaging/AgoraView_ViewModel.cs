/*
 * Drives the in-call screen for one call object handed over in AgoraViewModel_Args. RefreshData
 * copies the call out of the args and calls OnNavigatedTo. OnNavigatedTo subscribes to the call's
 * answered-elsewhere and ended-elsewhere events, sets the video and speaker flags from the call
 * type, and starts a one-second timer: a ring timeout for an outgoing call, or an elapsed-time
 * counter for an incoming one. The end button, the ring timeout and a remote hang-up all reach
 * CallCompleted, which runs its work once and then, on the main thread, awaits the call's review
 * check before navigating back. The toggle commands only flip bound properties.
 */
using Newtonsoft.Json;
using System;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BelroVan.Views.Messaging
{
    public class AgoraView_ViewModel : ViewModel_Base
    {
        /// <summary>
        /// The call whose events this view model listens to; it stays null until RefreshData finds
        /// args.
        /// </summary>
        CallController.XFCall xFCall;

        /// <summary>
        /// Once-only flag for OnEndSession, cleared again by Init.
        /// </summary>
        bool _isEnded;

        private string counterpartyString;
        private int ringSoundId = 99;
        /// <summary>
        /// An outgoing call that rings for 60 seconds without an answer is hung up by the ring
        /// timer.
        /// </summary>
        private TimeSpan RingTimeout = new TimeSpan(0, 0, 60);

        public string CounterpartyString
        {
            get
            {
                return this.counterpartyString;
            }

            set
            {
                this.counterpartyString = value;
                OnPropertyChanged("CounterpartyString");
            }
        }



        private bool isMuted;
        public bool IsMuted
        {
            get
            {
                return this.isMuted;
            }

            set
            {
                this.isMuted = value;
                OnPropertyChanged("IsMuted");
            }
        }

        private bool isMicEnabled = true;
        public bool IsMicEnabled
        {
            get
            {
                return this.isMicEnabled;
            }

            set
            {
                this.isMicEnabled = value;
                OnPropertyChanged("IsMicEnabled");
            }
        }

        private bool isOnSpeaker = true;
        public bool IsOnSpeaker
        {
            get
            {
                return this.isOnSpeaker;
            }

            set
            {
                this.isOnSpeaker = value;
                OnPropertyChanged("IsOnSpeaker");
            }
        }

        private bool callComplete = false;
        public bool CallComplete
        {
            get
            {
                return this.callComplete;
            }

            set
            {
                this.callComplete = value;
                OnPropertyChanged("CallComplete");
            }
        }

        private bool isVideoCall;
        public bool IsVideoCall
        {
            get
            {
                return this.isVideoCall;
            }

            set
            {
                this.isVideoCall = value;
                OnPropertyChanged("IsVideoCall");
            }
        }

        /// <summary>
        /// ElapsedTime gains one second per timer tick and feeds TimeInCall; ElapsedRingTime counts
        /// only outgoing ringing; CallWasAnswered is set when the far side answers and is checked
        /// when the ring timeout expires.
        /// </summary>
        TimeSpan ElapsedTime;
        TimeSpan ElapsedRingTime;
        bool CallWasAnswered = false;
        private string timeInCall;
        public string TimeInCall
        {
            get
            {
                return this.timeInCall;
            }

            set
            {
                this.timeInCall = value;
                OnPropertyChanged("TimeInCall");
            }
        }

        AgoraViewModel_Args args;

        /// <summary>
        /// Starts at 5 and is not changed by any command in this class.
        /// </summary>
        private uint localStreamUID = 5;
        public uint LocalStreamUID
        {
            get
            {
                return localStreamUID;
            }

            set
            {
                localStreamUID = value;
                OnPropertyChanged("LocalStreamUID");
            }
        }

        /// <summary>
        /// Starts at 6; OnToggleChannel switches it between 1 and 6.
        /// </summary>
        private uint remoteStreamUID = 6;
        public uint RemoteStreamUID
        {
            get
            {
                return remoteStreamUID;
            }

            set
            {
                remoteStreamUID = value;
                OnPropertyChanged("RemoteStreamUID");
            }
        }

        public Command EndSessionCommand { get; }


        public AgoraView_ViewModel(NavigationState navigationState, AgoraViewModel_Args _args) : base(navigationState)
        {
            args = _args;
        }

        /// <summary>
        /// Calls OnNavigatedTo only when args is non-null, so without args no events are wired and
        /// no timer starts.
        /// </summary>
        public override void RefreshData()
        {
            if (args != null && args != null)
            {
                AgoraViewModel_Args ava = args as AgoraViewModel_Args;
                if (ava != null)
                {
                    xFCall = ava.xfCall;

                    OnNavigatedTo();
                }
            }
        }

        public void OnNavigatedTo()
        {
            bool callOriginatedHere = false;

            AgoraViewModel_Args ava = args as AgoraViewModel_Args;

            if (xFCall != null)
            {

                // Removing each handler before adding it keeps a single subscription when
                // RefreshData runs more than once on the same call.
                xFCall.OnCallEndedElsewhere -= XFCall_OnCallEndedElseWhere;
                xFCall.OnCallEndedElsewhere += XFCall_OnCallEndedElseWhere;

                xFCall.OnCallAnsweredElsewhere -= XFCall_OnCallAnsweredElsewhere;
                xFCall.OnCallAnsweredElsewhere += XFCall_OnCallAnsweredElsewhere;

                // Only the exact type "Voice" counts as a voice call; every other value is treated
                // as video, with the speaker on.
                if (xFCall.ConnectionDetails.CallType == "Voice")
                {
                    IsVideoCall = false;
                    IsOnSpeaker = false;
                }
                else
                {
                    IsVideoCall = true;
                    IsOnSpeaker = true;
                }

                if (ava.callOriginatedHere)
                {
                    callOriginatedHere = true;

                    CounterpartyString = "Calling " + xFCall.ConferenceCall.CallTo;

                    // Returning true keeps the timer running; on the 60th tick ElapsedRingTime
                    // equals RingTimeout, so the call is hung up unless it was answered, and
                    // returning false stops the timer.
                    Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                    {
                        ElapsedRingTime = ElapsedRingTime.Add(new TimeSpan(0, 0, 1));
                        if (ElapsedRingTime < RingTimeout) { return true; }

                        if (!CallWasAnswered)
                        {
                            HangUpCall();
                        }

                        return false;
                    });
                }
                else
                {
                    CounterpartyString = "Speaking with " + xFCall.CallFrom;

                    // An incoming call shown here is already answered, so timing starts at once
                    // and this timer never stops itself; after 3725 ticks TimeInCall reads
                    // "01:02:05".
                    Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                    {
                        ElapsedTime = ElapsedTime.Add(new TimeSpan(0, 0, 1));

                        var format = @"hh\:mm\:ss";
                        TimeInCall = ElapsedTime.ToString(format, CultureInfo.InvariantCulture);




                        return true;
                    });
                }
            }

            // Clears _isEnded so that OnEndSession can run again for this visit.
            Init();
        }

        /// <summary>
        /// Raises ended-here without awaiting it, then completes with fromBackButton false, so the
        /// review check and back navigation run.
        /// </summary>
        private void HangUpCall()
        {
            this.xFCall?.RaiseOnCallEndedHere();

            this.CallCompleted(false);
        }

        /// <summary>
        /// Runs when the outgoing call is answered by the far side: starts the same elapsed counter
        /// from zero and sets CallWasAnswered so that the ring timer does not hang up.
        /// </summary>
        private async Task<bool> XFCall_OnCallAnsweredElsewhere(string fromUser, Guid fromUserID)
        {

            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                ElapsedTime = ElapsedTime.Add(new TimeSpan(0, 0, 1));

                var format = @"hh\:mm\:ss";
                TimeInCall = ElapsedTime.ToString(format, CultureInfo.InvariantCulture);




                return true;
            });


            CounterpartyString = "Speaking with " + fromUser;
            CallWasAnswered = true;
            return true;


        }

        /// <summary>
        /// The far side ended the call, so this side completes and navigates back without raising
        /// ended-here.
        /// </summary>
        private async Task<bool> XFCall_OnCallEndedElseWhere(string fromUser, Guid fromUserID)
        {
            this.CallCompleted(false);

            return true;


        }

        /// <summary>
        /// Guards the end button so that repeated taps raise ended-here only once.
        /// </summary>
        bool callEnded;
        /// <summary>
        /// Each read of this property builds a new Command, and it always passes false, so ending
        /// from this button takes the review-and-back path.
        /// </summary>
        public Command OnEndCallCommand => new Command(async () => await OnEndCall(false));
        async Task OnEndCall(bool fromBackButton)
        {
            if (!this.callEnded)
            {
                this.callEnded = true;
                // Raises ended-here on a background task that is not awaited, so CallCompleted
                // runs at once without waiting for it.
                Task.Run(async () =>
                {
                    if (xFCall != null)
                    {
                        await xFCall.RaiseOnCallEndedHere();
                    }
                   
                });

                this.CallCompleted(fromBackButton);
            }                
        }


        public Command OnTest1Command => new Command(() =>
        {

        });

        public Command OnToggleChannel => new Command(() =>
        {
            // A remote UID of 1 becomes 6; any other value, including the starting 6, becomes 1.
            uint newStreamUID = RemoteStreamUID == 1 ? (uint)6 : (uint)1;
            RemoteStreamUID = newStreamUID;
        });

        public Command OnSwapCamera => new Command(() =>
        {

        });

        public Command OnMute => new Command(async () =>
        {
            IsMuted = !IsMuted;
        });

        public Command OnMicToggle => new Command(async () =>
        {
            IsMicEnabled = !IsMicEnabled;
        });

        public Command OnSpeakerToggle => new Command(async () =>
        {
            IsOnSpeaker = !IsOnSpeaker;
        });

        private void OnEndSession(object param)
        {
            if (_isEnded) return;
            _isEnded = true;
        }

        public void Init()
        {
            _isEnded = false;
        }

        private void OnInfoUpdate(string obj)
        {
        }

        private void JoinChannelSuccess(uint uid)
        {
        }

        private void OnNewStream(uint arg1, int arg2, int arg3)
        {
        }

        private void OnDisconnected(uint obj)
        {
        }

        /// <summary>
        /// The CallComplete check makes repeated calls from the timer, the remote events and the
        /// button do the work only once.
        /// </summary>
        private void CallCompleted(bool fromBackButton)
        {
            if (!this.CallComplete)
            {
                this.CallComplete = true;

                // The review check and navigation run on the main thread; any exception there is
                // caught and dropped.
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        OnEndSession(null);

                        // With fromBackButton true, or with no call, the session is only marked
                        // ended and no navigation is done here.
                        if (this.xFCall != null && !fromBackButton)
                        {
                            // ConfigureAwait(true) keeps the continuation on the main thread,
                            // where Back() is called.
                            await this.xFCall.CheckIfCallNeedsReviewed().ConfigureAwait(true);
                            navigationState.navigationCoordinator.Back();
                        }
                    }
                    catch (Exception)
                    {
                        
                    }
                });
            }
        }
    }

    /// <summary>
    /// Carries the call object and whether it was placed from this device, which picks the
    /// ring-timeout path or the elapsed-time path.
    /// </summary>
    public class AgoraViewModel_Args
    {
        public CallController.XFCall xfCall { get; set; }
        public bool callOriginatedHere { get; set; }
    }
}
