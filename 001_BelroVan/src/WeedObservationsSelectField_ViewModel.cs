/*
 * Lists the current farm's fields, sorted with FieldDB_Manager.CompareFields, as one tappable cell
 * per field, and opens the weed-observation list for the field tapped.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;



namespace BelroVan

{
    public class WeedObservationsSelectField_ViewModel : ViewModel_Base
    {
        FarmDB _FarmDB = null;
        public string ScreenTitle {get {return "Weed Observations - Fields";} }
        public List<FieldDB> fieldList = new List<FieldDB>();

        /// <summary>
        /// RefreshData runs during construction, so the cells are built as soon as the model is
        /// created.
        /// </summary>
        public WeedObservationsSelectField_ViewModel(NavigationState navigationState) : base(navigationState)
        {   
            _FarmDB = navigationState.theFarm;
            fieldList = new List<FieldDB>();
            RefreshData();
        }

        /// <summary>
        /// Replaces fieldList with the manager's result and appends one cell per field to the base
        /// _cells, with the field as Tag for CellPressed.
        /// </summary>
        public override void RefreshData()
        {
            fieldList.Clear();
            fieldList = FarmDB_Manager.Fields(_FarmDB, Global.navigationState.userDatabase, true);
            fieldList.Sort(FieldDB_Manager.CompareFields);

            foreach (var item in fieldList)
            {
                CRCell_SingleLabelButton cell = new CRCell_SingleLabelButton();
                cell.label = item.fieldName;
                cell.ShowAccessory = true;
                cell.Tag = item;
                _cells.Add(cell);
            }

        }                     

        /// <summary>
        /// A tap whose Tag is not a FieldDB does nothing; otherwise the single-field list screen
        /// opens for that field.
        /// </summary>
        public ICommand CellPressed
        {
            get
            {
                return new Command<object>(async (Tag) =>
                {
                    FieldDB fieldDB = Tag as FieldDB;
                    if (fieldDB != null)
                    {
                        await navigationState.navigationCoordinator.DisplayWeedObservationsForSingleFieldListScreen(fieldDB, true);
                    }
                });
            }
        }
    }

    public class WeedObservationsSelectField_Args
    {
        public WeedObservationsSelectField_Args()
        {

        }
    }

}
