/*
 * Lists the current farm's fields as a bindable collection and opens the chosen field's soil
 * tests. The constructor does not load the fields: Fields stays empty until RefreshData runs,
 * which reloads and sorts them. A field press opens either the soil test page or the older soil
 * tests list, depending on the flag passed to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

using RenraTec.Models;

namespace BelroVan
{
	public class SoilTestsSelectField_Args
	{
		public SoilTestsSelectField_Args() { }
	}

	public class SoilTestsSelectField_ViewModel : ViewModel_Base
	{
		private FarmDB _FarmDB;

		private ObservableCollection<FieldDB> _Fields;
		public ObservableCollection<FieldDB> Fields
		{
			get
			{ return _Fields; }
			set
			{ _Fields = value; OnPropertyChanged("Fields"); }
		}

		public string ScreenTitle
		{
			get { return "Soil Tests - Fields"; }
		}

		private bool _isLoadingData;
		public bool IsLoadingData
		{
			get { return _isLoadingData; }
			set { _isLoadingData = value; OnPropertyChanged("IsLoadingData"); }
		}

        bool useNewSoilTestScreen;

		/// <summary>
		/// The flag chooses which screen OnFieldNamePressed navigates to.
		/// </summary>
		public SoilTestsSelectField_ViewModel(NavigationState navigationState, bool _useNewSoilTestScreen) : base(navigationState)
		{
            this.useNewSoilTestScreen = _useNewSoilTestScreen;

            _FarmDB = navigationState.theFarm;
            Fields = new ObservableCollection<FieldDB>();
            IsLoadingData = false;
		}

		public override void RefreshData()
		{
			// Clears the loading indicator that a field press leaves set after navigating.
			IsLoadingData = false;

			Fields.Clear();
			
			List<FieldDB> myList = FarmDB_Manager.Fields(_FarmDB, Global.navigationState.userDatabase, true);
			myList.Sort(FieldDB_Manager.CompareFields);
			foreach (FieldDB o in myList)
			{
				Fields.Add(o);
			}
		}

		public ICommand OnFieldNamePressed
		{
			get
			{
				return new Command<Object>(async delegate (Object tag)
				{
                    // The shared CommandHandlerIsRunning flag makes presses that arrive while a
                    // handler is still running return at once.
                    if (CommandHandlerIsRunning == true)
                    {
                        return;
                    }
                    CommandHandlerIsRunning = true;

                    IsLoadingData = true;
                    // The short delay gives the UI a chance to show the loading indicator before
                    // navigation starts.
                    await Task.Delay(50);

					if (tag != null)
					{
						// The tag must be a field ID string. First throws when no listed field has
						// that ID, so the tag has to come from the current Fields.
						string fieldID = (string)tag;					
						FieldDB myField = _Fields.First(t => t.fieldID == fieldID);
						if (myField != null)
						{
                            if (this.useNewSoilTestScreen == true)
                            {
                                await navigationState.navigationCoordinator.DisplaySoilTestPage(myField);
                            }
                            else
                            {
                                await navigationState.navigationCoordinator.DisplaySoilTestsListScreen(myField);
                            }
						}
					}

                    CommandHandlerIsRunning = false;
				});
			}
		}
    }
}
