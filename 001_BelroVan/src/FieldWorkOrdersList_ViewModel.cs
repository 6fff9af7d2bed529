/*
 * Builds the job list screen for one farm, filtered by job kind and by open or completed status.
 * RefreshData creates one cell per work order, plus section headers, in WorkOrdersList. It then
 * moves the first batch of 15 into WorkOrdersToDisplay, lazy-loading each work order cell's
 * details as it is moved, and LoadMoreWorkOrdersCommand moves later batches when the view asks for
 * more. Messages about changed or deleted work orders patch both collections in place instead of
 * rebuilding them. ScrollToItemOnReload, set when a job is opened, makes the next RefreshData skip
 * its rebuild once, and the right button's picker sets the mode and crop year that RefreshData
 * reads.
 */
using System;
using System.Globalization;
using System.Collections.ObjectModel;
using SQLite;
using System.Collections.Specialized;
using Xamarin.Forms;
using BelroVan.Models.Enums;
using System.Windows.Input;
using System.Collections.Generic;
using System.Linq;
using Xamarin.CommunityToolkit.ObjectModel;
using Microsoft.Extensions.Logging;

namespace BelroVan
{

    /// <summary>
    /// Options for the list screen; ListType defaults to showing all job kinds.
    /// </summary>
    public class FieldWorkOrdersList_Args
    {
        public FieldWorkOrderList_SortOrder SortOrder;
        public FieldWorkOrdersListType ListType = FieldWorkOrdersListType.Combined;
    }

    public class FieldWorkOrdersList_ViewModel : ViewModel_Base
    {
        public FieldWorkOrdersList_ViewModel(NavigationState navigationState, FieldWorkOrdersList_Args _args) : base(navigationState)
        {
            args = _args;

            // Both collections are created before the subscriptions and any loading, since every
            // later step reads or clears them.
            IsLoading = false;
            WorkOrdersList = new ObservableCollection<CRCell>();
            WorkOrdersToDisplay = new ObservableRangeCollection<CRCell>();

            LoadMoreWorkOrdersCommand = new Command(LoadMoreWorkOrdersAsync);

            LeftButtonText = " Add Job ";
            RightButtonText = " View: Open Jobs ";

            // Only admins see the button that creates new jobs.
            LeftButtonVisible = navigationState.IsAdmin();
            RightButtonVisible = true;


            JobsHavePriorities = false;
            JobsSortedByFieldName = false;
            ShowMultipleCompletionButton = true;

            // args is dereferenced here, so the argument object must not be null.
            _ListType = args.ListType;

            _FarmDB = navigationState.theFarm;

            _SortOrder = args.SortOrder;
            // Maps the list type to the work order type used by the queries and to the filter
            // string used for batch completion.
            SetWorkOrderType(_ListType);

            // A new work order empties ScrollToItemOnReload, so the next RefreshData rebuilds the
            // list instead of skipping.
            MessagingCenter.Subscribe<ViewModel_Base>(this, "WorkOrderWasAdded", (ViewModel_Base sender) =>
            {
                ScrollToItemOnReload = "";
            });

            MessagingCenter.Subscribe<ViewModel_Base, string>(this, "WorkOrderWasChanged", (ViewModel_Base sender, string fieldWorkOrderId) =>
            {
                // Both lookups match only cells whose runtime type is exactly the work order cell
                // type, which skips section headers. They then compare each cell's Tag with the
                // work order id.
                try
                {
                    //find the cell for the old work order
                    CRCell OldWorkOrderCell = WorkOrdersToDisplay
                        .Where(wo => wo.GetType() == typeof(CRCell_LabelAndFourValueFourLine))
                        .Where(x => x.Tag.ToString() == fieldWorkOrderId)
                        .FirstOrDefault();

                    CRCell OldWorkOrderCellInWorkOrdersList = WorkOrdersList
                        .Where(wo => wo.GetType() == typeof(CRCell_LabelAndFourValueFourLine))
                        .Where(x => x.Tag.ToString() == fieldWorkOrderId)
                        .FirstOrDefault();

                    // The cell is replaced only if the work order is already in the displayed
                    // batch. One still waiting in WorkOrdersList is left alone and gets fresh data
                    // when its batch is lazy-loaded.
                    if (OldWorkOrderCellInWorkOrdersList != null && OldWorkOrderCell != null)
                    {

                        // The replacement is loaded right away because it goes straight into the
                        // displayed collection instead of through a batch load.
                        CRCell_LabelAndFourValueFourLine NewWorkOrderCell = new CRCell_LabelAndFourValueFourLine();
                        NewWorkOrderCell.ShowAccessory = true;
                        NewWorkOrderCell.lazyLoader = new CRCell_LazyLoader_OpenFieldWorkOrderListCell(fieldWorkOrderId, IsConsultant);
                        NewWorkOrderCell.lazyLoader.Reload();
                        NewWorkOrderCell.WrapTitle = true;
                        NewWorkOrderCell.WrapValue2 = true;
                        NewWorkOrderCell.WrapValue3 = true;
                        NewWorkOrderCell.WrapValue4 = true;
                        NewWorkOrderCell.Tag = fieldWorkOrderId;

                        // Replacing at the same index in both collections keeps their order
                        // aligned and leaves one shared cell instance in both.
                        int index = WorkOrdersList.IndexOf(OldWorkOrderCellInWorkOrdersList);
                        WorkOrdersList.RemoveAt(index);
                        WorkOrdersList.Insert(index, NewWorkOrderCell);
                        index = WorkOrdersToDisplay.IndexOf(OldWorkOrderCell);
                        WorkOrdersToDisplay.RemoveAt(index);
                        WorkOrdersToDisplay.Insert(index, NewWorkOrderCell);

                    }
                }
                catch (Exception e)
                {
                    // On failure the scroll marker is cleared, so the next RefreshData rebuilds
                    // the whole list from the database.
                    Global.Logger?.LogError("[FieldWorkOrdersList_ViewModel.cs]: Error Updating FieldWorkOrderList: " + e.Message);
                    ScrollToItemOnReload = "";
                }
            });

            MessagingCenter.Subscribe<ViewModel_Base, string>(this, "WorkOrderWasDeleted", (ViewModel_Base sender, string fieldWorkOrderId) =>
            {
                try
                {
                    //find the cell for the old work order
                    CRCell OldWorkOrderCell = WorkOrdersToDisplay
                    .Where(wo => wo.GetType() == typeof(CRCell_LabelAndFourValueFourLine))
                    .Where(x => x.Tag.ToString() == fieldWorkOrderId)
                    .FirstOrDefault();

                    CRCell OldWorkOrderCellInWorkOrdersList = WorkOrdersList
                        .Where(wo => wo.GetType() == typeof(CRCell_LabelAndFourValueFourLine))
                        .Where(x => x.Tag.ToString() == fieldWorkOrderId)
                        .FirstOrDefault();

                    // As with changes, only a displayed work order is removed, and its cell is
                    // taken out of both collections.
                    if (OldWorkOrderCellInWorkOrdersList != null && OldWorkOrderCell != null)
                    {
                        WorkOrdersList.Remove(OldWorkOrderCellInWorkOrdersList);
                        WorkOrdersToDisplay.Remove(OldWorkOrderCell);
                    }
                }
                catch (Exception e)
                {
                    Global.Logger?.LogError("[FieldWorkOrdersList_ViewModel.cs]: Error Deleting Item from FieldWorkOrderList: " + e.Message);
                    ScrollToItemOnReload = "";
                }
            });

            MessagingCenter.Subscribe<ViewModel_Base>(this, "WeedObservationWasUpdated", (ViewModel_Base sender) =>
            {
            });
        }

        /// <summary>
        /// Starts as the current UTC year as text. The picker replaces it with the chosen year key,
        /// and RefreshData parses it back to an int.
        /// </summary>
        string CropYear = DateTime.UtcNow.Year.ToString(CultureInfo.InvariantCulture);
        FieldWorkOrdersListType _ListType = FieldWorkOrdersListType.Combined;
        FieldWorkOrdersList_Args args;

        /// <summary>
        /// Filter string passed to batch completion; it stays empty for Combined and Scouting
        /// lists.
        /// </summary>
        string _FieldWorkOrderType = "";

        /// <summary>
        /// Number of cells, headers included, moved into the display per load.
        /// </summary>
        int batchSize = 15;


        /// <summary>
        /// When non-empty, the next RefreshData clears it and returns without rebuilding.
        /// </summary>
        string ScrollToItemOnReload = "";

        JobSelectionModeType JobSelectionMode;
        WorkOrderTypes _Workordertype;
        FarmDB _FarmDB;
        CRCell_SectionHeader recentjobsheader;
        FieldWorkOrderList_SortOrder _SortOrder;
        bool jobsHavePriorities;
        bool jobsSortedByFieldName;
        bool showMultipleCompletionButton;
        /// <summary>
        /// Count of leading items of WorkOrdersList already copied into WorkOrdersToDisplay; the
        /// next batch starts at this index.
        /// </summary>
        int numberLoaded;

        /// <summary>
        /// The full set of cells built by RefreshData, most of them not yet loaded.
        /// </summary>
        ObservableCollection<CRCell> workOrdersList;

        /// <summary>
        /// The cells bound to the view, built up batch by batch from the front of WorkOrdersList.
        /// </summary>
        ObservableRangeCollection<CRCell> workOrdersToDisplay;

        bool isLoading;

        public bool IsLoading
        {
            get { return isLoading; }
            set
            {
                isLoading = value;
                OnPropertyChanged("IsLoading");
            }
        }


        public ObservableCollection<CRCell> WorkOrdersList
        {
            get { return workOrdersList; }
            set
            {
                workOrdersList = value;
                OnPropertyChanged("WorkOrdersList");
            }
        }

        public bool JobsHavePriorities
        {
            get { return jobsHavePriorities; }
            set
            {
                jobsHavePriorities = value;
                OnPropertyChanged("JobsHavePriorities");
            }
        }

        public bool JobsSortedByFieldName
        {
            get { return jobsSortedByFieldName; }
            set
            {
                jobsSortedByFieldName = value;
                OnPropertyChanged("JobsSortedByFieldName");
            }
        }

        public bool ShowMultipleCompletionButton
        {
            get { return showMultipleCompletionButton; }
            set
            {
                showMultipleCompletionButton = value;
                OnPropertyChanged("ShowMultipleCompletionButton");
            }
        }

        /// <summary>
        /// The title follows the list type; any type not listed falls back to "Jobs".
        /// </summary>
        public string ScreenTitle
        {
            get
            {
                if (_ListType == FieldWorkOrdersListType.Combined)
                {
                    return "Jobs";
                }
                else if (_ListType == FieldWorkOrdersListType.Fertilize)
                {
                    return "Fertilizer Jobs";
                }
                else if (_ListType == FieldWorkOrdersListType.Seed)
                {
                    return "Seed/Fertilize Jobs";
                }
                else if (_ListType == FieldWorkOrdersListType.FieldWork)
                {
                    return "Field Work Jobs";
                }
                else if (_ListType == FieldWorkOrdersListType.Harvest)
                {
                    return "Harvest Jobs";
                }
                else if (_ListType == FieldWorkOrdersListType.Spray)
                {
                    return "Spray Jobs";
                }
                else if (_ListType == FieldWorkOrdersListType.Scouting)
                {
                    return "Scouting Jobs";
                }
                else
                {
                    return "Jobs";
                }
            }
        }

        /// <summary>
        /// Starts from none, so Combined and any unmatched type keep WorkOrderTypes.none. Scouting
        /// selects weed observation work orders but sets no filter string.
        /// </summary>
        void SetWorkOrderType(FieldWorkOrdersListType listType)
        {
            _Workordertype = WorkOrderTypes.none;
            if (listType == FieldWorkOrdersListType.Combined)
            {
                _Workordertype = WorkOrderTypes.none;
            }
            else if (listType == FieldWorkOrdersListType.Fertilize)
            {
                _Workordertype = WorkOrderTypes.fertilizer;
                _FieldWorkOrderType = "Fertilizer";
            }
            else if (listType == FieldWorkOrdersListType.FieldWork)
            {
                _Workordertype = WorkOrderTypes.fieldWork;
                _FieldWorkOrderType = "FieldWork";
            }
            else if (listType == FieldWorkOrdersListType.Harvest)
            {
                _Workordertype = WorkOrderTypes.harvest;
                _FieldWorkOrderType = "Harvest";
            }
            else if (listType == FieldWorkOrdersListType.Seed)
            {
                _Workordertype = WorkOrderTypes.seed;
                _FieldWorkOrderType = "Seed";
            }
            else if (listType == FieldWorkOrdersListType.Spray)
            {
                _Workordertype = WorkOrderTypes.spray;
                _FieldWorkOrderType = "Spray";
            }
            else if (listType == FieldWorkOrdersListType.Scouting)
            {
                _Workordertype = WorkOrderTypes.weedObservation;
            }
        }

        public Command LoadMoreWorkOrdersCommand { get; set; }

        public ObservableRangeCollection<CRCell> WorkOrdersToDisplay
        {
            get { return workOrdersToDisplay; }
            set
            {
                workOrdersToDisplay = value;
                OnPropertyChanged("WorkOrdersToDisplay");
            }
        }

        /// <summary>
        /// Runs synchronously despite its name; IsLoading only guards against re-entry while a
        /// batch is being moved.
        /// </summary>
        private void LoadMoreWorkOrdersAsync()
        {
            if (IsLoading)
            {
                return;
            }

            // Stops once every built cell has been displayed. With 40 cells, RefreshData shows 15,
            // the next two calls add 15 and 10, and a fourth call returns here.
            if (numberLoaded >= WorkOrdersList.Count)
            {
                return;
            } //end of load condition



            IsLoading = true;

            //pull fuller objects from list
            List<CRCell> cellsToLoad = WorkOrdersList.Skip(numberLoaded).Take(batchSize).ToList();
            cellsToLoad.ForEach(o =>
            {
                if (o is CRCell_LabelAndFourValueFourLine)
                {
                    ((CRCell_LabelAndFourValueFourLine)o).lazyLoader.Reload();
                }

            });

            //update display
            int numberOfWorkOrders = cellsToLoad.Count;
            WorkOrdersToDisplay.AddRange(cellsToLoad.Take(numberOfWorkOrders), NotifyCollectionChangedAction.Add);
            // Advances by the real batch size, which is smaller than batchSize for the last batch.
            numberLoaded += numberOfWorkOrders;

            IsLoading = false;

        } //end load more work orders


        public override void RefreshData()
        {
            // Skips one rebuild after a job was opened, so returning from the job screen keeps the
            // current list and position.
            if (ScrollToItemOnReload.Length > 0)
            {
                ScrollToItemOnReload = "";
                return;
            }

            WorkOrdersToDisplay.Clear();
            WorkOrdersList.Clear();

            numberLoaded = 0;

            JobsHavePriorities = false;
            JobsSortedByFieldName = false;

            string lastSectionTitle = "";

            // Updates the right button text from the mode and crop year chosen in the picker.
            JobSelectionModeChanged();

            bool shadeEven = false;

            if (JobSelectionMode == JobSelectionModeType.OpenJobs)
            {
                // The sort order comes from the arguments and does not change for the life of this
                // view model.
                if (_SortOrder == FieldWorkOrderList_SortOrder.Priority)
                {
                    List<FieldWorkOrderDB_Open_Stub> openWorkOrders = FarmDB_Manager.GetOpenWorkOrders_SortByPriority(_FarmDB, navigationState.userDatabase, _Workordertype, IsConsultant);

                    foreach (FieldWorkOrderDB_Open_Stub stub in openWorkOrders)
                    {
                        //add header
                        string sectionHeaderTitle = GetStringForPriority(stub.priority);
                        // A header is added whenever the priority title differs from the previous
                        // job's. Jobs returned grouped by priority therefore sit under one header
                        // per group, but a priority that appears again later would get another
                        // header.
                        if (sectionHeaderTitle != lastSectionTitle)
                        {
                            CRCell_SectionHeader header = new CRCell_SectionHeader();
                            header.title = sectionHeaderTitle;
                            lastSectionTitle = sectionHeaderTitle;
                            WorkOrdersList.Add(header);
                        }
                        //add work order
                        CRCell_LabelAndFourValueFourLine cell = new CRCell_LabelAndFourValueFourLine();
                        cell.ShowAccessory = true;
                        cell.lazyLoader = new CRCell_LazyLoader_OpenFieldWorkOrderListCell(stub.fieldWorkOrderID, IsConsultant);
                        cell.WrapTitle = true;
                        cell.WrapValue2 = true;
                        cell.WrapValue3 = true;
                        cell.WrapValue4 = true;
                        cell.Tag = stub.fieldWorkOrderID;
                        WorkOrdersList.Add(cell);
                        shadeEven = !shadeEven;
                    } //end foreach
                } //end priority sort
                else
                { //sort by fieldname
                    // Each stub costs two extra lookups, for the work order and for its field,
                    // before its cell is made.
                    List<FieldWorkOrderDB_Open_SortByFieldName_Stub> openWorkOrders = FarmDB_Manager.GetOpenWorkOrders_SortByFieldName(_FarmDB, Global.navigationState.userDatabase, _Workordertype);
                    foreach (FieldWorkOrderDB_Open_SortByFieldName_Stub stub in openWorkOrders)
                    {
                        FieldWorkOrderDB fwodb = FieldWorkOrderDB_Manager.getFieldWorkOrder(stub.fieldWorkOrderID, navigationState.userDatabase);
                        FieldDB field = FieldDB_Manager.getField(fwodb.fieldID);
                        stub.fieldLocation = field.landLocation;
                        // The stub's name becomes the field name followed by the planting's crop
                        // year in parentheses.
                        stub.fieldName = field.fieldName + " (" + FieldWorkOrderDB_Manager.CropPlantingDB(fwodb).cropYear.ToString() + ")";
                        //add work order
                        CRCell_LabelAndFourValueFourLine cell = new CRCell_LabelAndFourValueFourLine();
                        cell.ShowAccessory = true;
                        cell.lazyLoader = new CRCell_LazyLoader_OpenFieldWorkOrderListCell(stub.fieldWorkOrderID, IsConsultant);
                        cell.WrapTitle = true;
                        cell.WrapValue2 = true;
                        cell.WrapValue3 = true;
                        cell.WrapValue4 = true;
                        cell.Tag = stub.fieldWorkOrderID;
                        // This mode has no section headers, so separators divide the cells
                        // instead.
                        cell.ShowSeparator = true;
                        WorkOrdersList.Add(cell);
                    } //end foreach
                } //end fieldname sort
            } //end open job mode


            if (JobSelectionMode == JobSelectionModeType.CompletedJobs)
            {
                // If CropYear doesn't parse, tmpInt stays 0 and that is the year queried.
                Int32.TryParse(CropYear, NumberStyles.Any, CultureInfo.InvariantCulture, out var tmpInt);

                // The completed-jobs header is reused across rebuilds and retitled each time.
                if (recentjobsheader == null) { recentjobsheader = new CRCell_SectionHeader(); }
                recentjobsheader.title = "Jobs Completed " + CropYear;
                WorkOrdersList.Add(recentjobsheader);

                List<FieldWorkOrderDB_Completed_Stub> completedWorkOrders = FarmDB_Manager.GetCompletedWorkOrders2(_FarmDB, Global.navigationState.userDatabase, _Workordertype, tmpInt);
                if (completedWorkOrders.Count > 0)
                {


                    foreach (FieldWorkOrderDB_Completed_Stub stub in completedWorkOrders)
                    {
                        //add work order
                        CRCell_LabelAndFourValueFourLine cell = new CRCell_LabelAndFourValueFourLine();
                        cell.ShowAccessory = true;
                        // Completed jobs use their own loader, which takes only the work order id.
                        cell.lazyLoader = new CRCell_LazyLoader_CompletedFieldWorkOrderListCell(stub.fieldWorkOrderID);
                        cell.WrapTitle = true;
                        cell.WrapValue3 = true;
                        cell.WrapValue4 = true;
                        cell.Tag = stub.fieldWorkOrderID;
                        WorkOrdersList.Add(cell);
                        shadeEven = !shadeEven;
                    } //end foreach
                } //end if got results
            } //end completed job mode

            // Priority display is on only for open spray jobs, whatever the sort order; every
            // other case is treated as sorted by field name.
            JobsHavePriorities = _ListType == FieldWorkOrdersListType.Spray && JobSelectionMode == JobSelectionModeType.OpenJobs;
            JobsSortedByFieldName = !JobsHavePriorities;

            //now load the actual display items
            int initLoad = batchSize;
            List<CRCell> initialCellsToLoad = WorkOrdersList.Take(initLoad).ToList();
            initialCellsToLoad.ForEach(o =>
            {
                if (o is CRCell_LabelAndFourValueFourLine)
                {
                    ((CRCell_LabelAndFourValueFourLine)o).lazyLoader.Reload();
                }

            });
            numberLoaded = initialCellsToLoad.Count;
            WorkOrdersToDisplay.AddRange(initialCellsToLoad.Take(numberLoaded), NotifyCollectionChangedAction.Add);
        } //end refresh data

        /// <summary>
        /// Maps the fixed priority steps to labels; any other value shows the number, so 500 gives
        /// "Open Jobs - Priority=500".
        /// </summary>
        private string GetStringForPriority(int CurrentPriority)
        {
            String retVal = "";

            if (CurrentPriority == 0)
            {
                retVal = "Open Jobs - Normal Priority";
            }
            else if (CurrentPriority == 1000)
            {
                retVal = "Open Jobs - High Priority";
            }
            else if (CurrentPriority == 2000)
            {
                retVal = "Open Jobs - Very High Priority";
            }
            else if (CurrentPriority == -1000)
            {
                retVal = "Open Jobs - Low Priority";
            }
            else if (CurrentPriority == -2000)
            {
                retVal = "Open Jobs - Very Low Priority";
            }
            else
            {
                retVal = "Open Jobs - Priority=" + CurrentPriority.ToString(CultureInfo.InvariantCulture);
            }

            return retVal;

        } //end method get stringfor priority value

        public ICommand CompleteBatchJobsButton_onButtonPressed
        {
            get
            {
                return new Command(() =>
                {
                    // Passes the current filter string and work order type to the batch completion
                    // screen.
                    navigationState.navigationCoordinator.DisplayBatchSelectJobCompletionScreen(_FieldWorkOrderType, _Workordertype);
                });
            }
        }



        public ICommand JobPressed
        {
            get
            {
                return new Command<Object>(async (tag) =>
                {
                    try
                    {
                        if (tag != null)
                        {
                            // The scroll marker is set before navigation, so the RefreshData that
                            // follows on return skips its rebuild.
                            string tagString = tag as string;
                            ScrollToItemOnReload = tagString;

                            FieldWorkOrderDB fwoDB = FieldWorkOrderDB_Manager.getFieldWorkOrder(tagString, navigationState.userDatabase);
                            // Any exception from the lookup or the navigation is discarded by the
                            // empty catch below.
                            await navigationState.navigationCoordinator.DisplayFieldWorkOrderViewOnlyScreen(fwoDB);
                        }
                    }
                    catch (Exception)
                    {
                    }
                });
            }
        }

        public ICommand LeftButtonPressed
        {
            get
            {
                return new Command(async () =>
                {
                    // The new order is tied to the current farm contact and flagged by list type;
                    // Seed sets both the seed and the fertilizer flags.
                    FieldWorkOrderDB newWorkOrder = new FieldWorkOrderDB();
                    newWorkOrder.farmContactID = navigationState.theFarmContact.farmContactID;
                    bool success = false;

                    // Combined leaves success false, so no screen opens for it.
                    if (_ListType != FieldWorkOrdersListType.Combined)
                    {
                        if (_ListType == FieldWorkOrdersListType.Fertilize)
                        {
                            newWorkOrder.isFertilizerWorkOrder = true;
                            success = true;
                        }

                        else if (_ListType == FieldWorkOrdersListType.Seed)
                        {
                            newWorkOrder.isFertilizerWorkOrder = true;
                            newWorkOrder.isSeedWorkOrder = true;
                            success = true;
                        }
                        else if (_ListType == FieldWorkOrdersListType.FieldWork)
                        {
                            newWorkOrder.isFieldWorkWorkOrder = true;
                            success = true;
                        }
                        else if (_ListType == FieldWorkOrdersListType.Harvest)
                        {
                            newWorkOrder.isHarvestWorkOrder = true;
                            success = true;
                        }
                        else if (_ListType == FieldWorkOrdersListType.Spray)
                        {
                            newWorkOrder.isSprayWorkOrder = true;
                            success = true;
                        }
                        else if (_ListType == FieldWorkOrdersListType.Scouting)
                        {
                            newWorkOrder.isWeedObservationWorkOrder = true;
                            success = true;
                        }
                    }

                    // A consultant or farmer creating the job approves it for their own role; a
                    // contact that is both sets both flags.
                    if (Global.navigationState.theFarmContact.isConsultant)
                    {
                        newWorkOrder.approvedByConsultant = true;
                    }

                    if (Global.navigationState.theFarmContact.isFarmer)
                    {
                        newWorkOrder.approvedByFarmer = true;
                    }

                    //select screen
                    if (success)
                    {
                        await navigationState.navigationCoordinator.DisplayFieldWorkOrderSelectCropPlantingScreen(newWorkOrder);
                    }

                });
            }
        } //end left button pressed

        public ICommand RightButtonPressed
        {
            get
            {
                return new Command(() =>
                {
                    //choose which to see
                    List<KeyValuePair<string, string>> items = new List<KeyValuePair<string, string>>();
                    // Picker keys are "Open" or a crop year as text, and a year key is later
                    // stored in CropYear.
                    items.Add(new KeyValuePair<string, string>("Open", "Open Jobs"));
                    List<int> cropYears = FarmDB_Manager.CropYears(_FarmDB, Global.navigationState.userDatabase);
                    foreach (int cy in cropYears)
                    {
                        items.Add(new KeyValuePair<string, string>(cy.ToString(CultureInfo.InvariantCulture), "Completed Jobs - " + cy.ToString(CultureInfo.InvariantCulture)));
                    }


                    // The callback only sets fields; the list and the button text change when
                    // RefreshData next runs and reads them.
                    navigationState.navigationCoordinator.DisplayPickerScreen(items, "Filter Jobs", false, (string Key, string Value) =>
                    {
                        if (Key == "Open")
                        {
                            if (JobSelectionMode != JobSelectionModeType.OpenJobs)
                            {
                                JobSelectionMode = JobSelectionModeType.OpenJobs;
                                ShowMultipleCompletionButton = true;
                            }
                        }
                        else
                        {
                            if (JobSelectionMode != JobSelectionModeType.CompletedJobs)
                            {
                                JobSelectionMode = JobSelectionModeType.CompletedJobs;
                                ShowMultipleCompletionButton = false;
                            }

                            // Any key other than "Open" is taken as a crop year for completed
                            // jobs.
                            if (CropYear != Key)
                            {
                                CropYear = Key;
                            }
                        }
                    });
                });
            }
        } //end right button pressed

        /// <summary>
        /// Completed mode shows the crop year, giving " View: Completed " followed by the year.
        /// </summary>
        private void JobSelectionModeChanged()
        {
            if (JobSelectionMode == JobSelectionModeType.OpenJobs)
            {
                RightButtonText = " View: Open Jobs ";
            }
            else
            {
                RightButtonText = " View: Completed " + CropYear;
            }
        }

    } //end class field worker orders view model
} //end namespace
