/*
 * Builds the scouting list of weed observations for the current farm, optionally narrowed to one
 * field, as two sections: those dated within the last fourteen days and older ones going back two
 * years. RefreshData rebuilds the full cell list in the base class's _cells, while
 * ObservationsToDisplay holds only the part shown so far, which LoadMoreObservationsCommand
 * extends one batch at a time, reloading each observation cell's lazy loader just before it is
 * shown. MessagingCenter handlers patch both lists in place when an observation is updated or
 * deleted on another screen. ScrollToItemOnReload, set when a cell is tapped, makes the next
 * RefreshData skip one rebuild so those patches are kept; a handler that cannot patch in place
 * clears it, so the next refresh rebuilds everything. The three button commands share the base
 * CommandHandlerIsRunning flag, so a second press is ignored while one navigation is awaited.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.CommunityToolkit.ObjectModel;
using System.Collections.Specialized;
using Microsoft.Extensions.Logging;


namespace BelroVan
{
    public class WeedObservationList_ViewModel: ViewModel_Base
    {
        public string ScreenTitle {get {return "Field Scouting";} }
        
        /// <summary>
        /// Runs LoadMoreObservationsAsync, which does nothing while a batch is loading or once
        /// every cell in _cells is shown.
        /// </summary>
        public Command LoadMoreObservationsCommand { get; set; }

        FarmDB _FarmDB = null;
        FieldDB _FieldDB = null;
        /// <summary>
        /// Both times are fixed at construction, so every later RefreshData uses the same date
        /// window; twoWeeksAgo is UtcNow minus 14 days, and ToUniversalTime leaves that UTC value
        /// unchanged.
        /// </summary>
        DateTime timeRightNow;
        readonly DateTime twoWeeksAgo;

        /*Paging*/
        int numberLoaded;
        /// <summary>
        /// Holds the first numberLoaded entries of _cells in the same order; the update and delete
        /// handlers only patch a cell found in both lists.
        /// </summary>
        ObservableRangeCollection<CRCell> observationsToDisplay;
        public ObservableRangeCollection<CRCell> ObservationsToDisplay
        {
            get
            {
                return observationsToDisplay;
            }
            set
            {
                observationsToDisplay = value;
                OnPropertyChanged("ObservationsToDisplay");
            }
        }
        
        private bool isLoading;
        public bool IsLoading
        {
            get
            {
                return isLoading;
            }
            set
            {
                isLoading = value;
                OnPropertyChanged("IsLoading");
            }
        }
        /// <summary>
        /// Counts section headers as well as observation cells, so a page can hold fewer than 15
        /// observations.
        /// </summary>
        int batchSize = 15;

        /// <summary>
        /// The observation last tapped; while it is non-null, the next RefreshData clears it and
        /// returns without rebuilding.
        /// </summary>
        WeedObservationDB ScrollToItemOnReload = null;

        WeedObservationList_Args args = null;
        /// <summary>
        /// args, or its fieldDB, may be null, in which case the list covers the whole farm.
        /// </summary>
        public WeedObservationList_ViewModel(NavigationState navigationState, WeedObservationList_Args _args): base(navigationState)
        {
            this.args = _args;
            this._FarmDB = navigationState.theFarm;
            
            ObservationsToDisplay = new ObservableRangeCollection<CRCell>();
            timeRightNow = DateTime.UtcNow;
            twoWeeksAgo = timeRightNow.AddDays(-14).ToUniversalTime();
            IsLoading = false;
            LoadMoreObservationsCommand = new Command(LoadMoreObservationsAsync);
            
            if(args != null)
            {
                _FieldDB = args.fieldDB;
            }
            

            MessagingCenter.Subscribe<WeedObservationViewOnly_ViewModel>(this, "CopyAsNewInvoked", (sender) =>
            {
                //When you return DO NOTHING. We don't immediately need to do anything else in this case. We don't need to reload.
                ScrollToItemOnReload = null;
            });

            // Swaps in a freshly loaded cell at the same position in both lists, so a shown item
            // changes without a rebuild and ScrollToItemOnReload stays set; if the observation is
            // only in _cells because it is not yet paged in, or in neither list, the marker is
            // cleared and the next refresh rebuilds.
            MessagingCenter.Subscribe<ViewModel_Base, string>(this, "WeedObservationWasUpdated", (sender, updatedWeedObservationId) =>
            {
                try
                {
                    //process and reload
                    bool cellFound = false;
                    int indexLookingForCell = -1;
                    int indexInObservationsToDisplay = -1;
                    //Find the cell in _cells
                    for (int i = 0; i < _cells.Count && !cellFound; i++)
                    {
                        Type expectedCellType = typeof(CRCell_LabelAndFourValueFourLine);
                        // Exact type match, so section headers are passed over before their Tag is
                        // cast.
                        if (_cells[i].GetType() == expectedCellType
                           && ((_cells[i] as CRCell_LabelAndFourValueFourLine).Tag as WeedObservationDB).weedObservationID == updatedWeedObservationId
                           )
                        {
                            cellFound = true;
                            indexLookingForCell = i;

                        }
                    }
                    //Find the cell in ObservationsToDisplay
                    cellFound = false;
                    for (int i = 0; i < ObservationsToDisplay.Count && !cellFound; i++)
                    {
                        Type expectedCellType = typeof(CRCell_LabelAndFourValueFourLine);
                        if (ObservationsToDisplay[i].GetType() == expectedCellType
                           && ((ObservationsToDisplay[i] as CRCell_LabelAndFourValueFourLine).Tag as WeedObservationDB).weedObservationID == updatedWeedObservationId)
                        {
                            cellFound = true;
                            indexInObservationsToDisplay = i;
                        }
                    }

                    //Replace values in both _cells and ObservationsToDisplay
                    if (indexLookingForCell > -1 && indexInObservationsToDisplay > -1)
                    {
                        // The new cell is reloaded at once because it replaces one already in
                        // ObservationsToDisplay, and its Tag is fetched again so a later tap opens
                        // the stored record.
                        CRCell_LabelAndFourValueFourLine newCell = new CRCell_LabelAndFourValueFourLine();
                        newCell.lazyLoader = new CRCell_LazyLoader_WeedObservationListCell(updatedWeedObservationId);
                        newCell.lazyLoader.Reload();
                        newCell.Tag = WeedObservationDB_Manager.getWeedObservation(updatedWeedObservationId);
                        
                        // RemoveAt followed by Insert keeps the cell at the same index, so the
                        // order of both lists is unchanged.
                        _cells.RemoveAt(indexLookingForCell);
                        _cells.Insert(indexLookingForCell, newCell);

                        ObservationsToDisplay.RemoveAt(indexInObservationsToDisplay);
                        ObservationsToDisplay.Insert(indexInObservationsToDisplay, newCell);
                    }
                    else
                    {
                        //Couldn't find an already existing observation to update (it's probably a hybrid syncer that wrote something in the background. Indicate that you're not scrolling anywhere.
                        ScrollToItemOnReload = null;
                    }
                    
                }
                catch (System.Exception e)
                {
                    Global.Logger?.LogError("[WeedObservationList_ViewModel.cs]: Error Updating WeedObservationList: " + e.Message);
                    ScrollToItemOnReload = null;
                }
            });


            MessagingCenter.Subscribe<ViewModel_Base>(this, "WeedObservationWasAdded", (sender) => 
            {
                ScrollToItemOnReload = null;
            });

            // The null-conditional makes headers, whose Tag is not an observation, compare as
            // non-matching; a cell is removed only when found in both lists, otherwise the marker
            // is cleared so the next refresh rebuilds.
            MessagingCenter.Subscribe<ViewModel_Base, string>(this, "WeedObservationWasDeleted", (sender, deletedWeedObservationId) =>
            {
                try
                {
                    var cell = _cells.Where(x => (x.Tag as WeedObservationDB)?.weedObservationID == deletedWeedObservationId).FirstOrDefault();
                    var observationCell = ObservationsToDisplay.Where(x => (x.Tag as WeedObservationDB)?.weedObservationID == deletedWeedObservationId).FirstOrDefault();
                    if (cell != null && observationCell != null)
                    {
                        _cells.Remove(cell);
                        ObservationsToDisplay.Remove(observationCell);
                    }
                    else //couldn't find the cell, doesn't really matter - do nothing. Indicate that you're not scrolling anywhere.
                    {
                        ScrollToItemOnReload = null;
                    }

                }            
                catch (System.Exception e)
                {
                    Global.Logger?.LogError("[WeedObservationList_ViewModel.cs]: Error Deleting Item from WeedObservationList: " + e.Message);
                    ScrollToItemOnReload = null;
                }
            });
        }

        /// <summary>
        /// Runs synchronously. With 40 cells, after the first page numberLoaded is 15; this call
        /// reloads and appends cells 15 to 29 and sets it to 30, the next appends the last 10 and
        /// sets 40, and later calls return at once.
        /// </summary>
        void LoadMoreObservationsAsync()
        {
            // Guards against a second trigger arriving while a batch is being appended.
            if (IsLoading) return;
            if (numberLoaded >= _cells.Count) return; //max count reached.
            IsLoading = true;
            //Get and reload the next N items.
            List<CRCell> cellsToLoad = _cells.Skip(numberLoaded).Take(batchSize).ToList();
            cellsToLoad.ForEach((o) =>
            {
                CRCell_LabelAndFourValueFourLine cLabFouVal = o as CRCell_LabelAndFourValueFourLine;
                if (cLabFouVal != null)
                {
                    cLabFouVal.lazyLoader.Reload();
                }
            });
            
            //Add X Items to the Observable
            int toLoad = cellsToLoad.Count;
            ObservationsToDisplay.AddRange(cellsToLoad.Take(toLoad), NotifyCollectionChangedAction.Add);
            numberLoaded += toLoad;
            IsLoading = false;
        }


        public override void RefreshData()
        {
            // Skips one rebuild after a tapped observation was opened, keeping the lists as the
            // handlers above patched them.
            if (this.ScrollToItemOnReload != null)
            {
                ScrollToItemOnReload = null;
                return;
            }


            // Resets the press guard shared by the commands before the lists are rebuilt.
            CommandHandlerIsRunning = false;
            ObservationsToDisplay.Clear();
            _cells.Clear();

            //Section 1 - Recent Observations
            List<WeedObservationDB> recentObs = GetRecentWeedObservations(_FieldDB);
            // A section and its header are added only when it has observations; with none at all
            // both lists stay empty.
            if (recentObs.Count > 0)
            {
                CRCell_SectionHeader SectionTitle = new CRCell_SectionHeader();
                SectionTitle.title = "Recent Observations";
                _cells.Add(SectionTitle);

                foreach (var obs in recentObs)
                {
                    CRCell_LabelAndFourValueFourLine cell = new CRCell_LabelAndFourValueFourLine();
                    cell.lazyLoader = new CRCell_LazyLoader_WeedObservationListCell(obs.weedObservationID);
                    cell.Tag = obs;
                    cell.ShowAccessory = true;
                    cell.ShowSeparator = true;
                    _cells.Add(cell);
                }
            }


            //Section 2 - Other Observations
            List<WeedObservationDB> otherObs = GetOtherWeedObservations();
            if (otherObs.Count > 0)
            { 
                CRCell_SectionHeader SectionTitle = new CRCell_SectionHeader();
                SectionTitle.title = "Other Observations";
                _cells.Add(SectionTitle);

                foreach (var obs in otherObs)
                {
                    CRCell_LabelAndFourValueFourLine cell = new CRCell_LabelAndFourValueFourLine();
                    cell.lazyLoader = new CRCell_LazyLoader_WeedObservationListCell(obs.weedObservationID);
                    cell.Tag = obs;
                    cell.ShowAccessory = true;
                    cell.ShowSeparator = true;
                    _cells.Add(cell);
                }
            }
            
            // First page uses the same batch logic as LoadMoreObservationsAsync starting from
            // zero; with fewer than 15 cells, all of them are shown.
            List<CRCell> cellsToLoad = _cells.Take(batchSize).ToList();
            cellsToLoad.ForEach((o) =>
            {
                CRCell_LabelAndFourValueFourLine cLabFouVal = o as CRCell_LabelAndFourValueFourLine;
                if(cLabFouVal != null)
                {
                    cLabFouVal.lazyLoader.Reload();
                }
            });

            numberLoaded = cellsToLoad.Count;
            ObservationsToDisplay.AddRange(cellsToLoad.Take(numberLoaded), NotifyCollectionChangedAction.Add);
        }

        /// <summary>
        /// Returns an empty list if the query throws, so RefreshData just omits the section.
        /// </summary>
        List<WeedObservationDB> GetRecentWeedObservations(FieldDB fieldDB)
        {
            List<WeedObservationDB> result = new List<WeedObservationDB>();
            try
            {
                // Runs from midnight of the date fourteen days back to the last second of today;
                // at 10:00 UTC on 15 March the window is 1 March 00:00 to 15 March 23:59:59. The
                // manager is passed the end date before the start date.
                DateTime fromDate = new DateTime(twoWeeksAgo.Year, twoWeeksAgo.Month, twoWeeksAgo.Day, 0, 0, 0);
                DateTime toDate = new DateTime(timeRightNow.Year, timeRightNow.Month, timeRightNow.Day, 23, 59, 59, DateTimeKind.Utc);
                
                // No field, from missing args or a null fieldDB, queries the whole farm.
                if (_FieldDB == null)
                {
                    result = FarmDB_Manager.getWeedObservations(_FarmDB, Global.navigationState.userDatabase, toDate, fromDate);
                }
                else
                {
                    result = FarmDB_Manager.getWeedObservations(_FarmDB, _FieldDB, Global.navigationState.userDatabase, toDate, fromDate);
                }
            }
            catch(Exception ex)
            {
                Console.WriteLine("Exception in WeedObservationList_ViewModel.GetRecentWeedObservations(): " + ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Same query as GetRecentWeedObservations over the older window, also returning an empty
        /// list on an exception.
        /// </summary>
        List<WeedObservationDB> GetOtherWeedObservations()
        {
            List<WeedObservationDB> result = new List<WeedObservationDB>();
            try
            {
                // Runs from midnight on the same calendar day two years back to midnight of the
                // date fourteen days back; with the example above, 15 March two years earlier to 1
                // March 00:00.
                DateTime fromDate = new DateTime(timeRightNow.Year - 2, timeRightNow.Month, timeRightNow.Day, 0, 0, 0, DateTimeKind.Utc);
                DateTime toDate = new DateTime(twoWeeksAgo.Year, twoWeeksAgo.Month, twoWeeksAgo.Day, 0, 0, 0);
                if (_FieldDB == null)
                {
                    result = FarmDB_Manager.getWeedObservations(_FarmDB, Global.navigationState.userDatabase, toDate, fromDate);
                }
                else
                {
                    result = FarmDB_Manager.getWeedObservations(_FarmDB, _FieldDB, Global.navigationState.userDatabase, toDate, fromDate);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception in WeedObservationList_ViewModel.GetRecentWeedObservations(): " + ex.Message);
            }

            return result;
        }
 
        /// <summary>
        /// Each get builds a new Command; the shared CommandHandlerIsRunning flag makes a press
        /// return at once until the previous navigation's await completes.
        /// </summary>
        public ICommand CellPressed
        {
            get
            {
                return new Command<object>(async (tag) =>
                {
                    if (CommandHandlerIsRunning) return;
                    CommandHandlerIsRunning = true;
                    WeedObservationDB weedObservation = tag as WeedObservationDB;
                    if (weedObservation != null)
                    {
                        // Set before navigating so the next RefreshData keeps the current lists
                        // unless an update or delete handler clears it.
                        ScrollToItemOnReload = weedObservation;
                        await navigationState.navigationCoordinator.DisplayWeedObservationViewOnlyScreen(weedObservation);
                    }


                    CommandHandlerIsRunning = false;
                });
            }
        }

        public ICommand AddButtonPressed
        {
            get
            {
                return new Command(async () =>
                {
                    if (CommandHandlerIsRunning) return;
                    CommandHandlerIsRunning = true;

                    // Passes Guid.Empty as the id together with _FieldDB, which may be null.
                    await navigationState.navigationCoordinator.DisplayAddObservationScreen2(Guid.Empty.ToString(), _FieldDB);
                    
                    CommandHandlerIsRunning = false;
                });
            }
        }

        
        public ICommand PickFieldButtonPressed
        {
            get
            {
                return new Command(async ()=>
                {
                    if (CommandHandlerIsRunning) return;
                    CommandHandlerIsRunning = true;
                    await navigationState.navigationCoordinator.DisplayWeedObservationsFieldListScreen();

                    CommandHandlerIsRunning = false;
                });
            }
        }
    }

    /// <summary>
    /// A null fieldDB, like null args, gives the farm-wide list.
    /// </summary>
    public class WeedObservationList_Args
    {
        public FieldDB fieldDB { get; set; }

        public WeedObservationList_Args()
        {

        }
    }



}
