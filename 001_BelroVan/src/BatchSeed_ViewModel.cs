/*
 * Builds a screen that turns several chosen crop plantings into one seed job each, all sharing one
 * window, priority, notes and set of fertilizers and blends. The constructor makes a seed work
 * order object per planting to collect its varieties and seed rates. It also makes one blank work
 * order object that holds the fertilizers and blends while the user edits them. RecreateCells
 * rebuilds the four bound cell lists from this state, and the add, edit and delete commands change
 * the state and then call it again. When the user confirms, createBatchSeedJobs copies the shared
 * settings into a new work order per planting and saves each one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using System.Xml.Serialization;
using Xamarin.Essentials;
using Xamarin.Forms;

using System.Globalization;

namespace BelroVan
{
	/// <summary>
	/// Carries the plantings picked on the previous screen; the view model makes one seed job for
	/// each entry in this list.
	/// </summary>
	public class BatchSeed_Args
	{
		public List<CropPlantingDB> chosenCropPlantings { get; set; }
	}

	/// <summary>
	/// Keeps two kinds of state: the batch record (window, notes, priority) that is copied into
	/// every job, and per-planting seed objects that are matched back by crop planting ID when the
	/// jobs are built.
	/// </summary>
	public class BatchSeed_ViewModel: ViewModel_Base
	{
		/// <summary>
		/// Filled only by createBatchSeedJobs, with the objects it saves, one per chosen planting.
		/// </summary>
		private List<FieldWorkOrderObject> _FieldWorkOrderObjectList;
		/// <summary>
		/// One entry per chosen planting, built in the constructor; their seed-rate lists are shown
		/// as cells and later handed to the saved jobs.
		/// </summary>
		private List<FieldWorkOrderObject> _SeedFieldWorkOrderObjectList;

        /// <summary>
        /// Holds the shared window, notes and priority; null when the view model is built without
        /// arguments.
        /// </summary>
        private BatchObject _BatchObject;

        /// <summary>
        /// The list given in the arguments; its order sets the order of the planting rows and of
        /// the created jobs.
        /// </summary>
        private List<CropPlantingDB> _ChosenCropPlantings;

        /// <summary>
        /// Loaded from an unsaved, empty work order record; it is a holder for fertilizers and
        /// blends whose entries are cloned into every job.
        /// </summary>
        private FieldWorkOrderObject _FertilizerFieldWorkOrderObject;

		/// <summary>
		/// Its farmer and consultant flags decide which approval flag each new job gets.
		/// </summary>
		private FarmContactDB farmContact;
		private FarmDB _FarmDB;
		/// <summary>
		/// Copied onto each new work order as its contact ID.
		/// </summary>
		private string _FarmContactID = "";

		public string ScreenTitle { get { return "Add Batch Seed Jobs"; } }

        /// <summary>
        /// Read-only summary rows, one per chosen planting, with alternating backgrounds.
        /// </summary>
        public ObservableCollection<CRCell> PlantingCells
		{
			get { return _plantingCells; }
			set
			{
				_plantingCells = value;
				OnPropertyChanged("PlantingCells");
			}
		}
		private ObservableCollection<CRCell> _plantingCells;

		public ObservableCollection<CRCell> FertilizerCells
		{
			get { return _fertilizerCells; }
			set
			{
				_fertilizerCells = value;
				OnPropertyChanged("FertilizerCells");
			}
		}
		private ObservableCollection<CRCell> _fertilizerCells;

        public ObservableCollection<CRCell> BlendCells
		{
			get { return _blendCells; }
			set
			{
				_blendCells = value;
				OnPropertyChanged("BlendCells");
			}
		}
		private ObservableCollection<CRCell> _blendCells;

        /// <summary>
        /// One tappable cell per variety that has a seed-rate entry; each cell's Tag is that
        /// seed-rate record, so the edit command can open it.
        /// </summary>
        public ObservableCollection<CRCell> SeedRateCells
		{
			get { return _seedRateCells; }
			set
			{
				_seedRateCells = value;
				OnPropertyChanged("SeedRateCells");
			}
		}
		private ObservableCollection<CRCell> _seedRateCells;

       
        public string WindowTypeText
		{
			get { return _windowTypeText; }
			set
			{
				_windowTypeText = value;
				OnPropertyChanged("WindowTypeText");
			}
		}
		private string _windowTypeText;

        /// <summary>
        /// The setter also writes the text into the batch record's window field, so whatever is
        /// bound here ends up on every job.
        /// </summary>
        public string WindowDescription
		{
			get { return _windowDescription; }
			set
			{
				_windowDescription = value;
				WindowDetailsTextChanged(value);
				OnPropertyChanged("WindowDescription");
			}
		}
		private string _windowDescription;

        /// <summary>
        /// The setter copies the text into the batch record's notes, and createBatchSeedJobs reads
        /// this property when building each job.
        /// </summary>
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
		private string _notes;

        /// <summary>
        /// MinValue and MaxValue mark an open start and an open end; the window-type picker puts
        /// these values back when a side is not used.
        /// </summary>
        private DateTime windowStartDate = DateTime.MinValue;
		/// <summary>
		/// Holds the date for the date control; the setter stores its UTC form on the batch record
		/// through StartDateChanged.
		/// </summary>
		public DateTime WindowStartDate
		{
			get { return windowStartDate; }
			set
			{
				windowStartDate = value;
				StartDateChanged(value);
				OnPropertyChanged("WindowStartDate");
			}
		}

		private DateTime windowEndDate = DateTime.MaxValue;
		public DateTime WindowEndDate
		{
			get { return windowEndDate; }
			set
			{
				windowEndDate = value;
				EndDateChanged(value);
				OnPropertyChanged("WindowEndDate");
			}
		}

		/// <summary>
		/// Tells the view whether to show a start-date picker; set by the window-type picker.
		/// </summary>
		public bool NeedsStartDateControl
		{
			get { return needsStartDateControl; }
			set
			{
				needsStartDateControl = value;
				OnPropertyChanged("NeedsStartDateControl");
			}
		}
		private bool needsStartDateControl = false;

		public bool NeedsEndDateControl
		{
			get { return needsEndDateControl; }
			set
			{
				needsEndDateControl = value;
				OnPropertyChanged("NeedsEndDateControl");
			}
		}
		private bool needsEndDateControl = false;

		public string JobPriorityString
		{
			get { return _jobPriorityString; }
			set
			{
				_jobPriorityString = value;
				OnPropertyChanged("JobPriorityString");
			}
		}
		private string _jobPriorityString;

		/// <summary>
		/// Null means no plantings were passed; in that case no batch record or seed objects are
		/// created.
		/// </summary>
		private BatchSeed_Args args;

		/// <summary>
		/// Reads the farm and contact from the navigation state, so both must be set before this
		/// screen opens. The cell collections are created before RefreshData because RecreateCells
		/// clears them first.
		/// </summary>
		public BatchSeed_ViewModel(NavigationState navigationState, BatchSeed_Args _args) : base(navigationState)
		{
			args = _args;

			_BatchObject = null;

			_FarmDB = navigationState.theFarm;
			_FarmContactID = navigationState.theFarmContact.farmContactID;

			farmContact = navigationState.theFarmContact;

			PlantingCells = new ObservableCollection<CRCell>();
			FertilizerCells = new ObservableCollection<CRCell>();
            BlendCells = new ObservableCollection<CRCell>();
            SeedRateCells = new ObservableCollection<CRCell>();

			if(args != null)
			{
				_BatchObject = new BatchObject();

				_ChosenCropPlantings = args.chosenCropPlantings;

				//list of workorders (1 for each cropplanting with isSeedWorkOrder = true)
				_SeedFieldWorkOrderObjectList = new List<FieldWorkOrderObject>();
				FieldWorkOrderDB fwoDB = new FieldWorkOrderDB();
                // A container for fertilizers and blends that is tied to no planting; its work
                // order ID is what new fertilizer and blend entries point at.
                _FertilizerFieldWorkOrderObject = FieldWorkOrderObject_Manager.LoadFromFieldWorkOrderDB(_FarmDB.farmID, fwoDB, true);

                foreach (CropPlantingDB cropPlantingDB in _ChosenCropPlantings)
				{
					//convert each planting to a FieldWorkOrderObject
					FieldWorkOrderDB fieldWorkOrderDB = new FieldWorkOrderDB();
					// The record copies acres, planting, field and contact so that the loaded
					// object carries that planting's data; these objects are not saved here.
					fieldWorkOrderDB.acres = cropPlantingDB.acres;
					fieldWorkOrderDB.cropPlantingID = cropPlantingDB.cropPlantingID;
					fieldWorkOrderDB.farmContactID = navigationState.theFarmContact.farmContactID;
					fieldWorkOrderDB.fieldID = cropPlantingDB.fieldID;
					fieldWorkOrderDB.isSeedWorkOrder = true;
					fieldWorkOrderDB.isFertilizerWorkOrder = true;

					FieldWorkOrderObject fieldWorkOrderObject = FieldWorkOrderObject_Manager.LoadFromFieldWorkOrderDB(_FarmDB.farmID, fieldWorkOrderDB, true);

					_SeedFieldWorkOrderObjectList.Add(fieldWorkOrderObject);
				}
			}
			else
			{
				_BatchObject = null;
			}
			// Builds the first set of cells from the state just set up.
			RefreshData();
        }

        public override void RefreshData()
        {
            RecreateCells();
        }

        /// <summary>
        /// Clears all four lists and rebuilds them from the batch record, the seed objects and the
        /// fertilizer holder; every command that changes that state calls this again. Nothing is
        /// added when the batch record has no work order record.
        /// </summary>
        private void RecreateCells()
        {
			PlantingCells.Clear();

            FertilizerCells.Clear();
            BlendCells.Clear();
            SeedRateCells.Clear();

            UserDatabase db = Global.navigationState.userDatabase;

            if (_BatchObject.fieldWorkOrderDB != null)
			{
				//populate cells here
                bool rowIsLightGrey = false;
                // Rows alternate colour: the first planting uses Default, the second Accepted, and
                // the third Default again.
                foreach (CropPlantingDB cropPlantingDB in _ChosenCropPlantings)
				{
					CRCell_LabelAndTwoValueThreeLine cell = new CRCell_LabelAndTwoValueThreeLine();
					cell.title = cropPlantingDB.Field().fieldName;
					cell.value1 = cropPlantingDB.acres.ToString() + " acres";
					cell.value2 = cropPlantingDB.CropsAndVarietiesPlantedString();
					cell.WrapValue2 = true;
					cell.ShowSeparator = false;

					cell.BGColor = rowIsLightGrey ? CRCell_Color.Accepted : CRCell_Color.Default;

					PlantingCells.Add(cell);
					rowIsLightGrey = !rowIsLightGrey;
				}

                //CropVariety Name
				foreach (FieldWorkOrderObject fwo in _SeedFieldWorkOrderObjectList)
				{
					foreach (CropPlantingVarietyDB cropplantingvariety in fwo.cropPlantingVarietyList)
					{
						// Varieties without a matching seed-rate entry get no cell; when several
						// entries share the variety ID, only the first is shown and edited.
						if (fwo.fieldWorkOrderSeedRateList.Any(t => t.cropPlantingVarietyID == cropplantingvariety.cropPlantingVarietyID))
						{
							FieldWorkOrderSeedRateDB fieldWorkOrderSeedRateDB = fwo.fieldWorkOrderSeedRateList.FirstOrDefault(t => t.cropPlantingVarietyID == cropplantingvariety.cropPlantingVarietyID);

							CRCell_SingleLabelButton cell = new CRCell_SingleLabelButton();
							cell.label = fieldWorkOrderSeedRateDB.cropVarietyName;

							// When the farm has exactly one seed-rate setting for the variety, it
							// is applied and written into the seed-rate record on every rebuild.
							// With none or several, the record keeps its own rate.
							List<FarmSeedRateCalcDB> res = FarmSeedRateCalcDB_Manager.getSeedRatesByFarmAndCropVariety(_FarmDB.farmID, fieldWorkOrderSeedRateDB.cropVarietyID, db);
							if (res.Count == 1)
							{
								FarmSeedRateCalcDB aSeedRate = res[0];
								// A nonzero alternative rate wins over the main rate. Example:
								// altSeedingRate 0 and seedingRate 32.456 with unit bu/ac gives
								// the line "  32.46 bu/ac", since "0.##" keeps at most two
								// decimals and the invariant culture uses a dot.
								if (aSeedRate.altSeedingRate == 0)
								{
									cell.label += Environment.NewLine + "  " + aSeedRate.seedingRate.ToString("0.##", CultureInfo.InvariantCulture) + " " + aSeedRate.seedingRateUnit;
									fieldWorkOrderSeedRateDB.rate = aSeedRate.seedingRate;
									fieldWorkOrderSeedRateDB.rateUnit = aSeedRate.seedingRateUnit;
								}
								else
								{
									cell.label += Environment.NewLine + "  " + aSeedRate.altSeedingRate.ToString("0.##", CultureInfo.InvariantCulture) + " " + aSeedRate.altSeedingRateUnit;
									fieldWorkOrderSeedRateDB.rate = aSeedRate.altSeedingRate;
									fieldWorkOrderSeedRateDB.rateUnit = aSeedRate.altSeedingRateUnit;
								}
							}
							else
							{
								// A zero rate is treated as no rate picked.
								if (fieldWorkOrderSeedRateDB.rate != 0)
								{
									cell.label += Environment.NewLine + "  " + fieldWorkOrderSeedRateDB.rate.ToString("0.##", CultureInfo.InvariantCulture) + " " + fieldWorkOrderSeedRateDB.rateUnit;
								}
								else
								{
									cell.label += "\nSeed Rate Not Chosen";
								}
							}

							// The tag is the live record, so the seed-rate screen edits the same
							// object that createBatchSeedJobs later hands to the jobs.
							cell.Tag = fieldWorkOrderSeedRateDB;

							cell.ShowAccessory = true;
							cell.WrapLabel = true;

							SeedRateCells.Add(cell);
						}
					}
				}


                FieldWorkOrderDB fwod = _BatchObject.fieldWorkOrderDB;
				// The window type decides which dates are loaded; setting the date properties also
				// runs StartDateChanged and EndDateChanged, which store the UTC form on the batch
				// record again.
				WindowTypeEnum windowType = fwod.WindowType();
				WindowTypeText = fwod.WindowTypeText();
				if (windowType == WindowTypeEnum.After || windowType == WindowTypeEnum.Range)
				{
					WindowStartDate = _BatchObject.fieldWorkOrderDB.windowStart.ToLocalTime();
				}
				if (windowType == WindowTypeEnum.Before || windowType == WindowTypeEnum.Range)
				{
					WindowEndDate = _BatchObject.fieldWorkOrderDB.windowEnd.ToLocalTime();
				}
				// Running this setter, and the Notes setter below, copies the same values back
				// into the batch record.
				WindowDescription = _BatchObject.fieldWorkOrderDB.window;

				//Priority
				CRCell_SectionHeader cellPriorityHeader = new CRCell_SectionHeader();
				cellPriorityHeader.title = "Priority";
				// Section headers are added to _cells, not to the four collections cleared above,
				// so those Clear calls do not remove them.
				_cells.Add(cellPriorityHeader);

				// Normal is shown when the batch has no priority record.
				JobPriorityString = "Normal";
				FieldWorkOrderPriorityDB fwoPriority = _BatchObject.fieldWorkOrderPriority;
				if (fwoPriority != null)
					JobPriorityString = fwoPriority.PriorityString();


				//FERTILIZER
				rowIsLightGrey = false;
				CRCell_SectionHeader cellFertilizerHeader = new CRCell_SectionHeader();
				cellFertilizerHeader.title = "Fertilizer (with Seed)";
				_cells.Add(cellFertilizerHeader);

				rowIsLightGrey = false;    
				// Fertilizer cells show the name, rate and unit; an entry whose fertilizer lookup
				// returns null shows a placeholder label. The Tag carries the entry for the edit
				// and delete commands.
				List<FieldWorkOrderFertilizerDB> fertilizerList = _FertilizerFieldWorkOrderObject.fieldWorkOrderFertilizerList;
				if (fertilizerList.Count > 0)
				{
					foreach (FieldWorkOrderFertilizerDB fwoFert in fertilizerList)
					{
						CRCell_SingleLabelEditDeleteButton cell = new CRCell_SingleLabelEditDeleteButton();
						FertilizerDB dbFert = fwoFert.Fertilizer();
						if (dbFert != null)
						{
							cell.label = dbFert.fertilizerName + Environment.NewLine + fwoFert.rate.ToString() + " " + fwoFert.rateUnit;
						}
						else
						{
							cell.label = "<Fertilizer>";
						}
						cell.Tag = fwoFert;
						cell.button1Text = "Edit";
						cell.button2Text = "Delete";

						FertilizerCells.Add(cell);
						rowIsLightGrey = !rowIsLightGrey;
					}
				}


				//BLEND
				rowIsLightGrey = false;
				// Blend cells follow the same pattern, with the blend description and a
				// placeholder when the lookup returns null.
				List<FieldWorkOrderBlendDB> blendList = _FertilizerFieldWorkOrderObject.fieldWorkOrderBlendList;
				if (blendList.Count > 0)
				{
					foreach (FieldWorkOrderBlendDB fwoBlend in blendList)
					{
						CRCell_SingleLabelEditDeleteButton cell = new CRCell_SingleLabelEditDeleteButton();
						BlendDB dbBlend = fwoBlend.Blend();
						if (dbBlend != null)
						{
							cell.label = dbBlend.description + Environment.NewLine + fwoBlend.rate.ToString() + " " + fwoBlend.rateUnit;
						}
						else
						{
							cell.label = "<Blend>";
						}
						cell.Tag = fwoBlend;
						cell.BGColor = rowIsLightGrey ? CRCell_Color.Accepted : CRCell_Color.Default;
						cell.button1Text = "Edit";
						cell.button2Text = "Delete";

                        BlendCells.Add(cell);
						rowIsLightGrey = !rowIsLightGrey;
					}
				}

				Notes = fwod.notes;
			}
        }

		/// <summary>
		/// CommandHandlerIsRunning blocks a second tap while the picker is open. Each choice sets
		/// both record dates and both bound dates, and shows or hides the date controls.
		/// </summary>
		public ICommand WindowTypeButtonPressed
		{
			get
			{
				return new Command(async () =>
				{
					if (CommandHandlerIsRunning)
						return;

					CommandHandlerIsRunning = true;

					List<string> results = new List<string>();
					results.Add("Ready");
					results.Add("Before End Date");
					results.Add("After Start Date");
					results.Add("Date Range");

					await navigationState.navigationCoordinator.DisplayPickerScreen(results, "Select Window Type", false, (string Key, string Value) =>
					{
						WindowTypeText = Value;
						// Ready opens both ends, Before End Date sets the end to now, and After
						// Start Date sets the start to now. Any other value is treated as Date
						// Range, with both dates set to now.
						if (Value == "Ready")
						{
							_BatchObject.fieldWorkOrderDB.windowStart = DateTime.MinValue;
							_BatchObject.fieldWorkOrderDB.windowEnd = DateTime.MaxValue;
							WindowStartDate = DateTime.MinValue;
							WindowEndDate = DateTime.MaxValue;
							NeedsStartDateControl = false;
							NeedsEndDateControl = false;
						}
						else if (Value == "Before End Date")
						{
							_BatchObject.fieldWorkOrderDB.windowStart = DateTime.MinValue;
							_BatchObject.fieldWorkOrderDB.windowEnd = DateTime.UtcNow;
							WindowStartDate = DateTime.MinValue;
							WindowEndDate = DateTime.UtcNow;
							NeedsStartDateControl = false;
							NeedsEndDateControl = true;
						}
						else if (Value == "After Start Date")
						{
							_BatchObject.fieldWorkOrderDB.windowStart = DateTime.UtcNow;
							_BatchObject.fieldWorkOrderDB.windowEnd = DateTime.MaxValue;
							WindowStartDate = DateTime.UtcNow;
							WindowEndDate = DateTime.MaxValue;
							NeedsStartDateControl = true;
							NeedsEndDateControl = false;
						}
						else //Date Range
						{
							_BatchObject.fieldWorkOrderDB.windowStart = DateTime.UtcNow;
							_BatchObject.fieldWorkOrderDB.windowEnd = DateTime.UtcNow;
							WindowStartDate = DateTime.UtcNow;
							WindowEndDate = DateTime.UtcNow;
							NeedsStartDateControl = true;
							NeedsEndDateControl = true;
                        }
					});

					CommandHandlerIsRunning = false;
				});
			}
		}

		/// <summary>
		/// Stores the picked date on the batch record as UTC; RecreateCells turns it back to local
		/// time for display.
		/// </summary>
		private void StartDateChanged(DateTime newvalue) 
		{
			_BatchObject.fieldWorkOrderDB.windowStart = newvalue.ToUniversalTime();
		}

		private void EndDateChanged(DateTime newvalue)
		{
			_BatchObject.fieldWorkOrderDB.windowEnd = newvalue.ToUniversalTime();
        }

		/// <summary>
		/// The new entry gets the holder's work order ID. It is only added to the holder list when
		/// the fertilizer screen calls NewFertilizerAdded.
		/// </summary>
		public ICommand AddFertilizerButtonPressed
		{
			get
			{
				return new Command(async () =>
				{
					FieldWorkOrderFertilizerDB fieldWorkOrderFertilizerDB = new FieldWorkOrderFertilizerDB();
					fieldWorkOrderFertilizerDB.fieldWorkOrderID = _FertilizerFieldWorkOrderObject.fieldWorkOrder.fieldWorkOrderID;
					await navigationState.navigationCoordinator.DisplayFieldWorkOrderFertilizerScreen(fieldWorkOrderFertilizerDB, NewFertilizerAdded);
				});
			}
		}
		/// <summary>
		/// Appends the finished entry and redraws, so the new cell appears.
		/// </summary>
		private void NewFertilizerAdded(FieldWorkOrderFertilizerDB fieldWorkOrderFertilizerDB)
		{
			_FertilizerFieldWorkOrderObject.fieldWorkOrderFertilizerList.Add(fieldWorkOrderFertilizerDB);
			RecreateCells();
		}

		/// <summary>
		/// Passes no callback, so this command does not rebuild the cells itself.
		/// </summary>
		public ICommand EditFertilizerButtonPressed
		{
			get
			{
				return new Command<object>(async (Tag) =>
				{
					if (Tag is FieldWorkOrderFertilizerDB)
					{
						await navigationState.navigationCoordinator.DisplayFieldWorkOrderFertilizerScreen((FieldWorkOrderFertilizerDB) Tag, null);
					}
				});
			}
		}

		/// <summary>
		/// The removal and redraw run only in the callback given after the Yes and No labels; a Tag
		/// that is not a fertilizer entry reaches RemoveFertilizer as null.
		/// </summary>
		public ICommand DeleteFertilizerButtonPressed
		{
			get
			{
				return new Command<object>(async (Tag) =>
				{
					await navigationState.navigationCoordinator.DisplayMessage("Confirm Delete!", "Are you sure you want to delete this fertilizer?", "Yes", "No", () =>
					{
						_FertilizerFieldWorkOrderObject.RemoveFertilizer(Tag as FieldWorkOrderFertilizerDB);
						RecreateCells();
					}, null);
				});
			}
		}

		public ICommand AddBlendButtonPressed
		{
			get
			{
				return new Command(async () =>
				{
					FieldWorkOrderBlendDB fieldWorkOrderBlendDB = new FieldWorkOrderBlendDB();
					fieldWorkOrderBlendDB.fieldWorkOrderID = _FertilizerFieldWorkOrderObject.fieldWorkOrder.fieldWorkOrderID;
					await navigationState.navigationCoordinator.DisplayFieldWorkOrderBlendScreen(fieldWorkOrderBlendDB, NewBlendAdded);
				});
			}
		}
		private void NewBlendAdded(FieldWorkOrderBlendDB fieldWorkOrderBlendDB)
		{
			_FertilizerFieldWorkOrderObject.fieldWorkOrderBlendList.Add(fieldWorkOrderBlendDB);
			RecreateCells();
		}

		public ICommand EditBlendButtonPressed
		{
			get
			{
				return new Command<object>(async (Tag) =>
				{
					if (Tag is FieldWorkOrderBlendDB)
					{
						await navigationState.navigationCoordinator.DisplayFieldWorkOrderBlendScreen((FieldWorkOrderBlendDB)Tag, null);
					}
				});
			}
		}

		/// <summary>
		/// The button labels are in No, Yes order here, and the removal is passed as the second
		/// callback to match that order.
		/// </summary>
		public ICommand DeleteBlendButtonPressed
		{
			get
			{
				return new Command<object>(async (Tag) =>
				{
					await navigationState.navigationCoordinator.DisplayMessage("Confirm Delete!", "Are you sure you want to delete this blend?", "No", "Yes", null, delegate {
						_FertilizerFieldWorkOrderObject.RemoveBlend(Tag as FieldWorkOrderBlendDB);
						RecreateCells();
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

		/// <summary>
		/// Shows how many jobs will be made, one per chosen planting; for example, three plantings
		/// give "You are about to create 3 new Seed Jobs.". On Continue it saves them and then
		/// calls RemoveXPagesAndPop(2).
		/// </summary>
		public ICommand AcceptButtonPressed
		{
			get
			{
				return new Command(async () =>
				{
					if (CommandHandlerIsRunning)
						return;

					CommandHandlerIsRunning = true;

					int numJobs = _ChosenCropPlantings.Count;
					await navigationState.navigationCoordinator.DisplayMessage("Warning", "You are about to create " + numJobs.ToString() + " new Seed Jobs.", "Cancel", "Continue", null, async delegate
					{
                        createBatchSeedJobs();
                        await navigationState.navigationCoordinator.RemoveXPagesAndPop(2);
					});

					CommandHandlerIsRunning = false;
				});
			}
		}
        /// <summary>
        /// For each chosen planting, builds a new work order record with the batch window, notes
        /// and contact. It attaches the planting's seed data and copies of the shared fertilizers
        /// and blends, then saves it. A contact that is neither farmer nor consultant leaves both
        /// approval flags at their defaults.
        /// </summary>
        public void createBatchSeedJobs()
        {
            //FIELD WORK ORDERS
            _FieldWorkOrderObjectList = new List<FieldWorkOrderObject>();

            // The same priority object is attached to every job, and its work order link is set to
            // the job being built in each pass.
            FieldWorkOrderPriorityDB fwoPriorityDB = _BatchObject.fieldWorkOrderPriority;

            foreach (CropPlantingDB fwoCropPlantingDB in _ChosenCropPlantings)
            {
                FieldWorkOrderObject fwoObject = new FieldWorkOrderObject();
                fwoObject.cropPlanting = fwoCropPlantingDB;
                fwoObject.field = FieldDB_Manager.getField(fwoCropPlantingDB.fieldID);

                FieldWorkOrderDB fwoDB = new FieldWorkOrderDB();
                fwoDB.cropPlantingID = fwoCropPlantingDB.cropPlantingID;
                fwoDB.fieldID = fwoCropPlantingDB.fieldID;
                fwoDB.acres = fwoCropPlantingDB.acres;

                fwoDB.windowStart = _BatchObject.fieldWorkOrderDB.windowStart;
                fwoDB.windowEnd = _BatchObject.fieldWorkOrderDB.windowEnd;
                fwoDB.window = _BatchObject.fieldWorkOrderDB.window;
                fwoDB.farmContactID = _FarmContactID;
                if (farmContact.isFarmer)
                {
                    fwoDB.approvedByFarmer = true;
                    fwoDB.approvedByConsultant = false;
                }
                else if (farmContact.isConsultant)
                {
                    fwoDB.approvedByConsultant = true;
                    fwoDB.approvedByFarmer = false;
                }
                fwoDB.isSeedWorkOrder = true;
                fwoDB.notes = Notes;

                fwoObject.fieldWorkOrder = fwoDB;

                fwoPriorityDB.fieldWorkOrderID = fwoDB.fieldWorkOrderID; //Link to Work Order
                fwoObject.fieldWorkOrderPriority = fwoPriorityDB;

                foreach (FieldWorkOrderObject fwoSeedItem in _SeedFieldWorkOrderObjectList)
                {
                    // Seed data is found by matching crop planting ID; the lists are assigned by
                    // reference, so the job and the preview object hold the same list.
                    if (fwoSeedItem.cropPlanting.cropPlantingID.Equals(fwoCropPlantingDB.cropPlantingID))
                    {
                        fwoObject.fieldWorkOrderSeedRateList = fwoSeedItem.fieldWorkOrderSeedRateList;
                        fwoObject.cropPlantingVarietyList = fwoSeedItem.cropPlantingVarietyList;
                    }
                }

                //include chosenFertilizer and BlendForJobs
                foreach (FieldWorkOrderFertilizerDB fertilizerToClone in _FertilizerFieldWorkOrderObject.fieldWorkOrderFertilizerList)
                {
                    // Each job gets its own clone, given a new GUID, so each job's fertilizer row
                    // has its own ID; blends below are handled the same way.
                    FieldWorkOrderFertilizerDB fertilizerClone = FieldWorkOrderFertilizerDB_Manager.Clone(fertilizerToClone);
                    fertilizerClone.fieldWorkOrderFertilizerID = Guid.NewGuid().ToString();
                    fwoObject.fieldWorkOrderFertilizerList.Add(fertilizerClone);
                }
                foreach (FieldWorkOrderBlendDB blendToClone in _FertilizerFieldWorkOrderObject.fieldWorkOrderBlendList)
                {
                    FieldWorkOrderBlendDB blendClone = FieldWorkOrderBlendDB_Manager.Clone(blendToClone);
                    blendClone.fieldWorkOrderBlendID = Guid.NewGuid().ToString();
                    fwoObject.fieldWorkOrderBlendList.Add(blendClone);
                }

                //save to db
                FieldWorkOrderObject_Manager.Save(fwoObject);
                _FieldWorkOrderObjectList.Add(fwoObject);
            }
        }

		/// <summary>
		/// Writes the text into the batch record's description.
		/// </summary>
		private void HarvestTypeTextChanged(CRCell_TextBox sender, string text)
		{
			_BatchObject.fieldWorkOrderDB.description = text;
		}

		private void NotesTextChanged(string text)
		{
			_BatchObject.fieldWorkOrderDB.notes = text;
		}

		private void WindowDetailsTextChanged(string text)
		{
			_BatchObject.fieldWorkOrderDB.window = text;
		}

		/// <summary>
		/// The callback rebuilds the cells so the tapped cell shows the current rate.
		/// </summary>
		public ICommand EditFieldWorkOrderSeedRateButtonPressed
		{
			get
			{
				return new Command<object>(async (Tag) =>
				{
					if (Tag is FieldWorkOrderSeedRateDB)
					{
						await navigationState.navigationCoordinator.DisplayFieldWorkOrderSeedRateScreen((FieldWorkOrderSeedRateDB)Tag, (FieldWorkOrderSeedRateDB fieldWorkOrderSeedRateDB) =>
						{
							RecreateCells();
						});
					}
				});
			}
		}

		/// <summary>
		/// Asks for confirmation first; Home runs only in the callback paired with the Go Home
		/// button.
		/// </summary>
		public void HomeButtonPressed()
		{
			navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to go home without creating jobs? All changes will be lost.", "Don't Go Home", "Go Home", null, delegate
			{
				navigationState.navigationCoordinator.Home();
			});
		}

		/// <summary>
		/// Same confirmation as the home button; Back runs only after Go Back is chosen.
		/// </summary>
		public void BackButtonPressed()
		{
			navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to go back without creating jobs? All changes will be lost.", "Don't Go Back", "Go Back", null, delegate
			{
				navigationState.navigationCoordinator.Back();
			});
		}

		/// <summary>
		/// Writes the choice into the batch priority record, which createBatchSeedJobs attaches to
		/// every job, and updates the shown text.
		/// </summary>
		public ICommand PickJobPriorityPressed
		{
			get
			{
				return new Command(async () =>
				{
					List<String> options = new List<string>();
					options.Add("Very High");
					options.Add("High");
					options.Add("Normal");
					options.Add("Low");
					options.Add("Very Low");

					await navigationState.navigationCoordinator.DisplayPickerScreen(options, "Priority", false, (string Key, string Value) =>
					{
						_BatchObject.fieldWorkOrderPriority.SetPriorityString(Value);
						JobPriorityString = Value;
					});
				});
			}
		}
	}
}
