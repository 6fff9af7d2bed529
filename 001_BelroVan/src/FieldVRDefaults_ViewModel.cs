/*
 * Edits the per-zone acreages stored in a field's variable-rate defaults. RefreshData loads the
 * field's FieldVRDefaultsDB and keeps a clone as a baseline. It then builds ten VRZoneDisplay rows
 * and fills them from the stored prescription data. Each row calls UpdateZoneAcresTotals when its
 * Acres is set, which rewrites the displayed total. Accept copies the row values into the
 * prescription data and stores it, saving the record only when it differs from the clone. Home and
 * back warn when the rows differ from the stored zone acres.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace BelroVan
{
    /// <summary>
    /// One bindable zone row. Every Acres assignment, even one with an unchanged value, calls the
    /// callback and then raises PropertyChanged.
    /// </summary>
    public class VRZoneDisplay : INotifyPropertyChanged
    {
        public string Name { get; set; }

        private double acres;
        public double Acres
        {
            get 
            {
                return acres;
            }
            set
            {
                acres = value;
                if (acresChangedCallback != null)
				{
                    acresChangedCallback.Invoke(value);
				}
                OnPropertyChanged("Acres");
            }
        }

        private AcresChangedEvent acresChangedCallback;

        public VRZoneDisplay(string name, double value, AcresChangedEvent callback)
        {
            this.Name = name;
            // Acres is set before the callback is assigned, so the initial value never triggers
            // the callback.
            this.Acres = value;
            this.acresChangedCallback = callback;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    public class FieldVRDefaults_ViewModel : ViewModel_Base
    {
		private FieldDB _fieldDB;
		public FieldDB _FieldDB
		{
			get { return _fieldDB; }
			set { _fieldDB = value; OnPropertyChanged("_FieldDB"); }
		}

		private FieldVRDefaultsDB _SelectedFieldVRDefault;
		private FieldVRDefaultsDB _SelectedFieldVRDefault_Original;

		private VariableRatePrescription_Data_V1 _PrescriptionData;

		private double _calculatedZoneAcres;

		private ObservableCollection<VRZoneDisplay> allVRZones;
		public ObservableCollection<VRZoneDisplay> AllVRZones
		{
			get { return allVRZones; }
			set { allVRZones = value; OnPropertyChanged("AllVRZones"); }
		}

		private string totalAcresString;
		public string TotalAcresString
        {
			get { return totalAcresString; }
			set { totalAcresString = value; OnPropertyChanged("TotalAcresString"); }
        }
		public string ScreenTitle
		{
			get 
			{
				return "Zone Acreage";
			}
		}

		/// <summary>
		/// While true, UpdateZoneAcresTotals ignores row changes.
		/// </summary>
		private bool inhibitChangeEvents = false;

		private FieldVRDefaults_Args args = null;

		public FieldVRDefaults_ViewModel(NavigationState navigationState, FieldVRDefaults_Args _args) : base(navigationState)
		{
			args = _args;

			AllVRZones = new ObservableCollection<VRZoneDisplay>();

			RefreshData();
		}

		public override void RefreshData()
		{
			// Clearing first keeps a repeated refresh from adding a second set of ten rows.
			AllVRZones.Clear();

			inhibitChangeEvents = true;
			if (args != null)
			{
				_FieldDB = args.fieldDB;
				if (_FieldDB != null)
				{
					_SelectedFieldVRDefault = FieldVRDefaultsDB_Manager.getFieldVRDefault(_FieldDB.fieldID);
					// The clone is the baseline that AcceptButtonPressed passes to DataIsTheSameAs
					// to decide whether to save.
					_SelectedFieldVRDefault_Original = FieldVRDefaultsDB_Manager.Clone(_SelectedFieldVRDefault);
				}
			}
			else
			{
				_FieldDB = null;
			}

			int x = 0;

			// Always ten rows. ChangesExist reads indices 0 to 9, so the stored ZoneAcres array
			// needs at least ten entries there. SetFieldVRDefault indexes the rows by that array's
			// length, so it must have at most ten entries.
			for (x = 0; x < 10; x++)
            {
				VRZoneDisplay display = new VRZoneDisplay("Zone " + (x + 1), 0, UpdateZoneAcresTotals);
				AllVRZones.Add(display);
            }
			SetFieldVRDefault(_SelectedFieldVRDefault);

			inhibitChangeEvents = false;
		}

		private void SetFieldVRDefault(FieldVRDefaultsDB fieldvrdefault)
        {
			// The flag is cleared while the stored acres are copied, so each assignment at the
			// loop below runs UpdateZoneAcresTotals. It is set again at the end, and RefreshData
			// clears it afterwards so that later user edits update the total.
			inhibitChangeEvents = false;
			if (fieldvrdefault != null)
			{
				// Reads from _SelectedFieldVRDefault rather than the parameter; the only caller
				// passes that same object.
				var data = FieldVRDefaultsDB_Manager.GetPrescriptionData(_SelectedFieldVRDefault);

				if (data is VariableRatePrescription_Data_V1)
				{
					VariableRatePrescription_Data_V1 temp = (VariableRatePrescription_Data_V1)data;

					//assigning values to each of the zones
					int x = 0;
					for (x = 0; x < temp.ZoneAcres.Length; x++)
					{
						AllVRZones[x].Acres = temp.ZoneAcres[x];
					}

					RefreshTotal();
				}
			}

			inhibitChangeEvents = true;
		}

		private void RefreshTotal()
        {
			if (_SelectedFieldVRDefault != null)
			{
				var data = FieldVRDefaultsDB_Manager.GetPrescriptionData(_SelectedFieldVRDefault);

				if (data is VariableRatePrescription_Data_V1)
				{
					VariableRatePrescription_Data_V1 temp = (VariableRatePrescription_Data_V1)data;

					// The total comes from the stored TotalAcres, not from the rows. With "0.#",
					// 12.0 shows as "12 acre(s)" and 7.5 as "7.5 acre(s)", using the current
					// culture's decimal separator.
					TotalAcresString = temp.TotalAcres.ToString("0.#") + " acre(s)";
				}
			}

		}

		public ICommand AcresChanged
        {
			get 
			{
				return new Command(() =>
				{
					int x = 0;

					for (x = 0; x < AllVRZones.Count; x++)
                    {
						// _PrescriptionData is assigned only in SavePrescriptionData, so this
						// command depends on that having run first.
						_PrescriptionData.ZoneAcres[x] = AllVRZones[x].Acres;
                    }
				});
            }
        }

		/// <summary>
		/// Copies each row into the stored prescription data's ZoneAcres. It then sums those values
		/// into _calculatedZoneAcres; for example, rows of 10, 5 and eight zeros give 15. If the
		/// data is not VariableRatePrescription_Data_V1, _PrescriptionData keeps its earlier value.
		/// </summary>
		private void SavePrescriptionData()
        {
			if (_SelectedFieldVRDefault != null)
			{
				var data = FieldVRDefaultsDB_Manager.GetPrescriptionData(_SelectedFieldVRDefault);

				if (data is VariableRatePrescription_Data_V1)
				{
					_PrescriptionData = (VariableRatePrescription_Data_V1)data;
					int x = 0;

					for (x = 0; x < AllVRZones.Count; x++)
					{
						_PrescriptionData.ZoneAcres[x] = AllVRZones[x].Acres;
					}
				}

				_calculatedZoneAcres = 0;

				foreach (double acres in _PrescriptionData.ZoneAcres)
				{
					_calculatedZoneAcres = _calculatedZoneAcres + acres;
				}
			}
        }

		/// <summary>
		/// newAcres is not used. The total is summed from every row, so rows of 10 and 2.5 with the
		/// rest at 0 show "12.5 acre(s)". Any exception is caught and dropped.
		/// </summary>
		private void UpdateZoneAcresTotals(double newAcres)
        {
			if (!inhibitChangeEvents)
			{
				try
				{
					double TotalAcres = 0;

					int x = 0;
					for (x = 0; x < AllVRZones.Count; x++)
					{
						TotalAcres += AllVRZones[x].Acres;
					}
					TotalAcresString = TotalAcres.ToString("0.#") + " acre(s)";
				}
				catch (Exception e)
				{
					e.ToString();
				}
			}
		}

		public override ICommand HomeButtonClicked
		{

			get
			{
				return new Command(async () =>
				{
					if (ChangesExist())
					{
						// The callback passed to DisplayMessage performs the navigation home;
						// without changes the screen goes home directly.
						await navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to go home without saving? ", "No", "Yes", async () =>
						{
							await navigationState.navigationCoordinator.Home();
						});
					}
					else
					{
						await navigationState.navigationCoordinator.Home();
					}
				});
			}
		}

		/// <summary>
		/// Not a command. It uses the same unsaved-change check as HomeButtonClicked, with Back
		/// instead of Home.
		/// </summary>
		public async void BackButtonPressed()
        {
			if (ChangesExist())
			{
				await navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to go back without saving? ", "No", "Yes", () =>
				{
					navigationState.navigationCoordinator.Back();
				});
			}
			else
			{
				navigationState.navigationCoordinator.Back();
			}
		}

        public ICommand CancelButtonPressed
		{
			get
			{
				return new Command(() =>
				{
					navigationState.navigationCoordinator.Back();
					return;
				});
			}
		}

		public ICommand AcceptButtonPressed
        {
            get
            {
                return new Command(() =>
				{
					// This refreshes _PrescriptionData from the rows before it is written back.
					SavePrescriptionData();

					FieldVRDefaultsDB_Manager.SetPrescriptionData(_SelectedFieldVRDefault, _PrescriptionData);

					// The record is saved only when its data now differs from the clone taken in
					// RefreshData.
					if (!FieldVRDefaultsDB_Manager.DataIsTheSameAs(_SelectedFieldVRDefault, _SelectedFieldVRDefault_Original))
						FieldVRDefaultsDB_Manager.Save(_SelectedFieldVRDefault);

					navigationState.navigationCoordinator.Back();
					return;
				});
            }
        }

		/// <summary>
		/// Compares the ten rows with the stored ZoneAcres by exact equality, stopping at the first
		/// difference. It returns false when the data is not VariableRatePrescription_Data_V1.
		/// </summary>
		private bool ChangesExist()
        {
			bool changesExist = false;
			var data = FieldVRDefaultsDB_Manager.GetPrescriptionData(_SelectedFieldVRDefault);

			if (data is VariableRatePrescription_Data_V1)
			{
				VariableRatePrescription_Data_V1 temp = (VariableRatePrescription_Data_V1)data;

				if (AllVRZones[0].Acres != temp.ZoneAcres[0]) changesExist = true;
				else if (AllVRZones[1].Acres != temp.ZoneAcres[1]) changesExist = true;
				else if (AllVRZones[2].Acres != temp.ZoneAcres[2]) changesExist = true;
				else if (AllVRZones[3].Acres != temp.ZoneAcres[3]) changesExist = true;
				else if (AllVRZones[4].Acres != temp.ZoneAcres[4]) changesExist = true;
				else if (AllVRZones[5].Acres != temp.ZoneAcres[5]) changesExist = true;
				else if (AllVRZones[6].Acres != temp.ZoneAcres[6]) changesExist = true;
				else if (AllVRZones[7].Acres != temp.ZoneAcres[7]) changesExist = true;
				else if (AllVRZones[8].Acres != temp.ZoneAcres[8]) changesExist = true;
				else if (AllVRZones[9].Acres != temp.ZoneAcres[9]) changesExist = true;
			}

			return changesExist;
		}
	}
}
