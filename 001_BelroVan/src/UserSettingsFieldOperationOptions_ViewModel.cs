/*
 * Binds one user setting, whether new jobs default to complete, to the current client device
 * user's stored defaultnewjobstocomplete value, where 1 means true.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace BelroVan
{
    public class UserSettingsFieldOperationOptions_ViewModel : ViewModel_Base
    {
        private bool defaultJobsToComplete;

        public bool DefaultJobsToComplete
        {
            get { return defaultJobsToComplete; }
            set
            {
                defaultJobsToComplete = value;
                OnPropertyChanged("DefaultJobsToComplete");
            }
        }

        public UserSettingsFieldOperationOptions_ViewModel(NavigationState navigationState) : base(navigationState)
        {
            RefreshData();
        }

        public override void RefreshData()
        {
            // Any stored value other than 1, such as 0 or 2, reads as false.
            DefaultJobsToComplete = Global.navigationState.ClientDeviceUserDB.defaultnewjobstocomplete == 1;
        }

        /// <summary>
        /// Writes only when the bound value differs from the stored value, so running the command
        /// with no change does not touch the database. It reads DefaultJobsToComplete as the
        /// binding has already set it.
        /// </summary>
        public ICommand ToggleActionForDefaultJobs
        {
            get
            {
                return new Command(() =>
                {
                    var databaseVal = Global.navigationState.ClientDeviceUserDB.defaultnewjobstocomplete == 1;
                    if ((DefaultJobsToComplete == true && databaseVal == false) ||
                        (DefaultJobsToComplete == false && databaseVal == true))
                    {
                        ClientDeviceUserDB_Manager.setDefaultNewJobsToComplete(Global.navigationState.ClientDeviceUserDB, Global.navigationState.globalDatabase, DefaultJobsToComplete);
                    }
                });
            }
        }

    }
}
