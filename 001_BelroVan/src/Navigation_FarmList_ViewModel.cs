/*
 * Lists the user's farms as tappable cells and opens the navigation screen for the farm a cell
 * carries. RefreshData rebuilds the cells from the user database on each call. CellPressed
 * receives a cell's Tag, which is the FarmDB the cell was built from.
 */
using RenraTec.Models;
using System.Collections.Generic;
using RenraTec;
using RenraTec.Models.FileSync;
using BelroVan.ResX;

namespace BelroVan
{
    public class Navigation_FarmList_ViewModel : ViewModel_Base
    {
        public string ScreenTitle
        {
            get { return AppResources.Navigation_NavigateTo; }
        }

        List<FarmDB> _Farms = new List<FarmDB>();
        List<FarmDB> Farms { get => _Farms; }

        public Navigation_FarmList_ViewModel(NavigationState navigationState) : base(navigationState)
        {
            _Farms = new List<FarmDB>();
            RefreshData();
        }

        public override void RefreshData()
        {
            // Clears the cells first, so repeated refreshes replace the list instead of appending
            // to it.
            _cells.Clear();
            UserDatabase userDatabase = navigationState.userDatabase;
            _Farms = userDatabase.Farms();
            bool alternateColor = false;
            foreach (FarmDB farmDB in _Farms)
            {
                CRCell_SingleLabelButton cell = new CRCell_SingleLabelButton();
                cell.label = farmDB.farmName;
                // Stores the FarmDB as the Tag so the press command can pass it straight to
                // navigation.
                cell.Tag = farmDB;
                cell.ShowSeparator = true;
                cell.ShowAccessory = true;
                _cells.Add(cell);
                alternateColor = !alternateColor;
            }
        }
        public System.Windows.Input.ICommand CellPressed
        {
            get
            {
                return new Xamarin.Forms.Command<object>(async (tag) =>
                {
                    // Tags that are not a FarmDB are ignored, and no screen opens for them.
                    if (tag is FarmDB)
                    {
                        FarmDB farm = (FarmDB)tag;
                        await navigationState.navigationCoordinator.Display_Navigation_Farm_Screen(farm);
                    }
                });
            }
        }
    }
}
