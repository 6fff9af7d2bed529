/*
 * Backs a farm page whose two commands open the farm view map, either for the active farm alone or
 * for farms the user picks from a list. MapLoading stops a second tap from starting another load
 * while one is in progress. ShowFarmViewMap pairs each farm with its field list and hands the set
 * to the navigation coordinator.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using BelroVan;
using BelroVan.Views.FarmView;
using Xamarin.Forms;

namespace JalmeDor.View_Models
{
    public class FarmViewPage_ViewModel : ViewModel_Base
    {
        private FarmDB _activeFarm;

        /// <summary>
        /// Taken from the navigation state at construction; the setter raises no change
        /// notification.
        /// </summary>
        public FarmDB ActiveFarm
        {
            get { return _activeFarm; }
            set { _activeFarm = value;}
        }

        private bool _mapLoading;

        /// <summary>
        /// Set true before a map opens. This class clears it only when farm selection comes back
        /// empty, so after a map is shown it stays true here.
        /// </summary>
        public bool MapLoading
        {
            get { return _mapLoading; }
            set
            {
                _mapLoading = value;
                OnPropertyChanged("MapLoading");
            }
        }

        public FarmViewPage_ViewModel(NavigationState _navigationState) : base(_navigationState)
        {
            ActiveFarm = _navigationState.theFarm;
        }

        #region BindCommands

        private ICommand _farmFieldMapPressed;
        public ICommand FarmFieldMapPressed
        {
            get
            {
                // Built once and cached, so bindings always get the same command instance.
                if (_farmFieldMapPressed == null)
                {
                    _farmFieldMapPressed = new Command(async () =>
                    {
                        if (MapLoading)
                            return;
                        
                        MapLoading = true;

                        // A null list means only the active farm is shown.
                        await ShowFarmViewMap(null);

                    }, () => true);
                }

                return _farmFieldMapPressed;
            }
        }

        private ICommand _multipleFieldMapPressed;

        public ICommand MultipleFieldMapPressed
        {
            get
            {
                if (_multipleFieldMapPressed == null)
                {
                    _multipleFieldMapPressed = new Command(async () =>
                    {

                        if (MapLoading)
                            return;
                        
                        MapLoading = true;

                        List<GlobalFarmDB> farmList =
                            await navigationState.navigationCoordinator.SelectFarmList();

                        // The selection modal is closed whatever it returned.
                        await navigationState.navigationCoordinator.PopModal();

                        // A null or empty selection clears the flag, so the buttons work again.
                        if (farmList != null && farmList.Count > 0)
                        {
                            await ShowFarmViewMap(farmList);
                        }
                        else
                        {
                            MapLoading = false;
                        }

                    }, () => true);
                }

                return _multipleFieldMapPressed;
            }
        }
        #endregion

        public async Task ShowFarmViewMap(List<GlobalFarmDB> farmList)
        {
            List<FarmView_FarmAndFields> faf = new List<FarmView_FarmAndFields>();
            if (farmList == null)
            {
                // Active farm only: one entry with its fields read from the user database.
                FarmView_FarmAndFields farmAndFields = new FarmView_FarmAndFields
                {
                    FarmDB = ActiveFarm,
                    FieldList = FarmDB_Manager.Fields(ActiveFarm,
                        BelroVan.Global.navigationState.userDatabase, true)
                };
                faf.Add(farmAndFields);
            }
            else
            {
                foreach (GlobalFarmDB gfarm in farmList)
                {
                    // Each picked farm is looked up by ID in the user database and added in the
                    // order selected.
                    FarmDB farm = FarmDB_Manager.getFarm(gfarm.FarmID,
                        Global.navigationState.userDatabase);
                    FarmView_FarmAndFields farmAndFields = new FarmView_FarmAndFields
                    {
                        FarmDB = farm,
                        FieldList = FarmDB_Manager.Fields(
                            farm, Global.navigationState.userDatabase, true)
                    };
                    faf.Add(farmAndFields);
                }    
            }

            await navigationState.navigationCoordinator.DisplayFarmViewScreen(faf);
        }
    }
}
