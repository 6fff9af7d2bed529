/*
 * Lists the farm's open work orders of a single type as checkbox cells, and marks the ones the
 * user picks as completed as recommended. RefreshData copies the job type from the args once,
 * guarded by AlreadySetup, then loads the open orders and builds each cell's title, location,
 * crops and a product or window summary. If there are no open orders, a single "No Jobs Found"
 * heading is shown instead. Accept gathers the selected cells into _ChosenJobs, asks for
 * confirmation, completes each chosen order and then navigates back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace BelroVan
{
	public class BatchSelectJobCompletion_ViewModel : ViewModel_Base
	{
		private FarmDB _FarmDB = null;
		/// <summary>
		/// Created only when args is given, and kept across refreshes so earlier choices can be
		/// checked again in rebuilt cells.
		/// </summary>
		private List<FieldWorkOrderDB> _ChosenJobs = null;
		WorkOrderTypes _WorkOrderType;
		/// <summary>
		/// Created the first time no jobs are found and reused on later empty refreshes.
		/// </summary>
		CRCell_Heading1 nonecell;
		bool isConsultant;


		public string ScreenTitle { get { return "Complete " + _FieldWorkOrderType + " Jobs"; } }

		private string headerLine;
		public string HeaderLine { get { return headerLine; } set { headerLine = value; OnPropertyChanged("HeaderLine"); } }

		List<FieldWorkOrderDB_Open_SortByFieldName_Stub> openworkorders = new List<FieldWorkOrderDB_Open_SortByFieldName_Stub>();
		string _FieldWorkOrderType = "";

		BatchSelectJobCompletion_ViewModel_Args args;
		public BatchSelectJobCompletion_ViewModel(NavigationState navigationState, BatchSelectJobCompletion_ViewModel_Args _args) : base(navigationState)
		{
			args = _args;

			_FarmDB = navigationState.theFarm;
			RefreshData();
		}

		public override void RefreshData()
		{
			isConsultant = Global.navigationState.theFarmContact.isConsultant;

			// The args are copied only on the first call; later refreshes keep the type and the
			// _ChosenJobs list as they are.
			if (!AlreadySetup)
			{
				if (args != null)
				{
					_FieldWorkOrderType = args.fieldWorkOrderType;
					_WorkOrderType = args.workOrderType;
					_ChosenJobs = new List<FieldWorkOrderDB>();
				}
				AlreadySetup = true;
			}

			HeaderLine = "Pick " + _FieldWorkOrderType + " Jobs to Complete";

			bool bAlt = true;
			openworkorders = _FarmDB.GetOpenWorkOrders_SortByFieldName(Global.navigationState.userDatabase, _WorkOrderType);
			if (openworkorders.Count > 0)
			{
				string v1 = "Error";
				string v4 = "Error";

				string seedName = "";
				foreach (FieldWorkOrderDB_Open_SortByFieldName_Stub cp in openworkorders)
				{
					seedName = "";

					CRCell_CheckBoxFourLine cell = new CRCell_CheckBoxFourLine();

					FieldWorkOrderDB wo = FieldWorkOrderDB_Manager.getFieldWorkOrder(cp.fieldWorkOrderID, navigationState.userDatabase);
					List<FieldOperationDB> OpsForCrop = wo.FieldOperations();
					FieldDB f = FieldDB_Manager.getField(wo.fieldID);

					cell.WrapTitle = true;
					cell.WrapValue3 = true;
					cell.Tag = wo;
					cell.ShowSeparator = false;

					foreach (FieldWorkOrderDB chosenwo in _ChosenJobs)
					{
						// A cell starts checked when its order matches one chosen earlier, judged
						// by DataIsTheSameAs.
						if (FieldWorkOrderDB_Manager.DataIsTheSameAs(chosenwo, wo))
						{
							cell.Checked = true;
							break;
						}
					}

					// handle seeds
					if (wo.isSeedWorkOrder || wo.isFertilizerWorkOrder)
					{
						List<FieldWorkOrderFertilizerDB> fertilizers = wo.Fertilizers();
						if (fertilizers.Count > 0)
						{
							foreach (FieldWorkOrderFertilizerDB fertilizer in fertilizers)
							{
								if (fertilizer.Fertilizer() != null)
								{
									if (seedName != "")
									{
										seedName += ",";
									}
									seedName += fertilizer.Fertilizer().fertilizerName;
								}
							}
						}

						List<FieldWorkOrderBlendDB> blends = wo.Blends();
						if (blends.Count > 0)
						{
							foreach (FieldWorkOrderBlendDB b in blends)
							{
								BlendDB blend = b.Blend();
								if (blend != null)
								{
									if (seedName != "")
									{
										seedName += ",";
									}
									seedName += blend.description;
								}
							}
						}
					}



					// handle herbicides
					if (wo.isSprayWorkOrder)
					{
						List<FieldWorkOrderProductDB> L = wo.Products();

						List<string> Temp = new List<string>();

						foreach (FieldWorkOrderProductDB d in L)
						{
							// Each product appears as herbicide and rate, with the rate type only
							// when it is present. For example, "H (1.5 L)", or "H (1.5)" when
							// there is no rate type.
							string temp2 = d.herbicide + " (" + d.rate;
							if (d.rateType != null && !d.rateType.Equals(""))
							{
								temp2 += " " + d.rateType;
							}
							temp2 += ")";
							Temp.Add(temp2);
						}

						// This assignment replaces the summary rather than adding to it.
						seedName = string.Join(",", Temp.ToArray());

					}

            // handle fieldwork
            if (wo.isFieldWorkWorkOrder)
            {
              List<FieldWorkOrderFieldWorkDB> Temp = wo.FieldWork();

              if (Temp.Count > 0)
              {
                // Only the first field-work entry is shown.
                seedName = Temp[0].fieldWorkType;
              }
            } // isFieldWorkWorkOrder

					var window = wo.WindowTypeAndDetailString ();

					// The window goes on its own line when a summary exists. For example, "A,B,X"
					// plus window W becomes "A,B,X", a newline, then "Window: W".
					if (window != "")
					{
						if (seedName != "")
						{
							seedName += Environment.NewLine;
						}

						seedName = seedName + "Window: " + window;
					}

					// The title is the field name followed by the crop year in parentheses.
					var f1 = f.fieldName + " (" + wo.CropPlantingDB().cropYear + ")";
					var f2 = "";
					if (!wo.approvedByFarmer)
					{
						f2 = ((isConsultant && !wo.approvedByConsultant) ? "Not Approved" : "");
					}
					var f3 = OpsForCrop.Count;
					var v2 = f.landLocation;
					string v3 = CropPlantingDB_Manager.CropsAndVarietiesPlantedString(wo.CropPlantingDB());
					var temp = seedName;
					v4 = temp;
					cell.title = f1;
					cell.value2 = f.landLocation;
					cell.value3 = v3;
					cell.value4 = v4;

					_cells.Add(cell);
					bAlt = !bAlt;
				}

			}
			else
			{
				if (nonecell == null)
				{
					nonecell = new CRCell_Heading1();
					nonecell.title = "No Jobs Found";
				}
				_cells.Add(nonecell);
			}
		}

		public ICommand AcceptButtonPressed
		{
			get
			{
				return new Command(() =>
				{
					_ChosenJobs.Clear();
					// Only the checkbox cells are scanned, so the "No Jobs Found" heading is
					// ignored.
					foreach (CRCell_CheckBoxFourLine cell in _cells.OfType<CRCell_CheckBoxFourLine>())
					{
						if (cell.Selected)
						{
							// Each order is loaded again by its ID so that the fresh record is the
							// one completed.
							FieldWorkOrderDB wo = FieldWorkOrderDB_Manager.getFieldWorkOrder((cell.Tag as FieldWorkOrderDB).fieldWorkOrderID, Global.navigationState.userDatabase);
							_ChosenJobs.Add(wo);
						}
					}

					if (_ChosenJobs.Count <= 0)
					{
						navigationState.navigationCoordinator.DisplayMessage("Warning", "Please select at least one Job prior to proceeding.", "Ok");
						return;
					}

					// The orders are completed only from the confirmation's Continue callback;
					// Cancel leaves them unchanged.
					navigationState.navigationCoordinator.DisplayMessage("Warning", "You are about to complete " + _ChosenJobs.Count + " " + _FieldWorkOrderType + " Jobs.", "Cancel", "Continue", null,
								delegate()
								{
									foreach (FieldWorkOrderDB wo in _ChosenJobs)
									{
										wo.SetCompletedAsRecommended(navigationState.theFarmContact);
									}

									navigationState.navigationCoordinator.Back();
									return;
								});
				});
			}
		}

		public ICommand CheckAllButtonPressed
		{
			get
			{
				return new Command(() =>
				{
					// Changes Selected, the flag that AcceptButtonPressed reads.
					foreach (CRCell_CheckBoxFourLine cell in _cells.OfType<CRCell_CheckBoxFourLine>())
					{
						cell.Selected = true;
					}
				});
			}
		}

		public ICommand CheckNoneButtonPressed
		{
			get
			{
				return new Command(() =>
				{
					foreach (CRCell_CheckBoxFourLine cell in _cells.OfType<CRCell_CheckBoxFourLine>())
					{
						cell.Selected = false;
					}
				});
			}
		}

	}

	public class BatchSelectJobCompletion_ViewModel_Args
	{
		public string fieldWorkOrderType { get; set; }
		/// <summary>
		/// The WorkOrderTypes value chooses which open orders are loaded, while fieldWorkOrderType
		/// is used only in the displayed text.
		/// </summary>
		public WorkOrderTypes workOrderType { get; set; }
	}
}
