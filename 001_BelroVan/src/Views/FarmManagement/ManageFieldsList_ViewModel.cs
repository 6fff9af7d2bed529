/*
 * Backs a Xamarin.Forms list of the current farm's fields. RefreshData rebuilds the bound
 * FarmFields collection from the database, sorted by FieldDB_Manager.CompareFields, and passes the
 * negated inactive-field flag to the query. Cell and add commands open edit or add screens through
 * the navigation coordinator. The shared CommandHandlerIsRunning flag makes a second tap during an
 * await return early.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Collections.ObjectModel;

using Xamarin.Forms;
using System.Windows.Input;


namespace BelroVan.Views.FarmManagement
{
	public class ManageFieldsList_ViewModel : ViewModel_Base
	{
		private FarmDB _FarmDB;

		private bool _ShowInactiveFields;

		public ObservableCollection<Field> FarmFields { get; set; } = new ObservableCollection<Field>();

		private string filterButtonText;
		public string FilterButtonText
		{
			get
			{
				return filterButtonText;
			}
			set
			{
				filterButtonText = value;
				OnPropertyChanged("FilterButtonText");
			}
		}

		public ManageFieldsList_ViewModel(NavigationState _navigationState) : base(_navigationState)
		{
			// The farm is read from the navigation state once, here, and reused by every refresh.
			_FarmDB = navigationState.theFarm;

			FilterButtonText = "Show Inactive Fields";
		}

		public override void RefreshData()
		{
			// Cleared first so that each refresh or filter toggle replaces the list rather than
			// appending to it.
			FarmFields.Clear();

			List<FieldDB> _FarmFields_DB = FarmDB_Manager.Fields(_FarmDB, navigationState.userDatabase, !_ShowInactiveFields);
			_FarmFields_DB.Sort(FieldDB_Manager.CompareFields);

			foreach (FieldDB _FarmField in _FarmFields_DB)
			{
				FarmFields.Add(new Field(navigationState.DataContext, _FarmField));
			}
		}

		public ICommand CellPressed
		{
			get
			{
				ICommand theReturnedCommand = new Command<object>(
						async (tag) =>
						{
							if (CommandHandlerIsRunning) return;
							CommandHandlerIsRunning = true;

							// A tag that is not a Field opens nothing, but the busy flag is still
							// reset.
							var theField = (tag as Field);
							if (theField != null)
							{
								await navigationState.navigationCoordinator.DisplayEditFieldScreen(theField.GetFieldDB());
							}

							CommandHandlerIsRunning = false;
						}
					);

				return theReturnedCommand;
			}
		}

		public ICommand AddFieldPressed
		{
			get
			{
				return new Command(
					async () =>
					{
						if (CommandHandlerIsRunning) return;
						CommandHandlerIsRunning = true;

						await navigationState.navigationCoordinator.DisplayAddFieldScreen(new FieldDB());

						CommandHandlerIsRunning = false;
					});
			}
		}

		public ICommand FilterPressed
		{
			get
			{
				return new Command(
					() =>
					{
						// Flipping false to true shows "Hide Inactive Fields" and reloads with
						// false passed to the query.
						_ShowInactiveFields = !_ShowInactiveFields;
						FilterButtonText = _ShowInactiveFields ? "Hide Inactive Fields" : "Show Inactive Fields";
						RefreshData();
					});
			}
		}
	}
}
