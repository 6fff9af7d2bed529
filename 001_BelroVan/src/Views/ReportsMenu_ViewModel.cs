/*
 * Builds the Reports menu on top of the generic menu view model: a title and two entries, each
 * bound to a command that navigates through the shared navigation coordinator. Both commands use
 * the base class's CommandHandlerIsRunning flag, so while either navigation is being awaited, taps
 * on either entry return at once.
 */
using BelroVan.Views.Menu;
using BelroVan.Views.Reports;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace BelroVan.Views
{
    public class ReportsMenu_ViewModel : GenericMenu_ViewModel
    {
        public ReportsMenu_ViewModel(NavigationState navigationState) : base(navigationState)
        {
            MenuTitle = "Reports";
            // The command getters run here, once, so each menu item keeps the Command instance
            // created at construction.
            MenuItems.Add(new MenuItemObject { item = "Fertility Plan", command = ShowFertilityPlanReport });
            MenuItems.Add(new MenuItemObject { item = "VR Reports", command = ShowVRReports });
        }

        public ICommand ShowVRReports
        {
            get
            {
                return new Command(async () =>
                {
                    if (CommandHandlerIsRunning) return;
                    CommandHandlerIsRunning = true;

                    // The field selection screen gets a callback. When a farm, field and crop year
                    // are chosen, the callback opens the VR report for that choice.
                    await NavigationState.navigationCoordinator.DisplayVRReportSelectFieldScreen(
                        new VRReportFieldSelectedEvent(async (FarmDB farm, FieldDB field, int cropYear) =>
                        {
                            await NavigationState.navigationCoordinator.DisplayVRReport(farm, field, cropYear);
                        }));

                    // The flag is cleared only after the await, so the next tap goes through once
                    // the selection screen call has completed.
                    CommandHandlerIsRunning = false;
                });
            }
        }

        public ICommand ShowFertilityPlanReport
        {
            get => new Command(
                async () =>
                {
                    if (CommandHandlerIsRunning) return;
                    CommandHandlerIsRunning = true;

                    // Opens the fertility plan list for the current farm held in the shared
                    // navigation state.
                    await NavigationState.navigationCoordinator.DisplayFertilityPlanListScreen(NavigationState.theFarm, false);

                    CommandHandlerIsRunning = false;
                });
        }

    }
}
