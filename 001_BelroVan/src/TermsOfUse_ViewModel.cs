/*
 * Drives the licence screen and reports its outcome through a task. RefreshData derives the button
 * and acceptance flags from the current user's acceptlicense value, where 1 means accepted, and
 * loads the bundled terms text. Each button command and BackButtonPressed completes
 * _CompletionSource, so a caller awaiting CompletionResult resumes with the user record, or with
 * null when backing out while acceptlicense is 0. Acceptance is stored first only by Accept, and
 * only while NeedsAcceptance is true.
 */
using RenraTec.Models;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace BelroVan
{
    public class TermsOfUse_ViewModel : ViewModel_Base
    {
        List<GlobalFarmDB> _GlobalFarmList = new List<GlobalFarmDB>();
        /// <summary>
        /// Single use: the first SetResult completes CompletionResult, and any later SetResult on
        /// the same instance throws InvalidOperationException, so one view model reports one
        /// outcome.
        /// </summary>
        TaskCompletionSource<ClientDeviceUserDB> _CompletionSource = new TaskCompletionSource<ClientDeviceUserDB>();

        // we need to add a ScreenTitle here - so that GlobalFarmViewer can display the Title
        public string ScreenTitle
        {
            get
            {
                string title = "Licence Agreement";
                return title;
            }
        }

        private bool homeButtonVisible = false;
        public bool _HomeButtonVisible
        {
            get { return homeButtonVisible; }
            set
            {
                homeButtonVisible = value;
                OnPropertyChanged("_HomeButtonVisible");
            }
        }

        private string terms;
        public string Terms {
            get { return terms; }
            set
            {
                terms = value;
                OnPropertyChanged("Terms");
            }
        }

        private bool _needsAcceptance = false;
        public bool NeedsAcceptance { 
            get { return _needsAcceptance; }
            set {
                _needsAcceptance = value;
                OnPropertyChanged("NeedsAcceptance");
            }
        }


        private bool _alreadyAccepted = false;
        public bool AlreadyAccepted
        {
            get { return _alreadyAccepted; }
            set
            {
                _alreadyAccepted = value;
                OnPropertyChanged("AlreadyAccepted");
            }
        }

        public Task<ClientDeviceUserDB> CompletionResult
        {
            get
            {
                return _CompletionSource.Task;
            }
        }
        


        public TermsOfUse_ViewModel(NavigationState navigationState) : base(navigationState)
        {
            _HomeButtonVisible = (navigationState.ClientDeviceUserDB.acceptlicense == 1) ? true : false;
            RefreshData();
        }

        public override void RefreshData()
        {
            _HomeButtonVisible = (navigationState.ClientDeviceUserDB.acceptlicense == 1) ? true : false;
            // NeedsAcceptance and AlreadyAccepted are always opposites. Any value other than 1
            // counts as not accepted, so a value of 2 makes NeedsAcceptance true.
            NeedsAcceptance = navigationState.ClientDeviceUserDB.acceptlicense != 1 ? true : false;
            AlreadyAccepted = navigationState.ClientDeviceUserDB.acceptlicense == 1 ? true : false;

            string _Filepath = "TermsOfUse.txt";
            // Exceptions from this read are not caught here, so they reach the caller, the
            // constructor included.
            Terms = ResourceFileReader.ReadAllText(_Filepath);
        }

        public ICommand AcceptButtonPressed
        {
            get
            {
                return new Command(() => {

                    // The acceptance is written through the global navigation state's database
                    // only while it is still outstanding. The awaiting caller receives the same
                    // user object either way.
                    if (NeedsAcceptance)
                    {
                        ClientDeviceUserDB_Manager.setAcceptLicense(navigationState.ClientDeviceUserDB, Global.navigationState.globalDatabase);
                    }
                    _CompletionSource.SetResult(navigationState.ClientDeviceUserDB);

                });
            }
        }

        public ICommand CancelButtonPressed
        {
            get
            {
                return new Command(() => {

                    // Cancel and Decline finish exactly like Accept does without saving, so
                    // CompletionResult alone does not show which button was pressed.
                    _CompletionSource.SetResult(navigationState.ClientDeviceUserDB);

                });
            }
        }

        public ICommand DeclineButtonPressed
        {
            get
            {
                return new Command(() => {

                    _CompletionSource.SetResult(navigationState.ClientDeviceUserDB);

                });
            }
        }



        /// <summary>
        /// Only an exact 0 yields null. 1 or any other value returns the user record, so a value of
        /// 2 backs out with the user even though NeedsAcceptance is true.
        /// </summary>
        public void BackButtonPressed()
        {
            if (navigationState.ClientDeviceUserDB.acceptlicense==0)
            {
                _CompletionSource.SetResult(null);

            }
            else
            {
                _CompletionSource.SetResult(navigationState.ClientDeviceUserDB);

            }
        }

    }

}
