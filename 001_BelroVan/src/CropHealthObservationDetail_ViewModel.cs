/*
 * Drives the screen for adding or editing one crop-health detail that belongs to a weed
 * observation. The constructor sets up two records. In add mode it builds a blank working record
 * and keeps a clone of it as the baseline. In edit mode the caller's record is the baseline and a
 * clone of it is the working copy. The bindable properties and the picker commands write straight
 * into the working copy. ChangesExist compares the two records, and Accept either appends the
 * working copy to the observation or copies it over the caller's record.
 */
using System;using System.Collections.Generic;using System.Linq;using System.Text;using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
namespace BelroVan {public class CropHealthObservationDetail_ViewModel :ViewModel_Base {
    /// <summary>
    /// _OriginalDetailDB is the baseline for ChangesExist, and _CropHealthObservationDetailDB is
    /// the copy the screen edits. In edit mode _OriginalDetailDB is the caller's own object, so the
    /// caller sees nothing until Accept copies the edits into it.
    /// </summary>
    private WeedObservationObject weedObservationObject; private CropHealthObservationDetailDB _CropHealthObservationDetailDB; private CropHealthObservationDetailDB _OriginalDetailDB; private System.Collections.Generic.List<CropHealthDB> cropHealthList; private bool isAdd = false;
    private CropHealthObservationDetail_ViewModel_Args args = null; private string _detailName; private string _severity; private string _distribution;
    /// <summary>
    /// Each setter first pushes the value into the working record through its change handler and
    /// then raises the notification.
    /// </summary>
    public string DetailName { get { return _detailName; } set { _detailName = value; DetailNameChanged(value); OnPropertyChanged("DetailName"); } }
    public string Severity { get { return _severity; } set { _severity = value; severityTextChanged(value); OnPropertyChanged("Severity"); } }
    public string Distribution { get { return _distribution; } set { _distribution = value; distributionTextChanged(value); OnPropertyChanged("Distribution"); } }

    public CropHealthObservationDetail_ViewModel(NavigationState navigationState, CropHealthObservationDetail_ViewModel_Args _args):base (navigationState) {
      args = _args;
      if (args != null) {
        weedObservationObject = args.weedObservationObject;
        // A null record in the args means add mode.
        if (args.cropHealthObservationDetailDB == null) {
        isAdd = true;
        _CropHealthObservationDetailDB = new CropHealthObservationDetailDB();
        _CropHealthObservationDetailDB.weedObservationID = weedObservationObject.weedObservation.weedObservationID;

        // The baseline is cloned after weedObservationID is set, so a new record counts as changed
        // only once the user fills in a field.
        _OriginalDetailDB = CropHealthObservationDetailDB_Manager.Clone(_CropHealthObservationDetailDB);

      }
      else {
        isAdd = false;
        _OriginalDetailDB = args.cropHealthObservationDetailDB;
        // Edits go to this clone, so Cancel or Back leaves the caller's record untouched.
        _CropHealthObservationDetailDB = CropHealthObservationDetailDB_Manager.Clone(_OriginalDetailDB); 
      }
    }

    else {
        weedObservationObject = null;
      }
    // Loads the properties from the working record. DetailNameChanged finds the name already equal
    // and leaves the ID alone, and the severity and distribution handlers write back the values
    // they just read.
    RefreshData();
  }

    public string ScreenTitle { get { return !isAdd ? "Edit Crop Health" : "Add Crop Health"; } }
    public override ICommand HomeButtonClicked {
    get {
        return new Command(async () => {
          if (!ChangesExist()) {
            await navigationState.navigationCoordinator.Home();
          }
            else {
              navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to go home without saving? ","Yes","No",
                async () => { 
                  await navigationState.navigationCoordinator.Home();
                  return;},null);
          }
        });
      }
    }
    /// <summary>
    /// Navigates back only when nothing has changed. With unsaved changes this method does nothing.
    /// </summary>
    public void BackButtonPressed() {
      if(!ChangesExist()) { navigationState.navigationCoordinator.Back(); }
    }
    public ICommand CancelButtonPressed {
      get { return new Command(() => { navigationState.navigationCoordinator.Back(); }); }
    }

    public ICommand AcceptButtonPressed {
      get {
        return new Command(() =>
        {
          // With no changes, Accept neither adds, copies nor calls back, and only navigates back.
          if (ChangesExist()) {
            if(isAdd) { weedObservationObject.cropHealthObservationDetailList.Add(_CropHealthObservationDetailDB); }
            else { CropHealthObservationDetailDB_Manager.CopyInto(_CropHealthObservationDetailDB, _OriginalDetailDB); }
            if(args.callback != null) { args.callback(); }
          }
        navigationState.navigationCoordinator.Back();
          }
        );
      }
    }

    public override void RefreshData() {
      DetailName = _CropHealthObservationDetailDB.cropHealthName;

      Severity = _CropHealthObservationDetailDB.severity;

      Distribution = _CropHealthObservationDetailDB.distribution;
    }

    /// <summary>
    /// When the name differs from the stored one, it stores the name and resets the detail's ID to
    /// the empty-GUID string.
    /// </summary>
    void DetailNameChanged(string text) {
        if(text != _CropHealthObservationDetailDB.cropHealthName)
      {
        _CropHealthObservationDetailDB.cropHealthName = text;
        _CropHealthObservationDetailDB.cropHealthObservationDetailID = Guid.Empty.ToString();
      }
    }

    public ICommand SelectDetailNameButtonPressed         {
      get {
        // The list of crop-health names is reloaded on every press, and each entry is paired with
        // its cropHealthID for the picker.
        return new Command( () => {
          populateCropHealthList();

          var cropHealthTupleList = new List<KeyValuePair<string, string>>();
          foreach (var cropHealthDB in cropHealthList)
          {
            cropHealthTupleList.Add(new KeyValuePair<string,string>(cropHealthDB.cropHealthID,cropHealthDB.cropHealthName));
          }
          navigationState.navigationCoordinator.DisplayPickerScreen(cropHealthTupleList,
            "Select Crop Health Name",false,
          (string Key, string Value) =>
          {
            _CropHealthObservationDetailDB.cropHealthName = Key;
            _CropHealthObservationDetailDB.cropHealthName = Value;
            // cropHealthName already holds Value from the line above, so DetailNameChanged sees no
            // difference and does not reset the ID.
            DetailName = Value;
          });
        });
      }
    }
    public ICommand SelectSeverityButtonPressed {
      get {
        return new Command(async () => {
          List<string> severities = new List<string>();
          foreach (var mwc in WeedSeverityDB_Manager.getWeedSeverities())
          {
            severities.Add(mwc.severity);
          }

          // With no severities in the table, no picker opens and the value stays as it is.
          if (severities.Count > 0)
          {
            await navigationState.navigationCoordinator.DisplayPickerScreen(severities, "Select Crop Health Severity", false,
          (string Key, string Value) =>
          {
            //Key: Not Used
            _CropHealthObservationDetailDB.severity = Value;
            Severity = _CropHealthObservationDetailDB.severity;
          });
          }
        });
      }
    }
    public ICommand SelectDistributionButtonPressed {
      get {
        return new Command(async () => {
          List<string> distributions = new List<string>();
          foreach (var mwc in WeedDistributionDB_Manager.getWeedDistributions())
          {
            distributions.Add(mwc.distribution);
          }

          // With no distributions, no picker opens.
          if (distributions.Count > 0)
          {
            await navigationState.navigationCoordinator.DisplayPickerScreen(distributions, "Select Crop Health Distribution", false,
          (string Key, string Value) =>
          {
            //Key: Not Used
            _CropHealthObservationDetailDB.distribution = Value;
            Distribution = _CropHealthObservationDetailDB.distribution;

          });
          }
        });
      }
    }

    void severityTextChanged(string text) {
        _CropHealthObservationDetailDB.severity = text;
    }
    void distributionTextChanged(string text) {
        _CropHealthObservationDetailDB.distribution = text;
    }

    bool ChangesExist() {
      CropHealthObservationDetailDB_Comparer comparer = new CropHealthObservationDetailDB_Comparer();
      // Changes exist whenever the comparer reports the working copy and the baseline as unequal.
      return !comparer.Equals(_CropHealthObservationDetailDB,_OriginalDetailDB);
    }

    public void populateCropHealthList()
    {
      cropHealthList = CropHealthDB_Manager.getCropHealths();
    }
  }
}
