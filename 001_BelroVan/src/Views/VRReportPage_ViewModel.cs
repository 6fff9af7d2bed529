/*
 * Backs a report page for one field's variable-rate prescriptions in a chosen crop year. The
 * constructor stores the farm and field, then sets CropYear, whose setter refills
 * AvailablePrescriptions, and Initialize then looks for a KMZ map file for the field. Setting
 * SelectedPrescription clears the report and rebuilds it from the stored prescription's JSON: one
 * fertility row and one application row per zone, plus acre-weighted averages. Editing Notes saves
 * to the selected prescription, except while a reload is running, which the IsReloading flag
 * marks. The two async button commands share CommandHandlerIsRunning, so only one of them runs at
 * a time, and each swaps its button text to a loading message while it works.
 */
using BelroVan.ResX;
using CyvaVan.Helper;
using RenraTec.Models;
using RenraTec.Models.FileSync;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.XPath;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;

namespace BelroVan.Views
{	
	#region Bindable Structures
	/// <summary>
	/// One report row per zone: the yield goal and the N, P, K and S pounds per acre, summed over
	/// every product applied to that zone.
	/// </summary>
	public class FertilityRateData
	{
		public int ZoneNumber { get; set; }
		public string ZoneColor { get; set; }
		public int YieldGoal { get; set; }
		public double N { get; set; }
		public double P { get; set; }
		public double K { get; set; }
		public double S { get; set; }
	}
	/// <summary>
	/// One report row per zone: the zone's acres and the rates of the five product layers, taken
	/// from Products[0] to Products[4] in that order.
	/// </summary>
	public class ApplicationRateData
	{
		public int ZoneNumber { get; set; }
		public string ZoneColor { get; set; }
		public double Acres { get; set; }
		public double L1 { get; set; }
		public double L2 { get; set; }
		public double L3 { get; set; }
		public double L4 { get; set; }
		public double L5 { get; set; }
	}
	#endregion

	public class VRReportPage_ViewModel : ViewModel_Base
	{
        #region public properties		
        public ObservableCollection<FertilityRateData> FertilityRates { get; set; }
		public ObservableCollection<ApplicationRateData> ApplicationRates { get; set; }
		/// <summary>
		/// This holds a collection of all the available prescriptions that were found to exist on this Map Layer. 
		/// The 'SelectedPrescription' will reflect the currently visible prescription on the map, if there is one selected.
		/// </summary>
		public ObservableCollection<VariableRatePrescriptionDB> AvailablePrescriptions { get; set; }
		/// <summary>
		/// This holds a collection of all the Crop Years (ex. 2016, 2017, etc.) that are involved with the Prescription Map objects that are available for this Farm.
		/// </summary>
		public ObservableCollection<int> AvailableCropYears { get; set; }
		/// <summary>
		/// Layer1Product to Layer5Product hold the names of the first five products in the
		/// prescription JSON and label the L1 to L5 columns.
		/// </summary>
		public string Layer1Product { get { return layer1Product;} set { layer1Product = value; OnPropertyChanged("Layer1Product"); } }
		public string Layer2Product { get { return layer2Product; } set { layer2Product = value; OnPropertyChanged("Layer2Product"); } }
		public string Layer3Product { get { return layer3Product; } set { layer3Product = value; OnPropertyChanged("Layer3Product"); } }
		public string Layer4Product { get { return layer4Product; } set { layer4Product = value; OnPropertyChanged("Layer4Product"); } }
		public string Layer5Product { get { return layer5Product; } set { layer5Product = value; OnPropertyChanged("Layer5Product"); } }
		public FieldDB _FieldDB { 
			get { return _fieldDB; }
			set{ _fieldDB = value; OnPropertyChanged("_FieldDB");}
		}
		public bool ShowReportBody { get { return _showReportBody; } set { _showReportBody = value; OnPropertyChanged("ShowReportBody"); } }
		public bool HasSybebexMap {get{return hasSybebexMap;}set{ hasSybebexMap = value; OnPropertyChanged("HasSybebexMap"); }}
		public string Notes { 
			get { return _notes;}
			set
			{
				_notes = value;
				// While a prescription is loading, its stored notes are assigned here, and
				// skipping NotesChanged stops that load from writing them straight back to the
				// database.
				if(!IsReloading) NotesChanged(value);
				OnPropertyChanged("Notes");
			}
		}
		public int CropYear {
			get{return _cropYear;}
			// ReloadAllPrescriptions contains no await, so the prescription list for the new year
			// is already refilled when this setter returns.
			set{_cropYear = value; CropYearChanged(value); OnPropertyChanged("CropYear");}
		}
		public string ApplicationType { get { return _applicationType; } set { _applicationType = value; OnPropertyChanged("ApplicationType"); } }
		public VariableRatePrescriptionDB SelectedPrescription {
			get{return _selectedPrescription;}
			set
			{
				_selectedPrescription = value;
				OnPrescriptionChanged(value);
				OnPropertyChanged("SelectedPrescription");
				// The body is shown even when the new value is null, in which case the report is
				// left cleared.
				ShowReportBody = true;
			}
		}
		public bool ApprovedByFarmer { get { return approvedByFarmer; } set { approvedByFarmer = value; OnApprovedByFarmer(value); OnPropertyChanged("ApprovedByFarmer"); } }
		public bool ApprovedByConsultant { get { return approvedByConsultant; } set { approvedByConsultant = value; OnApprovedByConsultant(value); OnPropertyChanged("ApprovedByConsultant"); } }
		public string ViewSoilTestButtonText { get { return viewSoilTestButtonText; } set { viewSoilTestButtonText = value; OnPropertyChanged("ViewSoilTestButtonText"); } }
		public string ViewSybebexMapButtonText { get { return viewSybebexMapButtonText; } set { viewSybebexMapButtonText = value; OnPropertyChanged("ViewSybebexMapButtonText"); } }
		public string ActiveFile { get { return activeFile; } set { activeFile = value; OnPropertyChanged("ActiveFile"); } }
		public string Controller { get { return controller; } set { controller = value; OnPropertyChanged("Controller"); } }
		public double GoalAvg { get { return _goalAvg; } set { _goalAvg = value; OnPropertyChanged("GoalAvg"); } }
		public double NAvg { get { return _nAvg; } set { _nAvg = value; OnPropertyChanged("NAvg"); } }
		public double PAvg { get { return _pAvg; } set { _pAvg = value; OnPropertyChanged("PAvg"); } }
		public double KAvg { get { return _kAvg; } set { _kAvg = value; OnPropertyChanged("KAvg"); } }
		public double SAvg { get { return _sAvg; } set { _sAvg = value; OnPropertyChanged("SAvg"); } }
		public double L1Avg { get { return _l1Avg; } set { _l1Avg = value; OnPropertyChanged("L1Avg"); } }
		public double L2Avg { get { return _l2Avg; } set { _l2Avg = value; OnPropertyChanged("L2Avg"); } }
		public double L3Avg { get { return _l3Avg; } set { _l3Avg = value; OnPropertyChanged("L3Avg"); } }
		public double L4Avg { get { return _l4Avg; } set { _l4Avg = value; OnPropertyChanged("L4Avg"); } }
		public double L5Avg { get { return _l5Avg; } set { _l5Avg = value; OnPropertyChanged("L5Avg"); } }
		public double TotalAcres { get { return _totalAcres; } set { _totalAcres = value; OnPropertyChanged("TotalAcres"); } }
		#endregion

		#region private properties
		/// <summary>
		/// Set by OnPrescriptionChanged for the length of a reload so the Notes setter skips
		/// saving.
		/// </summary>
		bool IsReloading = false;
		FieldDB _fieldDB;
		string layer1Product = "";
		string layer2Product = "";
		string layer3Product = "";
		string layer4Product = "";
		string layer5Product = "";
		bool _showReportBody = false;
		FarmDB _farmDB;
		/// <summary>
		/// The first matching KMZ file for the field, or null when none was found; Initialize sets
		/// HasSybebexMap from it.
		/// </summary>
		IFileSyncFile sybebexMapKMZ;
		/// <summary>
		/// Read from the farm and passed to the 2D map viewer when the map is opened.
		/// </summary>
		int _utmZone;
		bool hasSybebexMap;
		string _notes = "";
		int _cropYear;
		string _applicationType;
		VariableRatePrescriptionDB _selectedPrescription;
		bool approvedByFarmer;
		bool approvedByConsultant;
		string viewSoilTestButtonText;
		string viewSybebexMapButtonText;
		string activeFile;
		string controller;
		double _goalAvg = 0;
		double _nAvg = 0;
		double _pAvg = 0;
		double _kAvg = 0;
		double _sAvg = 0;
		double _l1Avg = 0;
		double _l2Avg = 0;
		double _l3Avg = 0;
		double _l4Avg = 0;
		double _l5Avg = 0;
		double _totalAcres = 0;
		#endregion

		#region init functions
		public VRReportPage_ViewModel(NavigationState navigationState, FarmDB farmDB, FieldDB fieldDB, int _cropYear) : base(navigationState)
        {
			_farmDB = farmDB;
			_FieldDB = fieldDB;
			FertilityRates = new ObservableCollection<FertilityRateData>();
			AvailablePrescriptions = new ObservableCollection<VariableRatePrescriptionDB>();
			ApplicationRates = new ObservableCollection<ApplicationRateData>();
			AvailableCropYears = new ObservableCollection<int>();
			ViewSoilTestButtonText = AppResources.ButtonText_ViewSoilTest;
			ViewSybebexMapButtonText = AppResources.ButtonText_ViewSybebexMap;
			// Goes through the property, so prescriptions for this year load during construction;
			// Initialize then reads _FieldDB.fieldID, so fieldDB must not be null.
			CropYear = _cropYear;
			Initialize();
		}
        void Initialize()
        {
			// Get the default Field VR options (if it exists)
			FieldVRDefaultsDB fieldVRDefaultsDB_Found = FieldVRDefaultsDB_Manager.getFieldVRDefault(_FieldDB.fieldID);
			if (fieldVRDefaultsDB_Found != null)
            {
				VariableRatePrescription_Data_V1 defaultPrescriptionWorkingFile_NoSoilTest = FieldVRDefaultsDB_Manager.GetPrescriptionData(fieldVRDefaultsDB_Found) as VariableRatePrescription_Data_V1;
			}

			//Get the Sybebex Map file for this field. 
			GetSybebexMapForField();
			// True only when GetSybebexMapForField found a matching, non-deleted KMZ file.
			HasSybebexMap = (sybebexMapKMZ != null);
		}
		async Task ReloadAllPrescriptions()
        {
			// Cleared first so prescriptions from a previous crop year are not mixed with the new
			// ones.
			AvailablePrescriptions.Clear();

			foreach (VariableRatePrescriptionDB prescription in FieldDB_Manager.Prescriptions(_fieldDB, Global.navigationState.userDatabase, CropYear))
			{
				// An empty file name is replaced in memory with "Unknown - " plus the prescription
				// type, e.g. "Unknown - VR Fungicide", so the picker has something to show; it is
				// not saved here.
				if(prescription.prescriptionFileName.Length == 0)
				{
					prescription.prescriptionFileName = string.Format("Unknown - {0}", prescription.prescriptionType);
				}
				AvailablePrescriptions.Add(prescription);
			}
		}
		/// <summary>
		/// Every header field and both row collections are reset before the null check, so a null
		/// selection leaves an empty report.
		/// </summary>
		async Task ReloadDataForPrescription(VariableRatePrescriptionDB selectedPrescription)
		{
			ApprovedByConsultant = false;
			ApprovedByFarmer = false;
			FertilityRates.Clear();
			ApplicationRates.Clear();
			ActiveFile = "";
			Controller = "";
			ApplicationType = "";
			TotalAcres = 0;
			if (selectedPrescription == null) return;

			// Re-reads the record by its ID from the user database, so notes and JSON come from
			// storage rather than from the list item; this local hides the field of the same name.
			VariableRatePrescriptionDB _selectedPrescription = VariableRatePrescriptionDB_Manager.GetPrescriptionDB(selectedPrescription.variableRatePrescriptionID, Global.navigationState.userDatabase);
			// IsReloading is true here, so this assignment does not trigger a save.
			Notes = _selectedPrescription.notes;
			ActiveFile = _selectedPrescription.prescriptionFileName;
			Controller = _selectedPrescription.machineControllerType;
			ApplicationType = _selectedPrescription.prescriptionType;
			int ZoneIndex = 0;
			// The JSON must hold the keys YieldGoals, ZoneAcres, Products, NumberOfZones and
			// LegendColors, or the dictionary indexer throws KeyNotFoundException; a JSON "null"
			// leaves only the header fields filled.
			Dictionary<string, object> data = JsonConvert.DeserializeObject<Dictionary<string, object>>(_selectedPrescription.prescriptionJSON);
			if (data != null)
			{
				//Newer data structure is the Primary source of data... so we can format the information the same way each time.
				List<int> YieldGoals = JsonConvert.DeserializeObject<List<int>>(data["YieldGoals"].ToString());
				List<double> ZoneAcres = JsonConvert.DeserializeObject<List<double>>(data["ZoneAcres"].ToString());
				List<VRMRProduct> Products = JsonConvert.DeserializeObject<List<VRMRProduct>>(data["Products"].ToString()); 
				int NumberOfZones = Convert.ToInt32(data["NumberOfZones"]);
				Dictionary<string, object> LegendColors = JsonConvert.DeserializeObject<Dictionary<string, object>>(data["LegendColors"].ToString());
				// Products needs at least five entries, or these indexers throw
				// ArgumentOutOfRangeException.
				Layer1Product = Products[0].ProductName;
				Layer2Product = Products[1].ProductName;
				Layer3Product = Products[2].ProductName;
				Layer4Product = Products[3].ProductName;
				Layer5Product = Products[4].ProductName;
				//Create a Dictionary of the NPKS_lbsPerAcre for each of the zones...
				int MAX_ZONE_NUMBER = 10; //ZONE_COUNT_MAX ... matches the other one we had it defined.
				List<VRMRProduct> productsForReport = new List<VRMRProduct>();
				Dictionary<int, List<NPKS_lbsPerAcre>> AllNPKSForEachZone = new Dictionary<int, List<NPKS_lbsPerAcre>>();
				double totalGoalValue = 0;
				double totalN = 0;
				double totalP = 0;
				double totalK = 0;
				double totalS = 0;

				double totalL1 = 0;	
				double totalL2 = 0;
				double totalL3 = 0;
				double totalL4 = 0;
				double totalL5 = 0;

				// Always builds all 10 zones whatever NumberOfZones says, so YieldGoals, ZoneAcres
				// and every product's ZoneRates need at least 10 entries each.
				for (ZoneIndex = 0; ZoneIndex < MAX_ZONE_NUMBER; ZoneIndex += 1)
				{
					List<NPKS_lbsPerAcre> NPKS_List_For_Zone_N = new List<NPKS_lbsPerAcre>();
					foreach (VRMRProduct product in Products)
					{
						// The loop index is 0-based, but the product lookup takes 1-based zone
						// numbers, so zone index 0 is asked for as zone 1.
						NPKS_lbsPerAcre NPKS_lbsPerAcre_Product = VRMRProduct.GetNPKS_LbsPerAcre(this.navigationState.DataContext, product, ZoneIndex + 1); //User Zone numbers are 1-based....
						
						NPKS_List_For_Zone_N.Add(NPKS_lbsPerAcre_Product);
					}
					AllNPKSForEachZone.Add(ZoneIndex, NPKS_List_For_Zone_N);
					
					// Each nutrient total adds up the amounts from all products for this zone, and
					// the color uses the imagery palette when the application type starts with "VR
					// Fungicide".
					var fertilityRateData = new FertilityRateData()
					{
						ZoneNumber = (ZoneIndex + 1),
						ZoneColor = getColorForZoneNumber(ZoneIndex + 1,ApplicationType.StartsWith("VR Fungicide") ,NumberOfZones),
						YieldGoal = YieldGoals[ZoneIndex],
						N = AllNPKSForEachZone[ZoneIndex].Sum(x => x.N),
						P = AllNPKSForEachZone[ZoneIndex].Sum(x => x.P),
						K = AllNPKSForEachZone[ZoneIndex].Sum(x => x.K),
						S = AllNPKSForEachZone[ZoneIndex].Sum(x => x.S)
					};
					FertilityRates.Add(fertilityRateData);

					var applicationRateData = new ApplicationRateData()
					{
						ZoneNumber = ZoneIndex + 1,
						Acres = ZoneAcres[ZoneIndex],
						ZoneColor = getColorForZoneNumber(ZoneIndex + 1, ApplicationType.StartsWith("VR Fungicide"), NumberOfZones),
						L1 = Products[0].ZoneRates[ZoneIndex],
						L2 = Products[1].ZoneRates[ZoneIndex],
						L3 = Products[2].ZoneRates[ZoneIndex],
						L4 = Products[3].ZoneRates[ZoneIndex],
						L5 = Products[4].ZoneRates[ZoneIndex]
					};
					ApplicationRates.Add(applicationRateData);


					//update total acres
					TotalAcres += ZoneAcres[ZoneIndex];

					// Each total is weighted by zone acres so the averages below are per acre.
					// Example: goal 200 on 100 acres and goal 150 on 50 acres gives (20000 + 7500)
					// / 150 = 183.33.
					totalGoalValue += YieldGoals[ZoneIndex] * ZoneAcres[ZoneIndex];
					totalN += fertilityRateData.N * ZoneAcres[ZoneIndex];
					totalP += fertilityRateData.P * ZoneAcres[ZoneIndex];
					totalK += fertilityRateData.K * ZoneAcres[ZoneIndex];
					totalS += fertilityRateData.S * ZoneAcres[ZoneIndex];

					totalL1 += (applicationRateData.L1 * ZoneAcres[ZoneIndex]);
					totalL2 += (applicationRateData.L2 * ZoneAcres[ZoneIndex]);
					totalL3 += (applicationRateData.L3 * ZoneAcres[ZoneIndex]);
					totalL4 += (applicationRateData.L4 * ZoneAcres[ZoneIndex]);
					totalL5 += (applicationRateData.L5 * ZoneAcres[ZoneIndex]);
				}

				// When the zones add up to 0 acres, each average is set to 0 instead of a division
				// by zero that would give NaN.
				GoalAvg = TotalAcres > 0 ? totalGoalValue / TotalAcres : 0;
				NAvg = TotalAcres > 0 ? totalN / TotalAcres : 0;
				PAvg = TotalAcres > 0 ? totalP / TotalAcres : 0;
				KAvg = TotalAcres > 0 ? totalK / TotalAcres : 0;
				SAvg = TotalAcres > 0 ? totalS / TotalAcres : 0;

				L1Avg = TotalAcres > 0 ? totalL1 / TotalAcres : 0;
				L2Avg = TotalAcres > 0 ? totalL2 / TotalAcres : 0;
				L3Avg = TotalAcres > 0 ? totalL3 / TotalAcres : 0;
				L4Avg = TotalAcres > 0 ? totalL4 / TotalAcres : 0;
				L5Avg = TotalAcres > 0 ? totalL5 / TotalAcres : 0;
			}
		}
		#endregion

		#region event handlers
		/// <summary>
		/// Writes to the SelectedPrescription list item and saves it on every change to Notes made
		/// outside a reload; with no selection, the text stays only in the view model.
		/// </summary>
		void NotesChanged(string newText)
		{
			if(SelectedPrescription != null)
			{
				SelectedPrescription.notes = newText;
				VariableRatePrescriptionDB_Manager.Save(SelectedPrescription, navigationState.userDatabase);
			}
		}
		void OnApprovedByFarmer(bool isApproved)
        {
        }
		void OnApprovedByConsultant(bool isApproved)
        {
		}
		/// <summary>
		/// An async void handler called from the CropYear setter; exceptions thrown by the reload
		/// are not seen by the setter.
		/// </summary>
		async void CropYearChanged(int newValue)
        {
			await ReloadAllPrescriptions();
		}
		/// <summary>
		/// Because ReloadDataForPrescription has no await inside, the flag is set and cleared
		/// around a load that runs fully in line.
		/// </summary>
		async void OnPrescriptionChanged(VariableRatePrescriptionDB selectedPrescription)
        {
			IsReloading = true;
			await ReloadDataForPrescription(selectedPrescription);
			IsReloading = false;
		}
		#endregion

		#region commands
		/// <summary>
		/// A new Command is made on each get. The flag makes a second press return at once while a
		/// handler is running.
		/// </summary>
		public System.Windows.Input.ICommand ViewSoilTestButtonPressed => new Command(async () =>
		{
			if (CommandHandlerIsRunning) return;
			CommandHandlerIsRunning = true;
			//set soil test loading text ready
			ViewSoilTestButtonText = AppResources.ButtonText_ViewSoilTestLoading;
			// The short delay yields to the UI thread so the loading text can appear before
			// navigation starts.
			await Task.Delay(50);
			await navigationState.navigationCoordinator.DisplaySoilTestPage(_FieldDB);

			//reset soil test button text
			ViewSoilTestButtonText = AppResources.ButtonText_ViewSoilTest;
			CommandHandlerIsRunning = false;
		});
		/// <summary>
		/// Has no CommandHandlerIsRunning guard, so it can run while another command handler is
		/// busy.
		/// </summary>
		public System.Windows.Input.ICommand ShowFieldHistoryCommand => new Command(() => { navigationState.navigationCoordinator.DisplayHistoryScreen(_FieldDB); });
		public System.Windows.Input.ICommand SybebexMapButtonPressed => new Command(async () =>
		{
			if (CommandHandlerIsRunning) return;
			CommandHandlerIsRunning = true;
			//set sybebex map loading text ready
			ViewSybebexMapButtonText = AppResources.ButtonText_ViewSybebexMapLoading;
			await Task.Delay(50);
			List<GenericMap_FileSyncFile> files = new List<GenericMap_FileSyncFile>();
			if (sybebexMapKMZ != null)
			{
				// The file is reloaded before it is wrapped for the viewer.
				await sybebexMapKMZ.Reload();
				files.Add(new GenericMap_FileSyncFile(sybebexMapKMZ));
			}

			// With no map file nothing opens, and the flag and button text are still reset.
			if (files.Count > 0)
			{
				await navigationState.navigationCoordinator.DisplayFileSyncFiles(
					files,
					GenericMap_ViewerType.Type2D,
					null,
					_utmZone
				);
			}
			CommandHandlerIsRunning = false;
			//reset sybebex map button text
			ViewSybebexMapButtonText = AppResources.ButtonText_ViewSybebexMap;
		});
		#endregion

		#region private functions
		/// <summary>
		/// Lists the field's non-deleted files and keeps the KMZ files whose names contain one of
		/// the known map names, ignoring case. Example: "North ZoneMap.kmz" matches, while
		/// "ZoneMap.pdf" and "North.kmz" do not.
		/// </summary>
		void GetSybebexMapForField()
		{
			// Get the list of available WelsaRex and save it
            IFileSyncFileRepository fileSyncRepo = navigationState.DataContext.GetFileSyncFileRepository();
			Farm farm = new Farm(navigationState.DataContext, _farmDB);

			// The UTM zone is read from the farm before the null check below, so it is set even
			// when no file search takes place.
			_utmZone = IFarm_Manager.UtmZoneInt(farm);
			if (_farmDB != null && _FieldDB != null)
			{
				List<IFileSyncFile> fsfList = fileSyncRepo
					.GetFileSyncFilesForField(farm.FarmID, new Guid(_FieldDB.fieldID), false, "")
					.Where(fsf => fsf.Deleted == false)
					.ToList();

				// The array is named for endings, but the match below uses Contains, so a name can
				// appear anywhere in the file name; only the ".kmz" test is on the end.
				string[] validWelsaRexEndsWith = new string[] { "ZoneMap", "Zone Map", "SYBEBEX MAP", "WelsaRex", "SybebexMap", "Sybebex" };
				List<IFileSyncFile> tmpFsfList = fsfList
					.Where
						(fsf =>
							validWelsaRexEndsWith.Any(sn => fsf.FileName.Contains(sn, StringComparison.OrdinalIgnoreCase))
							&& fsf.FileName.EndsWith(".kmz", StringComparison.OrdinalIgnoreCase)
						)
					.ToList();
				
				int numSwats = tmpFsfList.Count;
				// When several files match, the first one in repository order is used.
				sybebexMapKMZ = numSwats == 0 ? null : tmpFsfList[0];
			}
		}

		/// <summary>
		/// Given a Zone Number, this will return the string representing the location of the zone color based on the JavaScript Color List.
		/// </summary>
		string getColorForZoneNumber(int ZoneNumber, bool isImagery, int numberOfZones)
		{
			// Zone numbers above 10 get white. Zone numbers below 1 would index before the start
			// of the arrays and throw, so callers pass 1 to 10.
			if (ZoneNumber > 10)
				return "#FFFFFF"; //Report_MaxZoneCount.
			//The hex colors are the hex equivalent of the JS rgb(x, x, x) colors (https://convertingcolors.com/).
			string[] VariableRateColors = new string[] { "#E93600", "#F46900", "#FBA102", "#FAE003", "#FEFF00", "#B0E205", "#76C305", "#51BA00", "#2B9608", "#017E08" };
			string[] ImageryColors = new string[] { "#151973", "#2E319B", "#6B68F3", "#8D8AF1", "#D8D9FF", "#D6D2E0", "#CEC5BE", "#BBA97A", "#AD9764", "#846E34" };
			// The fungicide reports pass true here and get the second palette instead.
			if (isImagery)
				return ImageryColors[ZoneNumber - 1];
			return VariableRateColors[ZoneNumber - 1];
		}
		#endregion
	}
}
