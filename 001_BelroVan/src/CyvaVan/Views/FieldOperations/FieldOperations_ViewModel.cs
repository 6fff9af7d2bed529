/*
 * Builds the Field Operations menu, where each work-order category shows its count of open orders
 * and opens its screen. RefreshData clears the menu items and rebuilds them from the farm captured
 * in the constructor, so the menu is empty until RefreshData runs. Most commands share the
 * inherited CommandHandlerIsRunning flag, which stops a second navigation from starting while one
 * is still awaited. Navigation itself is done by NavigationState.navigationCoordinator.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Input;
using Xamarin.Forms;

using BelroVan;
using BelroVan.Views.Menu;

namespace CyvaVan.Views.FieldOperations
{
	public class FieldOperations_ViewModel : GenericMenu_ViewModel
	{
		/// <summary>
		/// Set only in the constructor; RefreshData reads this field, not the current navigation
		/// state.
		/// </summary>
		FarmDB _FarmDB;


		/// <summary>
		/// Reset to zero at the start of every refresh, so counts never add up across calls.
		/// </summary>
		int NumberOfSeedJobs;
		int NumberOfSprayJobs;
		int NumberOfFertilizeJobs;
		int NumberOfHarvestJobs;
		int NumberOfFieldWorkJobs;
		public int NumberOfFieldScoutingJobs;


		public FieldOperations_ViewModel (NavigationState appNavigationState) : base(appNavigationState)
		{
			_FarmDB = appNavigationState.theFarm;

			MenuTitle = "Field Operations";

		}

		public override void RefreshData ()
		{
			MenuItems.Clear ();

			NumberOfSeedJobs = 0;
			NumberOfSprayJobs = 0;
			NumberOfFertilizeJobs = 0;
			NumberOfHarvestJobs = 0;
			NumberOfFieldWorkJobs = 0;
			NumberOfFieldScoutingJobs = 0;

			// With no farm, every count stays 0 and the menu is still built, with plain labels.
			if (_FarmDB != null) {
				// The user database comes from the global navigation state, not the one passed to
				// the constructor.
				var workOrders = FarmDB_Manager.OpenWorkOrders (_FarmDB, Global.navigationState.userDatabase);
				NumberOfSeedJobs = workOrders.Where (t => t.isSeedWorkOrder).ToList ().Count ();
				NumberOfSprayJobs = workOrders.Where (t => t.isSprayWorkOrder).Count ();
				// Orders flagged as both seed and fertilizer count only toward Seed/Fertilizer,
				// e.g. two such orders plus one fertilizer-only order give Seed 2 and Fertilize 1.
				NumberOfFertilizeJobs = workOrders.Where (t => t.isFertilizerWorkOrder && !t.isSeedWorkOrder).Count ();
				NumberOfHarvestJobs = workOrders.Where (t => t.isHarvestWorkOrder).Count ();
				NumberOfFieldWorkJobs = workOrders.Where (t => t.isFieldWorkWorkOrder).Count ();
				NumberOfFieldScoutingJobs = workOrders.Where (t => t.isWeedObservationWorkOrder).Count ();
			}

			// Items are added in a fixed order, which is the order the menu shows them in.
			MenuItems.Add (new MenuItemObject () {
				item = BuildMenuItemString ("Seed/Fertilizer", NumberOfSeedJobs),
				command = SeedFertilizeButtonPressed
			});
			MenuItems.Add (new MenuItemObject () {
				item = BuildMenuItemString ("Spray", NumberOfSprayJobs),
				command = SprayButtonPressed
			});

			MenuItems.Add (new MenuItemObject () {
				item = BuildMenuItemString ("Fertilize", NumberOfFertilizeJobs),
				command = FertilizeButtonPressed
			});

			MenuItems.Add (new MenuItemObject () {
				item = BuildMenuItemString ("Harvest", NumberOfHarvestJobs),
				command = HarvestButtonPressed
			});

			MenuItems.Add (new MenuItemObject () {
				item = BuildMenuItemString ("Field Work", NumberOfFieldWorkJobs),
				command = FieldWorkButtonPressed
			});

			MenuItems.Add (new MenuItemObject () {
				item = BuildMenuItemString ("Field Scouting Jobs", NumberOfFieldScoutingJobs),
				command = FieldScoutingJobsButtonPressed
			});

			// This entry opens the scouting screen directly and has no pending count.
			MenuItems.Add (new MenuItemObject () {
				item = "Field Scouting",
				command = ScoutFieldButtonPressed
			});

			MenuItems.Add (new MenuItemObject () {
				item = BuildMenuItemString ("Farm View (Beta)", NumberOfFieldScoutingJobs),
				command = ShowFarmView
			});

			// Ground Truth appears only while the debug flag is set.
			if (Global.Flags.IsDebug) {
				MenuItems.Add (new MenuItemObject () {
					item = "Ground Truth",
					command = GroundTruthButtonPressed
				});
			}

		}

		/// <summary>
		/// Appends the count only when it is positive, e.g. ("Spray", 3) gives "Spray (3 pending)"
		/// and ("Spray", 0) gives "Spray".
		/// </summary>
		string BuildMenuItemString (string baseName, int numberOfJobs)
		{
			StringBuilder stringBuilder = new StringBuilder (baseName);
			if (numberOfJobs > 0) {
				stringBuilder.Append (" (" + numberOfJobs + " pending)");
			}

			return stringBuilder.ToString ();
		}

		#region commands

		/// <summary>
		/// Each access creates a new Command. The shared flag makes a tap return at once while any
		/// guarded command is still awaiting, and it is cleared only after navigation completes.
		/// </summary>
		public ICommand SeedFertilizeButtonPressed {
			get {
				return new Command (async () => {

					//Don't allow the command to be called unless the currentCommand has finished
					if (CommandHandlerIsRunning == true)
						return;
					else
						CommandHandlerIsRunning = true;

					await NavigationState.navigationCoordinator.DisplaySeedFertilizeWorkOrdersScreen ();

					CommandHandlerIsRunning = false;

				});
			}
		}

		public ICommand SprayButtonPressed {
			get {
				return new Command (async () => {

					//Don't allow the command to be called unless the currentCommand has finished
					if (CommandHandlerIsRunning == true)
						return;
					else
						CommandHandlerIsRunning = true;
					
					// This command also raises IsLoadingData for the length of the navigation,
					// then clears it before releasing the shared flag.
					IsLoadingData = true;

					await NavigationState.navigationCoordinator.DisplaySprayWorkOrdersScreen ();

					IsLoadingData = false;

					CommandHandlerIsRunning = false;

				});
			}
		}

		public ICommand FertilizeButtonPressed {
			get {
				return new Command (async () => {

					//Don't allow the command to be called unless the currentCommand has finished
					if (CommandHandlerIsRunning == true)
						return;
					else
						CommandHandlerIsRunning = true;
					
					await NavigationState.navigationCoordinator.DisplayFertilizerWorkOrdersScreen ();

					CommandHandlerIsRunning = false;

				});
			}
		}

		public ICommand HarvestButtonPressed {
			get {
				return new Command (async () => {

					//Don't allow the command to be called unless the currentCommand has finished
					if (CommandHandlerIsRunning == true)
						return;
					else
						CommandHandlerIsRunning = true;
					
					await NavigationState.navigationCoordinator.DisplayHarvestWorkOrdersScreen ();

					CommandHandlerIsRunning = false;

				});
			}
		}

		public ICommand FieldWorkButtonPressed {
			get {
				return new Command (async () => {

					//Don't allow the command to be called unless the currentCommand has finished
					if (CommandHandlerIsRunning == true)
						return;
					else
						CommandHandlerIsRunning = true;
					
					await NavigationState.navigationCoordinator.DisplayFieldWorkWorkOrdersScreen ();

					CommandHandlerIsRunning = false;

				});
			}
		}

		public ICommand FieldScoutingJobsButtonPressed {
			get {
				return new Command (async () => {

					//Don't allow the command to be called unless the currentCommand has finished
					if (CommandHandlerIsRunning == true)
						return;
					else
						CommandHandlerIsRunning = true;
					
					await NavigationState.navigationCoordinator.DisplayFieldScoutingWorkOrdersScreen ();

					CommandHandlerIsRunning = false;

				});
			}
		}

		public ICommand ScoutFieldButtonPressed {
			get {
				return new Command (async () => {

					//Don't allow the command to be called unless the currentCommand has finished
					if (CommandHandlerIsRunning == true)
						return;
					else
						CommandHandlerIsRunning = true;
					
					await NavigationState.navigationCoordinator.DisplayScoutFieldScreen ();

					CommandHandlerIsRunning = false;

				});
			}
		}

		/// <summary>
		/// Created on first access and reused after that, unlike the other commands, which are
		/// rebuilt on every get.
		/// </summary>
		ICommand _showFarmView;
		public ICommand ShowFarmView {
			get {
				if (_showFarmView == null) {
					_showFarmView = new Command (async () => {

						await NavigationState.navigationCoordinator.ShowFarmViewSelectorPage ();

					});
				}
				return _showFarmView;
			}
		}

		/// <summary>
		/// Reached only through the debug-only menu entry added in RefreshData.
		/// </summary>
		public ICommand GroundTruthButtonPressed {
			get {
				return new Command (async () => {

					//Don't allow the command to be called unless the currentCommand has finished
					if (CommandHandlerIsRunning == true)
						return;
					else
						CommandHandlerIsRunning = true;
					
					await NavigationState.navigationCoordinator.DisplayGroundTruthScreen ();

					CommandHandlerIsRunning = false;

				});
			}
		}

		#endregion
	}
}
