/*
 * Lists the farm's 3D maps as cells. RefreshData fetches them through Get3DMaps in the current
 * sort order and adds one lazily loaded, tappable cell per map with alternating backgrounds, or a
 * small space cell when there are none. Get3DMaps pairs each map with its field so it can sort by
 * field name; any exception there is logged instead of thrown. SortButtonPressed flips the sort
 * order, which takes effect on the next refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelroVan
{
    public class Map3DList_ViewModel : ViewModel_Base
    {
        FarmDB _FarmDB;
        /// <summary>
        /// Starts at the enum's default value and is changed only by SortButtonPressed.
        /// </summary>
        Map3DList_SortOrder _SortOrder;

        public string ScreenTitle
        {
            get
            {
                return "3D Maps";
            }
        }

        Map3DList_Args args;
        public Map3DList_ViewModel(NavigationState navigationState, Map3DList_Args _args)
            : base(navigationState)
        {
            args = _args;
            _FarmDB = navigationState.theFarm;

        }
        public void ResetData()
        {
        }

        #region RefreshData
        public override void RefreshData()
        {
            bool originalHue;

            List<Map3DDB> Map3DOBJs = Get3DMaps(_SortOrder);

            // A null list from a failure in Get3DMaps is handled like an empty one.
            if (Map3DOBJs != null && Map3DOBJs.Count > 0)
            {
                originalHue = false;

                foreach (Map3DDB map3DObj in Map3DOBJs)
                {
                    CRCell_LabelAndFourValueFourLine activityCell = new CRCell_LabelAndFourValueFourLine();
                    activityCell.lazyLoader = new CRCell_LazyLoader_Map3DListCell(map3DObj.map3DID);

                    activityCell.Tag = map3DObj;
                    activityCell.onCellPressed += CellPressed;
                    activityCell.BGColor = CRCell_Color.LightGrey;
                    // Backgrounds alternate starting with AlternateOne: the first, third and fifth
                    // cells get AlternateOne, the rest Normal.
                    activityCell.BGColor = originalHue ? CRCell_Color.Normal : CRCell_Color.AlternateOne;

                    activityCell.ShowAccessory = true;
                    activityCell.ShowSeparator = true;

                    _cells.Add(activityCell);


                    originalHue = !(originalHue);
                }
            }
            else
            {
                CRCell_Space emptyCell = new CRCell_Space();
                emptyCell.SpaceSize = CRSpaceCellSize.Small;
                _cells.Add(emptyCell);
            }


        }
        #endregion

        #region Get3DOBS
        private List<Map3DDB> Get3DMaps(Map3DList_SortOrder sortOrder)
        {
            List<Map3DDB> ret = null;
            List<Map3DDB> _3DOBJ = null;
            try
            {
                _3DOBJ = FarmDB_Manager.getMap3Ds(_FarmDB, Global.navigationState.userDatabase);

                List<Map3DObject> _3Ds = new List<Map3DObject>();
                foreach (Map3DDB _rec in _3DOBJ)
                {
                    Map3DObject _3D = new Map3DObject(); 
                    _3D.map3DDB = _rec;
                    _3D.fieldDB = FieldDB_Manager.getField(_rec.fieldID);
                    _3Ds.Add(_3D);
                }

                // Field-name order sorts alphabetically by field name and, within one field, puts
                // the highest creation ticks first; any other order returns the list as fetched.
                if (sortOrder.Equals(Map3DList_SortOrder.FieldName))
                {
                    ret = new List<Map3DDB>();
                    // sort
                    foreach (Map3DObject _rec in _3Ds.OrderBy(obs => obs.fieldDB.fieldName).ThenByDescending(obs => obs.map3DDB.dateCreatedTicks))
                    {
                        ret.Add(_rec.map3DDB);
                    }

                }
                else
                {
                    ret = _3DOBJ;
                }


            }
            catch (Exception ex)
            {
                // The method returns whatever ret holds. That is null if the failure comes before
                // a list is chosen, or a possibly incomplete list if it comes during the sorted
                // copy.
                Console.WriteLine("Exception in Map3DList_ViewModel.GetMap3D(): " + ex.Message);
            }
            return ret;

        }

        #endregion

        #region Buttons
        public void CellPressed(object tag)
        {
            Map3DDB _3DObs = (Map3DDB)tag;
        }

        private void AddButtonPressed(object Tag)
        {
        }

        private void SortButtonPressed(object Tag)
        {
            // Two-way toggle: Date becomes FieldName, and any other value becomes Date.
            if (_SortOrder.Equals(Map3DList_SortOrder.Date))
                _SortOrder = Map3DList_SortOrder.FieldName;
            else
                _SortOrder = Map3DList_SortOrder.Date;
        }

        public void HomeButtonPressed()
        {
            navigationState.navigationCoordinator.Home();
        }
        public void BackButtonPressed()
        {
        }
        #endregion Buttons
    }

    public class Map3DList_Args
    {
    }
}
