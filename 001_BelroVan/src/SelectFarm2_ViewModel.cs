/*
 * Lists the device user's global farms as tappable cells and returns the chosen farm to the caller
 * through a Task. RefreshData rebuilds _cells from ClientDeviceUserDB_Manager.GlobalFarms and
 * shows a scroll hint when more than six farms are listed. A tap completes CompletionResult with
 * that farm and broadcasts NewFarmSelected; cancel completes it with null. The sync command opens
 * the farms-to-sync screen, then rebuilds the list.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace BelroVan
{
    public class SelectFarm2_ViewModel : ViewModel_Base
    {
        FarmDB _FarmDB;
        string _versionString;
        bool _showDownArrowOnList;
        public string VersionString { get { return _versionString; } set { _versionString = value; OnPropertyChanged("VersionString"); } }
        public bool ShowDownArrowOnList { get { return _showDownArrowOnList; } set { _showDownArrowOnList = value; OnPropertyChanged("ShowDownArrowOnList"); } }
        public string ScreenTitle { get { return "Select Farm"; } }

        private List<GlobalFarmDB> _GlobalFarmList = new List<GlobalFarmDB>();
        /// <summary>
        /// Can be completed only once per instance: a second pick or cancel on the same view model
        /// makes SetResult throw InvalidOperationException.
        /// </summary>
        TaskCompletionSource<GlobalFarmDB> _CompletionSource = new TaskCompletionSource<GlobalFarmDB>();
        public Task<GlobalFarmDB> CompletionResult { get { return _CompletionSource.Task; } }


        public SelectFarm2_ViewModel(NavigationState navigationState) : base(navigationState)
        {
            _FarmDB = navigationState.theFarm;
            _GlobalFarmList = new List<GlobalFarmDB>();
            VersionString = "Version " + Global.version;
            RefreshData();
        }

        public override void RefreshData()
        {
            _GlobalFarmList.Clear();
            _cells.Clear();

            _GlobalFarmList = ClientDeviceUserDB_Manager.GlobalFarms(navigationState.ClientDeviceUserDB, Global.navigationState.globalDatabase);
            bool alternate = false;
            foreach (GlobalFarmDB s in _GlobalFarmList)
            {
                var cell = new CRCell_SingleLabelButton();
                cell.label = s.farmName;
                // Tag carries the farm object itself, so OnFarmCellPressed can recover it with a
                // cast.
                cell.Tag = s;
                cell.ShowSeparator = true;
                cell.ShowAccessory = true;
                _cells.Add(cell);
                alternate = !alternate;
            }

            // Seven or more farms turn on the down-arrow hint; six or fewer turn it off.
            if (_GlobalFarmList.Count > 6)
            {
                ShowDownArrowOnList = true;
            }
            else
            {
                ShowDownArrowOnList = false;
            }

        }

        public ICommand OnFarmCellPressed { get { return new Xamarin.Forms.Command<Object>(async (Object tag) =>
        {
            // A tag that is not a GlobalFarmDB leaves the task pending and sends no message.
            var item = tag as GlobalFarmDB;
            if (item != null)
            {
                _CompletionSource.SetResult( item);
                MessagingCenter.Send<SelectFarm2_ViewModel, bool>(this, "NewFarmSelected", true);
            }
        });
            }
        }
        public ICommand CancelButtonPressed { get { return new Command(() =>
        {
            _CompletionSource.SetResult(null);
        });
                }
        }

        public ICommand PickFarmsToSyncCommand { get { return new Command(async () => {
            // CommandHandlerIsRunning blocks re-entry while the sync screen is open, so a double
            // tap runs it once; the list is then rebuilt because the set of farms may have
            // changed.
            if (CommandHandlerIsRunning)
            {
                return;
            }
            CommandHandlerIsRunning = true;
            await Task.Delay(50);

            await navigationState.navigationCoordinator.DisplaySelectFarmsToSyncScreen();

            CommandHandlerIsRunning = false;
            RefreshData();
        });
        }
    }
    }
}
