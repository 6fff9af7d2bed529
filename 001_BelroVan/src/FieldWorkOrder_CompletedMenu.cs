/*
 * Builds the completion menu for a field work order: a title taken from the order's type, and up
 * to three menu entries whose labels use a past-tense verb for that type. RefreshData works out
 * the verb and the acres still open. It then adds "exactly as planned", an optional "remaining
 * acres" and "with changes" entries to the inherited MenuItems list, each bound to a command. The
 * first two commands record completion through FieldWorkOrderDB_Manager and navigate away. The
 * third builds a field operation for the remaining acres and opens the field operation screen.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

using System.Windows.Input;
using BelroVan.Views.Menu;
using System.Globalization;

namespace BelroVan
{
    public class FieldWorkOrder_CompletedMenu_ViewModel : GenericMenu_ViewModel
    {
        private FieldWorkOrder_CompletedMenu_Args args;
        private FieldWorkOrderDB _FieldWorkOrderDB;

        /// <summary>
        /// Each cell is created on the first refresh and reused afterwards; later refreshes only
        /// rewrite its label.
        /// </summary>
        CRCell_SingleLabelButton CompletedAsRecommendedButton;
        CRCell_SingleLabelButton CompletedRemainingAcresButton;
        CRCell_SingleLabelButton CompletedWithChangesButton;

        /// <summary>
        /// Flags are tested in a fixed order and the first true one wins, so an order flagged both
        /// seed and fertilizer is titled "Seed/Fertilize Job". With no order, or no flag set, the
        /// title stays "Complete".
        /// </summary>
        public string MenuTitle
        {
            get { 
                string returnString = "Complete";
                if (_FieldWorkOrderDB != null)
                {
                    if (_FieldWorkOrderDB.isSeedWorkOrder)
                    {
                        returnString = "Seed/Fertilize Job";
                    }
                    else if (_FieldWorkOrderDB.isFertilizerWorkOrder)
                    {
                        returnString = "Fertilizer Job";
                    }
                    else if (_FieldWorkOrderDB.isSprayWorkOrder)
                    {
                        returnString = "Spray Job";
                    }
                    else if (_FieldWorkOrderDB.isVariableRateWorkOrder)
                    {
                        returnString = "VR Job";
                    }
                    else if (_FieldWorkOrderDB.isHarvestWorkOrder)
                    {
                        returnString = "Harvest Job";
                    }
                    else if (_FieldWorkOrderDB.isWeedObservationWorkOrder)
                    {
                        returnString = "Scouting Job";
                    }
                    else if (_FieldWorkOrderDB.isFieldWorkWorkOrder)
                    {
                        returnString = "Fieldwork Job";
                    }
                }

                return returnString;
            }
        }
        public FieldWorkOrder_CompletedMenu_ViewModel(NavigationState navigationState, FieldWorkOrder_CompletedMenu_Args _args) : base(navigationState)
        {
            args = _args;

            RefreshData();
        }

        public void RefreshData()
        {
            if (args != null)
            {
                _FieldWorkOrderDB = args.fieldWorkOrderDB;
            }
            else
            {
                _FieldWorkOrderDB = null;
            }

            // The verb chain has no variable-rate branch, so an order whose only flag is
            // variable-rate keeps "???" in every label.
            string operationVerbString = "???";
            if (_FieldWorkOrderDB.isSeedWorkOrder)
            {
                operationVerbString = "Seeded";
            }
            else if (_FieldWorkOrderDB.isFertilizerWorkOrder)
            {
                operationVerbString = "Fertilized";
            }
            else if (_FieldWorkOrderDB.isSprayWorkOrder)
            {
                operationVerbString = "Sprayed";
            }
            else if (_FieldWorkOrderDB.isFieldWorkWorkOrder)
            {
                operationVerbString = "Worked";
            }
            else if (_FieldWorkOrderDB.isHarvestWorkOrder)
            {
                operationVerbString = "Harvested";
            }
            else if (_FieldWorkOrderDB.isWeedObservationWorkOrder)
            {
                operationVerbString = "Scouted";
            }

            // Remaining acres are the order's acres minus the acres of every recorded operation.
            // For example, 100 planned acres with operations of 30 and 25 leaves 45.
            double acreage = _FieldWorkOrderDB.acres;
            List<FieldOperationDB> fieldOperations = FieldWorkOrderDB_Manager.FieldOperations(_FieldWorkOrderDB);
            foreach (FieldOperationDB fieldOperation in fieldOperations)
            {
                acreage -= fieldOperation.acres;
            }

            if (CompletedAsRecommendedButton == null)
            {
                CompletedAsRecommendedButton = new CRCell_SingleLabelButton();
                CompletedAsRecommendedButton.ShowAccessory = true;
                CompletedAsRecommendedButton.ShowSeparator = true;
                CompletedAsRecommendedButton.WrapLabel = true;
            }
            CompletedAsRecommendedButton.label = operationVerbString + " Exactly As Planned";
            // Each entry copies the label text as it is at this moment, and keeps no live link to
            // the cell.
            MenuItems.Add(new MenuItemObject()
            {
                item = CompletedAsRecommendedButton.label,
                command = CompletedAsRecommendedButtonPressed
            });

            // This entry is shown only when at least one operation exists. For the example above,
            // a seed order reads "Seeded Remaining 45 Acres As Planned".
            if (fieldOperations.Count > 0)
            {
                if (CompletedRemainingAcresButton == null)
                {
                    CompletedRemainingAcresButton = new CRCell_SingleLabelButton();
                    CompletedRemainingAcresButton.ShowAccessory = true;
                    CompletedRemainingAcresButton.ShowSeparator = true;
                    CompletedRemainingAcresButton.WrapLabel = true;
                }
                CompletedRemainingAcresButton.label = operationVerbString + " Remaining " + acreage.ToString("0.##", CultureInfo.InvariantCulture) + " Acres As Planned";
                MenuItems.Add(new MenuItemObject()
                {
                    item = CompletedRemainingAcresButton.label,
                    command = CompletedRemainingAcresButtonPressed
                });
            }

            if (CompletedWithChangesButton == null)
            {
                CompletedWithChangesButton = new CRCell_SingleLabelButton();
                CompletedWithChangesButton.ShowAccessory = true;
                CompletedWithChangesButton.ShowSeparator = true;
                CompletedWithChangesButton.WrapLabel = true;
            }
            CompletedWithChangesButton.label = operationVerbString + " With Changes";
            MenuItems.Add(new MenuItemObject()
            {
                item = CompletedWithChangesButton.label,
                command = CompletedWithChangesButtonPressed
            });
        }

        public ICommand CompletedAsRecommendedButtonPressed
        {
            get
            {
                // Unlike the other two commands, this one awaits RemoveXPagesAndPop(1) instead of
                // calling Back.
                return new Command(async () =>
                {
                    FieldWorkOrderDB_Manager.SetCompletedAsRecommended(_FieldWorkOrderDB, this.NavigationState.theFarmContact);
                    await this.NavigationState.navigationCoordinator.RemoveXPagesAndPop(1);
                });
            }
        }

        public ICommand CompletedRemainingAcresButtonPressed
        {
            get
            {
                return new Command(() =>
                {
                    // Marks the remaining acres as done through the manager, passing the current
                    // farm contact.
                    FieldWorkOrderDB_Manager.SetCompleteRemainingAcres(_FieldWorkOrderDB, this.NavigationState.theFarmContact);
                    this.NavigationState.navigationCoordinator.Back();
                });
            }
        }

        public ICommand CompletedWithChangesButtonPressed
        {
            get
            {
                return new Command(() =>
                {
                    // The manager prepares an operation for the remaining acres, and the screen is
                    // opened with true as its second argument. This menu does not navigate back
                    // itself.
                    FieldOperationObject fieldOperationObject = FieldWorkOrderDB_Manager.GetFieldOperationObjectForRemainingAcres(_FieldWorkOrderDB, this.NavigationState.theFarmContact);

                    this.NavigationState.navigationCoordinator.DisplayFieldOperationScreen(fieldOperationObject, true);
                });
            }
        }
    }

    /// <summary>
    /// Carries the order whose completion menu is shown.
    /// </summary>
    public class FieldWorkOrder_CompletedMenu_Args
    {
        public FieldWorkOrderDB fieldWorkOrderDB { set; get; }
    }

}
