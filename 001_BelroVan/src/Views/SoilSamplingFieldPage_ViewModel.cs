/*
 * View model for one field's soil sampling screen. RefreshData gathers the field's synced files
 * into zone map (kmz) and sample shapefile lists, starts downloads for missing ones, lists stored
 * sample names, and reads the season's sampling work orders into status flags. Several property
 * setters write straight to the database, so assigning SampleThisField, ReadyToSample, Sampled,
 * PackageButtonText or a note persists it at once. The season string chosen in the constructor or
 * the picker scopes every work order and note query. Sample generation reads the zone map cell
 * built by RefreshData, writes Samples.shp beside it, reports the new files to sync and refreshes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using CyvaVan.Helper;
using RenraTec.GIS;
using RenraTec.Models;
using RenraTec.Models.FileSync;
using Microsoft.Extensions.Logging;
using Xamarin.Essentials;
using Xamarin.Forms;
using CRGIS = RenraTec.GIS;

namespace BelroVan.Views {
	/// <summary>
	/// Most state is the selected season plus the file cells and flags that RefreshData rebuilds.
	/// The _cells list and navigationState come from ViewModel_Base.
	/// </summary>
	public class SoilSamplingFieldPage_ViewModel : ViewModel_Base {
		private FarmDB _farmDB;
		private FieldDB _FieldDB;
		private CompanyDB _CompanyDB;
		/// <summary>
		/// Raises a change named "_FarmDB", the property's own name, so bindings must use that
		/// name.
		/// </summary>
		public FarmDB _FarmDB {
			get => _farmDB;
			set {
				_farmDB = value;
				OnPropertyChanged("_FarmDB");
			}
		}

		public FieldDB FieldData {
			get => _FieldDB;
			set {
				_FieldDB = value;
				OnPropertyChanged("FieldData");
			}
		}

		public string SeasonName {
			get => season;
			set {
				season = value;
				OnPropertyChanged("SeasonName");
			}
		}

		// Number of points
		public string SamplesPerZone {
			// Holds "Auto" or a number string chosen in the samples-per-zone picker.
			// GenerateSoilSamples parses it and falls back to an acreage-based count when it is
			// "Auto" or not an integer.
			get => samplesPerZone;
			set {
				samplesPerZone = value;
				OnPropertyChanged("SamplesPerZone");
			}
		}

		private int utmZone;

		/// <summary>
		/// Read-only localized title; no setter, so no change notification is ever raised.
		/// </summary>
		public string ScreenTitle {
			get => BelroVan.ResX.AppResources.ScreenTitle_FieldSoilSampling;
		}

		/// <summary>
		/// The setter saves straight away through SaveSamplingNotesForSeason, so it relies on
		/// GetNotes having filled noteForSeason_original first.
		/// </summary>
		public string FarmSoilSamplingNoteForSeason {
			get { return farmSoilSamplingNoteForSeason; }
			set {
				farmSoilSamplingNoteForSeason = value;
				SaveSamplingNotesForSeason();
				OnPropertyChanged("FarmSoilSamplingNoteForSeason");
			}
		}

		/// <summary>
		/// Like the seasonal note, every assignment is checked against the loaded record and saved
		/// when it differs. It relies on noteAllSeasons_original being set by GetNotes.
		/// </summary>
		public string FarmSoilSamplingNote {
			get { return farmSoilSamplingNote; }
			set {
				farmSoilSamplingNote = value;
				SaveSamplingNotes();
				OnPropertyChanged("FarmSoilSamplingNote");
			}
		}

		/// <summary>
		/// Kmz files that pass RefreshData's name filter. The view commands search it for the zone
		/// map to show.
		/// </summary>
		public ObservableCollection<FieldFileList_Data> ZoneFiles {
			get { return zoneFiles; }
			set {
				zoneFiles = value;
				OnPropertyChanged("ZoneFiles");
			}
		}

		/// <summary>
		/// Non-kmz files that pass RefreshData's filter, in practice sample shapefiles. The map
		/// command opens those ending in Samples.SHP for editing.
		/// </summary>
		public ObservableCollection<FieldFileList_Data> ShapeFiles {
			get { return shapeFiles; }
			set {
				shapeFiles = value;
				OnPropertyChanged("ShapeFiles");
			}
		}

		public string SamplingStatusHeaderText {
			get { return samplingStatusHeaderText; }
			set {
				samplingStatusHeaderText = value;
				OnPropertyChanged("SamplingStatusHeaderText");
			}
		}

		public string SeasonFarmSamplingNoteHeader {
			get { return seasonFarmSamplingNoteHeader; }
			set {
				seasonFarmSamplingNoteHeader = value;
				OnPropertyChanged("SeasonFarmSamplingNoteHeader");
			}
		}

		/// <summary>
		/// Assigning this runs PackageNameUpdated before notifying, so choosing a package in the
		/// picker writes it to every soil test of the season's work orders. "Unspecified" is stored
		/// as an empty package.
		/// </summary>
		public string PackageButtonText {
			get { return packageButtonText; }
			set {
				packageButtonText = value;
				PackageNameUpdated(value);
				OnPropertyChanged("PackageButtonText");
			}
		}

		/// <summary>
		/// Setting true creates a soil test work order for the season if none exists. Setting false
		/// deletes all of them. RefreshSamplingStatus also assigns it, which runs the same handler.
		/// </summary>
		public bool SampleThisField {
			get { return _sampleThisField; }
			set {
				_sampleThisField = value;
				SampleThisFieldUpdated();
				OnPropertyChanged("SampleThisField");
			}
		}

		public bool ShowViewSamplesButton {
			get { return _showViewSamplesButton; }
			set {
				_showViewSamplesButton = value;
				OnPropertyChanged("ShowViewSamplesButton");
			}
		}

		/// <summary>
		/// Mirrors the consultant-approved flag of the season's work orders. Each assignment
		/// rewrites that flag on every order that differs.
		/// </summary>
		public bool ReadyToSample {
			get { return _readyToSample; }
			set {
				_readyToSample = value;
				ReadyToSampleUpdated();
				OnPropertyChanged("ReadyToSample");
			}
		}

		/// <summary>
		/// Setting true marks every incomplete work order as completed as recommended. Setting
		/// false cancels completion on completed ones. A change then refreshes status and
		/// broadcasts.
		/// </summary>
		public bool Sampled {
			get { return _sampled; }
			set {
				_sampled = value;
				SampledFlagUpdated();
				OnPropertyChanged("Sampled");
			}
		}

		/// <summary>
		/// Comma-joined full names of the contacts on the work orders' field operations. It becomes
		/// "Complete" when no names were found but Sampled is true.
		/// </summary>
		public string SampledBy {
			get { return _sampledBy; }
			set {
				_sampledBy = value;
				OnPropertyChanged("SampledBy");
			}
		}

		public bool HasSampleNames {
			get { return _hasSampleNames; }
			set {
				_hasSampleNames = value;
				OnPropertyChanged("HasSampleNames");
			}
		}

		/// <summary>
		/// True when RefreshData found no kmz whose name contains one of the zone map markers.
		/// </summary>
		public bool SybebexMapMissing {
			get { return _swatmapMissing; }
			set {
				_swatmapMissing = value;
				OnPropertyChanged("SybebexMapMissing");
			}
		}

		/// <summary>
		/// Messages RefreshData adds when more than one zone map or sample shapefile matches, since
		/// only the first of each is used.
		/// </summary>
		public ObservableCollection<string> SampleViewWarnings {
			get { return _sampleViewWarnings; }
			set {
				_sampleViewWarnings = value;
				OnPropertyChanged("SampleViewWarnings");
			}
		}

		// Samples Per Zone

		private string season = "";
		/// <summary>
		/// Year part of the selected season. It comes from the clock in the constructor and from
		/// the picked season text afterwards.
		/// </summary>
		private string cropYear = "";
		private string package = "";


		/// <summary>
		/// Cell for the first matching sample shapefile, or null when none exists.
		/// GetSourceAndGenerateSamples uses a non-null value to ask before overwriting points.
		/// </summary>
		private CRCell_FileExplorerButton samplesShpCell1;
		/// <summary>
		/// Cell for the first matching zone map kmz. GenerateSoilSamples reads the file from its
		/// Tag, so generation does nothing while this is null.
		/// </summary>
		private CRCell_FileExplorerButton sybebexMapKmzCell1;
		private CRCell_Heading1 noSamplesFoundCell;
		/// <summary>
		/// Farm contact taken from navigation state. New work orders and completion marks are
		/// recorded against it.
		/// </summary>
		private FarmContactDB farmContact;
		private string samplesPerZone;
		private CompanyFarmSoilSamplingNoteDB noteAllSeasons_original; // the first note found for all seasons 
		/// <summary>
		/// Note record for the selected season. It may be a new, unsaved record that gets saved on
		/// the first edit.
		/// </summary>
		private CompanyFarmSoilSamplingNoteDB noteForSeason_original;
		private string farmSoilSamplingNoteForSeason;
		private string farmSoilSamplingNote;
		private ObservableCollection<FieldFileList_Data> zoneFiles;
		private ObservableCollection<FieldFileList_Data> shapeFiles;
		private string samplingStatusHeaderText;
		private string seasonFarmSamplingNoteHeader;
		private string packageButtonText;
		private bool _sampleThisField;
		private bool _showViewSamplesButton;
		private bool _readyToSample;
		private bool _sampled;
		private string _sampledBy;
		private bool _hasSampleNames;
		private bool _swatmapMissing;
		private ObservableCollection<string> _sampleViewWarnings;
		/// <summary>
		/// Set when more than one zone map kmz is found during refresh.
		/// </summary>
		bool HasMultipleZoneFiles = false;

		/// <summary>
		/// Busy flag for sample generation. GetSourceAndGenerateSamples sets it and
		/// GenerateSoilSamples clears it in its finally block; the cancel path of the overwrite
		/// prompt also clears it.
		/// </summary>
		private bool isGeneratingSamples;

		public bool IsGeneratingSamples {
			get {
				return isGeneratingSamples;
			}
			set {
				isGeneratingSamples = value;
				OnPropertyChanged("IsGeneratingSamples");
			}
		}


		/// <summary>
		/// Fills the collections before anything can bind to them, and picks a default season from
		/// the current month. July to December gives the fall of the current year; January to June
		/// gives spring. The company, which every work order and note query needs, is only resolved
		/// when navigation state carries a farm contact.
		/// </summary>
		public SoilSamplingFieldPage_ViewModel(NavigationState navigationState, FarmDB farmDB, FieldDB fieldDB) : base(navigationState) {
			IsGeneratingSamples = false;
			ZoneFiles = new ObservableCollection<FieldFileList_Data>();
			ShapeFiles = new ObservableCollection<FieldFileList_Data>();
			SampleViewWarnings = new ObservableCollection<string>();

			SamplesPerZone = BelroVan.ResX.AppResources.Auto;
			_FarmDB = farmDB;
			FieldData = fieldDB;
			ffg = navigationState.DataContext;
			var now = DateTime.Now;
			if(now.Month > 6) {
				SeasonName = String.Format(BelroVan.ResX.AppResources.FallYearStringFormat, now.Year);
				SamplingStatusHeaderText = String.Format(BelroVan.ResX.AppResources.Format_SamplingStatusFallHeader, now.Year);
				SeasonFarmSamplingNoteHeader = String.Format(BelroVan.ResX.AppResources.Format_FarmSamplingNotesSeasonAndYear, BelroVan.ResX.AppResources.Season_Fall, now.Year);
			}
			else {
				SeasonName = String.Format(BelroVan.ResX.AppResources.SpringYearStringFormat, now.Year);
				SamplingStatusHeaderText = String.Format(BelroVan.ResX.AppResources.Format_SamplingStatusSpringHeader, now.Year);
				SeasonFarmSamplingNoteHeader = String.Format(BelroVan.ResX.AppResources.Format_FarmSamplingNotesSeasonAndYear, BelroVan.ResX.AppResources.Season_Spring, now.Year);
			}

			// Invariant culture keeps the year as plain digits whatever the device locale.
			cropYear = now.Year.ToString(CultureInfo.InvariantCulture);
			farmContact = navigationState.theFarmContact;
			if(farmContact != null) {
				_CompanyDB = CompanyDB_Manager.getCompany(Global.navigationState.userDatabase, FarmContactDB_Manager.ContactDB(farmContact).companyID);
			}

		}

		/// <summary>
		/// Each get builds a new command. It offers "Fall" and "Spring" for every year from next
		/// year down to 2001, newest first.
		/// </summary>
		public ICommand SelectSeasonButtonPressed {
			get {
				return new Command(async () => {
					var l = new List<string>();
					var now = DateTime.Now;
					for(var year = now.Year + 1 ; year > 2000 ; year--) {
						l.Add(String.Format("Fall {0}", year.ToString(CultureInfo.InvariantCulture)));
						l.Add(String.Format("Spring {0}", year.ToString(CultureInfo.InvariantCulture)));
					}

                    // Picking the season already shown does nothing. Otherwise the season changes
                    // and the page reloads.
                    await navigationState.navigationCoordinator.DisplayPickerScreen(l, "Select Season", true, delegate (string Key, string Value) {
                        if (!SeasonName.Equals(Value)) {
                            SeasonName = Value;

                            // The picked text is split on its space, so "Fall" followed by a year
                            // gives the year as segments[1]. Text without a space throws and
                            // leaves cropYear unchanged.
                            try {
                                string[] segments = season.Split(' ');

                                cropYear = segments[1];
                            } catch (Exception) {
                            }

                            // RefreshData updates bound collections, so it is queued on the main
                            // thread.
                            MainThread.BeginInvokeOnMainThread(() => {
                                RefreshData();
                            });
                        }
                    });
				});
			}
		}

		/// <summary>
		/// Rebuilds the whole screen for the current field and season. It loads notes first, then
		/// classifies the non-deleted synced files sorted by name, queues missing downloads, lists
		/// sample names, and last reads sampling status from work orders.
		/// </summary>
		public override void RefreshData() {
			// Called when view becomes refocused via shell navigation.
			ZoneFiles.Clear();
			ShapeFiles.Clear();
			SampleViewWarnings.Clear();
			this._cells.Clear();
			GetNotes();

			// Despite the variable names, zone map names are matched with Contains, while sample
			// names are matched with EndsWith.
			string[] validWelsaRexEndsWith = { "ZoneMap", "Zone Map", "SYBEBEX MAP", "WelsaRex", "SybebexMap", "Sybebex" };
			string[] validSamplesEndsWith = { "Samples.SHP", "Sample Points.shp", "SamplePoints.shp", "ManualSamples.shp" };

			List<IFileSyncFile> fileSyncFilesToRefresh = ffg.GetFileSyncFileRepository().GetFileSyncFilesForField(new Guid(_FarmDB.farmID), new Guid(this.FieldData.fieldID))
				.Where(fsf => !fsf.Deleted).ToList();

			// Sorting by name fixes which file counts as "first" when several match.
			fileSyncFilesToRefresh = fileSyncFilesToRefresh.OrderBy(x => x.FileName).ToList();

			foreach(IFileSyncFile fsf in fileSyncFilesToRefresh) {
				string ext = Path.GetExtension(fsf.FileName).ToLower().TrimStart('.');
				string fn = fsf.FileName;
				// Strips the extension, so "Field Samples.SHP" gives "Field Samples".
				var index = fsf.FileName.LastIndexOf('.');
				if(index >= 0) {
					fn = fn.Remove(index);
				}

				string lowerfilename = fsf.FileName.ToLower();

				// A file is listed when its name ends with one of these suffixes, or when it is a
				// kmz whose name contains "SYBEBEX". The comparison ignores case.
				if(new string[] { "Samples.SHP", "ZoneMap.kmz", "SYBEBEX MAP.kmz", "SYBEBEX.kmz" }.Any(t => lowerfilename.EndsWith(t, StringComparison.OrdinalIgnoreCase))
					|| (StringHelper.Contains(lowerfilename, "SYBEBEX", StringComparison.OrdinalIgnoreCase)
					&& ext.Equals("kmz", StringComparison.OrdinalIgnoreCase))) {
					// Matching kmz files go to ZoneFiles and everything else that matched goes to
					// ShapeFiles, each tagged with its sync record for later reloads.
					if(ext.Equals("kmz", StringComparison.OrdinalIgnoreCase)) {
						ZoneFiles.Add(new FieldFileList_Data() {
							FileName = fsf.FileName,
							Icon = ImageSource.FromFile("file_format_kmz"),
							Selected = false,
							Tag = fsf,
						});
					}
					else {
						ShapeFiles.Add(new FieldFileList_Data() {
							FileName = fsf.FileName,
							Icon = ImageSource.FromFile("file_format_shp"),
							Selected = false,
							Tag = fsf,
						});
					}
				}
			}

			List<IFileSyncFile> fileSyncFilesToDownload = new List<IFileSyncFile>();

			sybebexMapKmzCell1 = null;
			// A zone map is any .kmz whose name contains one of the markers, ignoring case. Only
			// the first after sorting gets a cell.
			var sybebexFSFs = fileSyncFilesToRefresh.Where(fsf => validWelsaRexEndsWith.Any(sn => StringHelper.Contains(fsf.FileName, sn, StringComparison.OrdinalIgnoreCase)) && fsf.FileName.EndsWith(".kmz", StringComparison.OrdinalIgnoreCase)).ToList();
			if(sybebexFSFs.Count == 0) {
				var c = new CRCell_Heading1();
				c.title = "No SWATMAP Found";
				SybebexMapMissing = true;
			}
			else {
				SybebexMapMissing = false;
				var fsf = sybebexFSFs[0];
				sybebexMapKmzCell1 = new CRCell_FileExplorerButton();
				sybebexMapKmzCell1.label1 = fsf.FileName;
				// The label shows "(downloading)" until the file is on disk. Not-yet-downloaded
				// files are queued below.
				sybebexMapKmzCell1.label2 = fsf.Downloaded ? "" : "(downloading)";
				sybebexMapKmzCell1.SetImageType(Path.GetExtension(fsf.FileName));
				sybebexMapKmzCell1.Tag = fsf;
				sybebexMapKmzCell1.onCellPressed += FileCell1_onCellPressed;
				sybebexMapKmzCell1.WrapLabel = true;
				if(sybebexFSFs.Count > 1) {
					SampleViewWarnings.Add("Warning - Multiple Zone Maps");
					HasMultipleZoneFiles = true;
				}
				if(!fsf.Downloaded) {
					fileSyncFilesToDownload.Add(fsf);
				}
			}


			samplesShpCell1 = null;
			// Only the first matching shapefile gets a cell, but its companion files are all
			// queued for download.
			var samplesFSFs = fileSyncFilesToRefresh.Where(fsf => validSamplesEndsWith.Any(sn => fsf.FileName.EndsWith(sn, StringComparison.OrdinalIgnoreCase))).ToList();
			if(samplesFSFs.Count == 0) {
				this.HasSampleNames = false;
			}
			else {
				this.HasSampleNames = true;
				var fsf = samplesFSFs[0];
				var downloading = false;
				if(!fsf.Downloaded) {
					fileSyncFilesToDownload.Add(fsf);
					downloading = true;
				}

				// Swaps the extension for the companion file names. "Field Samples.SHP" yields
				// "Field Samples.dbf", ".shx" and ".GKT_VAF"; each is looked up case-insensitively
				// among the field's files.
				string dbfFileName = fsf.FileName.Replace(".shp", ".dbf").Replace(".SHP", ".dbf");
				string shxFileName = fsf.FileName.Replace(".shp", ".shx").Replace(".SHP", ".shx");
				string gkt_vaf_FileName = fsf.FileName.Replace(".shp", ".GKT_VAF").Replace(".SHP", ".GKT_VAF");
				var dbfFSF = fileSyncFilesToRefresh.FirstOrDefault(t => string.Compare(t.FileName, dbfFileName, true) == 0);
				if(dbfFSF != null && !dbfFSF.Downloaded) {
					fileSyncFilesToDownload.Add(dbfFSF);
				}
				var shxFSF = fileSyncFilesToRefresh.FirstOrDefault(t => string.Compare(t.FileName, shxFileName, true) == 0);
				if(shxFSF != null && !shxFSF.Downloaded) {
					fileSyncFilesToDownload.Add(shxFSF);
				}
				var gkt_vafFSF = fileSyncFilesToRefresh.FirstOrDefault(t => string.Compare(t.FileName, gkt_vaf_FileName, true) == 0);
				if(gkt_vafFSF != null && !gkt_vafFSF.Downloaded) {
					fileSyncFilesToDownload.Add(gkt_vafFSF);
				}
				samplesShpCell1 = new CRCell_FileExplorerButton();
				samplesShpCell1.label1 = fsf.FileName;
				samplesShpCell1.label2 = downloading ? "(downloading)" : "";
				samplesShpCell1.SetImageType(Path.GetExtension(fsf.FileName));
				samplesShpCell1.Tag = fsf;
				samplesShpCell1.onCellPressed += FileCell1_onCellPressed;
				samplesShpCell1.WrapLabel = true;
				if(samplesFSFs.Count > 1) {
					SampleViewWarnings.Add("Warning - Multiple Samples.SHP Found");
				}
			}

			// I generally don't like starting our own thread in one of these methods, but you do need threading somewhere
			if(fileSyncFilesToDownload.Count > 0) {
				try {
					Task.Factory.StartNew(async () => {
						navigationState.GetFileSyncClient(false).GetAwaiter().GetResult();
						await navigationState.FileSyncClient.DownloadFileSyncFiles(fileSyncFilesToDownload);
					}).ContinueWith(t => {
						try {
							if(samplesShpCell1 != null) {
								samplesShpCell1.label2 = "";
							}
							if(sybebexMapKmzCell1 != null) {
								sybebexMapKmzCell1.label2 = "";
							}
						}
						catch(Exception ex) {
							ex.ToString();
						}
					});
				}
				catch(Exception ex) {
					ex.ToString();
				}
			}

			// The view-samples button shows when either a zone map or a sample shapefile was
			// found.
			if(sybebexMapKmzCell1 == null && samplesShpCell1 == null) {
				ShowViewSamplesButton = false;
			}
			else {
				ShowViewSamplesButton = true;
			}

			// For each of the five fixed zone-pair labels, in array order, adds one label/value
			// cell per stored sample name in that area. Areas with no matching record are skipped.
			if(FieldData != null) {
				var theTestFieldAreas = SoilTestFieldAreaDB_Manager.SoilTestFieldAreas();
				var sampleNames = SoilTestSampleNameDB_Manager.SoilTestSampleNames(FieldData);
				var fieldAreas = new string[] { "zone 1,2", "zone 3,4", "zone 5,6", "zone 7,8", "zone 9,10" };
				bool odd = false;
				foreach(var fieldArea in fieldAreas) {
					var soilTestFieldAreaDB = theTestFieldAreas.FirstOrDefault(t => t.fieldArea == fieldArea);
					if(soilTestFieldAreaDB != null) {
						foreach(var t in sampleNames.Where(t => t.soilTestFieldAreaID == soilTestFieldAreaDB.soilTestFieldAreaID).ToList()) {
							var c = new CRCell_LabelAndValue();
							c.Label = fieldArea;
							c.Value = t.sampleName;
							_cells.Add(c);
							odd = !odd;
						}
					}
				}
			}

			// Passing true for the package name pushes the stored package into PackageButtonText.
			// That runs PackageNameUpdated, which saves nothing when the soil tests already hold
			// that package.
			RefreshSamplingStatus(true, true);

			((Command)GenerateSoilSamplesButtonPressed).ChangeCanExecute();


		}

		/// <summary>
		/// Writes the all-seasons note only when the text differs from the loaded record. Reloading
		/// the same text therefore causes no save.
		/// </summary>
		void SaveSamplingNotes() {
			if(noteAllSeasons_original.note != FarmSoilSamplingNote) {
				noteAllSeasons_original.note = FarmSoilSamplingNote;
				CompanyFarmSoilSamplingNoteDB_Manager.Save(noteAllSeasons_original, Global.navigationState.userDatabase);
			}
		}

		void SaveSamplingNotesForSeason() {
			if(noteForSeason_original.note != FarmSoilSamplingNoteForSeason) {
				noteForSeason_original.note = FarmSoilSamplingNoteForSeason;
				CompanyFarmSoilSamplingNoteDB_Manager.Save(noteForSeason_original, Global.navigationState.userDatabase);
			}
		}

		/// <summary>
		/// Applies the chosen package to every soil test of the season's work orders and adds a
		/// soil test to any order that has none. It refreshes status without touching
		/// PackageButtonText; otherwise this setter would be re-entered.
		/// </summary>
		void PackageNameUpdated(string newValue) {
			var packageName = newValue == "Unspecified" ? "" : newValue;
			bool handled = false;
			var samplingJobs = FieldDB_Manager.SamplingJobs(_FieldDB, Global.navigationState.userDatabase, season, _CompanyDB.companyID);
			if(samplingJobs != null) {
				foreach(var samplingJob in samplingJobs) {
					var soilTests = FieldWorkOrderDB_Manager.SoilTests(samplingJob, Global.navigationState.userDatabase);
					if(soilTests.Count > 0) {
						foreach(var t in soilTests) {
							if(t.package != packageName) {
								t.package = packageName;
								FieldWorkOrderSoilTestDB_Manager.Save(t, Global.navigationState.userDatabase);
								handled = true;
							}
						}
					}
					else {
						var sst = new FieldWorkOrderSoilTestDB() {
							fieldWorkOrderID = samplingJob.fieldWorkOrderID,
							package = packageName,
						};
						FieldWorkOrderSoilTestDB_Manager.Save(sst, Global.navigationState.userDatabase);
						handled = true;
					}
				}
			}
			if(handled) {
				RefreshSamplingStatus(true, false);
			}
		}

		/// <summary>
		/// Loads two notes for the company and farm: an empty season string selects the all-seasons
		/// note, SeasonName selects the seasonal one. When either is missing, a new unsaved record
		/// with the same keys stands in and is saved on the first edit. Nothing happens without a
		/// company.
		/// </summary>
		void GetNotes() {
			if(_CompanyDB == null)
				return;

			var ns = CompanyFarmSoilSamplingNoteDB_Manager.GetCompanyFarmSoilSamplingNotes(_CompanyDB, Global.navigationState.userDatabase, _FarmDB, "");
			if(ns.Count > 0) {
				// Assigning through the property compares against the record just loaded, so this
				// load does not save again.
				noteAllSeasons_original = ns[0];
				FarmSoilSamplingNote = noteAllSeasons_original.note;
			}
			else {
				noteAllSeasons_original = new CompanyFarmSoilSamplingNoteDB();
				noteAllSeasons_original.companyID = _CompanyDB.companyID;
				noteAllSeasons_original.farmID = _FarmDB.farmID;
				noteAllSeasons_original.season = "";
				FarmSoilSamplingNote = "";
			}


			var ns2 = CompanyFarmSoilSamplingNoteDB_Manager.GetCompanyFarmSoilSamplingNotes(_CompanyDB, Global.navigationState.userDatabase, _FarmDB, SeasonName);
			if(ns2.Count > 0) {
				noteForSeason_original = ns2[0];
				FarmSoilSamplingNoteForSeason = noteForSeason_original.note;
			}
			else {
				noteForSeason_original = new CompanyFarmSoilSamplingNoteDB();
				noteForSeason_original.companyID = _CompanyDB.companyID;
				noteForSeason_original.farmID = _FarmDB.farmID;
				noteForSeason_original.season = SeasonName;
				FarmSoilSamplingNoteForSeason = "";
			}

			// Both headers are rebuilt from the selected season, replacing the date-based headers
			// set in the constructor.
			SeasonFarmSamplingNoteHeader = String.Format(BelroVan.ResX.AppResources.Format_FarmSamplingNotesSeasonAndYear, season, "");
			SamplingStatusHeaderText = "Sampling Status - " + SeasonName;
		}

		/// <summary>
		/// Reads the season's work orders into the status properties. loading is not read here.
		/// updatePackageName decides whether the last soil test package found is written back to
		/// PackageButtonText.
		/// </summary>
		void RefreshSamplingStatus(bool loading, bool updatePackageName) {
			if(FieldData == null)
				return;



			if(_CompanyDB == null)
				return;

			var namesSet = new List<String>();
			var samplingJobs = FieldDB_Manager.SamplingJobs(FieldData, navigationState.userDatabase, SeasonName, _CompanyDB.companyID);
			// The flags are only ever set true here, and each assignment runs its setter handler.
			// With orders present, SampleThisFieldUpdated creates nothing and only broadcasts the
			// change.
			if(samplingJobs != null && samplingJobs.Count > 0) {
				this.SampleThisField = true;
				foreach(var workOrder in samplingJobs) {
					if(workOrder.approvedByConsultant) {
						this.ReadyToSample = true;
					}
					if(workOrder.completed || workOrder.completedWithChanges) {
						Sampled = true;
					}

					var sts = FieldWorkOrderDB_Manager.SoilTests(workOrder, Global.navigationState.userDatabase);
					// Every soil test of every order overwrites package, so the last one read
					// wins.
					if(sts != null)
						foreach(var st in sts) {
							package = st.package;
						}


					var ops = FieldWorkOrderDB_Manager.FieldOperations(workOrder);
					if(ops != null)
						foreach(var o in ops) {
							// An empty-GUID contact id means no contact was recorded for the
							// operation. Names are added once each, so a contact on several
							// operations appears once.
							if(o.farmContactID != Guid.Empty.ToString()) {
								var fc = FarmContactDB_Manager.getFarmContact(o.farmContactID);
								if(fc != null) {
									var c = FarmContactDB_Manager.ContactDB(fc);
									if(c != null) {
										var name = ContactDB_Manager.FullName(c);
										if(!namesSet.Contains(name)) {
											namesSet.Add(name);
										}
									}
								}
							}

						}

				}
			}

			SampledBy = string.Join(",", namesSet);
			if(SampledBy == "" && Sampled) {
				SampledBy = "Complete";
			}

			// PackageButtonText maps an empty package to "Unspecified", the same label
			// PackageNameUpdated turns back into an empty string.
			if(updatePackageName) {
				this.PackageButtonText = package != "" ? package : "Unspecified";
			}
		}

		/// <summary>
		/// Uses the season backing field, which always matches SeasonName. It needs _CompanyDB and
		/// farmContact to be set, and it broadcasts the change either way.
		/// </summary>
		void SampleThisFieldUpdated() {
			var samplingJobs = FieldDB_Manager.SamplingJobs(_FieldDB, Global.navigationState.userDatabase, season, _CompanyDB.companyID);
			if(SampleThisField) {
				if(samplingJobs.Count <= 0) {
					var WO = new FieldWorkOrderDB() {
						fieldID = _FieldDB.fieldID,
						farmContactID = farmContact.farmContactID,
						isSoilTestWorkOrder = true,
						season = season,
						companyID = _CompanyDB?.companyID ?? Guid.Empty.ToString(),
					};
					FieldWorkOrderDB_Manager.Save(WO, Global.navigationState.userDatabase);
				}
			}
			else {
				foreach(var t in samplingJobs) {
					FieldWorkOrderDB_Manager.Delete(t, Global.navigationState.userDatabase);
				}
			}
			SoilSamplingChangedEvent();
		}

		/// <summary>
		/// Saves only orders whose approval flag differs from ReadyToSample, then broadcasts.
		/// </summary>
		void ReadyToSampleUpdated() {
			var samplingJobs = FieldDB_Manager.SamplingJobs(_FieldDB, Global.navigationState.userDatabase, season, _CompanyDB.companyID);
			if(ReadyToSample) {
				foreach(var workOrder in samplingJobs) {
					if(!workOrder.approvedByConsultant) {
						workOrder.approvedByConsultant = true;
						FieldWorkOrderDB_Manager.Save(workOrder, Global.navigationState.userDatabase);
					}
				}
			}
			else {
				foreach(var workOrder in samplingJobs) {
					if(workOrder.approvedByConsultant) {
						workOrder.approvedByConsultant = false;
						FieldWorkOrderDB_Manager.Save(workOrder, Global.navigationState.userDatabase);
					}
				}
			}
			SoilSamplingChangedEvent();
		}

		/// <summary>
		/// Refreshing status afterwards sets Sampled again. That re-entry finds every order already
		/// in the requested state and stops.
		/// </summary>
		void SampledFlagUpdated() {
			var samplingJobs = FieldDB_Manager.SamplingJobs(_FieldDB, Global.navigationState.userDatabase, season, _CompanyDB.companyID);
			var handled = false;
			if(Sampled) {
				foreach(var workOrder in samplingJobs) {
					if(!workOrder.completed) {
						FieldWorkOrderDB_Manager.SetCompletedAsRecommended(workOrder, farmContact);
						handled = true;
					}
				}
			}
			else {
				foreach(var workOrder in samplingJobs) {
					if(workOrder.completed) {
						FieldWorkOrderDB_Manager.CancelCompleted(workOrder);
						handled = true;
					}
				}
			}
			if(handled) {
				RefreshSamplingStatus(false, true);
				SoilSamplingChangedEvent();
			}
		}

		/// <summary>
		/// Offers "Unspecified" first, then the company's packages. Picking one goes through
		/// PackageButtonText and so saves at once.
		/// </summary>
		public ICommand SelectPackageButtonPressed {
			get {
				return new Command(async () => {
					var sl = new List<string>();

					var packages = CompanySoilSamplePackageDB_Manager.GetCompanySoilSamplePackages(_CompanyDB, Global.navigationState.userDatabase);
					sl.Add("Unspecified");
					foreach(var t in packages) {
						sl.Add(t.soilSamplePackageName);
					}

                    await navigationState.navigationCoordinator.DisplayPickerScreen(sl, "Select Package", true, delegate (string Key, string Value) {
                        this.PackageButtonText = Value;
                    });
				});
			}
		}

		/// <summary>
		/// Shows the first zone map kmz read-only and every Samples.SHP shapefile in editing mode
		/// on a 2D map. Each file is reloaded first, and nothing opens when neither exists.
		/// </summary>
		public ICommand ViewSamplesOnZoneMapButtonPressed {
			get {
				return new Command(async () => {
					List<GenericMap_FileSyncFile> filesToDisplay = new List<GenericMap_FileSyncFile>();
					// Matches names ending in ZoneMap.kmz, the exact name "SYBEBEX MAP.kmz", or
					// any kmz containing "SYBEBEX". This Contains is case-sensitive.
					var zmf = ZoneFiles
					   .Where(t => t.FileName.EndsWith("ZoneMap.kmz", StringComparison.OrdinalIgnoreCase) || t.FileName == "SYBEBEX MAP.kmz" || (t.FileName.Contains("SYBEBEX") && t.FileName.EndsWith(".kmz", StringComparison.OrdinalIgnoreCase)))
					   .FirstOrDefault();
					if(zmf != null) {
						var sybebexMapKmzFileSyncFile = (IFileSyncFile)zmf.Tag;
						await sybebexMapKmzFileSyncFile.Reload();
						filesToDisplay.Add(new GenericMap_FileSyncFile(sybebexMapKmzFileSyncFile));
					}

					var sff = ShapeFiles
						.Where(t => t.FileName.EndsWith("Samples.SHP", StringComparison.OrdinalIgnoreCase))
						.ToList();
					foreach(var sf in sff) {
						var sybebexMapKmzFileSyncFile = (IFileSyncFile)sf.Tag;
						await sybebexMapKmzFileSyncFile.Reload();
						filesToDisplay.Add(new GenericMap_FileSyncFile(sybebexMapKmzFileSyncFile, GenericMap_FileMode.Editing));
					}

					if(filesToDisplay.Count > 0)
						await navigationState.navigationCoordinator.DisplayFileSyncFiles(filesToDisplay, GenericMap_ViewerType.Type2D, null, utmZone);

				});
			}
		}

		/// <summary>
		/// Cached so RefreshData's ChangeCanExecute reaches the same instance the view is bound to.
		/// The other commands are rebuilt on every get.
		/// </summary>
		ICommand _GenerateSoilSamplesButtonPressed;

		public ICommand GenerateSoilSamplesButtonPressed {
			get {
				if(_GenerateSoilSamplesButtonPressed == null) {
					_GenerateSoilSamplesButtonPressed = new Command(() => {
							GetSourceAndGenerateSamples();
						},
						() => {
							return true;
						});
				}
				return _GenerateSoilSamplesButtonPressed;
			}
		}

		/// <summary>
		/// async void: the action sheet comes from the first page in the navigation stack. "Cancel"
		/// or dismissing it matches neither branch and does nothing.
		/// </summary>
		private async void GetSourceAndGenerateSamples() {
            string action = await navigationState.navigationCoordinator.AppNavigation.NavigationStack[0].DisplayActionSheet("Select Generate Type", "Cancel", null, "Add Manual Points", "Auto Generate");

            if(action == "Add Manual Points") {
                // Subscribes, then sends to itself. The handler unsubscribes after one run, so
                // DropManualPoints runs once per choice.
                MessagingCenter.Subscribe<object, string>(this, "GenerateManualPoints", (sender, arg) => {
                    DropManualPoints();
                    MessagingCenter.Unsubscribe<object, string>(this, "GenerateManualPoints");
                });
                MessagingCenter.Send<object, string>(this, "GenerateManualPoints", action);
			} else if(action == "Auto Generate") {
				// The busy flag is raised before the overwrite prompt, so the "No" path must clear
				// it. GenerateSoilSamples clears it in its finally block.
				IsGeneratingSamples = true;
				if(samplesShpCell1 != null) {
					await navigationState.navigationCoordinator.DisplayMessage(BelroVan.ResX.AppResources.SoilSamplingField_SoilTestPointsExist, "Are you sure you want to recreate the soil test points? ",
						"Yes",
						"No",
						delegate {
							GenerateSoilSamples();
						},
						delegate {
							// provide abort
							IsGeneratingSamples = false;
						});
				}
				else {
					GenerateSoilSamples();
				}
			}

		
		}

		/// <summary>
		/// Opens the manual sample placement page for the field, passing the zone map when one is
		/// listed. It stops with a warning when the field has no sync files.
		/// </summary>
		private async void DropManualPoints() {
			var folderConstants = await ffg.GetFileSyncFolderConstantRepository().FileSyncFolderConstants();
			var rootFolder = folderConstants.Where(t => t.FolderConstantName == "{RootDirectory}").ToList()[0];

			var fileSyncFileRepository = ffg.GetFileSyncFileRepository();
			var fileSyncFolderConstantRepository = ffg.GetFileSyncFolderConstantRepository();
			var fileSyncSettingRepository = ffg.GetFileSyncSettingRepository();
			var fileSyncSettings = await fileSyncSettingRepository.FileSyncSettings();
			var fileSyncFilesForField = fileSyncFileRepository.GetFileSyncFilesForField(new Guid(Global.navigationState.theFarm.farmID), new Guid(this.FieldData.fieldID), true);
			if(fileSyncFilesForField.Count == 0) {
				await navigationState.navigationCoordinator.DisplayMessage("Warning", "Folder structure is missing for this field - no manual points can be generated", "Ok");
				return;
			}

			var filesToDisplay = new List<GenericMap_FileSyncFile>();

			{
				var zmf = ZoneFiles
					   .Where(t => t.FileName.EndsWith("ZoneMap.kmz", StringComparison.OrdinalIgnoreCase) || t.FileName == "SYBEBEX MAP.kmz" || (t.FileName.Contains("SYBEBEX") && t.FileName.EndsWith(".kmz", StringComparison.OrdinalIgnoreCase)))
					   .FirstOrDefault();
				if(zmf != null) {
					var sybebexMapKmzFileSyncFile = (IFileSyncFile)zmf.Tag;
					await sybebexMapKmzFileSyncFile.Reload();
					filesToDisplay.Add(new GenericMap_FileSyncFile(sybebexMapKmzFileSyncFile));
				}
			}

			await navigationState.navigationCoordinator.DisplayManualSoilSampleLocationPage(this.FieldData, filesToDisplay);
		}

		/// <summary>
		/// Builds sample points from the zone map kmz on disk and saves them as Samples.shp in the
		/// kmz's folder. It writes the standard GKT_VAF definition beside it, reports the files to
		/// the sync client under the kmz's topic, then reloads the screen. Any exception is logged
		/// and shown as an error message.
		/// </summary>
		private void GenerateSoilSamples() {
			try {
				if(sybebexMapKmzCell1 != null) {
					var sybebexMapKmzMFSF = (IFileSyncFile)sybebexMapKmzCell1.Tag;
					var kmzFile = new CRKmz(ffg.IO.File.GetFilePathOnDisk(sybebexMapKmzMFSF.FilePath).ToString());

					// When the kmz fails to load, nothing is written and only the busy flag is
					// cleared.
					if(kmzFile.Loaded) {
						// Initalized number of points, m = max, n = min, ranges:
						// f -  320.01 - f = 6 Add More = 160
						// t - 120 - 320 = 5
						// n - 119.99 - e = 4
						var autoAssignedAmount = 5;
						// Default points per zone come from nominal acreage. 0 acres gives 5, 80
						// gives 4, 200 gives 5 (120 to 320 inclusive) and 400 gives 6.
						if(FieldData != null) {
							var acres = FieldData.acresNominal;
							if(acres == 0) {
								autoAssignedAmount = 5;
							}
							else if(acres < 120) {
								autoAssignedAmount = 4;
							}
							else if(acres >= 120 && acres <= 320) {
								autoAssignedAmount = 5;
							}
							else if(acres > 320) {
								autoAssignedAmount = 6;
							}
						}

						// Then check if the number of points is specified, otherwise leave at default
						if(SamplesPerZone != "Auto") {
							int assignedPoints = -1;
							// A parseable value such as "3" replaces the acreage default. Text
							// that does not parse leaves it as is.
							if(int.TryParse(SamplesPerZone, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out assignedPoints)) {
								autoAssignedAmount = assignedPoints;
							}
						}

						var shpFile = CRGIS.SoilTestPoints_Manager.CreateSoilTestPointsShp(kmzFile, autoAssignedAmount, Global.Flags.EnableSoilSamplePointsDiagnostics);

						var sybebexMapDirectory = ffg.IO.Path.GetDirectoryName(sybebexMapKmzMFSF.FilePath);
						var samplesShpFilePath = ffg.IO.Path.Combine(sybebexMapDirectory, new FilePathApp("Samples.shp"));
						var samplesDbfFilePath = samplesShpFilePath.Replace(".shp", ".dbf");
						var samplesShxFilePath = samplesShpFilePath.Replace(".shp", ".shx");
						var samplesGktVafFilePath = samplesShpFilePath.Replace(".shp", ".GKT_VAF");
						shpFile.SaveToFile(ffg, samplesShpFilePath);

						var gktvaf = CR_GKT_VAF.GetStandardSoilSamplesGKTVAF();
						ffg.IO.File.WriteAllText(samplesGktVafFilePath, gktvaf.ToXML());
						var filesAdded = new List<FilePathApp>();
						// Only files that exist on disk after saving are reported, so a missing
						// companion file is left out instead of failing.
						FilePathApp[] fileNames = { samplesShpFilePath, samplesDbfFilePath, samplesShxFilePath, samplesGktVafFilePath };
						foreach(var fileName in fileNames) {
							if(ffg.IO.File.Exists(fileName)) {
								filesAdded.Add(fileName);
							}
						}
						if(filesAdded.Count > 0) {
							var fileSyncTopic = ffg.GetFileSyncTopicRepository().GetByID(sybebexMapKmzMFSF.FileSyncTopicID).GetAwaiter().GetResult();
							this.navigationState.GetFileSyncClient(false).GetAwaiter().GetResult();
							this.navigationState.FileSyncClient.FilesAddedOrModified(fileSyncTopic, filesAdded);
							
							// When no samples cell existed before, one is built for the first
							// matching synced file. RefreshData then rebuilds all cells from the
							// repository.
							if(samplesShpCell1 == null) {
								var fileSyncFilesToDisplay = ffg.GetFileSyncFileRepository().GetFileSyncFilesForField(new Guid(_FarmDB.farmID), new Guid(this.FieldData.fieldID))
									.Where(fsf => !fsf.Deleted).ToList();

								fileSyncFilesToDisplay = fileSyncFilesToDisplay.OrderBy(x => x.FileName).ToList();


								samplesShpCell1 = null;
								var validSamplesEndsWith = new string[] { "Samples.SHP" };
								var samplesFSFs = fileSyncFilesToDisplay.Where(fsf => validSamplesEndsWith.Any(sn => fsf.FileName.EndsWith(sn, StringComparison.OrdinalIgnoreCase))).ToList();
								if(samplesFSFs.Count > 0) {
									var fsf = samplesFSFs[0];
									samplesShpCell1 = new CRCell_FileExplorerButton();
									samplesShpCell1.label1 = fsf.FileName;
									samplesShpCell1.SetImageType(Path.GetExtension(fsf.FileName));
									samplesShpCell1.Tag = fsf;
									samplesShpCell1.onCellPressed += FileCell1_onCellPressed;
									samplesShpCell1.WrapLabel = true;
								}
							}
							this.RefreshData();
						}
					}
				}
			}
			catch(Exception e) {
				Global.Logger?.LogError(e.ToString());
                navigationState.navigationCoordinator.DisplayMessage("Error", "Error creating soil test points! ", "Continue");
			}
			finally {
				IsGeneratingSamples = false;
			}
		}

		/// <summary>
		/// Offers "Auto" and the numbers 1 through 9; the choice goes to SamplesPerZone.
		/// </summary>
		public ICommand NumberOfSamplesButtonPressed {
			get {
				return new Command(() => {
					var numbers = new List<string>();
					numbers.Add("Auto");
					for(var i = 1 ; i < 10 ; i++) {
						numbers.Add(i.ToString());
					}

                    navigationState.navigationCoordinator.DisplayPickerScreen(numbers, "Samples Per Zone", true, delegate (string Key, string Value) {
                        SamplesPerZone = Value;
                    });
				});
			}
		}

		/// <summary>
		/// Passes straight to the cached file repository, clearing its recorded upload errors.
		/// </summary>
		public void ResetUploadErrorsButtonPressed() {
			ffg.GetFileSyncCachedFileRepository().ResetUploadErrors();
		}

		/// <summary>
		/// Pressing a file cell reloads that file's sync record; the reload is not awaited.
		/// </summary>
		private void FileCell1_onCellPressed(object tag) {
			if(tag != null) {
				var fsf = (IFileSyncFile)tag;
				fsf.Reload();
			}
		}

		/// <summary>
		/// Broadcasts the field's id under "SoilSamplingStatusChanged" so other views can refresh.
		/// It needs FieldData to be set.
		/// </summary>
		private void SoilSamplingChangedEvent() {
			MessagingCenter.Send<FieldSoilSamplingChangedMessage>(new FieldSoilSamplingChangedMessage() { FieldID = this.FieldData.fieldID }, "SoilSamplingStatusChanged");
		}
	}
}
