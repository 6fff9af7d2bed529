/*
 * Lists product mixes for the given company and crops, grouped under crop headers, for a field
 * work order. The constructor stores the args and calls RefreshData, which wraps each mix in a
 * SelectMixData row. Tapping a row runs CellPressed, which passes the mix to the caller's
 * acceptCallback and then navigates back.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using BelroVan.ResX;
using Xamarin.Forms;

namespace BelroVan
{
    public class FieldWorkOrder_SelectMix_ViewModel : ViewModel_Base
	{
		FarmDB _FarmDB;

		List<ProductMixDB> productMixes;
		private ObservableCollection<SelectMixData> _selectMixData;
		/// <summary>
		/// Carries the company, crops and callback; when null, RefreshData reuses the current
		/// productMixes list instead of querying.
		/// </summary>
		FieldWorkOrder_SelectMix_ViewModel_Args args;
		public FieldWorkOrder_SelectMix_ViewModel(NavigationState navigationState, FieldWorkOrder_SelectMix_ViewModel_Args _args) : base(navigationState)
		{
			args = _args;
			productMixes = new List<ProductMixDB>();
			_FarmDB = navigationState.theFarm;
			SelectMixDataList = new ObservableCollection<SelectMixData>();
			RefreshData();
		}

		public string ScreenTitle { get { return AppResources.SelectMix; } }

		public ObservableCollection<SelectMixData> SelectMixDataList
		{
			get => _selectMixData;
			set
			{
				_selectMixData = value;
				OnPropertyChanged("SelectMixData");
			}
		}

		public override void RefreshData()
		{
			SelectMixDataList.Clear();
			// Without args, the list set in the constructor is used, which is empty, so no rows
			// appear.
			if (args != null)
			{
				UserDatabase database = Global.navigationState.userDatabase;
				productMixes = ProductMixDB_Manager.ProductMixesForCrops(database, args.company, args.crops);
			}
			bool even = false;
			// Starting empty means the first mix always gets a header unless its crop name is
			// itself empty.
			string cropName = "";
			foreach (ProductMixDB productMixDB in productMixes)
			{
				SelectMixData data = new SelectMixData();
				CropDB cropDB = CropDB_Manager.getCrop(productMixDB.cropID);
				// A header is shown only when the crop differs from the previous row's, so
				// grouping relies on mixes of one crop arriving together; crops A, A, B give
				// headers on rows one and three.
				if (cropName != cropDB.cropName)
				{
					CRCell_SectionHeader header = new CRCell_SectionHeader();
					cropName = cropDB.cropName;
					even = false;
					data.CropName = cropDB.cropName;
					data.VisibleHeader = true;
				}
				else
					data.VisibleHeader = false;

				CRCell_LabelAndTwoValueThreeLine cell = new CRCell_LabelAndTwoValueThreeLine();
				cell.title = productMixDB.description;
				cell.value1 = ProductMixDB_Manager.ProductsString(productMixDB);
				cell.WrapValue1 = true;
				cell.ShowAccessory = true;
				// The tag holds the mix itself so CellPressed can recover it from the tapped cell.
				cell.Tag = productMixDB;
				data.cell = cell;
				even = !even;
				SelectMixDataList.Add(data);
			}
		}

		public ICommand CellPressed
		{
			get
			{
				return new Xamarin.Forms.Command<object>((object Tag) =>
			   {
				   ProductMixDB productMixDB = Tag as ProductMixDB;
				   if (productMixDB != null)
				   {
					   // The callback runs before Back, so the caller already has the mix when its
					   // screen reappears.
					   args.acceptCallback?.Invoke(productMixDB);

					   navigationState.navigationCoordinator.Back();
				   }
			   });
			}
		}

	}

	public class SelectMixData
	{
		public string CropName { get; set; }
		public bool VisibleHeader { get; set; } = false;
		public CRCell_LabelAndTwoValueThreeLine cell { get; set; }
	}
    public class FieldWorkOrder_SelectMix_ViewModel_Args
    {
		public CompanyDB company;
        public FieldWorkOrder_SelectMix_Callback acceptCallback { get; set; }
		public List<CropDB> crops = new List<CropDB>();
    }
}
