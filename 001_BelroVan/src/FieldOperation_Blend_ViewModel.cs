/*
 * Edits a blend entry of a field operation by working on a clone, so the original stays unchanged
 * until the user accepts. RefreshData takes the original and the accept callback from the args,
 * makes the clone and loads the blend name, rate and unit into bound properties. The rate and unit
 * setters write straight into the clone. Accept copies the clone back into the original and passes
 * the original to the callback. Back asks for confirmation only if the clone no longer matches the
 * original.
 */
using System;
using System.Globalization;
using System.Windows.Input;
using Xamarin.Forms;

namespace BelroVan
{
    public class FieldOperation_Blend_ViewModel : ViewModel_Base
    {
		/// <summary>
		/// The working copy that every edit on this screen changes.
		/// </summary>
		private FieldOperationBlendDB _fieldOperationBlend = null;
		public FieldOperationBlendDB _FieldOperationBlend { 
			get { return _fieldOperationBlend; } 
			set { _fieldOperationBlend = value;
				OnPropertyChanged("_FieldOperationBlend");
			} 
		}
		/// <summary>
		/// The object passed in. It is changed only by CopyInto when the user accepts.
		/// </summary>
		private FieldOperationBlendDB _FieldOperationBlendOriginal = null;
		private FieldOperationBlendCallback acceptCallback;

		private string _blendText;
		public string ScreenTitle { get { return "Edit Blend"; } }

		public string BlendText
		{
			get { return _blendText; }
			set
			{
				_blendText = value;
				OnPropertyChanged("BlendText");
			}
		}
		private string _blendRate ;

		public string BlendRate
		{
			get { return _blendRate; }
			set
			{
				_blendRate = value;
				// Parses the text into the clone's rate as soon as it is set, so the clone must
				// exist before this property is assigned.
				RateTextBox_onTextChanged(value);
				OnPropertyChanged("BlendRate");
			}
		}
		private string _blendRateUnit ;
		public string BlendRateUnit
		{
			get { return _blendRateUnit; }
			set
			{
				_blendRateUnit = value;
				RateUnitTextBox_onTextChanged(value);
				OnPropertyChanged("BlendRateUnit");
			}
		}
		FieldOperation_Blend_Args args;
		public FieldOperation_Blend_ViewModel(NavigationState navigationState,FieldOperation_Blend_Args _args) : base(navigationState)
		{
			args = _args;
			
			RefreshData();
		}

		public override void RefreshData()
		{
			if (args != null)
			{
				_FieldOperationBlendOriginal = args.fieldOperationBlendDB;
				// The clone is assigned before BlendRate and BlendRateUnit are set below, because
				// their setters write into it.
				_FieldOperationBlend = FieldOperationBlendDB_Manager.Clone(_FieldOperationBlendOriginal);
				acceptCallback = args.acceptCallback;
			}
			else {
				_FieldOperationBlend = null;
				acceptCallback = null;
			}
			//need to bind to the window of data.
			if (_FieldOperationBlend != null)
			{
				string blendDescription = "";
				BlendDB blendDB =  FieldOperationBlendDB_Manager.Blend (_FieldOperationBlend);
				if (blendDB != null)
				{
					blendDescription = blendDB.description;
				}
				BlendText = blendDescription;
				// Shows the rate with up to two decimals in invariant culture, so 2.5 shows as
				// "2.5" and 3 as "3".
				BlendRate = _FieldOperationBlend.rate.ToString("0.##", CultureInfo.InvariantCulture);
				BlendRateUnit = _FieldOperationBlend.rateUnit;
			}
		}


		/// <summary>
		/// Uses invariant culture with NumberStyles.Any, so "1,250" parses as 1250. Text that fails
		/// to parse, such as an empty box, leaves the last valid rate in place.
		/// </summary>
		private void RateTextBox_onTextChanged(string text)
		{
			double _rate = 0.0d;
			bool successful = Double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out _rate);
			if (successful)
			{
				_FieldOperationBlend.rate = _rate;
			}
		}

		private void RateUnitTextBox_onTextChanged(string text)
		{
			_FieldOperationBlend.rateUnit = text;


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

		public ICommand AcceptButtonPressed
		{
			get
			{
				return new Command((() =>
				{
					// Copies the edits into the original before the callback, so the caller
					// receives its own updated object.
					FieldOperationBlendDB_Manager.CopyInto(_FieldOperationBlend, _FieldOperationBlendOriginal);
					acceptCallback?.Invoke(_FieldOperationBlendOriginal);
					navigationState.navigationCoordinator.Back();
				}));
			}
		}

		private bool ChangesExist()
		{
			bool result = false;
			// Compares the original with the working copy, so any edit not yet accepted counts as
			// a change.
			if (!FieldOperationBlendDB_Manager.DataIsTheSameAs(_FieldOperationBlendOriginal,_FieldOperationBlend)) {
				result = true;
			}
			return result;
		}

		public void BackButtonPressed()
		{
			if (ChangesExist())
			{
				navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to go back without saving?", "Don't Go Back", "Go Back", null, (() =>
				{
					navigationState.navigationCoordinator.Back();
				}));
			}
			else
			{
				navigationState.navigationCoordinator.Back();
			}
		}


        public ICommand SelectBlendButtonPressed
        {
            get
            {
                return new Command((() =>
                {
					// Each picker entry's key is the blend ID and its value is the description.
					// The chosen key becomes the clone's blendID, and the value becomes the text
					// shown.
					var blendDBs = FarmDB_Manager.Blends(navigationState.theFarm, Global.navigationState.userDatabase) ;
					var blendList = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>();
					foreach (var blendDB in blendDBs)
					{
						blendList.Add(new System.Collections.Generic.KeyValuePair<string, string>(blendDB.blendID , blendDB.description));
					}
                    navigationState.navigationCoordinator.DisplayPickerScreen(blendList, "Select Blend", false, new PickerChangedEvent((string Key, string Value) =>
                    {
						_FieldOperationBlend.blendID = Key;
                        BlendText = Value;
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
					var cells = new System.Collections.Generic.List<string>();
					foreach (var type in rateTypes)
					{
						cells.Add(type.unit);
					}
					await navigationState.navigationCoordinator.DisplayPickerScreen(cells, "Select Rate Unit", false, new PickerChangedEvent((string Key, string Value) =>
					{
						// The BlendRateUnit setter writes the same unit into the clone again.
						_FieldOperationBlend.rateUnit = Value;
						BlendRateUnit = Value;
					}));
				}));
			}
		}
	}

	public class FieldOperation_Blend_Args {
		/// <summary>
		/// The blend to edit; it stays unchanged unless the user accepts.
		/// </summary>
		public FieldOperationBlendDB fieldOperationBlendDB { get; set; }
		public FieldOperationBlendCallback acceptCallback { get; set; }

	}
}
