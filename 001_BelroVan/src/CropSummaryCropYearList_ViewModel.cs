/*
 * Shows the farm's crop years as a list of tappable cells, and opens the crop acreage screen for
 * the tapped year. The constructor loads the list right away through RefreshData. Each cell
 * carries its year as an int tag, which CellPressed unboxes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BelroVan{
	public class CropSummaryCropYearList_ViewModel :ViewModel_Base {
		private FarmDB _FarmDB;
		private String  _UserID;

		public List<int> cropYearList;

		public string ScreenTitle { get { return "Crop Acreage - Year"; } }

		public CropSummaryCropYearList_ViewModel(NavigationState navigationState) : base(navigationState) {

			_UserID = Guid.Empty.ToString();
			cropYearList = new List<int>();

			_FarmDB = navigationState.theFarm;
			_UserID = navigationState.ClientDeviceUserDB.userid.ToString();

			cropYearList = new List<int>();
			// Called here so the cells exist as soon as the view model is built.
			RefreshData();
		}
		public override void RefreshData() {
			//fetch the list of crop years
			cropYearList.Clear();
			// Replaces the just-cleared list with the years FarmDB_Manager returns for the farm
			// and the user database.
			cropYearList = FarmDB_Manager.CropYears(_FarmDB, Global.navigationState.userDatabase);

			bool alternateColor = false;
			foreach(var cropYear in cropYearList) {
				var fieldCropYear = new CRCell_SingleLabelButton();
				fieldCropYear.label = cropYear.ToString(CultureInfo.InvariantCulture);
				// The boxed int tag is what lets CellPressed match "Tag is int" and get the year
				// back.
				fieldCropYear.Tag = cropYear;
				fieldCropYear.ShowAccessory = true;
				fieldCropYear.ShowSeparator = false;
				_cells.Add(fieldCropYear);
				alternateColor = !alternateColor;
			}
		}

		public ICommand CellPressed {
			get {
				return new Command<object>((Object Tag)=> {
					if(Tag is int) {
						int cropYear = (int)Tag;
						navigationState.navigationCoordinator.DisplayCropAcreageScreen(cropYear);
					}
				});
			}
		}
	}
}
