/*
 * Backs the soil sampling page for the selected farm. It tracks the chosen season and crop year,
 * loads and saves two soil sampling notes for the farm's company, and offers commands that open
 * field lists, field maps and a season picker. The constructor resolves the company from the farm
 * contact, picks a default season from the current month and then calls RefreshData. RefreshData
 * reads the all-seasons note and the note for the selected season. Both note properties save
 * through their setters, comparing against the stored note records so that an unchanged value is
 * not written, and choosing another season reloads the notes.
 */
using CyvaVan.Pages;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;

namespace BelroVan
{
    /// <summary>
    /// To view and edit the properties of the farm from the soil sampling page.  This is only available when a farm is selected.
    /// 
    /// </summary>
    public class SoilSamplingPage_ViewModel : ViewModel_Base
    {
        Xamarin.Forms.INavigation appNavigation;

        #region Bindable Properties
        FarmDB _farmDB = null;
        public FarmDB _FarmDB
        {
            get { return _farmDB; }
            set
            {
                _farmDB = value;
                OnPropertyChanged(nameof(_FarmDB));
            }
        }


        string _UserID = Guid.Empty.ToString();
        FarmContactDB _FarmContactDB = null;
        bool _IsAdministrator = false;
        /// <summary>
        /// Stays null when there is no farm contact, and GetNotes then loads nothing.
        /// </summary>
        CompanyDB _CompanyDB = null;


        #region Cells
        CRCell_LinkButton seasonCell = new CRCell_LinkButton();
        #endregion Cells


        string season = null;
        public string Season
        {
            get { return season; }
            set
            {
                season = value;
                OnPropertyChanged(nameof(Season));

                
            }
        }


        string cropYear = null;
        /// <summary>
        /// Unlike Season, setting this raises no property change notification.
        /// </summary>
        public string CropYear
        {
            get { return cropYear; }
            set
            {
                cropYear = value;
            }
        }


        string farmSoilSamplingNote;

        /// <summary>
        /// Assigning this saves at once through SaveFarmSoilSamplingNote, so a bound editor
        /// persists each edit. For the same reason, GetNotes must assign noteAllSeasons_original
        /// before setting this property.
        /// </summary>
        public string FarmSoilSamplingNote
        {
            get
            {
                return farmSoilSamplingNote;
            }
            set
            {
                farmSoilSamplingNote = value;
                SaveFarmSoilSamplingNote();
                OnPropertyChanged(nameof(FarmSoilSamplingNote));
            }
        }

        string farmSoilSamplingNoteForSeason;

        /// <summary>
        /// Saves at once through SaveFarmSoilSamplingNoteForSeason, which compares against
        /// noteForSeason_original, so that record must be set first.
        /// </summary>
        public string FarmSoilSamplingNoteForSeason
        {
            get
            {
                return farmSoilSamplingNoteForSeason;
            }
            set
            {
                farmSoilSamplingNoteForSeason = value;
                SaveFarmSoilSamplingNoteForSeason();
                OnPropertyChanged(nameof(FarmSoilSamplingNoteForSeason));
            }
        }

        /// <summary>
        /// This is where it is remembered so if it changes it will save the note.
        /// </summary>
        CompanyFarmSoilSamplingNoteDB noteAllSeasons_original = null;
        /// <summary>
        /// Holds the record for the note of the selected season, and its season field holds the
        /// season string.
        /// </summary>
        CompanyFarmSoilSamplingNoteDB noteForSeason_original = null;

        #endregion Bindable Properties


        public SoilSamplingPage_ViewModel(NavigationState navigationState) : base(navigationState)
        {
            Guid g = Guid.Empty;

            this._UserID = g.ToString();
            this._FarmDB = navigationState.theFarm;
            
            this._FarmContactDB = navigationState.theFarmContact;
            // The company comes from the contact behind the farm contact. Without a farm contact
            // it is never looked up.
            if (_FarmContactDB != null)
            {
                ContactDB cdb= FarmContactDB_Manager.ContactDB(_FarmContactDB);
                _CompanyDB = CompanyDB_Manager.getCompany(navigationState.userDatabase, cdb.companyID);
            }

            g = (Global.navigationState.ClientDeviceUserDB).userid;
            _UserID = g.ToString();
            _IsAdministrator = Global.navigationState.IsAdmin();

            seasonCell = new CRCell_LinkButton();

            DateTime d = DateTime.Now;
            // Months July to December give a fall season, and January to June a spring one. For
            // example, month 9 of year Y gives "Fall Y" and month 3 gives "Spring Y".
            if (d.Month > 6)
            {
                Season = string.Format("Fall {0}", d.Year);
            }
            else
            {
                Season = string.Format("Spring {0}", d.Year);
            }
            CropYear = d.Year.ToString(CultureInfo.InvariantCulture);
            
            // Notes are loaded only after Season is set, because the seasonal note is looked up by
            // that string.
            this.RefreshData();
        }

        private bool UserIsAdministrator
        {
            get
            {
                // True when a farm contact is set and it is marked as farmer or consultant.
                return _FarmContactDB != null && (_FarmContactDB.isFarmer == true || _FarmContactDB.isConsultant == true);
            }
        }


        /// <summary>
        /// Loads two notes for the company and farm: the one stored with an empty season string
        /// applies to all seasons, and the other matches the selected season. When none is stored,
        /// a new record is prepared with company, farm and season so that a later edit saves a
        /// record with those keys. Each record is assigned before its property, because the
        /// property setter saves by comparing against that record.
        /// </summary>
        void GetNotes()
        {
            if(_CompanyDB == null)
            {
                return;
            }

            //Get the note that applies to all seasons.
            var notesAllSeasons = CompanyFarmSoilSamplingNoteDB_Manager.GetCompanyFarmSoilSamplingNotes(_CompanyDB, Global.navigationState.userDatabase, _FarmDB, "");
            // Only the first matching note is used.
            if(notesAllSeasons.Count > 0)
            {
                noteAllSeasons_original = notesAllSeasons[0];
                FarmSoilSamplingNote = noteAllSeasons_original.note;
            } else
            {
                noteAllSeasons_original = new CompanyFarmSoilSamplingNoteDB();
                noteAllSeasons_original.companyID = _CompanyDB.companyID;
                noteAllSeasons_original.farmID = _FarmDB.farmID;
                noteAllSeasons_original.season = "";
                FarmSoilSamplingNote = "";
            }

            //Get the note that applies to this season.
            var notesForSeason = CompanyFarmSoilSamplingNoteDB_Manager.GetCompanyFarmSoilSamplingNotes(_CompanyDB, Global.navigationState.userDatabase, _FarmDB, season);
            if(notesForSeason.Count > 0)
            {
                noteForSeason_original = notesForSeason[0];
                FarmSoilSamplingNoteForSeason = noteForSeason_original.note;
            } else
            {
                noteForSeason_original = new CompanyFarmSoilSamplingNoteDB();
                noteForSeason_original.companyID = _CompanyDB.companyID;
                noteForSeason_original.farmID = _FarmDB.farmID;
                noteForSeason_original.season = season;
                FarmSoilSamplingNoteForSeason = "";
            }
        }

        public override void RefreshData()
        {
            GetNotes();
        }

        /// <summary>
        /// Writes only when the text differs from the record's note, so re-assigning the loaded
        /// value in GetNotes causes no write.
        /// </summary>
        void SaveFarmSoilSamplingNote()
        {
            if (noteAllSeasons_original.note != FarmSoilSamplingNote)
            {
                noteAllSeasons_original.note = FarmSoilSamplingNote;
                CompanyFarmSoilSamplingNoteDB_Manager.Save(noteAllSeasons_original, navigationState.userDatabase);
            }
        }
        /// <summary>
        /// Applies the same change check to the seasonal record, which keeps the season it was
        /// loaded or created with.
        /// </summary>
        void SaveFarmSoilSamplingNoteForSeason()
        {
            if (noteForSeason_original.note != FarmSoilSamplingNoteForSeason)
            {
                noteForSeason_original.note = FarmSoilSamplingNoteForSeason;
                CompanyFarmSoilSamplingNoteDB_Manager.Save(noteForSeason_original, navigationState.userDatabase);
            }
        }



        #region COMMANDS
        public System.Windows.Input.ICommand JobsButtonPressed
        {
            get
            {
                return new Xamarin.Forms.Command(async () =>
                {
                    await navigationState.navigationCoordinator.DisplayFieldListScreen(async (FarmDB farm, FieldDB field) =>
                    {
 
                    }, true);
 
                });
            }
        }

        /// <summary>
        /// Opens the field list and, when a field is picked, opens the soil sampling screen for
        /// that farm and field.
        /// </summary>
        public System.Windows.Input.ICommand SelectFieldButtonPressed
        {
            get
            {
                return new Xamarin.Forms.Command(async () =>
                {
                    await navigationState.navigationCoordinator.DisplayFieldListScreen(async (FarmDB farm, FieldDB field) =>
                    {

                        await navigationState.navigationCoordinator.DisplaySoilSamplingFieldScreen(farm, field);

                    }, true);

                });
            }
        }
        public System.Windows.Input.ICommand ByFieldButtonPressed
        {
            get
            {
                return new Xamarin.Forms.Command(() =>
                {
 
                });
            }
        }
        /// <summary>
        /// Shows the farm's fields on a map, each filled with the color of its sampling job status.
        /// </summary>
        public System.Windows.Input.ICommand FarmFieldMapPressed
        {
            get
            {
                return new Xamarin.Forms.Command(() =>
                {
                    List<XamarinForms_GoogleMaps_FieldPicker_FarmAndField> fields = new List<XamarinForms_GoogleMaps_FieldPicker_FarmAndField>();
                    List<FieldDB> fieldList = FarmDB_Manager.Fields(_FarmDB, Global.navigationState.userDatabase, true);
                    DateTime d = DateTime.Now;
                    string season;

                    // The map season is worked out from today's date with the same July rule as
                    // the constructor, not taken from Season. The reloader gets the same string,
                    // so later recoloring uses it too.
                    if (d.Month > 6)
                    {
                        season = string.Format("Fall {0}", d.Year);
                    }
                    else
                    {
                        season = string.Format("Spring {0}", d.Year);
                    }

                    Dictionary<FieldDB, SamplingJobStatus> status = SamplingJobs_Manager.GetSamplingJobsStatusForFields(Global.navigationState.userDatabase, season, fieldList);

                    foreach (var f in fieldList)
                    {
                        // Indexing requires every listed field to be a key in the status
                        // dictionary.
                        SamplingJobStatus f1 = status[f];
                        fields.Add(new XamarinForms_GoogleMaps_FieldPicker_FarmAndField()
                        {
                            FarmDB = _FarmDB,
                            FieldDB = f,
                            FillColor = SamplingJobs_Manager.ToColor(f1),
                            StrokeColor = Color.Black
                        });
                    }

                    XamarinForms_GoogleMaps_FieldPicker_Preview_SoilSampling map = new XamarinForms_GoogleMaps_FieldPicker_Preview_SoilSampling(navigationState.navigationCoordinator);

                    XamarinForms_GoogleMaps_FieldPicker_Reloader_SoilSampling reloader = new XamarinForms_GoogleMaps_FieldPicker_Reloader_SoilSampling();
                    reloader.Season = season;
                    navigationState.navigationCoordinator.DisplayXamarinFormsGoogleMapsFieldPickerScreen(fields, map, "Select Field", reloader);
                });
            }
        }
        public System.Windows.Input.ICommand AllFarmsFieldMapPressed
        {
            get
            {
                return new Xamarin.Forms.Command(() =>
                {
                    // Limits the farm selector to farms in the user database whose ids appear in
                    // the device user's global farm list.
                    List<string> farmIdsList = Global.navigationState.ClientDeviceUserDB.GlobalFarms(Global.navigationState.globalDatabase).Select(s => s.FarmID).ToList();

                    var farms = Global.navigationState.userDatabase.Farms().Where(f => farmIdsList.Contains(f.farmID)).ToList();
                    XamarinForms_GoogleMaps_FieldPicker_Preview_SoilSampling map = new XamarinForms_GoogleMaps_FieldPicker_Preview_SoilSampling(navigationState.navigationCoordinator);
                    navigationState.navigationCoordinator.DisplayXamarinFormsFarmSelectorScreen(farms, map, "Select Farms");
 
                });
            }
        }



        public System.Windows.Input.ICommand SelectSeasonButtonPressed
        {
            get
            {
                return new Xamarin.Forms.Command(async () =>
                {
                    List<string> seasons = new List<string>();
                    DateTime d = DateTime.Now;

                    // Lists seasons from next year down to 2001, newest first, with fall before
                    // spring within each year. With current year Y the list starts "Fall Y+1",
                    // "Spring Y+1", "Fall Y".
                    for (int y = d.Year + 1; y > 2000; y--)
                    {
                        seasons.Add(string.Format("Fall {0}", y.ToString(CultureInfo.InvariantCulture)));
                        seasons.Add(string.Format("Spring {0}", y.ToString(CultureInfo.InvariantCulture)));
                    }

                    await navigationState.navigationCoordinator.DisplayPickerScreen(
                         seasons, "Select Season", true,
                        new PickerChangedEvent((string Key, string Value) =>
                         {
                             // Picking the season that is already selected does nothing.
                             if (!Season.Equals(Value))
                             {
                                 Season = Value;
                                 try
                                 {
                                     // CropYear is the second word of the season, so "Spring Y"
                                     // gives "Y". A value without a space leaves CropYear
                                     // unchanged, because the index error is caught.
                                     string[] c = season.Split(' ');

                                     CropYear = c[1];
                                 }
                                 catch (System.Exception)
                                 {
                                 }

                                 // Reloads both notes for the newly selected season.
                                 RefreshData();
                             }
                         }));
                });
            }
        }

        #endregion COMMANDS
    }
}
