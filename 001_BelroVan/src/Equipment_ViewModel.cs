/*
 * Runs an add-or-edit screen for one equipment record. The constructor either clones the passed
 * record (edit) or creates a blank one plus a link to the current farm (add). It also keeps a
 * second clone as a baseline, and RefreshData copies the record's fields into bindable string
 * properties. The picker commands change only those properties. AcceptButtonPressed writes them
 * back into the record and saves it, while HomeButtonClicked compares the properties, the record
 * and the baseline to decide whether to warn before leaving. Data is saved only by
 * AcceptButtonPressed or DeleteButtonPressed.
 */
using MiveNex;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace BelroVan
{
    public class Equipment_ViewModel : ViewModel_Base
    {
        /// <summary>
        /// Store passed to every manager call here, whether it reads a pick list, saves or deletes.
        /// </summary>
        UserDatabase _UserDatabase;
        /// <summary>
        /// Current farm from the navigation state; only its farmID is read, when linking a newly
        /// added item.
        /// </summary>
        FarmDB _FarmDB;

        /// <summary>
        /// Working copy shown on the screen; its fields are written only in AcceptButtonPressed.
        /// </summary>
        EquipmentDB _equipmentDB;
        /// <summary>
        /// Baseline clone taken at construction; DataHasChanged compares it against EquipmentDB.
        /// </summary>
        EquipmentDB _originalEquipmentDB;
        bool _isAdd;
        string notes;
        /// <summary>
        /// Link between a new item and the current farm. It is created only in add mode, so when
        /// editing it stays null and AcceptButtonPressed skips saving it.
        /// </summary>
        FarmEquipmentDB _farmEquipmentDB;
        /// <summary>
        /// Type, Make, Year, Fuel and Ownership are the screen's editable copies of record fields.
        /// Year holds text, where "" stands for no year.
        /// </summary>
        string _type;
        string _make;
        string _year;
        string _fuel;
        string _ownership;


        /// <summary>
        /// Read only by the constructor, which chooses add or edit from whether equipmentDB is
        /// null.
        /// </summary>
        Equipment_ViewModel_Args args;

        public EquipmentDB EquipmentDB
        {
            get { return _equipmentDB; }
            set
            {
                _equipmentDB = value;
                OnPropertyChanged("EquipmentDB");
            }
        }

        public bool IsAdd
        {
            get { return _isAdd; }
            set
            {
                _isAdd = value;
                OnPropertyChanged("IsAdd");
            }
        }


        public string Notes
        {
            get { return notes; }
            set { notes = value; OnPropertyChanged("Notes"); }
        }

        public FarmEquipmentDB FarmEquipmentDB
        {
            get { return _farmEquipmentDB; }
            set
            {
                _farmEquipmentDB = value;
                OnPropertyChanged("FarmEquipmentDB");
            }
        }
        public string Type
        {
            get { return _type; }
            set
            {
                _type = value;
                OnPropertyChanged("Type");
            }
        }
        public string Make
        {
            get { return _make; }
            set
            {
                _make = value;
                OnPropertyChanged("Make");
            }
        }
        public string Year
        {
            get { return _year; }
            set
            {
                _year = value;
                OnPropertyChanged("Year");
            }
        }
        public string Fuel
        {
            get { return _fuel; }
            set
            {
                _fuel = value;
                OnPropertyChanged("Fuel");
            }
        }
        public string Ownership
        {
            get { return _ownership; }
            set
            {
                _ownership = value;
                OnPropertyChanged("Ownership");
            }
        }



        /// <summary>
        /// Derived from IsAdd and raises no change notification of its own.
        /// </summary>
        public string ScreenTitle
        {
            get
            {
                if (IsAdd) { return "Add Equipment"; }
                else { return "Edit Equipment"; }
            }
        }


        public Equipment_ViewModel(NavigationState navigationState, Equipment_ViewModel_Args _args) : base(navigationState)
        {
            args = _args;
            _UserDatabase = navigationState.userDatabase;
            _FarmDB = navigationState.theFarm;


            // A passed record means edit. Two separate clones are made: one becomes the working
            // copy and the other the baseline.
            if (args.equipmentDB != null)
            {
                EquipmentDB = EquipmentDB_Manager.Clone(args.equipmentDB);
                _originalEquipmentDB = EquipmentDB_Manager.Clone(args.equipmentDB);
                IsAdd = false;
            }
            else
            {
                EquipmentDB = new EquipmentDB();
                // The baseline is cloned from the blank record, so a new item with nothing entered
                // compares as unchanged.
                _originalEquipmentDB = EquipmentDB_Manager.Clone(EquipmentDB);

                FarmEquipmentDB = new FarmEquipmentDB();
                // The link takes whatever equipmentID the new record holds at this point. A later
                // change to that ID on the record would not reach the link.
                FarmEquipmentDB.equipmentID = EquipmentDB.equipmentID;
                FarmEquipmentDB.farmID = _FarmDB.farmID;
                FarmEquipmentDB.isOwner = true;

                IsAdd = true;
            }
            // Must run after EquipmentDB is assigned, since RefreshData reads every field from it.
            RefreshData();
        }

        public override void RefreshData()
        {
            Type = this.EquipmentDB.equipmentType;
            Make = this.EquipmentDB.manufacturer;
            // A year of 0 becomes "". Otherwise a trailing space is added, e.g. 2010 gives "2010
            // ". Int32.Parse in AcceptButtonPressed and DataHasChanged still reads that as 2010,
            // because its default integer style allows trailing white space.
            Year = (this.EquipmentDB.mfgYear.ToString(CultureInfo.InvariantCulture).Equals("0") ? "" : this.EquipmentDB.mfgYear.ToString(CultureInfo.InvariantCulture) + " ");
            Fuel = this.EquipmentDB.fuel;
            Ownership = this.EquipmentDB.ownership;
            Notes = this.EquipmentDB.notes;
        }

        /// <summary>
        /// Each read of a command property builds a new Command. This one lists equipment types
        /// from the user database as ID/name pairs and opens a picker; only the name is kept.
        /// </summary>
        public ICommand SelectTypeButtonPressed
        {
            get
            {
                return new Command(() =>
                {
                    List<EquipmentTypeDB> equipList = EquipmentTypeDB_Manager.getEquipmentTypes(_UserDatabase).ToList();
                    List<KeyValuePair<string, string>> entryList = new List<KeyValuePair<string, string>>();
                    foreach (EquipmentTypeDB equip in equipList)
                    {
                        entryList.Add(new KeyValuePair<string, string>(equip.equipmentTypeID, equip.equipmentTypeName));
                    }
                    navigationState.navigationCoordinator.DisplayPickerScreen(entryList, "Select Equipment Type", true, (string Key, string Value) =>
                    {
                        // The property is set only when the choice differs, so picking the current
                        // value raises no PropertyChanged.
                        if (Type != Value)
                        {
                            Type = Value;
                        }
                    });
                });
            }
        }
        public ICommand SelectManufacturerButtonPressed
        {
            get
            {
                return new Command(() =>
                {
                    // Same pattern as the type picker: the manufacturer ID is the key and the name
                    // is the value, and only the name goes into Make.
                    List<EquipmentManufacturerDB> equipList = EquipmentManufacturerDB_Manager.getEquipmentManufacturers(_UserDatabase).ToList();
                    List<KeyValuePair<string, string>> entryList = new List<KeyValuePair<string, string>>();

                    foreach (var equip in equipList)
                    {
                        entryList.Add(new KeyValuePair<string, string>(equip.equipmentManufacturerID, equip.manufacturer));
                    }

                    navigationState.navigationCoordinator.DisplayPickerScreen(entryList, "Select Make", true, (string Key, string Value) =>
                    {
                        if (Make != Value)
                        {
                            Make = Value;
                        }
                    });
                });
            }
        }

        public ICommand SelectMfgYearButtonPressed
        {
            get
            {
                return new Command(() =>
                {
                    List<KeyValuePair<string, string>> entryList = new List<KeyValuePair<string, string>>();

                    // Years run from next year down to 1940, with key and value both the year
                    // text. For a current year Y, Y+1 comes first and 1940 last, giving Y-1938
                    // entries.
                    int StartYear = 1940;
                    int EndYear = DateTime.Now.Year + 1;
                    for (int i = EndYear; i >= StartYear; i--)
                    {
                        entryList.Add(new KeyValuePair<string, string>(i.ToString(CultureInfo.InvariantCulture), i.ToString(CultureInfo.InvariantCulture)));
                    }
                    navigationState.navigationCoordinator.DisplayPickerScreen(entryList, "Select Year", true, (string Key, string Value) =>
                    {
                        if (Year != Value)
                        {
                            // A picked year has no trailing space, unlike the text RefreshData
                            // builds; both parse to the same number.
                            Year = Value;
                        }
                    });

                });
            }
        }

        public ICommand SelectFuelButtonPressed
        {
            get
            {
                return new Command(() =>
                {

                    // Fixed fuel choices; each entry uses the same text as key and value.
                    string[] fuels = { "Gas", "Diesel", "Electric" };
                    List<KeyValuePair<string, string>> entryList = new List<KeyValuePair<string, string>>();

                    foreach (string fuelEntry in fuels)
                    {
                        entryList.Add(new KeyValuePair<string, string>(fuelEntry, fuelEntry));
                    }
                    navigationState.navigationCoordinator.DisplayPickerScreen(entryList, "Select Fuel", true, (string Key, string Value) =>
                    {
                        if (Fuel != Value)
                        {
                            Fuel = Value;
                        }
                    });
                });
            }
        }

        public ICommand SelectOwnershipButtonPressed
        {
            get
            {
                return new Command(() =>
                {
                    string[] ownerships = { "Own", "Rented", "Leased", "Borrowed" };
                    List<KeyValuePair<string, string>> entryList = new List<KeyValuePair<string, string>>();
                    foreach (string ownership in ownerships)
                    {
                        entryList.Add(new KeyValuePair<string, string>(ownership, ownership));
                    }
                    navigationState.navigationCoordinator.DisplayPickerScreen(entryList, "Select Ownership", false, (string Key, string Value) =>
                    {
                        if (Ownership != Value)
                        {
                            Ownership = Value;
                        }
                    });
                });
            }
        }

        public ICommand DeleteButtonPressed
        {
            get
            {
                return new Command(async() =>
                {
                    // The equipment name goes into the prompt. Deleting and then calling
                    // RemoveXPagesAndPop(2) happen only inside the callback passed last.
                    await navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to remove equipment item: " + EquipmentDB.equipmentName, "Don't Remove it", "Remove it", null, async()=>
                    {
                            EquipmentDB_Manager.Delete(EquipmentDB, _UserDatabase);
                            await navigationState.navigationCoordinator.RemoveXPagesAndPop(2);
                    });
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
                });
            }
        }
        public ICommand AcceptButtonPressed
        {
            get
            {
                return new Command(() =>
                {
                    // Property values reach the working record only at this point, right before it
                    // is saved.
                    EquipmentDB.ownership = Ownership;
                    EquipmentDB.fuel = Fuel;
                    EquipmentDB.manufacturer = Make;
                    EquipmentDB.equipmentType = Type;
                    // An empty Year means no year and stores 0, matching RefreshData's rule that 0
                    // becomes "".
                    if (Year.Length > 0)
                        EquipmentDB.mfgYear = Int32.Parse(Year, CultureInfo.InvariantCulture);
                    else
                        EquipmentDB.mfgYear = 0;
                    EquipmentDB.notes = Notes;

                    // Non-null only for a newly added item, so the farm link is saved before the
                    // equipment record, and only in add mode.
                    if (FarmEquipmentDB != null)
                    {
                        FarmEquipmentDB_Manager.Save(FarmEquipmentDB, _UserDatabase);
                    }


                    EquipmentDB_Manager.Save(EquipmentDB, _UserDatabase);
                    navigationState.navigationCoordinator.Back();
                });
            }
        }

        /// <summary>
        /// Reports unsaved edits by checking the record against its baseline, then each editable
        /// property against the record. Example: mfgYear 0 shows as "", which parses to 0 here and
        /// counts as unchanged.
        /// </summary>
        private bool DataHasChanged()
        {
            bool blnRetVal = false;
            // Year only ever receives "" or digits, with an optional trailing space, from
            // RefreshData or the year picker, so this parse gets numeric text.
            int year = Year.Length > 0 ? Int32.Parse(Year, CultureInfo.InvariantCulture) : 0;
            if (!EquipmentDB_Manager.DataIsTheSameAs(EquipmentDB, _originalEquipmentDB) ||
                EquipmentDB.ownership != Ownership ||
                EquipmentDB.fuel != Fuel ||
                EquipmentDB.manufacturer != Make ||
                EquipmentDB.equipmentType != Type ||
                EquipmentDB.mfgYear != year ||
                EquipmentDB.notes != Notes)
            {
                blnRetVal = true;
            }

            return blnRetVal;
        }

        /// <summary>
        /// Replaces the base Home command. When DataHasChanged reports edits, a warning is shown
        /// and going home happens only in the callback passed last; with no edits it goes home at
        /// once.
        /// </summary>
        public override ICommand HomeButtonClicked
        {
            get
            {
                return new Command(async() =>
                {
                    if (DataHasChanged())
                    {
                        await navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to go Home without saving?", "Don't Go Home", "Go Home", null, async () =>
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

    }

    /// <summary>
    /// Carries the record to edit. A null equipmentDB makes the screen an add screen.
    /// </summary>
    public class Equipment_ViewModel_Args
    {
        public EquipmentDB equipmentDB { get; set; }
        public bool isAdd { get; set; }

    }
}
