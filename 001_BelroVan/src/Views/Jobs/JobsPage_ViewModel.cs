/*
 * Builds the jobs menu for the current farm. RefreshData clears MenuItems, reads the open work
 * orders once, and adds one entry for each work-order category that has pending jobs. Each entry
 * is bound to a command that opens that category's screen. Rows take alternating background
 * colours in the order they are added, and HasPendingJobs is set when any entry appears. The
 * commands share the inherited CommandHandlerIsRunning and IsLoadingData flags, so a second tap is
 * ignored while one navigation is still awaited. PendingJob is a separate holder that pairs a
 * name, a command and a count into one display label.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace BelroVan.Views.Jobs {
    public class JobsPage_ViewModel : BelroVan.Views.Menu.GenericMenu_ViewModel
    {
        private bool _hasPendingJobs;
        /// <summary>
        /// Raises the "HasPendingJobs" change notification on every set, even when the value does
        /// not change.
        /// </summary>
        public bool HasPendingJobs
        {
            get { return _hasPendingJobs; }
            set
            {
                _hasPendingJobs = value;
                OnPropertyChanged("HasPendingJobs");
            }
        }

        public JobsPage_ViewModel(NavigationState navigationState) : base(navigationState)
        {
        }

        /// <summary>
        /// Clears MenuItems first so repeated refreshes do not duplicate rows. When no farm is
        /// selected, nothing is added afterwards and the menu stays empty.
        /// </summary>
        public override void RefreshData()
        {
            MenuItems.Clear();
            // The flag starts false, so the first row added is LightGray, the second White, and so
            // on. It flips only when a row is actually added, so if only Spray and Harvest have
            // jobs, Spray is LightGray and Harvest is White.
            bool colorFlag = false;

            if (this.NavigationState.theFarm != null)
            {
                // Every count below filters this one list, so a work order that carries several
                // category flags is counted in each of those categories.
                var theJobs = FarmDB_Manager.OpenWorkOrders(this.NavigationState.theFarm, Global.navigationState.userDatabase);

                var totalShowSeedFertilizeJobs = theJobs.Where(t => t.isSeedWorkOrder == true).ToList().Count();
                // A row is added only when its count is above zero, so categories with no jobs get
                // no menu entry.
                if (totalShowSeedFertilizeJobs > 0)
                {
                    string itemText = String.Format("Seed/Fertilize - {0} Pending Jobs", totalShowSeedFertilizeJobs);
                    MenuItems.Add(new BelroVan.Views.Menu.MenuItemObject { 
                        item = itemText, 
                        command = ShowSeedFertilizeJobs,
                        bgColor = colorFlag ? Color.White : Color.LightGray
                    });

                    colorFlag = !colorFlag;
                }

                var totalShowSprayJobs = theJobs.Where(t => t.isSprayWorkOrder == true).ToList().Count();
                if (totalShowSprayJobs > 0)
                {
                    string itemText = String.Format("Spray - {0} Pending Jobs", totalShowSprayJobs);
                    MenuItems.Add(new BelroVan.Views.Menu.MenuItemObject { 
                        item = itemText, 
                        command = ShowSprayJobs,
                        bgColor = colorFlag ? Color.White : Color.LightGray
                    });

                    colorFlag = !colorFlag;
                }
                 
                // Leaves out orders that are also seed orders, because those are already counted
                // in the Seed/Fertilize row. For example, 2 fertilizer-only orders and 1
                // seed-plus-fertilizer order give Seed/Fertilize 1 and Fertilize 2.
                var totalShowFertilizeJobs = theJobs.Where(t => t.isFertilizerWorkOrder == true && t.isSeedWorkOrder == false).ToList().Count();
                if (totalShowFertilizeJobs > 0)
                {
                    string itemText = String.Format("Fertilize - {0} Pending Jobs", totalShowFertilizeJobs);
                    MenuItems.Add(new BelroVan.Views.Menu.MenuItemObject { 
                        item = itemText, 
                        command = ShowFertilizeJobs,
                        bgColor = colorFlag ? Color.White : Color.LightGray
                    });

                    colorFlag = !colorFlag;
                }



                var totalShowHarvestJobs = theJobs.Where(t => t.isHarvestWorkOrder == true).ToList().Count();
                if (totalShowHarvestJobs > 0)
                {
                    string itemText = String.Format("Harvest - {0} Pending Jobs", totalShowHarvestJobs);
                    MenuItems.Add(new BelroVan.Views.Menu.MenuItemObject{ 
                        item = itemText, 
                        command = ShowHarvestJobs,
                        bgColor = colorFlag ? Color.White : Color.LightGray
                    });

                    colorFlag = !colorFlag;
                }
                var totalShowFieldWorkJobs = theJobs.Where(t => t.isFieldWorkWorkOrder== true).ToList().Count();

                if (totalShowFieldWorkJobs > 0)
                {
                    string itemText = String.Format("Field Work - {0} Pending Jobs", totalShowFieldWorkJobs);
                    MenuItems.Add(new BelroVan.Views.Menu.MenuItemObject { 
                        item = itemText, 
                        command = ShowFieldWorkJobs,
                        bgColor = colorFlag ? Color.White : Color.LightGray
                    });


                    colorFlag = !colorFlag;

                }

                // The Field Scouting row counts orders flagged as weed observations.
                var numberOfWeedWorkOrders = theJobs.Count(t => t.isWeedObservationWorkOrder == true);

                if (numberOfWeedWorkOrders > 0)
                {
                    string itemText = string.Format("Field Scouting - {0} Pending Jobs", numberOfWeedWorkOrders);
                    MenuItems.Add(new BelroVan.Views.Menu.MenuItemObject { 
                        item = itemText, 
                        command = ShowFieldScoutingJobs,
                        bgColor = colorFlag ? Color.White : Color.LightGray
                    });
                    colorFlag = !colorFlag;
                }

                // This is true exactly when at least one row was added above.
                if ((totalShowFieldWorkJobs > 0) || (totalShowHarvestJobs > 0) || (totalShowFertilizeJobs > 0) || (totalShowSprayJobs > 0) || (totalShowSeedFertilizeJobs > 0) || (numberOfWeedWorkOrders > 0))
                {
                    HasPendingJobs = true;
                }

            }
        }

        /// <summary>
        /// Each get returns a new Command. Its handler ignores taps while CommandHandlerIsRunning
        /// is set and shows the loading state while the navigation coordinator opens the
        /// seed/fertilize screen. Both flags are cleared only after the await completes.
        /// </summary>
        public ICommand ShowSeedFertilizeJobs
        {
            get
            {
                return new Command(async () =>
                {
                    if (CommandHandlerIsRunning)
                        return;
                    CommandHandlerIsRunning = true;
                    IsLoadingData = true;

                    await this.NavigationState.navigationCoordinator.DisplaySeedFertilizeWorkOrdersScreen();
                    
                    IsLoadingData = false;
                    CommandHandlerIsRunning = false;
                    return;
                });

            }
        }


        /// <summary>
        /// Uses the same guard and loading pattern as ShowSeedFertilizeJobs to open the spray
        /// work-order screen.
        /// </summary>
        public ICommand ShowSprayJobs
        {
            get
            {
                return new Command(async () =>
                {
                    if (CommandHandlerIsRunning)
                        return;
                    CommandHandlerIsRunning = true;
                    IsLoadingData = true;
                                      
                    await this.NavigationState.navigationCoordinator.DisplaySprayWorkOrdersScreen();
                    
                    IsLoadingData = false;
                    CommandHandlerIsRunning = false;
                    return;
                });

            }
        }

        /// <summary>
        /// Uses the same guarded pattern to open the fertilizer work-order screen.
        /// </summary>
        public ICommand ShowFertilizeJobs
        {
            get
            {
                return new Command(async () =>
                {
                    if (CommandHandlerIsRunning)
                        return;
                    CommandHandlerIsRunning = true;
                    IsLoadingData = true;

                    await this.NavigationState.navigationCoordinator.DisplayFertilizerWorkOrdersScreen();

                    IsLoadingData = false;
                    CommandHandlerIsRunning = false;
                    return;
                });

            }
        }

        /// <summary>
        /// Uses the same guarded pattern to open the harvest work-order screen.
        /// </summary>
        public ICommand ShowHarvestJobs
        {
            get
            {
                return new Command(async () =>
                {
                    if (CommandHandlerIsRunning)
                        return;
                    CommandHandlerIsRunning = true;
                    IsLoadingData = true;
                   
                    await this.NavigationState.navigationCoordinator.DisplayHarvestWorkOrdersScreen();

                    IsLoadingData = false;
                    CommandHandlerIsRunning = false;
                    return;
                });

            }
        }


        /// <summary>
        /// Uses the same guarded pattern to open the field work work-order screen.
        /// </summary>
        public ICommand ShowFieldWorkJobs
        {
            get
            {
                return new Command(async () =>
                {
                    if (CommandHandlerIsRunning)
                        return;
                    CommandHandlerIsRunning = true;
                    IsLoadingData = true;
                   
                    await this.NavigationState.navigationCoordinator.DisplayFieldWorkWorkOrdersScreen();
                    

                    IsLoadingData = false;
                    CommandHandlerIsRunning = false;
                    return;
                });

            }
        }

        /// <summary>
        /// Uses the same guarded pattern to open the field scouting work-order screen.
        /// </summary>
        public ICommand ShowFieldScoutingJobs
        {
            get
            {
                return new Command(async () =>
                {
                    if (CommandHandlerIsRunning)
                        return;
                    CommandHandlerIsRunning = true;
                    IsLoadingData = true;

                    await this.NavigationState.navigationCoordinator.DisplayFieldScoutingWorkOrdersScreen();


                    IsLoadingData = false;
                    CommandHandlerIsRunning = false;
                    return;
                });

            }
        }



    }

    /// <summary>
    /// Holds the label, command and count for one pending-job entry.
    /// </summary>
    public class PendingJob
    {
        public string Name { get; set; }
        public ICommand ButtonCommand { get; set; }
        public int JobsToDo { get; set; }

        /// <summary>
        /// Builds the label from the name and count. For example, Name "Spray" with JobsToDo 3
        /// gives "Spray (3 Pending)".
        /// </summary>
        public string NameAndCount
        {
            get
            {
                return Name + " (" + JobsToDo + " Pending)";
            }
        }
    }

}
