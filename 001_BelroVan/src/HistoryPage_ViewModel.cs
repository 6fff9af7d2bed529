/*
 * Lists the crop plantings recorded for one field. RefreshData asks HistoryLogic for the field's
 * history and adds one labeled cell per planting. CellPressed opens the detail screen for the
 * tapped planting's ID.
 */
using System.Globalization;
using System.Windows.Input;
using Xamarin.Forms;

namespace BelroVan
{
    public class HistoryPage_ViewModel : ViewModel_Base
    {
        FieldDB _FieldDB;
        string fieldName;
        public string FieldName
        {
            get
            {
                return fieldName;
            }
            set {
                fieldName = value;
                OnPropertyChanged("FieldName");
            }
        }
        /// <summary>
        /// A null field makes RefreshData add nothing and leaves FieldName unset.
        /// </summary>
        public HistoryPage_ViewModel(NavigationState navigationState, FieldDB field) : base(navigationState)
        {
            _FieldDB = field;
            RefreshData();
        }

        public override void RefreshData()
        {
            bool useAlternateCellColor = false;
            if (_FieldDB != null)
            {
                FieldName = _FieldDB.fieldName;
                HistoryLogic historyLogic = new HistoryLogic();
                var list = historyLogic.fetchingData(_FieldDB.fieldID); 

                CRCell_SingleLabelButton historyCell = null;
                for (int historyArr = 0; historyArr < list.Count; historyArr++)
                {
                    historyCell = new CRCell_SingleLabelButton();
                    var historyList = list[historyArr];
                    // The label starts with the invariant crop year, then each variety name
                    // prefixed by a space, with newlines between names. Varieties Wheat and Oats
                    // give the year and " Wheat", a newline, then " Oats".
                    historyCell.label = historyList.cropPlanting.cropYear.ToString(CultureInfo.InvariantCulture);
                    for (int i = 0; i < historyList.cropPlantingVarietyList.Count; i++){
                        if (i > 0) {
                            historyCell.label += "\n";
                        }
                        historyCell.label += " " + historyList.cropPlantingVarietyList[i].cropVarietyName;
                    }
                    historyCell.ShowAccessory = true;
                    // The whole HistoryListObject is the tag, so the press handler can read its
                    // cropPlantingID without a lookup.
                    historyCell.Tag = historyList;
                    historyCell.ShowSeparator = false;
                    _cells.Add(historyCell);
                    useAlternateCellColor = !useAlternateCellColor;
                }
            }
        }

        public ICommand CellPressed
        {
            get
            {
                return new Command<object>(async (object listObject) =>
                {
                    if (CommandHandlerIsRunning)
                    {
                        return;
                    }
                    CommandHandlerIsRunning = true;
                    // The as cast leaves hist null for any other tag type. In that case nothing is
                    // shown, but the guard is still released.
                    var hist = listObject as HistoryListObject;
                    if (hist != null)
                    {
                        await this.navigationState.navigationCoordinator.DisplayHistoryDetailScreen((hist.cropPlanting.cropPlantingID));
                    }
                    CommandHandlerIsRunning = false;
                });
            }
        }

    }
}
