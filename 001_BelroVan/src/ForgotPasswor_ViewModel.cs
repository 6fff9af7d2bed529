/*
 * Drives a password-reset screen. The view model keeps the entered email and two flags that tell
 * the view whether it is waiting for input or showing a submitted request. The submit command
 * sends the email as a query parameter in an HTTP request on a background task, then returns to
 * the captured synchronization context to reset the flags and show a result dialog. On success,
 * closing the dialog navigates back.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BelroVan
{
    /// <summary>
    /// Plain holder for details of an earlier login; it has no logic.
    /// </summary>
    public class PreviousLogin
    {
        public string userName { get; set; }
        public string company { get; set; }
        public ClientDeviceUserDB tag { get; set; }
        public string contactIDString { get; set; }
    }

    public class ForgotPassword_ViewModel : ViewModel_Base
    {
        private string email;
        private bool waitingForUser ;
        private bool requestSubmitted;

        public string Email
        {
            get
            {
                return email;
            }
            set
            {
                email = value;
                OnPropertyChanged("Email");
            }
        }

        /// <summary>
        /// True while the form accepts input; the submit command sets it false during a request.
        /// </summary>
        public bool WaitingForUserInput 
        {
            get 
            {
                return waitingForUser;
            }
            set
            {
                waitingForUser = value;
                OnPropertyChanged("WaitingForUserInput");
            }
        }

        public bool RequestSubmitted
        {
            get
            {
                return requestSubmitted;
            }
            set
            {
                requestSubmitted = value;
                OnPropertyChanged("RequestSubmitted");
            }
        }

        /// <summary>
        /// Starts with an empty email so that submitting does nothing until the user types one.
        /// </summary>
        public ForgotPassword_ViewModel(NavigationState navigationState): base(navigationState) 
        {
            Email = "";
            WaitingForUserInput = true;
            RequestSubmitted = false;
        }

        public override void RefreshData() 
        {
        }

        /// <summary>
        /// Each read builds a new Command.
        /// </summary>
        public System.Windows.Input.ICommand SubmitButtonPressed 
        {
            get 
            {
                return new Command(async() =>
                {
                    // A null Email passes this check and is sent as an empty parameter.
                    if (Email != "") 
                    {
                        WaitingForUserInput = false;
                        RequestSubmitted = true;

                        var passwordRequestedSuccessfully = false;
                        await Task.Factory.StartNew(() => 
                            {
                                HttpWebRequest request;

                                string url = @"https://www.service.example/passwordreset/resetpassword?email=" + Uri.EscapeDataString(Email ?? "");

                                request = (HttpWebRequest)WebRequest.Create(url);
                                string response = (new System.IO.StreamReader(request.GetResponse().GetResponseStream())).ReadToEnd();

                                // Only an exact, case-sensitive body of "Success" counts as
                                // success, so a trailing newline makes it fail.
                                if (response.Equals("Success")) 
                                {
                                    WaitingForUserInput = true;
                                    RequestSubmitted = false;
                                    passwordRequestedSuccessfully = true;
                                }
                            }).ContinueWith(async(t)=> 
                            {
                                // ContinueWith runs even if the request threw, so the flags are
                                // reset in every case. A thrown request leaves the success flag
                                // false, which shows the error dialog.
                                WaitingForUserInput = true;
                                RequestSubmitted = false;

                                if (passwordRequestedSuccessfully == false) 
                                {
                                    await navigationState.navigationCoordinator.DisplayMessage("Error", "Could Not Reset Password", "Ok", "", null, null);
                                }
                                else 
                                {
                                    // Navigation back happens only when the user presses the
                                    // dialog's button.
                                    await navigationState.navigationCoordinator.DisplayMessage("Success", "You will receive an email with your new password", "Ok", "", new DisplayMessageButtonPressedDelegate (()=>{navigationState.navigationCoordinator.Back();}), null);
                                }

                            },TaskScheduler.FromCurrentSynchronizationContext());
                    }
                });
            }
        }
    }
}
