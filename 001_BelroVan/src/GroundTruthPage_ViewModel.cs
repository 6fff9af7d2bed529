/*
 * Builds the Ground Truth menu with four entries. There is a jobs entry, a by-field entry that
 * opens the field list screen, and two map entries. The map entries gather field records into
 * orange-filled FarmAndField items, one for the current farm's fields and one across every farm in
 * the user database.
 */
using System.Collections.Generic;
using System.Windows.Input;
using BelroVan.Views.Menu;
using Xamarin.Forms;

namespace BelroVan
{
    public class GroundTruthPage_ViewModel : GenericMenu_ViewModel
    {
        FarmDB _FarmDB;
        /// <summary>
        /// navigationState.theFarm must be set, because the third entry's title is built from its
        /// farmName; for a farm named North it reads "Map of North Fields".
        /// </summary>
        public GroundTruthPage_ViewModel(NavigationState navigationState) : base(navigationState)
        {
            MenuTitle = "Ground Truth";
            _FarmDB = navigationState.theFarm;
            string title = "Map of " + _FarmDB.farmName + " Fields";
            // Wire up the actions
            MenuItems.Add(new MenuItemObject() { item = "Ground Truth Jobs", command = ShowGroundTruthJobs });
            MenuItems.Add(new MenuItemObject() { item = "By Field", command = ShowByField });
            MenuItems.Add(new MenuItemObject() { item = title, command = ThisFarmsFieldsMap });
            MenuItems.Add(new MenuItemObject() { item = "Map of Multiple Farms Fields", command = MultipleFarmsFieldsMap });
        }

        public ICommand ShowGroundTruthJobs
        {
            get
            {
                return new Command(
                    () => {
                        
                        return;
                    }
                );
            }
        }

        public ICommand ShowByField
        {
            get
            {
                return new Command(
                    () => {
                        // The navigation call is started without await and without the
                        // CommandHandlerIsRunning guard that the FarmManagement_ViewModel commands
                        // use.
                        NavigationState.navigationCoordinator.DisplayGroundTruthFieldListScreen();
                        return;
                    }
                );
            }
        }

        public ICommand ThisFarmsFieldsMap
        {
            get
            {
                return new Command(
                    () => {
                        List<XamarinForms_GoogleMaps_FieldPicker_FarmAndField> fieldList = new List<XamarinForms_GoogleMaps_FieldPicker_FarmAndField>();
                        // The true argument is the same value GroundTruthFieldList_ViewModel
                        // passes while _ShowInactiveFields is false.
                        foreach (FieldDB field in FarmDB_Manager.Fields(_FarmDB, Global.navigationState.userDatabase, true))
                        {
                            fieldList.Add(new XamarinForms_GoogleMaps_FieldPicker_FarmAndField() { FarmDB = _FarmDB, FieldDB = field, FillColor= Color.Orange });
                        }
                        return;
                    }
                );
            }
        }

        public ICommand MultipleFarmsFieldsMap
        {
            get
            {
                return new Command(
                    () => {
                        List<XamarinForms_GoogleMaps_FieldPicker_FarmAndField> fieldList = new List<XamarinForms_GoogleMaps_FieldPicker_FarmAndField>();
                        // Covers every farm returned by the user database, and pairs each field
                        // with its own farm rather than with _FarmDB.
                        List<FarmDB> farms = NavigationState.userDatabase.Farms();
                        foreach (FarmDB farm in farms)
                        {
                            foreach (var field in FarmDB_Manager.Fields(farm, NavigationState.userDatabase, true))
                            {
                                fieldList.Add(new XamarinForms_GoogleMaps_FieldPicker_FarmAndField() { FarmDB = farm, FieldDB = field, FillColor = Color.Orange });
                            }
                        }
                        return;
                    }
                );
            }
        }
    }
}
