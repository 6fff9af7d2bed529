/*
 * Builds the screen where the user picks crop plantings (fields) for one batch job type, then
 * hands the checked ones to that type's batch work-order screen. The constructor stores the job
 * type and the current calendar year as the crop year, then calls RefreshData. RefreshData loads
 * the crop plantings for that year and turns each into a checkbox cell wrapped in a
 * BatchSelectCropPlantingData row. For Seed, Fertilizer and Harvest, any planting that already
 * appears in an open work order of that type is left out. The accept, check-all and check-none
 * commands act on the rows in DisplayData, and the crop-year picker changes CropYear and reloads
 * the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Globalization;

namespace BelroVan
{
	public class BatchSelectCropPlanting_ViewModel : ViewModel_Base
	{
		/// <summary>
		/// Comes from navigationState.theFarm in the constructor and is passed to every farm-level
		/// lookup in this class.
		/// </summary>
		private FarmDB _FarmDB = null;
		private string _sectionHeader = null;

		public string ScreenTitle { get { return "Add Batch Jobs"; } }
		public string SectionHeader { get { return _sectionHeader; } set { _sectionHeader = value; OnPropertyChanged("SectionHeader"); } }

		ObservableCollection<BatchSelectCropPlantingData> _displayData;
		public ObservableCollection<BatchSelectCropPlantingData> DisplayData
		{
			get { return _displayData; }
			set { _displayData = value; OnPropertyChanged("DisplayData"); }
		}

		/// <summary>
		/// Every planting for CropYear, reloaded from the database on each refresh.
		/// </summary>
		List<CropPlantingDB_Stub> _CropPlantingList = new List<CropPlantingDB_Stub>();
		/// <summary>
		/// Holds the plantings that become rows on screen; for Spray and FieldWork it is set to the
		/// same list object as _CropPlantingList.
		/// </summary>
		List<CropPlantingDB_Stub> _DisplayCropPlantingList = new List<CropPlantingDB_Stub>();
		/// <summary>
		/// Plantings already in open work orders of the current type; used only to filter what is
		/// shown.
		/// </summary>
		List<CropPlantingDB_Stub> _CurrentOrderCropPlantingList = new List<CropPlantingDB_Stub>();
		int CropYear = System.DateTime.Now.Year;
		/// <summary>
		/// Compared with exact, case-sensitive strings: "Seed", "Fertilizer", "Harvest", "Spray"
		/// and "FieldWork"; any other value gives an empty list and an accept that goes nowhere.
		/// </summary>
		string FieldWorkOrderType = "";

		BatchSelectCropPlanting_ViewModel_Args args;

		public BatchSelectCropPlanting_ViewModel(NavigationState navigationState, BatchSelectCropPlanting_ViewModel_Args _args) : base(navigationState)
		{
			args = _args;
			_FarmDB = navigationState.theFarm;
			DisplayData = new ObservableCollection<BatchSelectCropPlantingData>();
			FieldWorkOrderType = args.fieldWorkOrderType;
			// SectionHeader and CropYearChanged must both run before RefreshData so the header and
			// crop-year button text are set when the first list appears.
			SectionHeader = "Pick Fields To " + FieldWorkOrderType;
			CropYearChanged();
			RefreshData();
		}

		/// <summary>
		/// Rebuilds DisplayData and _cells from scratch, so earlier check marks are lost after
		/// every refresh, including a crop-year change.
		/// </summary>
		public override void RefreshData()
		{
			DisplayData.Clear();
			_cells.Clear();

			// _CropPlantingList is cleared before _DisplayCropPlantingList because after a Spray
			// or FieldWork refresh both names can refer to the same list.
			_CropPlantingList.Clear();
			_DisplayCropPlantingList.Clear();
			
			_CurrentOrderCropPlantingList.Clear();
		
			_CropPlantingList = FarmDB_Manager.CropPlantingStubsForCropYear(_FarmDB, Global.navigationState.userDatabase, CropYear);
			
			List<FieldWorkOrderDB_Open_SortByFieldName_Stub> openworkorders;
			
			
			// Each branch first collects the plantings tied to open orders of its type, then
			// copies every planting for the year whose ID is not among them. For example, if the
			// year has plantings 5, 7 and 9 and an open seed order uses planting 7, the screen
			// shows 5 and 9.
			if (FieldWorkOrderType.Equals("Seed"))
			{
				openworkorders = _FarmDB.GetOpenWorkOrders_SortByFieldName(Global.navigationState.userDatabase, WorkOrderTypes.seed);
				foreach (FieldWorkOrderDB_Open_SortByFieldName_Stub cp in openworkorders)
				{
					// The open-order stub supplies only the order ID and field name, so the full
					// order is loaded to get its crop planting ID and crop year.
					FieldWorkOrderDB wo = FieldWorkOrderDB_Manager.getFieldWorkOrder(cp.fieldWorkOrderID, Global.navigationState.userDatabase);
					CropPlantingDB_Stub cpdb = new CropPlantingDB_Stub();
					cpdb.cropPlantingID = wo.cropPlantingID;
					cpdb.fieldName = cp.fieldName;
					cpdb.cropYear = wo.CropPlantingDB().cropYear;
					_CurrentOrderCropPlantingList.Add(cpdb);
				}
				
				// now put in all the stuff that isn't already in the workorder
				foreach (CropPlantingDB_Stub cropPlanting in _CropPlantingList)
				{
					// The match is on cropPlantingID alone, so a planting is hidden if it is in
					// any open order of this type.
					bool foundCropPlantingInCurrentOrder = _CurrentOrderCropPlantingList.Any(t => t.cropPlantingID == cropPlanting.cropPlantingID);
					bool shouldAddToList = !foundCropPlantingInCurrentOrder;
					if (shouldAddToList)
					{
						CropPlantingDB_Stub cpdb = new CropPlantingDB_Stub();
						cpdb.cropPlantingID = cropPlanting.cropPlantingID;
						cpdb.fieldName = cropPlanting.fieldName;
						cpdb.cropYear = cropPlanting.cropYear;
						_DisplayCropPlantingList.Add(cpdb);
					}
				}
			}

			if (FieldWorkOrderType.Equals("Fertilizer"))
			{
				openworkorders = _FarmDB.GetOpenWorkOrders_SortByFieldName(Global.navigationState.userDatabase, WorkOrderTypes.fertilizer);
				foreach (FieldWorkOrderDB_Open_SortByFieldName_Stub cp in openworkorders)
				{
					FieldWorkOrderDB wo = FieldWorkOrderDB_Manager.getFieldWorkOrder(cp.fieldWorkOrderID, Global.navigationState.userDatabase);
					CropPlantingDB_Stub cpdb = new CropPlantingDB_Stub();
					cpdb.cropPlantingID = wo.cropPlantingID;
					cpdb.fieldName = cp.fieldName;
					cpdb.cropYear = wo.CropPlantingDB().cropYear;
					_CurrentOrderCropPlantingList.Add(cpdb);
				}
				
				// now put in all the stuff that isn't already in the workorder
				foreach (CropPlantingDB_Stub cropPlanting in _CropPlantingList)
				{
					bool foundCropPlantingInCurrentOrder = _CurrentOrderCropPlantingList.Any(t => t.cropPlantingID == cropPlanting.cropPlantingID);
					bool shouldAddToList = !foundCropPlantingInCurrentOrder;
					if (shouldAddToList)
					{
						CropPlantingDB_Stub cpdb = new CropPlantingDB_Stub();
						cpdb.cropPlantingID = cropPlanting.cropPlantingID;
						cpdb.fieldName = cropPlanting.fieldName;
						cpdb.cropYear = cropPlanting.cropYear;
						_DisplayCropPlantingList.Add(cpdb);
					}
				}
			}
			
			if (FieldWorkOrderType.Equals("Harvest"))
			{
				openworkorders = _FarmDB.GetOpenWorkOrders_SortByFieldName(Global.navigationState.userDatabase, WorkOrderTypes.harvest);
				foreach (FieldWorkOrderDB_Open_SortByFieldName_Stub cp in openworkorders)
				{
					FieldWorkOrderDB wo = FieldWorkOrderDB_Manager.getFieldWorkOrder(cp.fieldWorkOrderID, Global.navigationState.userDatabase);
					CropPlantingDB_Stub cpdb = new CropPlantingDB_Stub();
					cpdb.cropPlantingID = wo.cropPlantingID;
					cpdb.fieldName = cp.fieldName;
					cpdb.cropYear = wo.CropPlantingDB().cropYear;
					_CurrentOrderCropPlantingList.Add(cpdb);
				}
				
				// now put in all the stuff that isn't already in the workorder
				foreach (CropPlantingDB_Stub cropPlanting in _CropPlantingList)
				{
					bool foundCropPlantingInCurrentOrder = _CurrentOrderCropPlantingList.Any(t => t.cropPlantingID == cropPlanting.cropPlantingID);
					bool shouldAddToList = !foundCropPlantingInCurrentOrder;
					if (shouldAddToList)
					{
						CropPlantingDB_Stub cpdb = new CropPlantingDB_Stub();
						cpdb.cropPlantingID = cropPlanting.cropPlantingID;
						cpdb.fieldName = cropPlanting.fieldName;
						cpdb.cropYear = cropPlanting.cropYear;
						_DisplayCropPlantingList.Add(cpdb);
					}
				}
			}
			
			// Spray and FieldWork jobs are not filtered against open orders, so every planting for
			// the year is offered.
			if (FieldWorkOrderType.Equals("Spray"))
			{
				_DisplayCropPlantingList = _CropPlantingList;
			}
			
			if (FieldWorkOrderType.Equals("FieldWork"))
			{
				_DisplayCropPlantingList = _CropPlantingList;
			}

			bool bAlt = true;
			foreach (CropPlantingDB_Stub cropPlanting in _DisplayCropPlantingList)
			{
				FieldAndCropPlantingDB_Stub f = new FieldAndCropPlantingDB_Stub();
				f.cropPlantingID = cropPlanting.cropPlantingID;
				f.fieldName = cropPlanting.fieldName;
				f.acres = cropPlanting.acres;
				f.cropYear = cropPlanting.cropYear;
				
				// The lazy loader fills the cell's text from the field and crop planting stub, and
				// Reload runs it at once.
				CRCell_CheckBoxFourLine cell = new CRCell_CheckBoxFourLine();
				cell.lazyLoader = new CRCell_LazyLoader_CropPlantingCheckBoxCell(f);
				cell.lazyLoader.Reload();
				
				CropPlantingDB cp = CropPlantingDB_Manager.getCropPlanting(cropPlanting.cropPlantingID);
				cell.WrapTitle = true;
				cell.WrapValue3 = true;
				// AcceptButtonPressed reads this stub back from Tag to get the planting ID.
				cell.Tag = cropPlanting;
				cell.ShowSeparator = false;
				
				bool chosen = false;
				// Rows always start unchecked.
				BatchSelectCropPlantingData bscp = new BatchSelectCropPlantingData { displayCell = cell, Checked = chosen };
				DisplayData.Add(bscp);
				_cells.Add(cell);
				
				bAlt = !bAlt;
			}
		}
		
		public ICommand AcceptButtonPressed { get { return new Command(async () => {
			// CommandHandlerIsRunning blocks a second tap while the first one is still awaiting
			// navigation; it is reset only after the await finishes.
			if (CommandHandlerIsRunning) { return; }
			
			CommandHandlerIsRunning = true;
			
			List<CropPlantingDB> ChosenCropPlantings = new List<CropPlantingDB>();
			foreach (BatchSelectCropPlantingData data in DisplayData)
			{
				if (data.Checked)
				{
					// The full CropPlantingDB is loaded by ID because the batch screens take
					// complete records, not stubs.
					CropPlantingDB cp = CropPlantingDB_Manager.getCropPlanting((data.displayCell.Tag as CropPlantingDB_Stub).cropPlantingID);
					ChosenCropPlantings.Add(cp);
				}
			}
			
			// With no rows checked, only a warning is shown and no screen opens.
			if (ChosenCropPlantings.Count <= 0)
			{
				await navigationState.navigationCoordinator.DisplayMessage("Warning", "Please select at least one Field and Crop prior to proceeding.", "Ok");
			}			
			else
			{
				if (FieldWorkOrderType.Equals("Seed"))
				{
					await navigationState.navigationCoordinator.DisplayBatchSeedWorkOrdersScreen(ChosenCropPlantings);
				}
				if (FieldWorkOrderType.Equals("Fertilizer"))
				{
					await navigationState.navigationCoordinator.DisplayBatchFertilizeWorkOrdersScreen(ChosenCropPlantings);
				}
				if (FieldWorkOrderType.Equals("Harvest"))
				{
					await navigationState.navigationCoordinator.DisplayBatchHarvestWorkOrdersScreen(ChosenCropPlantings);
				}
				if (FieldWorkOrderType.Equals("Spray"))
				{
					await navigationState.navigationCoordinator.DisplayBatchSprayWorkOrdersScreen(ChosenCropPlantings);
				}
				if (FieldWorkOrderType.Equals("FieldWork"))
				{
					await navigationState.navigationCoordinator.DisplayBatchFieldWorkOrdersScreen(ChosenCropPlantings);
				}
			}
			
			CommandHandlerIsRunning = false;
		}); }}
		
		/// <summary>
		/// Setting Checked raises PropertyChanged, which lets bound checkboxes update without
		/// rebuilding DisplayData.
		/// </summary>
		public ICommand CheckAllButtonPressed { get { return new Command(() => {
			foreach (BatchSelectCropPlantingData data in DisplayData)
			{
				data.Checked = true;
			}
		}); }}
		
		public ICommand CheckNoneButtonPressed { get { return new Command(() => {
			foreach (BatchSelectCropPlantingData data in DisplayData)
			{
				data.Checked = false;
			}
		}); }}
		
		public ICommand CropYearButtonPressed { get { return new Command(async () => {
			if (CommandHandlerIsRunning) { return; }
			
			CommandHandlerIsRunning = true;
			
			// The year values are formatted with the invariant culture so the callback can parse
			// them back the same way.
			List<int> cropyears = FarmDB_Manager.CropYears(_FarmDB, Global.navigationState.userDatabase);
			List<string> davals =	new List<string> {};
			foreach (var item in cropyears)
			{
				davals.Add(item.ToString(CultureInfo.InvariantCulture));
			}
			
			await navigationState.navigationCoordinator.DisplayPickerScreen(
				davals, 
				"Crop Year",
				false,
				delegate(string Key, string Value)
				{
				int cropyear = CropYear;
				// If the picked value does not parse, CropYear keeps its old value, but the list
				// is still refreshed.
				if (int.TryParse(Value, NumberStyles.Any, CultureInfo.InvariantCulture, out cropyear))
				{
					CropYear = cropyear;
					CropYearChanged();
				}
				RefreshData();
				return;
				});
			CommandHandlerIsRunning = false;
			return;
		}); }}

		private void CropYearChanged()
		{
			// The leading space is part of the button label, for example " Crops: " followed by
			// the year.
			LeftButtonText = " Crops: " + CropYear.ToString();
		}
	}

	/// <summary>
	/// A row in DisplayData that pairs a display cell with a checked flag that the UI can bind to.
	/// </summary>
	public class BatchSelectCropPlantingData : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;
		public void OnPropertyChanged([CallerMemberName]string name = "")	{
			if (this.PropertyChanged != null) {
				this.PropertyChanged(this, new PropertyChangedEventArgs(name));
			}
		}

		public CRCell displayCell { get; set; }

		bool _checked = false;
		/// <summary>
		/// Raises PropertyChanged on every set, even when the value has not changed.
		/// </summary>
		public bool Checked { get { return _checked; } set { _checked = value; OnPropertyChanged("Checked"); } }
	}

	public class BatchSelectCropPlanting_ViewModel_Args
	{
		/// <summary>
		/// Selects both the filtering branch in RefreshData and the target screen in
		/// AcceptButtonPressed.
		/// </summary>
		public string fieldWorkOrderType { get; set; }
	}
}
