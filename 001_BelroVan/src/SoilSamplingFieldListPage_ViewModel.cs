/*
 * Builds the list of field cells for choosing a field of the selected farm in soil sampling.
 * RefreshData loads the farm's fields, sorts them, and adds one three-line cell per field, tagged
 * with the field id. Each cell shows the field's name, its land location, and its nominal and GPS
 * acres.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace BelroVan
{
    public class SoilSamplingFieldListPage_ViewModel : ViewModel_Base
    {

        #region Bindable Properties

        #endregion Bindable Properties
        FarmDB _FarmDB = null;
        bool _ShowInactiveFields = false;

        public string ScreenTitle { get { return "Select Field"; } }

        List<FieldDB> _Fields = new List<FieldDB>();
        List<FieldDB> Fields { get { return _Fields; } }

        public SoilSamplingFieldListPage_ViewModel(NavigationState navigationState) : base(navigationState)
        {
            this._FarmDB = navigationState.theFarm;

            _Fields = new List<FieldDB>();
        }

        public override void RefreshData()
        {
            _Fields = FarmDB_Manager.Fields(_FarmDB, Global.navigationState.userDatabase, !_ShowInactiveFields);
            _Fields.Sort(FieldDB_Manager.CompareFields);

            bool color = false;

            foreach (var field in _Fields)
            {
                CRCell_LabelAndTwoValueThreeLine f = new CRCell_LabelAndTwoValueThreeLine();
                f.title = field.fieldName;
                f.value1 = field.landLocation;
                f.value2 = field.acresNominal.ToString(CultureInfo.InvariantCulture) + " Acres, " + field.acresGPS.ToString() + " Acres GPS";
                f.Tag = field.fieldID;
                f.onCellPressed += OnFieldCellPressed;
                f.ShowSeparator = true;
                f.ShowAccessory = true;
                // Backgrounds alternate starting with none: the first, third and fifth cells are
                // plain, and the second and fourth are gray.
                f.BGColor = color ? CRCell_Color.GRAY : CRCell_Color.NONE;
                _cells.Add(f);
                color = !color;
            }
        }
        private void OnFieldCellPressed(Object tag)
        {
            if (tag != null)
            {
                string fieldID = (string)tag;
                // The tag holds the field id string set in RefreshData. First throws if no loaded
                // field has that id.
                FieldDB field = _Fields.First(t => t.fieldID == fieldID);
            }
        }

    }

    public class SoilSampling_FieldList_Args
    {
        public SoilSampling_FieldList_Args()
        {
        }
    }
}
