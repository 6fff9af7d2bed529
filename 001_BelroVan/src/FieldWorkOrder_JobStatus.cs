/*
 * Shows the status of a field work order and the actions the user may take on it. RecreateCells
 * picks a status string from the order's completion flags and recorded operations. It then sets
 * one of three action groups (completed, partly completed or open) through bindable booleans, and
 * builds labels from a past-tense verb for the order's type. The commands act on the order: mark
 * it completed, cancel it after confirmation, reopen it, or record more work. More work is
 * recorded directly for scouting orders and through the completion menu screen for other orders.
 * Most commands navigate back once the order is changed.
 */
using System.Collections.Generic;
using Xamarin.Forms;

using System.Windows.Input;

namespace BelroVan
{
    public class FieldWorkOrder_JobStatus_ViewModel : ViewModel_Base
    {
        private FieldWorkOrder_JobStatus_Args args;
        private FieldWorkOrderDB _FieldWorkOrderDB;

        // UI fields
        private string jobStatus;

        /// <summary>
        /// These are visibility flags for the view. They start false in the constructor, and
        /// RecreateCells only ever sets them to true, never back to false.
        /// </summary>
        bool _showCompletedActions;
        bool _showCompletedOrCancelActions;
        bool _showPartlyCompletedActions;
        string _completedMoreButtonLabel;
        bool _isFarmerOrConsultant;
        string _completedOperationButtonLabel;

        public bool ShowCompletedActions
        {
            get { return this._showCompletedActions; }
            set
            {
                this._showCompletedActions = value;
                OnPropertyChanged("ShowCompletedActions");
            }
        }

        public bool ShowCompletedOrCancelActions
        {
            get { return this._showCompletedOrCancelActions; }
            set
            {
                this._showCompletedOrCancelActions = value;
                OnPropertyChanged("ShowCompletedOrCancelActions");
            }
        }

        public bool ShowPartlyCompletedActions
        {
            get { return this._showPartlyCompletedActions; }
            set
            {
                this._showPartlyCompletedActions = value;
                OnPropertyChanged("ShowPartlyCompletedActions");
            }
        }

        public string CompletedMoreButtonLabel
        {
            get { return this._completedMoreButtonLabel; }
            set
            {
                this._completedMoreButtonLabel = value;
                OnPropertyChanged("CompletedMoreButtonLabel");
            }
        }

        public bool IsFarmerOrConsultant
        {
            get { return this._isFarmerOrConsultant; }
            set
            {
                this._isFarmerOrConsultant = value;
                OnPropertyChanged("IsFarmerOrConsultant");
            }
        }

        public string CompletedOperationButtonLabel
        {
            get { return this._completedOperationButtonLabel; }
            set
            {
                this._completedOperationButtonLabel = value;
                OnPropertyChanged("CompletedOperationButtonLabel");
            }
        }

        /// <summary>
        /// The first matching flag wins. This chain checks variable-rate before harvest, and with
        /// no order, or no flag set, the title stays "Job Status".
        /// </summary>
        public string ScreenTitle
        {
            get { 
                string returnString = "Job Status";
                if (_FieldWorkOrderDB != null)
                {
                    if (_FieldWorkOrderDB.isSeedWorkOrder)
                    {
                        returnString = "Seed Job Status";
                    }
                    else if (_FieldWorkOrderDB.isFertilizerWorkOrder)
                    {
                        returnString = "Fertilize Job Status";
                    }
                    else if (_FieldWorkOrderDB.isSprayWorkOrder)
                    {
                        returnString = "Spray Job Status";
                    }
                    else if (_FieldWorkOrderDB.isVariableRateWorkOrder)
                    {
                        returnString = "VR Job Status";
                    }
                    else if (_FieldWorkOrderDB.isHarvestWorkOrder)
                    {
                        returnString = "Harvest Job Status";
                    }
                    else if (_FieldWorkOrderDB.isWeedObservationWorkOrder)
                    {
                        returnString = "Scouting Job Status";
                    }
                    else if (_FieldWorkOrderDB.isFieldWorkWorkOrder)
                    {
                        returnString = "Fieldwork Job Status";
                    }
                }
                return returnString;
            }
        }

        public string JobStatus
        {
            get { return this.jobStatus; }
            set
            {
                this.jobStatus = value;
                OnPropertyChanged("JobStatus");
            }
        }

        /// <summary>
        /// Null args leave _FieldWorkOrderDB null.
        /// </summary>
        public FieldWorkOrder_JobStatus_ViewModel(NavigationState navigationState, FieldWorkOrder_JobStatus_Args _args) : base(navigationState)
        {
            
            if (_args != null)
            {
                _FieldWorkOrderDB = _args.fieldWorkOrderDB;
            }

            // Hiding every group before RefreshData means only the group chosen there becomes
            // visible on first display.
            ShowCompletedActions = false;
            ShowCompletedOrCancelActions = false;
            ShowPartlyCompletedActions = false;
            IsFarmerOrConsultant = false;

            RefreshData();
        }

        public override void RefreshData()
        {
            RecreateCells();
        }

        private void RecreateCells()
        {
            // Maps the order type to a verb for button labels. Variable-rate has no branch here,
            // so an order flagged only that way shows "???".
            string completedVerbString = "???";
            FarmContactDB fci = navigationState.theFarmContact;
            if (_FieldWorkOrderDB.isSeedWorkOrder)
            {
                completedVerbString = "Seeded";
            }
            else if (_FieldWorkOrderDB.isFertilizerWorkOrder)
            {
                completedVerbString = "Fertilized";
            }
            else if (_FieldWorkOrderDB.isSprayWorkOrder)
            {
                completedVerbString = "Sprayed";
            }
            else if (_FieldWorkOrderDB.isFieldWorkWorkOrder)
            {
                completedVerbString = "Worked";
            }
            else if (_FieldWorkOrderDB.isHarvestWorkOrder)
            {
                completedVerbString = "Harvested";
            }
            else if (_FieldWorkOrderDB.isWeedObservationWorkOrder)
            {
                completedVerbString = "Scouted";
            }

            List<FieldOperationDB> fieldOperations = FieldWorkOrderDB_Manager.FieldOperations(_FieldWorkOrderDB);

            // Precedence runs completed, then completed with changes, then any recorded operation
            // ("Partly Complete"), and otherwise "Open". For example, an order with both
            // completion flags false and two operations reads "Partly Complete".
            if (_FieldWorkOrderDB.completed)
            {
                JobStatus = "Completed";
            }
            else if (_FieldWorkOrderDB.completedWithChanges)
            {
                JobStatus = "Completed with changes";
            }
            else if (fieldOperations.Count > 0)
            {
                JobStatus = "Partly Complete";
            }
            else
            {
                JobStatus = "Open";
            }

            // Either completion flag selects the completed actions, whatever operations exist.
            if (_FieldWorkOrderDB.completed || _FieldWorkOrderDB.completedWithChanges)
            {
                ShowCompletedActions = true;
            }
            else
            {
                if (fieldOperations.Count > 0)
                {
                    ShowPartlyCompletedActions = true;
                    // For a spray order with one operation, this label reads "Sprayed some more".
                    CompletedMoreButtonLabel = completedVerbString + " some more";
                }
                else
                {
                    // Open orders with no operations get the complete-or-cancel group, labelled
                    // with the bare verb such as "Seeded".
                    ShowCompletedOrCancelActions = true;
                    CompletedOperationButtonLabel = completedVerbString;

                    // The farmer-or-consultant flag is raised only in this open branch, so it
                    // stays false for completed and partly completed orders.
                    if (fci.isFarmer || fci.isConsultant)
                    {
                        IsFarmerOrConsultant = true;
                    }
                }
            }
        }

        public ICommand CompletedAsIsButtonPressed
        {
            get
            {
                return new Command(() => 
                {
                    // Marks the order completed through the manager, with no confirmation prompt.
                    FieldWorkOrderDB_Manager.SetWorkOrderToCompleted(_FieldWorkOrderDB);
                    this.navigationState.navigationCoordinator.Back();
                });
            }
        }

        public ICommand CancelJobButtonPressed
        {
            get
            {
                return new Command(() => 
                {
                    // The confirm action is passed in the first callback slot and the second slot
                    // is null.
                    navigationState.navigationCoordinator.DisplayMessage("Confirm cancel?", "Are you sure you want to cancel this Job?", "Yes", "No", delegate ()
                    {
                        FarmContactDB fci = navigationState.theFarmContact;
                        // Checked again inside the callback, so an order that is already completed
                        // is not flagged, saved or left.
                        if (_FieldWorkOrderDB.completed == false && _FieldWorkOrderDB.completedWithChanges == false)
                        {
                            // A contact who is both farmer and consultant is recorded as cancelled
                            // by the farmer. A contact who is neither still has the order saved
                            // unchanged before going back.
                            if (fci.isFarmer)
                            {
                                _FieldWorkOrderDB.cancelledByFarmer = true;
                            }
                            else if (fci.isConsultant)
                            {
                                _FieldWorkOrderDB.cancelledByConsultant = true;
                            }

                            // Unlike the other commands, this one saves explicitly through Save
                            // with the user database.
                            FieldWorkOrderDB_Manager.Save(_FieldWorkOrderDB, navigationState.userDatabase);

                            navigationState.navigationCoordinator.Back();
                        }
                    }, null);
                    
                });
            }
        }

        public ICommand ReopenJobButtonPressed
        {
            get
            {
                return new Command(() => 
                {
                    // Reopening is done in the manager, and this screen does not refresh before
                    // going back.
                    FieldWorkOrderDB_Manager.ReopenWorkOrder(_FieldWorkOrderDB);
                    this.navigationState.navigationCoordinator.Back();
                });
            }
        }

        public ICommand CompletedMoreButtonPressed
        {
            get
            {
                return new Command(() => 
                {
                    // weed observation work orders are only scoutings, so don't carry over acreage to remain
                    if (_FieldWorkOrderDB.isWeedObservationWorkOrder)
                    {
                        // Scouting orders are marked completed as recommended straight away, with
                        // the current contact, and never reach the completion menu.
                        FieldWorkOrderDB_Manager.SetCompletedAsRecommended(_FieldWorkOrderDB, navigationState.theFarmContact);
                        navigationState.navigationCoordinator.Back();
                        return;
                    }
                    else
                    {
                        // Other orders open the completion menu screen for this order, and this
                        // screen does not navigate back itself.
                        this.navigationState.navigationCoordinator.DisplayFieldWorkOrderCompletedMenuScreen(_FieldWorkOrderDB);
                    }
                    
                });
            }
        }
    }

    /// <summary>
    /// Carries the order whose status is shown.
    /// </summary>
    public class FieldWorkOrder_JobStatus_Args
    {
        public FieldWorkOrderDB fieldWorkOrderDB { set; get; }
    }
}
