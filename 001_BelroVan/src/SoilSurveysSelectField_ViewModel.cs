/*
 * Shows the current farm's fields as a sorted list of tappable cells, for choosing which field's
 * soil survey to open. The constructor takes the farm from the navigation state and builds the
 * cells at once. Pressing a cell whose tag is a field opens that field's soil survey screen.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace BelroVan
{
	public class SoilSurveysSelectField_ViewModel : ViewModel_Base
	{
		private FarmDB _FarmDB;

		public string ScreenTitle
		{
			get { return "Soil Survey - Fields"; }
		}
		
		public List<FieldDB> fieldList = new List<FieldDB>();

		public SoilSurveysSelectField_ViewModel(NavigationState navigationState) : base(navigationState)
		{
			_FarmDB = navigationState.theFarm;
			fieldList = new List<FieldDB>();
			RefreshData();
		}

		public override void RefreshData()
		{
			fieldList.Clear();
			// Reads the fields through the global navigation state's user database, and each call
			// replaces the list object rather than refilling it.
			fieldList = FarmDB_Manager.Fields(_FarmDB, Global.navigationState.userDatabase, true);
			fieldList.Sort(FieldDB_Manager.CompareFields);

			Boolean alternate = false;
			foreach (FieldDB item in fieldList)
			{
				CRCell_SingleLabelButton cell = new CRCell_SingleLabelButton
				{
					label = item.fieldName,
					ShowAccessory = true,
					Tag = item
				};
				this._cells.Add(cell);
				alternate = !alternate;
			}
		}

		public ICommand CellPressed
		{
			get
			{
				return new Command(delegate (Object Tag)
				{
					if (Tag is FieldDB)
					{
						var fieldDB = (FieldDB)Tag;
						navigationState.navigationCoordinator.DisplayFieldSoilSurveyScreen(fieldDB);
					}
				});
			}
		}
	}
}
