/*
 * Holds the crop years that CropYearLogic.fetchingData(false) returns, and reloads them when
 * RefreshData is called.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace BelroVan{
	public class SelectCropYear_ViewModel {
		public List<int> CropYearList { get { return _CropYearList; } }
		List<int> _CropYearList = new List<int>();

		public SelectCropYear_ViewModel() {
			
		}

		public void RefreshData() {
			CropYearLogic cropYearLogic = new CropYearLogic();
			// Assigns a new list, so callers that kept the earlier CropYearList do not see the
			// refresh.
			_CropYearList = cropYearLogic.fetchingData(false);
		}
	}
}
