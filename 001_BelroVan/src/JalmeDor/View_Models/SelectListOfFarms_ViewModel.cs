/*
 * Shows the user's global farms as a checklist and delivers the choice once, through
 * CompletionResult. The left button completes it with an empty list and the right button with the
 * checked farms.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using BelroVan;
using Xamarin.Forms;

namespace JalmeDor.View_Models
{
    public class SelectListOfFarms_ViewModel: ViewModel_Base
    {
        #region Observable Properties

        private ObservableCollection<FarmSelectorObject> _allFarmsList;
        public ObservableCollection<FarmSelectorObject> AllFarmsList 
        {
            get
            {
                return _allFarmsList;
            }
            set
            {
                _allFarmsList = value;
                OnPropertyChanged("AllFarmsList");
            }
        }
        #endregion

        #region DataNeededByCompletionResult
        /// <summary>
        /// Created once per view model, so the result can be set only once. A second button press
        /// would call SetResult on a completed source, which throws InvalidOperationException.
        /// </summary>
        private TaskCompletionSource<List<GlobalFarmDB>> _CompletionSource = new TaskCompletionSource<List<GlobalFarmDB>>();

        public Task<List<GlobalFarmDB>> CompletionResult
        {
            get
            {
                return _CompletionSource.Task;
            }
        }

        #endregion

        public SelectListOfFarms_ViewModel(NavigationState _navigationState) : base(_navigationState)
        {

            LeftButtonVisible = true;
            RightButtonVisible = true;
            AllFarmsList = new ObservableCollection<FarmSelectorObject>();

            RefreshData();

        }
        /// <summary>
        /// Rebuilds the whole list from the global database, so every check mark returns to
        /// unchecked.
        /// </summary>
        public override void RefreshData()
        {
            AllFarmsList.Clear();
            List<GlobalFarmDB> farmsList = ClientDeviceUserDB_Manager.GlobalFarms(navigationState.ClientDeviceUserDB, Global.navigationState.globalDatabase);

            foreach (GlobalFarmDB farmDB in farmsList)
            {
                FarmSelectorObject newObj = new FarmSelectorObject();
                newObj.Checked = false;
                newObj.FarmDB = farmDB;
                AllFarmsList.Add(newObj);
            }
        }



        public ICommand LeftButtonPressed
        {
            get
            {
                return new Command(() =>
                {
                    List<GlobalFarmDB> result = new List<GlobalFarmDB>();


                    // Gives back an empty list, not null, so a caller sees "no farms" the same way
                    // as a right-button press with nothing ticked.
                    _CompletionSource.SetResult(result);
                });
            }
        }

        public ICommand RightButtonPressed
        {
            get
            {
                return new Command(() =>
                {
                    // Keeps the checked farms in the order they are shown.
                    List<GlobalFarmDB> result = AllFarmsList.Where(f => f.Checked == true).Select(g => g.FarmDB).ToList();



                    _CompletionSource.SetResult(result);
                });
            }
        }
    }

    /// <summary>
    /// Pairs a farm with its checkbox state. Checked is a plain property with no change
    /// notification.
    /// </summary>
    public class FarmSelectorObject
    {
        public GlobalFarmDB FarmDB { get; set; }
        public bool Checked { get; set; }
    }
}
