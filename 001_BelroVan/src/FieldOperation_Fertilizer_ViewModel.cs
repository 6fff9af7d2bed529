/*
 * Edits a fertilizer entry of a field operation through a working clone, so the original is
 * changed only when the user accepts. RefreshData clones the object passed in the args, keeps the
 * accept callback and loads the fertilizer name, rate and unit into bound properties. The rate and
 * unit setters write straight into the clone. Accept copies the clone into the original, passes
 * the original to the callback and goes back, while Cancel goes back and drops the clone.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using System.Globalization;

namespace BelroVan
{
    public class FieldOperation_Fertilizer_ViewModel : ViewModel_Base
    {
		/// <summary>
		/// The working copy that all edits on this screen change.
		/// </summary>
		private FieldOperationFertilizerDB _fieldOperationFertilizer = null;
		public FieldOperationFertilizerDB _FieldOperationFertilizer { 
			get { return _fieldOperationFertilizer; } 
			set { _fieldOperationFertilizer = value;
				OnPropertyChanged("_FieldOperationFertilizer");
			} 
		}

        /// <summary>
        /// The object passed in. It is changed only when CopyInto runs on accept.
        /// </summary>
        private FieldOperationFertilizerDB _FieldOperationFertilizerOriginal =null;
		private FieldOperationFertilizerCallback acceptCallback;

		private string _fertilizer;
		public string ScreenTitle { get { return "Edit Fertilizer"; } }

		public string Fertilizer
		{
			get { return _fertilizer; }
			set
			{
				_fertilizer = value;
				OnPropertyChanged("Fertilizer");
			}
		}
		private string _rate;

		public string Rate
		{
			get { return _rate; }
			set
			{
				_rate = value;
				// Parses the text into the clone's rate each time it is set, so the clone has to
				// exist before this is assigned.
				RateTextBox_onTextChanged(value);
				OnPropertyChanged("Rate");
			}
		}
		private string _rateUnit;
		public string RateUnit
		{
			get { return _rateUnit; }
			set
			{
				_rateUnit = value;
				RateUnitTextBox_onTextChanged(value);
				OnPropertyChanged("RateUnit");
			}
		}
		FieldOperation_Fertilizer_Args args;
		public FieldOperation_Fertilizer_ViewModel(NavigationState navigationState,FieldOperation_Fertilizer_Args _args) : base(navigationState)
		{
			_FieldOperationFertilizerOriginal = null;
			args = _args;
			RefreshData();
		}

		public override void RefreshData()
		{
            if (args != null)
            {
                _FieldOperationFertilizerOriginal = args.fieldOperationFertilizerDB;
                // The clone is made before Rate and RateUnit are set below, because their setters
                // write into it.
                _FieldOperationFertilizer = FieldOperationFertilizerDB_Manager.Clone(_FieldOperationFertilizerOriginal);
				acceptCallback = args.acceptCallback;
            }
            else
            {
                _FieldOperationFertilizer = null;
				acceptCallback = null;
            }
            //need to bind to the window of data.
            if (_FieldOperationFertilizer != null)
			{
				string fertilizerDescription = "";
				FertilizerDB fertilizerDB = FieldOperationFertilizerDB_Manager.Fertilizer(_FieldOperationFertilizer);
				if (fertilizerDB != null)
				{
					// An ID that does not match any fertilizer leaves the name empty.
					fertilizerDescription = fertilizerDB.fertilizerName;
				}
				Fertilizer = fertilizerDescription;
				// Formats the rate with up to two decimals in invariant culture; for example,
				// 12.345 shows as "12.35".
				Rate = _FieldOperationFertilizer.rate.ToString("0.##", CultureInfo.InvariantCulture);
				RateUnit = _FieldOperationFertilizer.rateUnit;
			}
		}


		private void RateTextBox_onTextChanged(string text)
		{
			double _rate = 0.0d;
			// Invariant culture with NumberStyles.Any means "1,250" becomes 1250. Text that does
			// not parse leaves the previous rate unchanged.
			bool successful = Double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out _rate);
			if (successful)
			{
				_FieldOperationFertilizer.rate = _rate;
			}
		}

		private void RateUnitTextBox_onTextChanged(string text)
		{
			_FieldOperationFertilizer.rateUnit = text;
			
		}

		public ICommand CancelButtonPressed
		{
			get
			{
				return new Command((() =>
				{
					navigationState.navigationCoordinator.Back();
				}));
			}
		}

		private void DeleteButtonPressed(Object Tag)
		{

		}

		public ICommand AcceptButtonPressed
		{
			get
			{
				return new Command((() =>
				{
					// Copying into the original before invoking the callback means the caller gets
					// its own, now updated, object.
					FieldOperationFertilizerDB_Manager.CopyInto(_FieldOperationFertilizer, _FieldOperationFertilizerOriginal);
					acceptCallback?.Invoke(_FieldOperationFertilizerOriginal);
					navigationState.navigationCoordinator.Back();
				}));
			}
		}

        public ICommand SelectFertilizerButtonPressed
        {
            get
            {
                return new Command((() =>
                {
					//needs to show a list of fertilizers to pick from.
					
					var fertilizerDBs = FertilizerDB_Manager.getFertilizerList();
					var fertilizerList = new List<System.Collections.Generic.KeyValuePair<string, string>>();
					foreach (var fertilizerDB in fertilizerDBs)
					{
						// The picker key is the fertilizer ID, which is stored on the clone, and
						// the value is the name that is shown.
						fertilizerList.Add(new System.Collections.Generic.KeyValuePair<string, string>(fertilizerDB.fertilizerID, fertilizerDB.fertilizerName));
					}
					navigationState.navigationCoordinator.DisplayPickerScreen(fertilizerList, "Select Fertilizer", false, new PickerChangedEvent((string Key, string Value) =>
                    {
						//sets the ferilizer id we are going to use.
						_FieldOperationFertilizer.fertilizerID = Key;
						Fertilizer = Value;
					}));
                }));
            }
        }

		public ICommand SelectRateTypeButtonPressed
		{
			get
			{
				return new Command((async () =>
				{
					var rateTypes = FertilizerRateUnitLogic.getList();
					var cells = new  System.Collections.Generic.List<string>();
					foreach (var type in rateTypes)
					{
						cells.Add (type.unit );
					}
					await navigationState.navigationCoordinator.DisplayPickerScreen(cells , "Select Rate Unit", false, new PickerChangedEvent((string Key, string Value) =>
					{
						// The RateUnit setter stores the same unit in the clone again.
						_FieldOperationFertilizer.rateUnit = Value;
						RateUnit = Value;
					}));
				}));
			}
		}
	}


	public class FieldOperation_Fertilizer_Args {
		/// <summary>
		/// The fertilizer record to edit; it is changed only when the user accepts.
		/// </summary>
		public FieldOperationFertilizerDB fieldOperationFertilizerDB { get; set; }
		public FieldOperationFertilizerCallback acceptCallback { get; set; }
	}
}
