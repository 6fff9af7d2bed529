/*
 * Backs the screen that adds or edits one field record. The constructor takes the record and the
 * add flag from the args, then picks the title and an "Acres" or "Hectares" label. Accept saves
 * the record. For a new field it then links the record to the current farm. For an existing field
 * it copies the active flag onto the farm's setting for that field. Delete confirms through a
 * message, removes the record and goes back. The zone acreage button opens the zone acreage screen
 * for the same record.
 */
using System;
using System.Globalization;
using System.Windows.Input;
using Xamarin.Forms;

namespace BelroVan
{
    public class AddEditField_ViewModel : ViewModel_Base
    {
		private FieldDB fieldDB;
		private FieldDB originalFieldDB;
		/// <summary>
		/// Set only in the constructor; it drives both ScreenTitle and which branch
		/// AcceptButtonPressed takes.
		/// </summary>
		private bool _AddingNewField;
		private AddEditField_Args args = null;

		public FieldDB _FieldDB
		{
			get { return fieldDB; }
			set { fieldDB = value; OnPropertyChanged("_FieldDB"); }
        }

		public string ScreenTitle
		{
			get 
			{ 
				if (_AddingNewField)
				{
					return "Add Field";
				}
				else
				{
					return "Edit Field";
				}
			}
        }

		private string _landAreaName = "Acres";
		public string LandAreaName
		{
			get { return _landAreaName; }
			set { _landAreaName = value; OnPropertyChanged("LandAreaName"); }
		}

		public AddEditField_ViewModel(NavigationState navigationState, AddEditField_Args _args) : base(navigationState)
        {
            args = _args;

            if (args != null)
			{
				_FieldDB = args.fieldDB;
				_AddingNewField = args.addingNewField;
				// The comparison is case-sensitive. Only "acres" or an empty unit gives "Acres";
				// any other value, including "Acres" in capitals, gives "Hectares".
				if (_FieldDB.acresUnit == "acres" || _FieldDB.acresUnit == "")
				{
					LandAreaName = "Acres";
				}
				else
				{
					LandAreaName = "Hectares";
                }
			}
			else
			{
				// With no args there is no record, and the screen is treated as editing rather
				// than adding.
				_FieldDB = null;
				_AddingNewField = false;
			}

            RefreshData();
		}

		public override void RefreshData()
		{
            
		}

		/// <summary>
		/// Only string tags are handled. The tag is parsed with the invariant culture, so a tag of
		/// "3" opens soil series order 3; a non-numeric string makes int.Parse throw
		/// FormatException.
		/// </summary>
		private void ComponentDetailRow_Pressed(object Tag)
		{
			if (Tag is string)
			{
				int SoilSeriesOrder = int.Parse((string)Tag, CultureInfo.InvariantCulture);
				navigationState.navigationCoordinator.DisplaySoilSurveyComponentScreen(_FieldDB, SoilSeriesOrder);
			}
		}

		public ICommand EditZoneAcreageButtonPressed
		{
			get
			{
				return new Command(async () =>
				{
					// CommandHandlerIsRunning comes from the base class. It keeps repeated taps
					// from opening the screen twice while the await is pending.
					if (CommandHandlerIsRunning)
					{
						return;
					}
					CommandHandlerIsRunning = true;

					await navigationState.navigationCoordinator.DisplayFieldVRDefaultsScreen(_FieldDB);

					CommandHandlerIsRunning = false;
					return;
				});
			}
		}

		public override ICommand HomeButtonClicked
		{
			get
			{
				// Home is overridden to do nothing on this screen.
				return new Command(() =>
				{
					return;
				});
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

        public ICommand DeleteButtonPressed
		{
			get
			{
				return new Command(async () =>
				{
					await navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to delete field: ",
						"Yes", "No", () =>
						{
							// The callback given to DisplayMessage deletes the record only when
							// one exists, and navigates back in either case.
							if (_FieldDB != null)
							{
								FieldDB_Manager.Delete(_FieldDB);
							}
							navigationState.navigationCoordinator.Back();
						});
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
					FieldDB_Manager.Save(_FieldDB);
					FarmDB theFarm = navigationState.theFarm;

					if (_AddingNewField)
					{
						// Add to farm
						FarmDB_Manager.addFarmFieldSetting(theFarm, _FieldDB);
					}
					else
					{
						// Update the farm with possible changes
						FarmFieldSettingDB temp = FarmDB_Manager.getFarmFieldSettingForField(theFarm, Global.navigationState.userDatabase, _FieldDB);
						// temp is null when the farm has no setting for this field, and then
						// nothing is written. The setting is saved only when its active flag
						// differs from the record's, so an unchanged flag causes no extra save.
						if (temp != null && temp.active != _FieldDB.active)
						{
							temp.active = _FieldDB.active;
							FarmFieldSettingDB_Manager.Save(temp);
						}
					}

					navigationState.navigationCoordinator.Back();
					return;
				});
            }
        }

		/// <summary>
		/// Returns true at the first of five values that differs from the record. The acre values
		/// use exact double equality, so 10.0 against 10.000001 counts as a change. _FieldDB must
		/// not be null here.
		/// </summary>
		private bool ChangesExist(string FieldName, string LandLocation, double AcresGPS, double AcresNominal, bool Active)
        {
			if (_FieldDB.fieldName != FieldName) return true;
			if (_FieldDB.landLocation != LandLocation) return true;
			if (_FieldDB.acresGPS != AcresGPS) return true;
			if (_FieldDB.acresNominal != AcresNominal) return true;
			if (_FieldDB.active != Active) return true;

			return false;
        }
    }
}
