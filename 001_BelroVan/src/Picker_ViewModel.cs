/*
 * Backs a searchable pick list that shows its items in batches of 100 and reports the chosen item
 * through a callback before going back. The constructor copies the items from Picker_Args into two
 * collections: UnfilteredCells keeps every item, and PickerCells holds the current search result.
 * PickerCellsToDisplay is the bound list. It starts with the first batch of PickerCells and grows
 * through LoadMorePickerCellsCommand, while numberLoaded tracks how far it has got. Setting
 * SearchStringText rebuilds PickerCells from UnfilteredCells and resets the shown batch, and
 * ItemSelected hands the selected cell's Tag to the callback.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace BelroVan
{
    public class Picker_ViewModel : ViewModel_Base
    {
        /// <summary>
        /// Every assignment refilters at once, so each typed character clears and refills both
        /// PickerCells and PickerCellsToDisplay.
        /// </summary>
        public string SearchStringText {
            get => _searchStringText;
            set {
                _searchStringText = value;
                OnPropertyChanged("SearchStringText");
                FilterSelection(value);
            }
        }

        public bool ShowSearch {
            get => _showSearch;
            set {
                _showSearch = value;
                OnPropertyChanged("ShowSearch");
            }
        }

        public PickerCellData SelectedCell {
            get => selectedCell;
            set {
                selectedCell = value;
                OnPropertyChanged("SelectedCell");
            }
        }

        public string ScreenTitle { get => _ScreenTitle; }

        public ObservableCollection<PickerCellData> PickerCells {
            get => pickerCells;
            set {
                pickerCells = value;
                OnPropertyChanged("PickerCells");
            }
        }
        public ObservableCollection<PickerCellData> UnfilteredCells {
            get => unfilteredCells;
            set {
                unfilteredCells = value;
                OnPropertyChanged("UnfilteredCells");
            }
        }

        private bool _isLoading;
        /// <summary>
        /// Number of items already in PickerCellsToDisplay; LoadMorePickerCells skips this many
        /// items of PickerCells to find the next batch.
        /// </summary>
        private int numberLoaded;
        
        public bool IsLoading
        {
            get => _isLoading;
            private set
            {
                _isLoading = value;
                OnPropertyChanged("IsLoading");
            }
        }


        public Command LoadMorePickerCellsCommand { get; set; }


        private Picker_Args args;
        private string _searchStringText;
        private bool _showSearch;
        private string _ScreenTitle = "";

        private PickerCellData selectedCell;
        private ObservableCollection<PickerCellData> pickerCells;
        private ObservableCollection<PickerCellData> unfilteredCells;

        /// <summary>
        /// Size of each page. For example, with 250 matching items the list shows 100, then 200,
        /// then 250, and after that further load requests return at once.
        /// </summary>
        private int batchSize = 100;


        public Picker_ViewModel(NavigationState navigationState, Picker_Args pickerArgs) : base(navigationState)
        {
            args = pickerArgs;
            PickerCells = new ObservableCollection<PickerCellData>();
            UnfilteredCells = new ObservableCollection<PickerCellData>();
            LoadMorePickerCellsCommand = new Command(LoadMorePickerCells);
            _ScreenTitle = args.ScreenTitle;
            ShowSearch = args.ShowSearchBar;
            IsLoading = false;

            // InitUnfiltered must fill PickerCells before the next line takes the first batch from
            // it.
            InitUnfiltered();
            PickerCellsToDisplay = new ObservableRangeCollection<PickerCellData>(PickerCells.Take(batchSize).ToList());
            numberLoaded = PickerCellsToDisplay.Count();
        }

        private ObservableRangeCollection<PickerCellData> pickerCellsToDisplay;
        public ObservableRangeCollection<PickerCellData> PickerCellsToDisplay
        {
            get => pickerCellsToDisplay;
            set
            {
                pickerCellsToDisplay = value;
                OnPropertyChanged("PickerCellsToDisplay");
            }
        }
        async void LoadMorePickerCells()
        {
            // The IsLoading guard keeps overlapping requests, such as repeated end-of-list events,
            // from adding the same batch twice. The count check stops once every item of
            // PickerCells is shown.
            if (this.IsLoading || numberLoaded >= PickerCells.Count) { return; }

            this.IsLoading = true;

            // The short await yields so the IsLoading change can reach the view before the batch
            // is added.
            await Task.Delay(10);

            PickerCellsToDisplay.AddRange(PickerCells.Skip(numberLoaded).Take(batchSize), NotifyCollectionChangedAction.Add);
            // Recounting the display list, rather than adding batchSize, keeps numberLoaded right
            // when the last batch is short.
            numberLoaded = PickerCellsToDisplay.Count();
            this.IsLoading = false;
        }

        /// <summary>
        /// PickerItems wins when both lists are set, and with neither set both collections stay
        /// empty. Plain items use the string as both label and Tag. Pair items show the Value and
        /// keep the whole pair as Tag, so the key can be returned later.
        /// </summary>
        private void InitUnfiltered() {
            if (args.PickerItems != null) {
                foreach (string item in args.PickerItems) {
                    var pickerCellData = new PickerCellData {
                        label = item,
                        Tag = item
                    };
                    UnfilteredCells.Add(pickerCellData);
                    PickerCells.Add(pickerCellData);
                }
            } else if (args.PickerAndIDItems != null) {
                foreach (KeyValuePair<string,string> item  in args.PickerAndIDItems) {
                    var pickerCellData = new PickerCellData {
                        label = item.Value,
                        Tag = item
                    };
                    UnfilteredCells.Add(pickerCellData);
                    PickerCells.Add(pickerCellData);
                }
            }
        }

        /// <summary>
        /// Restarts from the first batch each time. Both lists are emptied, and PickerCells is
        /// refilled with the matches or, for empty text, with every unfiltered item. numberLoaded
        /// is then reset to the new display count.
        /// </summary>
        private void FilterSelection(string searchText) {
            PickerCells.Clear();
            PickerCellsToDisplay.Clear();
            if (searchText.Length > 0) {
                FilterPickerItems(searchText);
            } else {
                foreach(var pcd in UnfilteredCells) {
                    PickerCells.Add (pcd);
                }
            }
            PickerCellsToDisplay.AddRange(PickerCells.Take(batchSize), NotifyCollectionChangedAction.Add);
            numberLoaded = PickerCellsToDisplay.Count();
        }
        /// <summary>
        /// Matching ignores case through ToLowerInvariant. A single character must start the label,
        /// while longer text may appear anywhere: "c" matches "Canola" but not "Rice", and "ce"
        /// matches "Rice".
        /// </summary>
        private void FilterPickerItems(string TextToSearch) {
            if (TextToSearch.Length == 1) {
                UnfilteredCells.Where(item => (item.label.ToLowerInvariant().StartsWith(TextToSearch.ToLowerInvariant()))).ToList().ForEach(item => {
                    PickerCells.Add(item);
                });
            } else {
                UnfilteredCells.Where(item => (item.label.ToLowerInvariant().Contains(TextToSearch.ToLowerInvariant()))).ToList().ForEach(item => {
                    PickerCells.Add(item);
                });
            }
        }

        /// <summary>
        /// A new Command is built on each read. The callback runs on a worker task. The
        /// continuation returns on the synchronization context that is current when the command
        /// runs, and it runs whether or not the callback threw.
        /// </summary>
        public System.Windows.Input.ICommand ItemSelected {
            get {
                return new Command(() => {
                    //Make separate call on another thread to avoid blocking the UI thread.
                    Task.Factory.StartNew(() => {
                        // The Tag's type tells the two item kinds apart. A string Tag yields
                        // callback(null, text), and a pair yields callback(key, value). Any other
                        // Tag calls nothing but still navigates back.
                        if (SelectedCell.Tag is string) {
                            var str = SelectedCell.Tag as string;
                            if (args.callback != null) {
                                args.callback(null,str);
                            }
                        } else if (SelectedCell.Tag is KeyValuePair<string,string>) {
                            var kvp = (KeyValuePair<string,string>)(SelectedCell.Tag);
                            if (args.callback != null) {
                                args.callback(kvp.Key,kvp.Value);
                            }
                        }
                    }).ContinueWith(t1 => {
                        navigationState.navigationCoordinator.Back();
                    }, TaskScheduler.FromCurrentSynchronizationContext());
                });
            }
        }
    }

    /// <summary>
    /// Input for Picker_ViewModel. Of PickerItems and PickerAndIDItems, only one is read, and
    /// PickerItems is checked first.
    /// </summary>
    public class Picker_Args
    {
        public String ScreenTitle { get; set; } = "";
        public List<string> PickerItems { get; set; }
        public List<KeyValuePair<string, string>> PickerAndIDItems { get; set; }
        /// <summary>
        /// Invoked from ItemSelected on a worker task rather than on the thread that ran the
        /// command.
        /// </summary>
        public PickerChangedEvent callback;
        public string SearchString { get; set; } = "";
        public string PreviousKey { get; set; }
        public string PreviousValue { get; set; }
        public bool ShowSearchBar { get; set; }
    }

    /// <summary>
    /// Tag holds either the item string or a KeyValuePair&lt;string,string&gt;, and ItemSelected
    /// tests for both.
    /// </summary>
    public class PickerCellData {
        public string label { get; set; }
        public Object Tag { get; set; }
    }
}
