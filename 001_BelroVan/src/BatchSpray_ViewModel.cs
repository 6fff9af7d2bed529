/*
 * Builds one spray job per chosen crop planting from a single template job that the user edits on
 * this screen. The private batch object holds that template: its time window, description, notes,
 * priority and product list. Property setters write user edits straight into it. RecreateCells
 * rebuilds the planting and product lists from the template after each product change. Picker,
 * product and mix commands open other screens and get their results back through callbacks. On
 * accept, createBatchSprayJobs copies the template into a new work order for each planting and
 * saves it along with its own copies of the products and the priority.
 */
using RenraTec;
using RenraTec.Models.Spraying;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace BelroVan
{
	public class BatchSpray_ViewModel : ViewModel_Base
	{
		/// <summary>
		/// Filled only by createBatchSprayJobs, with one entry per chosen planting, each holding
		/// the saved work order, its products and its priority.
		/// </summary>
		private List<FieldWorkOrderObject> _FieldWorkOrderObjectList;
		/// <summary>
		/// Template job whose work order, priority and product list are edited here and then copied
		/// into every created job.
		/// </summary>
		private BatchObject _BatchObject;
		/// <summary>
		/// Plantings passed in through BatchSpray_Args; each one gets its own job, and their count
		/// is shown in the confirmation message.
		/// </summary>
		private List<CropPlantingDB> _ChosenCropPlantings;
		private FarmContactDB farmContact;
		/// <summary>
		/// Read-only rows, one per chosen planting, rebuilt by RecreateCells.
		/// </summary>
		private ObservableCollection<CRCell> _plantingCells = null;
		public ObservableCollection<CRCell> PlantingCells { 
			get { return _plantingCells; }
			set { _plantingCells = value;
				OnPropertyChanged("PlantingCells");
			}
		}

		/// <summary>
		/// Rows for the template's products; each row's Tag holds its product so the Edit and
		/// Delete commands can find it.
		/// </summary>
		private ObservableCollection<CRCell> _productCells = null;
		public ObservableCollection<CRCell> ProductCells
		{
			get { return _productCells; }
			set
			{
				_productCells = value;
				OnPropertyChanged("ProductCells");
			}
		}
		private string _windowTypeText = null;
		public string WindowTypeText
		{
			get { return _windowTypeText; }
			set
			{
				_windowTypeText = value;
				OnPropertyChanged("WindowTypeText");
			}
		}

		private string _windowDescription = null;
		public string WindowDescription
		{
			get { return _windowDescription; }
			set
			{
				_windowDescription = value;
				// Writes the text into the template's window field before notifying, so the view
				// stays in step with the stored value.
				WindowDetailsTextChanged(value);
				OnPropertyChanged("WindowDescription");
			}
		}
		/// <summary>
		/// When true, createBatchSprayJobs works out each product's total from the rate and that
		/// planting's acres. RecreateCells sets it to true whenever the template has a work order.
		/// </summary>
		private bool _calculateProductTotals = false;
		public bool CalculateProductTotals
		{
			get { return _calculateProductTotals; }
			set
			{
				_calculateProductTotals = value;
				OnPropertyChanged("CalculateProductTotals");
			}
		}

		DateTime windowStartDate;

		/// <summary>
		/// WindowStartDate
		/// Notifies property changed.
		/// </summary>
		/// <value>The window start date.</value>
		public DateTime WindowStartDate
		{
			get
			{
				return windowStartDate;
			}
			set
			{
				windowStartDate = value;
				// StartDateChanged stores the value in the template as UTC, while this property
				// holds the time as it is shown.
				StartDateChanged(value);
				OnPropertyChanged(nameof(WindowStartDate));
			}
		}

		DateTime windowEndDate;

		/// <summary>
		/// WindowEndDate
		/// Notifies the property changed
		/// </summary>
		/// <value>The window end date.</value>
		public DateTime WindowEndDate
		{
			get
			{
				return windowEndDate;
			}
			set
			{
				windowEndDate = value;
				// As with the start date, the template keeps the UTC form of the value.
				EndDateChanged(value);
				OnPropertyChanged(nameof(WindowEndDate));
			}
		}



		bool needsStartDateControl = false;

		/// <summary>
		/// NeedsStartDateControl
		/// notifies property changed.
		/// </summary>
		/// <value><c>true</c> if needs start date control; otherwise, <c>false</c>.</value>
		public bool NeedsStartDateControl
		{
			get
			{
				return needsStartDateControl;
			}
			set
			{
				needsStartDateControl = value;
				OnPropertyChanged(nameof(NeedsStartDateControl));
			}
		}


		bool needsEndDateControl = false;
		/// <summary>
		/// NeedsEndDateControl
		/// notify property changed.
		/// </summary>
		/// <value><c>true</c> if needs end date control; otherwise, <c>false</c>.</value>
		public bool NeedsEndDateControl
		{
			get
			{
				return needsEndDateControl;
			}
			set
			{
				needsEndDateControl = value;
				OnPropertyChanged(nameof(NeedsEndDateControl));
			}
		}



		private string _jobPriorityString = null;
		public string JobPriorityString
		{
			get { return _jobPriorityString; }
			set
			{
				_jobPriorityString = value;
				OnPropertyChanged("JobPriorityString");
			}
		}

		private string _notes = null;
		public string Notes
		{
			get { return _notes; }
			set
			{
				_notes = value;
				NotesTextChanged(value);
				OnPropertyChanged("Notes");
			}
		}
		public string ScreenTitle { get { return "Add Batch Spray Jobs"; } }
		private string _FarmContactID = "";
		/// <summary>
		/// Both cell collections are created before RefreshData, because RecreateCells clears them
		/// and only then refills them.
		/// </summary>
		public BatchSpray_ViewModel(NavigationState navigationState,BatchSpray_Args batchArgs) : base(navigationState) {
			_BatchObject = new BatchObject();
			_ChosenCropPlantings = batchArgs.chosenCropPlantings ;
			_FarmContactID = navigationState.theFarmContact.farmContactID;
			farmContact = navigationState.theFarmContact;
			PlantingCells = new ObservableCollection<CRCell>();
			ProductCells = new ObservableCollection<CRCell>();
			RefreshData();
		}

		public override void RefreshData()
		{
			RecreateCells();
		}
		/// <summary>
		/// Clears both lists and rebuilds them from the template. It also reloads the window,
		/// description, priority and notes properties, so their setters write those same values
		/// back into the template.
		/// </summary>
		private void RecreateCells() {
			PlantingCells.Clear();
			ProductCells.Clear();
			// When the template has no work order, both lists stay empty and no other property is
			// changed.
			if (_BatchObject.fieldWorkOrderDB != null)
			{
				bool useGrayBackground = false;
				foreach (CropPlantingDB cropPlantingDB in _ChosenCropPlantings)
				{
					//Bind To DATa here
					CRCell_LabelAndTwoValueThreeLine newCell = new CRCell_LabelAndTwoValueThreeLine();
					newCell.title = CropPlantingDB_Manager.Field(cropPlantingDB).fieldName;
					newCell.value1 = cropPlantingDB.acres.ToString() + " acres";
					newCell.value2 = CropPlantingDB_Manager.CropsAndVarietiesPlantedString(cropPlantingDB);
					newCell.WrapValue2 = true;
					newCell.ShowSeparator = false;
					// Colours alternate starting with whiteish, so the first, second and third
					// plantings get whiteish, gray1 and whiteish.
					newCell.BGColor = useGrayBackground ? CRCell_Color.gray1 : CRCell_Color.whiteish;

					PlantingCells.Add(newCell);
					useGrayBackground = !useGrayBackground;
				}

				//DATA Bind  to text window type.
				WindowTypeEnum windowType = FieldWorkOrderDB_Manager.WindowType(_BatchObject.fieldWorkOrderDB);
				WindowTypeText = FieldWorkOrderDB_Manager.WindowTypeText(_BatchObject.fieldWorkOrderDB);
				

				// After shows only the start date and Before only the end date. Range shows both,
				// and stored UTC values are shown in local time.
				if (windowType == WindowTypeEnum.After || windowType == WindowTypeEnum.Range)
				{
					NeedsStartDateControl = true;
					WindowStartDate = _BatchObject.fieldWorkOrderDB.windowStart.ToLocalTime();
				}
				if (windowType == WindowTypeEnum.Before || windowType == WindowTypeEnum.Range)
				{
					NeedsEndDateControl = true;
					WindowEndDate = _BatchObject.fieldWorkOrderDB.windowEnd.ToLocalTime();
				}
				// Ready sets the widest possible window without changing either control flag.
				if ( windowType == WindowTypeEnum.Ready)
				{
					WindowStartDate = DateTime.MinValue;
					WindowEndDate = DateTime.MaxValue;
				}
				//Window description.
				WindowDescription = _BatchObject.fieldWorkOrderDB.window;
				// Shows "Normal" unless the template has a priority record, which then supplies
				// the text.
				JobPriorityString = "Normal";
				FieldWorkOrderPriorityDB fieldWorkOrderPriority =  _BatchObject.fieldWorkOrderPriority ;
				if (fieldWorkOrderPriority != null)
				{
					JobPriorityString = FieldWorkOrderPriorityDB_Manager.PriorityString(fieldWorkOrderPriority);
				}
				bool useGrayBG = false;
				List<FieldWorkOrderProductDB> _productList = _BatchObject.productList;
				if (_productList.Count > 0 )
				{
					foreach (FieldWorkOrderProductDB fieldWorkOrderProductDB in _productList)
					{
						CRCell_SingleLabelEditDeleteButton newCell = new CRCell_SingleLabelEditDeleteButton();
						// Builds a multi-line label. For example, a rate of 1.5 with a total of 30
						// gives the product name, then "1.5" and the rate type, then "Total: 30"
						// and the unit. A total of 12.345 would show as 12.35.
						newCell.label = fieldWorkOrderProductDB.herbicide + Environment.NewLine + fieldWorkOrderProductDB.rate.ToString() + " " + fieldWorkOrderProductDB.rateType;

						// A total of zero leaves out the Total line, and an empty notes or
						// hours-rainfast value leaves out its line.
						if (fieldWorkOrderProductDB.totalQuantityOfProduct != 0)
						{
							newCell.label += Environment.NewLine;
							newCell.label += "Total: " + fieldWorkOrderProductDB.totalQuantityOfProduct.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + " " + fieldWorkOrderProductDB.totalQuantityUnit;
						}
						if (fieldWorkOrderProductDB.notes != "")
						{
							newCell.label += Environment.NewLine;
							newCell.label += fieldWorkOrderProductDB.notes;
						}
						if (fieldWorkOrderProductDB.hoursRainfast != "")
						{
							newCell.label += Environment.NewLine;
							newCell.label += "Hours Rainfast:" + fieldWorkOrderProductDB.hoursRainfast;
						}

						newCell.Tag = fieldWorkOrderProductDB;
						newCell.BGColor = useGrayBG ? CRCell_Color.gray1 : CRCell_Color.whiteish;
						newCell.button1Text = "Edit";
						newCell.button2Text = "Delete";


						ProductCells.Add(newCell);
						useGrayBG = !useGrayBG;
					}
				}
				// Set after the cells are built, so every template that has a work order turns on
				// total calculation.
				CalculateProductTotals = true;
				Notes = _BatchObject.fieldWorkOrderDB.notes;
				
			}
		
		}

		public ICommand WindowTypeButtonPressed
		{
			get
			{
				return new Command((async () =>
				{
					List<String> options = new List<string>();
					options.Add("Ready");
					options.Add("Before End Date");
					options.Add("After Start Date");
					options.Add("Date Range");
					// The picker returns the label the user chose. That label is shown as the
					// window type and then decides which dates and date controls are used.
					await navigationState.navigationCoordinator.DisplayPickerScreen(options, "Select Window Type", false, new PickerChangedEvent((string Key, string Value) =>
					{
						WindowTypeText = Value;

						// Each branch writes the stored UTC bounds and then sets the shown dates.
						// Those setters write through again, and UtcNow keeps its value because it
						// is already UTC.
						if (Value == "Ready")
						{
							_BatchObject.fieldWorkOrderDB.windowStart = DateTime.MinValue;
							_BatchObject.fieldWorkOrderDB.windowEnd = DateTime.MaxValue;
							//dont show any pickers
							WindowStartDate = DateTime.MinValue;
							WindowEndDate = DateTime.MaxValue;
							NeedsStartDateControl = false;
							NeedsEndDateControl = false;
						}
						else if (Value == "Before End Date")
						{
							_BatchObject.fieldWorkOrderDB.windowStart = DateTime.MinValue;
							_BatchObject.fieldWorkOrderDB.windowEnd = DateTime.UtcNow;
							//show before pickers
							WindowStartDate = DateTime.MinValue;
							WindowEndDate = DateTime.UtcNow;
							NeedsStartDateControl = false;
							NeedsEndDateControl = true;
						}
						else if (Value == "After Start Date") {
							_BatchObject.fieldWorkOrderDB.windowStart = DateTime.UtcNow;
							_BatchObject.fieldWorkOrderDB.windowEnd = DateTime.MaxValue;
							//show after pickers
							WindowStartDate = DateTime.UtcNow;
							WindowEndDate = DateTime.MaxValue;
							NeedsStartDateControl = true;
							NeedsEndDateControl = false;
						}
						else
						{
							_BatchObject.fieldWorkOrderDB.windowStart = DateTime.UtcNow;
							_BatchObject.fieldWorkOrderDB.windowEnd = DateTime.UtcNow;
							//show range
							WindowStartDate = DateTime.UtcNow;
							WindowEndDate = DateTime.UtcNow;
							NeedsStartDateControl = true;
							NeedsEndDateControl = true;
						}				

					}));
				}));
			}
		}

		/// <summary>
		/// Called from the WindowStartDate setter, so every change to the shown start date also
		/// updates the template.
		/// </summary>
		private void StartDateChanged(DateTime newvalue)
		{
			_BatchObject.fieldWorkOrderDB.windowStart = newvalue.ToUniversalTime();
		}

		private void EndDateChanged(DateTime newvalue)
		{
			_BatchObject.fieldWorkOrderDB.windowEnd = newvalue.ToUniversalTime();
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
				return new Command((async() =>
				{
					// Ignores repeat presses while an earlier press is still being handled.
					if (CommandHandlerIsRunning)
					{
						return;
					}
					CommandHandlerIsRunning = true;
					int count = _ChosenCropPlantings.Count;

					
					// The jobs are only offered for creation once at least one product is on the
					// template.
					if (_BatchObject.productList.Count == 0)
					{

						// need to add at least one product.
						//Show Alert that asks user to add at least one product.
						await navigationState.navigationCoordinator.DisplayMessage("Warning", "Please add at least one Product prior to proceeding.", "Ok", "", null, null);
					}
					else
					{
						// The second callback goes with the "Continue" label. It creates and saves
						// the jobs and then calls RemoveXPagesAndPop with 2.
						await navigationState.navigationCoordinator.DisplayMessage("Warning", "You are about to create " + count.ToString() + " new Spray Jobs.", "Cancel", "Continue", null, async () =>
						 {
							 createBatchSprayJobs();
							 await navigationState.navigationCoordinator.RemoveXPagesAndPop(2);
						 });
					}
					
					// Cleared only after the awaited message call returns, so the guard covers the
					// time the dialog is shown.
					CommandHandlerIsRunning = false;
				}));
			}
		}

		/// <summary>
		/// For each chosen planting, builds a new work order from the template's window, notes and
		/// the contact's role. It saves the order, saves a copy of each template product linked to
		/// that order, and saves the priority.
		/// </summary>
		public void createBatchSprayJobs() {
			//Creates the batch.
			_FieldWorkOrderObjectList = new List<FieldWorkOrderObject>();
			FieldWorkOrderPriorityDB _fieldWorkOrderPriority =  _BatchObject.fieldWorkOrderPriority  ;
			

			foreach (CropPlantingDB cropPlantingDB in _ChosenCropPlantings)
			{
				FieldWorkOrderObject fieldWorkOrderObject = new FieldWorkOrderObject();
				fieldWorkOrderObject.cropPlanting = cropPlantingDB;
				fieldWorkOrderObject.field = FieldDB_Manager.getField(cropPlantingDB.fieldID);
				FieldWorkOrderDB tempFieldWorkOrder = new FieldWorkOrderDB();
				tempFieldWorkOrder.cropPlantingID = cropPlantingDB.cropPlantingID;
				tempFieldWorkOrder.fieldID = cropPlantingDB.fieldID;
				tempFieldWorkOrder.acres = cropPlantingDB.acres;
				tempFieldWorkOrder.windowStart =  _BatchObject.fieldWorkOrderDB.windowStart;
				tempFieldWorkOrder.windowEnd = _BatchObject.fieldWorkOrderDB.windowEnd;
				tempFieldWorkOrder.window = _BatchObject.fieldWorkOrderDB.window;
				tempFieldWorkOrder.farmContactID = _FarmContactID;
				// A contact flagged as both farmer and consultant is treated as the farmer. With
				// neither flag set, both approval fields are left at their defaults.
				if (farmContact.isFarmer)
				{
					tempFieldWorkOrder.approvedByFarmer = true;
					tempFieldWorkOrder.approvedByConsultant = false;
				}
				else if (farmContact.isConsultant)
				{
					tempFieldWorkOrder.approvedByConsultant = true;
					tempFieldWorkOrder.approvedByFarmer = false;
				}
				tempFieldWorkOrder.isSprayWorkOrder = true;
				tempFieldWorkOrder.notes = Notes;

				// The order is saved before its products, and its fieldWorkOrderID is read only
				// after Save, so every product copy points at that ID.
				FieldWorkOrderDB_Manager.Save(tempFieldWorkOrder, Global.navigationState.userDatabase);
				fieldWorkOrderObject.fieldWorkOrder = tempFieldWorkOrder;

				foreach (FieldWorkOrderProductDB fieldWorkOrderProductDB in _BatchObject.productList)
				{
					// Each job gets its own copy with a new GUID, so the template product itself
					// is never saved.
					FieldWorkOrderProductDB tempProductDB =  FieldWorkOrderProductDB_Manager.Clone(fieldWorkOrderProductDB );
					tempProductDB.fieldWorkOrderProductID = Guid.NewGuid().ToString();
					tempProductDB.fieldWorkOrderID = tempFieldWorkOrder.fieldWorkOrderID;
					if (CalculateProductTotals)
					{
						// Uses the template product's rate and rate type with this planting's
						// acres, so two plantings of different size get different totals from the
						// same rate.
						RateTotal totals = Spraying_Helper.GetTotalProduct(fieldWorkOrderProductDB.rate, fieldWorkOrderProductDB.rateType, fieldWorkOrderObject.cropPlanting.acres);
						tempProductDB.totalQuantityOfProduct = totals.TotalQuantityOfProduct;
						tempProductDB.totalQuantityUnit = totals.TotalQuantityUnit;
					}

					FieldWorkOrderProductDB_Manager.Save(tempProductDB);

					fieldWorkOrderObject.fieldWorkOrderProductList.Add(tempProductDB);
				}

				// The same priority object is reused for every planting. Its work order ID is
				// reset to the current job before each save, so after the loop it holds the last
				// job's ID.
				_fieldWorkOrderPriority.fieldWorkOrderID = tempFieldWorkOrder.fieldWorkOrderID;
				fieldWorkOrderObject.fieldWorkOrderPriority = _fieldWorkOrderPriority;
				FieldWorkOrderPriorityDB_Manager.Save(fieldWorkOrderObject.fieldWorkOrderPriority);

				_FieldWorkOrderObjectList.Add(fieldWorkOrderObject);
			}
		}

		private void NotesTextChanged(string text)
		{
			_BatchObject.fieldWorkOrderDB.notes = text;
		}

		private void WindowDetailsTextChanged(string text)
		{
			_BatchObject.fieldWorkOrderDB.window = text;
		}


		public override ICommand HomeButtonClicked { get { return new Command( async () => 
		{
             await navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to go home without creating jobs? All changes will be lost.", "Don't Go Home", "Go Home", null, async () =>
             {
                 await navigationState.navigationCoordinator.Home();
             });
		}); } }

		public void BackButtonPressed()
		{
				// Asks for confirmation every time without checking for edits; only the "Go Back"
				// action leaves the screen.
				navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to go back without creating jobs? All changes will be lost.", "Don't Go Back", "Go Back", null, () =>
				{
					navigationState.navigationCoordinator.Back();
				});
		}
		public ICommand PickJobPriorityPressed
		{
			get
			{
				return new Command((async () =>
				{
					List<string> options = new List<string>();
					options.Add("Very High");
					options.Add("High");
					options.Add("Normal");
					options.Add("Low");
					options.Add("Very Low");

					await navigationState.navigationCoordinator.DisplayPickerScreen(options, "Priority", false, new PickerChangedEvent((string Key, string Value) =>
					{
						// Updates the template's priority record first, then the text shown on
						// screen.
						FieldWorkOrderPriorityDB_Manager.SetPriorityString(_BatchObject .fieldWorkOrderPriority ,Value );
						JobPriorityString = Value;
					}));
				}));
			}
		}

		/// <summary>
		/// Displays the Edit Products Ingredients Screen
		/// Add button is pressed.. This sends us to a page to add a product.
		/// </summary>
		public ICommand AddProductButtonPressed
		{
			get
			{
				return new Command(async () =>
				{
					FieldWorkOrderProductDB tempFieldWorkOrderProductDB = new FieldWorkOrderProductDB();
					// The new product starts linked to the template order's ID. NewProductAdded
					// receives the result and adds it to the list.
					tempFieldWorkOrderProductDB.fieldWorkOrderID = _BatchObject.fieldWorkOrderDB.fieldWorkOrderID;

					await navigationState.navigationCoordinator.DisplayFieldWorkOrderProductScreen(tempFieldWorkOrderProductDB, NewProductAdded, false, 0d);
				});
			}
		}

		/// <summary>
		/// Callback from the product screen: adds the product to the template and rebuilds the
		/// cells so the new row appears.
		/// </summary>
		private void NewProductAdded(FieldWorkOrderProductDB fieldWorkOrderProductDB)
		{
			_BatchObject.productList.Add(fieldWorkOrderProductDB);
			RecreateCells();
		}

		public ICommand AddMixButtonPressed {
			get {
				return new Command((async () =>
				{
					// Gathers each distinct crop across all chosen plantings, keyed by cropID.
					// Varieties or crops that cannot be found are skipped.
					List<CropDB> _cropsInPlantings = new List<CropDB>();
					foreach (CropPlantingDB cropPlantingDB in _ChosenCropPlantings) {
						foreach (CropPlantingVarietyDB cropPlantingVariety in CropPlantingDB_Manager.CropPlantingVarieties(cropPlantingDB)) {
							CropVarietyDB cropVarietyDB = CropPlantingVarietyDB_Manager.CropVarietyDb(cropPlantingVariety);
							if ( cropVarietyDB != null ) {
								CropDB cropDB = CropVarietyDB_Manager.Crop(cropVarietyDB);
								if ( cropDB != null && !_cropsInPlantings.Any(t => t.cropID == cropDB.cropID)) {
									_cropsInPlantings.Add(cropDB);
								}
							}
						}

					}
					// The company comes from the contact record behind the current farm contact,
					// and is passed to the mix screen together with the crops.
					ContactDB _farmContact = FarmContactDB_Manager.ContactDB(navigationState.theFarmContact);
					CompanyDB _company = CompanyDB_Manager.getCompany(Global.navigationState.userDatabase ,_farmContact.companyID);
				    await navigationState.navigationCoordinator.DisplayFieldWorkOrder_SelectMix_Screen(_cropsInPlantings, _company, NewMixAdded);
				}));
			}
		}

		/// <summary>
		/// Turns each product in the chosen mix into a new template product. The herbicide, rate,
		/// rate type, notes, hours rainfast and group are copied, and all of them are linked to the
		/// template order's ID.
		/// </summary>
		private void NewMixAdded(ProductMixDB productMixDB)
		{
			foreach (ProductMixProductDB productmixProductDB in ProductMixDB_Manager.ProductMixProducts(productMixDB)) {
				FieldWorkOrderProductDB fieldWorkOrderProductDB = new FieldWorkOrderProductDB();
				fieldWorkOrderProductDB.fieldWorkOrderID = _BatchObject.fieldWorkOrderDB.fieldWorkOrderID;
				fieldWorkOrderProductDB.herbicide = productmixProductDB.herbicide;
				fieldWorkOrderProductDB.herbicideID = productmixProductDB.herbicideID;
				fieldWorkOrderProductDB.rate = productmixProductDB.rate;
				fieldWorkOrderProductDB.rateType = productmixProductDB.rateType;
				fieldWorkOrderProductDB.notes = productmixProductDB.notes;
				fieldWorkOrderProductDB.hoursRainfast = productmixProductDB.hoursRainfast;
				fieldWorkOrderProductDB.herbicideGroup = productmixProductDB.herbicideGroup;
				_BatchObject.productList.Add(fieldWorkOrderProductDB);
			}
		 
			RecreateCells();
		}
		/// <summary>
		/// Edits the product button pressed.
		/// </summary>
		public ICommand EditProductButtonPressed
		{
			get
			{
				return new Command<object>(async (Object Tag) =>
				{
                    if (Tag is FieldWorkOrderProductDB)
                        {
                            // Opens the product screen on the product from the row, with no
                            // callback. The cells are not rebuilt afterwards.
                            await navigationState.navigationCoordinator.DisplayFieldWorkOrderProductScreen(Tag as FieldWorkOrderProductDB, null, false, 0d);
                        }
                });
			}
		}

		/// <summary>
		/// Deletes ther product button pressed.
		/// </summary>
		public ICommand DeleteProductButtonPressed
		{
			get
			{
				return new Command<object>(async (Object Tag) =>
				{
					// The first action goes with "Yes". It removes the row's product by ID and
					// then rebuilds the cells.
					await navigationState.navigationCoordinator.DisplayMessage("Confirm Delete!", "Are you sure you want to delete this product?", "Yes", "No", ()=> {
						RemoveProduct(Tag as FieldWorkOrderProductDB);
						RecreateCells();
					}, null);

				});
			}
		}


		/// <summary>
		/// Removes the product from the list.
		/// </summary>
		/// <returns><c>true</c>, if product was removed, <c>false</c> otherwise.</returns>
		/// <param name="fieldWorkOrderProductDB">Field work order product d.</param>
		public bool RemoveProduct(FieldWorkOrderProductDB fieldWorkOrderProductDB)
		{
			// Removes every product whose fieldWorkOrderProductID equals the given one, so
			// products that share an ID are removed together. Returns true only if at least one
			// was removed.
			bool result = false;
			List<FieldWorkOrderProductDB> products = _BatchObject.productList;
			List<FieldWorkOrderProductDB> productsToRemove = products.Where(s => s.fieldWorkOrderProductID == fieldWorkOrderProductDB.fieldWorkOrderProductID).ToList();

			if (productsToRemove != null)
			{
				foreach (FieldWorkOrderProductDB s in productsToRemove)
				{
					products.Remove(s);
					result = true;
				}
			}

			return result;
		}
	}

	public class BatchSpray_Args
    {
		/// <summary>
		/// Carries the plantings the user chose to the constructor, which keeps this same list.
		/// </summary>
		public List<CropPlantingDB> chosenCropPlantings { get; set; }
    }
}
