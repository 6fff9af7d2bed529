/*
 * Builds the Farm Management menu. The constructor adds ten titled entries to the inherited
 * MenuItems list, and each is bound to a command that asks the shared navigation coordinator to
 * show one screen. Every command follows the same pattern: it checks and sets the inherited
 * CommandHandlerIsRunning flag, awaits the navigation call, then clears the flag, so a second tap
 * while a screen is still being shown is ignored. Only two commands pass arguments. The crops
 * screen gets the _IsAdministrator flag and the current year, and the fertility plan screen gets
 * the farm held in the navigation state.
 */
using System;
using System.Windows.Input;
using BelroVan.Views.Menu;
using Xamarin.Forms;

namespace BelroVan
{
    public class FarmManagement_ViewModel : GenericMenu_ViewModel
    {
        /// <summary>
        /// Farm contact record read by UserIsAdministrator; while it is null that property is
        /// false.
        /// </summary>
        private FarmContactDB _FarmContactDB;
        /// <summary>
        /// Flag handed to the crop plantings list screen by EditCropButtonPressed.
        /// </summary>
        private bool _IsAdministrator;
        /// <summary>
        /// True only when a contact is set and it is marked as farmer or consultant; either role
        /// alone is enough.
        /// </summary>
        private bool UserIsAdministrator
        {
            get
            {
                return (_FarmContactDB != null) && (_FarmContactDB.isFarmer || _FarmContactDB.isConsultant);
            }
        }

        /// <summary>
        /// Entries appear in the order they are added here. Each command property is read once at
        /// this point, so the Command stored in a MenuItemObject is the one created now, not a
        /// fresh one per tap.
        /// </summary>
        public FarmManagement_ViewModel(NavigationState appNavigationState) : base(appNavigationState)
        {
            MenuTitle = "Farm Management";
            MenuItems.Add(new MenuItemObject() { item = "Farm Navigation", command = EditFarmNavigationButtonPressed });

            MenuItems.Add(new MenuItemObject() { item = "Farm", command = EditFarmButtonPressed });
            MenuItems.Add(new MenuItemObject() { item = "Farm Equipment", command = FarmEquipmentButtonPressed });
            MenuItems.Add(new MenuItemObject() { item = "Fields", command = EditFarmFieldsButtonPressed });
            MenuItems.Add(new MenuItemObject() { item = "Crops", command = EditCropButtonPressed });
            MenuItems.Add(new MenuItemObject() { item = "Seed Rate Calculator", command = SeedRateCalcButtonPressed });
            MenuItems.Add(new MenuItemObject() { item = "Crop Acreage", command = ViewFarmCropAcreageButtonPressed });
            MenuItems.Add(new MenuItemObject() { item = "Blends", command = ViewBlendListButtonPressed });
            MenuItems.Add(new MenuItemObject() { item = "Fertility Plan", command = ShowFertilityPlan });
            MenuItems.Add(new MenuItemObject() { item = "History", command = HistoryButtonPressed });
        }

        /// <summary>
        /// Shows the farm list screen reached through the Farm Navigation entry.
        /// </summary>
        public ICommand EditFarmNavigationButtonPressed
        {
            get
            {
                return new Command(
                    async () => {
                        // Another command already holds the shared flag, so this tap is dropped
                        // rather than queued.
                        if (CommandHandlerIsRunning)
                        {
                            return;
                        }
                        // Set before the await so that taps arriving while the screen is being
                        // shown see the flag and return early.
                        CommandHandlerIsRunning = true;
                        await NavigationState.navigationCoordinator.Display_Navigation_FarmList_Screen();
                        // Cleared only after the navigation task completes. Because all menu
                        // commands share this one flag, this is the point where every entry
                        // becomes usable again.
                        CommandHandlerIsRunning = false;
                        return;
                    }
                );
            }
        }

        public ICommand EditFarmButtonPressed
        {
            get
            {
                return new Command(
                    async () => {
                        if (CommandHandlerIsRunning)
                        {
                            return;
                        }
                        CommandHandlerIsRunning = true;
                        await NavigationState.navigationCoordinator.DisplayEditFarmScreen();
                        CommandHandlerIsRunning = false;
                        return;
                    }
                );
            }
        }

        public ICommand EditFarmFieldsButtonPressed
        {
            get
            {
                return new Command(
                    async () => {
                        if (CommandHandlerIsRunning)
                        {
                            return;
                        }
                        CommandHandlerIsRunning = true;
                        await NavigationState.navigationCoordinator.DisplayEditFarmFieldsScreen();
                        CommandHandlerIsRunning = false;
                        return;
                    }
                );
            }
        }

        public ICommand FarmEquipmentButtonPressed
        {
            get
            {
                return new Command(
                    async () =>
                    {
                        if (CommandHandlerIsRunning)
                        {
                            return;
                        }
                        CommandHandlerIsRunning = true;
                        await NavigationState.navigationCoordinator.DisplayEquipmentScreen();
                        CommandHandlerIsRunning = false;
                        return;
                    }  
                );
            }
        }

        public ICommand EditCropButtonPressed
        {
            get
            {
                return new Command(
                    async () => {
                        if (CommandHandlerIsRunning)
                        {
                            return;
                        }
                        CommandHandlerIsRunning = true;
                        // DateTime.Now.Year is read at tap time from the device's local clock, so
                        // the list opens on the year that is current when pressed, not when the
                        // menu was built.
                        await NavigationState.navigationCoordinator.DisplayFarmCropPlantingsListScreen(this._IsAdministrator, DateTime.Now.Year);
                        CommandHandlerIsRunning = false;
                        return;
                    }
                );
            }
        }

        public ICommand SeedRateCalcButtonPressed
        {
            get
            {
                return new Command(
                    async () => {
                        if (CommandHandlerIsRunning)
                        {
                            return;
                        }
                        CommandHandlerIsRunning = true;
                        await NavigationState.navigationCoordinator.DisplaySeedRateCalcListScreen();
                        CommandHandlerIsRunning = false;
                        return;
                    }
                );
            }
        }

        public ICommand ViewFarmCropAcreageButtonPressed
        {
            get
            {
                return new Command(
                    async () => {
                        if (CommandHandlerIsRunning)
                        {
                            return;
                        }
                        CommandHandlerIsRunning = true;
                        // Passes no year, unlike the Crops entry, which fixes the current one.
                        await NavigationState.navigationCoordinator.DisplayCropAcreageCropYearScreen();
                        CommandHandlerIsRunning = false;
                        return;
                    }
                );
            }
        }

        public ICommand ViewBlendListButtonPressed
        {
            get
            {
                return new Command(
                    async () =>
                    {
                        if (CommandHandlerIsRunning)
                        {
                            return;
                        }
                        CommandHandlerIsRunning = true;
                        await NavigationState.navigationCoordinator.DisplayBlendListScreen();
                        CommandHandlerIsRunning = false;
                        return;
                    }
                );
            }
        }

        public ICommand ShowFertilityPlan
        {
            get
            {
                return new Command(
                    async () =>
                    {
                        if (CommandHandlerIsRunning)
                        {
                            return;
                        }
                        CommandHandlerIsRunning = true;
                        // Passes the farm currently held in NavigationState together with a
                        // constant true. The farm is read at tap time, so if it changes after the
                        // menu is built, the newer farm is used.
                        await NavigationState.navigationCoordinator.DisplayFertilityPlanListScreen(this.NavigationState.theFarm, true);
                        CommandHandlerIsRunning = false;
                        return;
                    }
                 );
            }
        }

        public ICommand HistoryButtonPressed
        {
            get
            {
                return new Command(
                    async () => {
                        if (CommandHandlerIsRunning)
                        {
                            return;
                        }
                        CommandHandlerIsRunning = true;
                        await NavigationState.navigationCoordinator.DisplayHistoryFieldListScreen();
                        CommandHandlerIsRunning = false;
                        return;
                    }
                );
            }
        }
    }
}
