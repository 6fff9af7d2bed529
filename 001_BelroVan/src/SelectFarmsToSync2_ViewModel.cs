/*
 * Lets the user pick farms from the sync server to sync onto the device and hands the choice back
 * to the caller through a Task. Initialize reads which farms are already synced locally, fetches
 * the user's farms from the server and builds one list item per farm. Already-synced items come
 * pre-ticked and disabled, and row backgrounds alternate. The left button completes the task with
 * null, and the right button completes it with the selected farms that are not yet synced. The
 * caller awaits CompletionResult for the outcome.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using System.Runtime.CompilerServices;

using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace BelroVan
{
    public class SelectFarmsToSync2_ViewModel : ViewModel_Base
    {
        ClientDeviceUserDB clientDeviceUserDB;
        /// <summary>
        /// Set to true by Initialize when the device already holds at least one synced farm, and
        /// copied into the result.
        /// </summary>
        bool _SomeFarmsAlreadySynced = false;

        ObservableCollection<SelectFarmsToSyncItem2> selectFarmsToSyncItems;
        public ObservableCollection<SelectFarmsToSyncItem2> SelectFarmsToSyncItems
        {
            get
            {
                return selectFarmsToSyncItems;
            }
            set
            {
                selectFarmsToSyncItems = value;

                // Raises the change notification so a bound list sees a replaced collection.
                OnPropertyChanged("SelectFarmsToSyncItems");
            }
        }

        /// <summary>
        /// Completes at most once, with either null or the selection result.
        /// </summary>
        public Task<FarmSyncSelectionResult> CompletionResult { get { return _CompletionSource.Task; } }

        /// <summary>
        /// Only the first SetResult succeeds; a second call on the same source throws
        /// InvalidOperationException.
        /// </summary>
        TaskCompletionSource<FarmSyncSelectionResult> _CompletionSource = new TaskCompletionSource<FarmSyncSelectionResult>();

        public SelectFarmsToSync2_ViewModel(NavigationState navigationState) : base(navigationState)
        {
            LeftButtonVisible = true;
            RightButtonVisible = true;

            SelectFarmsToSyncItems = new ObservableCollection<SelectFarmsToSyncItem2>();

            // Assigned before Initialize, which reads it to find the locally synced farms.
            this.clientDeviceUserDB = navigationState.ClientDeviceUserDB;
            Initialize();
        }

        public ICommand LeftButtonPressed
        {
            get
            {
                return new Command(
                    () =>
                    {
                        // Null tells the awaiting caller that no selection was made.
                        _CompletionSource.SetResult(null);
                    });
            }
        }

        public ICommand RightButtonPressed
        {
            get
            {
                return new Command(
                    async () =>
                    {
                        // Already-synced items are pre-ticked, so they are excluded here to leave
                        // only farms new to the device.
                        List<GlobalFarmDB> farmsToSync2 = new List<GlobalFarmDB>();
                        foreach (var selItem in SelectFarmsToSyncItems)
                        {
                            if (selItem.Selected == true)
                            {
                                if (selItem.AlreadySynched == false)
                                {
                                    farmsToSync2.Add(selItem.globalFarmDB);
                                }
                            }
                        }
                        // When nothing new is ticked, the task is left incomplete so the user can
                        // change the selection and press again.
                        if (farmsToSync2.Count == 0)
                        {
                            await navigationState.navigationCoordinator.DisplayMessage("Error!", "No new farms have been selected", "OK", "", null, null);
                        }
                        else
                        {
                            FarmSyncSelectionResult result = new FarmSyncSelectionResult()
                            {
                                SyncList = farmsToSync2,
                                SomeFarmsAlreadySynced = _SomeFarmsAlreadySynced
                            };
                            _CompletionSource.SetResult(result);
                        }
                    });
            }
        }

        public string ScreenTitle
        {
            get { return "Select Farms To Sync"; }
        }

        public override void RefreshData()
        {
            Initialize();
        }

        public void Initialize()
        {
            // The farms already synced for this device user, used both for the flag and for
            // marking items.
            List<GlobalFarmDB> alreadySynchedGlobalFarms = ClientDeviceUserDB_Manager.GlobalFarms(clientDeviceUserDB, Global.navigationState.globalDatabase);

            Boolean toggleBgColor = false;
            if (alreadySynchedGlobalFarms != null && alreadySynchedGlobalFarms.Count > 0)
            {
                _SomeFarmsAlreadySynced = true;
            }
            SelectFarmsToSyncItems.Clear();
            // Fetches the user's farm list from the server synchronously, on the calling thread.
            SyncServer syncServer = new SyncServer(Global.navigationState.CropRecordsServer);
            GetFarmsForUserResult result = syncServer.getFarmsForUser();
            foreach (GlobalFarmDB globalFarm in result.Farms)
            {
                SelectFarmsToSyncItem2 SelectFarmsToSyncItem = new SelectFarmsToSyncItem2();
                SelectFarmsToSyncItem.globalFarmDB = globalFarm;
                SelectFarmsToSyncItem.Enable = true;
                // The first row is White, the second LightGray, and so on, alternating.
                SelectFarmsToSyncItem.BgColor = (toggleBgColor == true) ? Color.LightGray : Color.White;

                // Farms are matched to local records by FarmID.
                List<GlobalFarmDB> alreadySyncedFarms = alreadySynchedGlobalFarms.Where(t => t.FarmID == globalFarm.FarmID).ToList();
                if (alreadySyncedFarms != null && alreadySyncedFarms.Count > 0)
                {
                    // The row is shown ticked but cannot be unticked.
                    SelectFarmsToSyncItem.AlreadySynched = true;
                    SelectFarmsToSyncItem.Selected = true;
                    SelectFarmsToSyncItem.Enable = false;
                }

                SelectFarmsToSyncItems.Add(SelectFarmsToSyncItem);
                toggleBgColor = !toggleBgColor;
            }
        }

        /// <summary>
        /// Intentionally does nothing; the screen is left only through the two command buttons.
        /// </summary>
        public void BackButtonPressed()
        {
        }
    }

    public class FarmSyncSelectionResult
    {
        /// <summary>
        /// Holds only farms that were not already on the device.
        /// </summary>
        public List<GlobalFarmDB> SyncList { get; set; }
        public bool SomeFarmsAlreadySynced { get; set; }
    }


    public class SelectFarmsToSyncItem2
    {
        public GlobalFarmDB globalFarmDB { get; set; }
        public bool Selected { get; set; }
        public bool AlreadySynched { get; set; }
        /// <summary>
        /// False for already-synced farms, so their ticks are locked.
        /// </summary>
        public bool Enable { get; set; }
        public Color BgColor { get; set; }
    }
}
