/*
 * Shows a field's name, location and nominal and GPS acreage, and lists the soil components of the
 * field's soil survey polygon. RefreshData fills the bound properties from the FieldDB in the args
 * and then looks the polygon up in the local cache. A cached polygon is parsed straight into rows.
 * A missing one makes the status indicator visible and starts DownloadPolygons on a worker task,
 * which fetches the polygon, caches it, reads it back and adds the rows. Tapping a row sends its
 * component ID, stored in the row's Tag, to ComponentDetailRow_Pressed, which opens the component
 * screen for the same field.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using RenraTec.Sync;

namespace BelroVan
{
    public class FieldSoilSurvey_ViewModel : ViewModel_Base
    {
        /// <summary>
        /// Set on every RefreshData call, either from the args or as an empty FieldDB. The download
        /// task and the row command read it later.
        /// </summary>
        private FieldDB _FieldDB;
        public String ScreenTitle { get { return "Field Soil Survey"; } }
        private string fieldName;
        public string FieldName { get { return fieldName; } set { fieldName = value; OnPropertyChanged("FieldName"); } }
        private string landLocation;
        public string LandLocation { get { return landLocation; } set { landLocation = value; OnPropertyChanged("LandLocation"); } }
        private string acresNominal;
        public string AcresNominal { get { return acresNominal; } set { acresNominal = value; OnPropertyChanged("AcresNominal"); } }
        private string acresGPS;
        public string AcresGPS { get { return acresGPS; } set { acresGPS = value; OnPropertyChanged("AcresGPS"); } }
        private string polygonID;
        public string PolygonID { get { return polygonID; } set { polygonID = value; OnPropertyChanged("PolygonID"); } }

        private Boolean downloadPolygonStatusVisible;
        public Boolean DownloadPolygonStatusVisible { get { return downloadPolygonStatusVisible; } set { downloadPolygonStatusVisible = value; OnPropertyChanged("DownloadPolygonStatusVisible"); } }

        private string landAreaString = "";
        public String LandAreaString { get { return landAreaString; } set { landAreaString = value; OnPropertyChanged("LandAreaString"); } }
        private string landAreaGPSString = "";
        public String LandAreaGPSString { get { return landAreaGPSString; } set { landAreaGPSString = value; OnPropertyChanged("LandAreaGPSString"); } }

        private FieldSoilSurvey_ViewModel_Args args;

        public FieldSoilSurvey_ViewModel(NavigationState navigationState, FieldSoilSurvey_ViewModel_Args _args) : base (navigationState)
        {
            args = _args;
            DownloadPolygonStatusVisible = false;
            RefreshData();
        }

        public override void RefreshData()
        {
            // The unit label defaults to "Acres". A stored unit longer than one character replaces
            // it with its first letter capitalised, so "hectares" becomes "Hectares". A
            // one-character or empty unit keeps the default.
            string Acresunit = "Acres";
            if (args != null)
            {
                _FieldDB = args.fieldDB;

                string acresunit = _FieldDB.acresUnit;
                if (acresunit.Length > 1)
                {
                    Acresunit = $"{Char.ToUpper(acresunit[0])}{acresunit.Substring(1)}";
                }
            }
            else
            {
                // Without args an empty FieldDB is shown, and the labels keep the default unit.
                _FieldDB = new FieldDB();
            }

            FieldName = _FieldDB.fieldName;
            LandLocation = _FieldDB.landLocation;
            LandAreaString = $"{Acresunit} Nominal:";
            LandAreaGPSString = $"{Acresunit} GPS:";
            // Invariant culture keeps a dot as the decimal separator whatever the device locale,
            // so 12.5 stays "12.5".
            AcresNominal = _FieldDB.acresNominal.ToString(CultureInfo.InvariantCulture);
            AcresGPS = _FieldDB.acresGPS.ToString(CultureInfo.InvariantCulture);
            // A polygon ID of zero means the field has no survey polygon, so no component rows are
            // built.
            if (_FieldDB.soilSurveyPolygonID != 0)
            {
                SoilSurveyPolygonCacheDB polygon = SoilSurveyPolygonCache_Manager.GetSoilSurveyPolygonCacheDB(_FieldDB.soilSurveyPolygonID, navigationState.userDatabase);
                PolygonID = _FieldDB.soilSurveyPolygonID.ToString();
                if (polygon == null)
                {
                    // The indicator is shown before the task starts so it is visible while the
                    // download runs. DownloadPolygons hides it again only if a polygon ends up in
                    // the cache.
                    DownloadPolygonStatusVisible = true;
                    // Task.Run keeps the server call off the calling thread. RefreshData returns
                    // at once, and the rows appear when the task adds them.
                    Task.Run(() => { DownloadPolygons(); });
                }
                else
                {
                    AddPolygonCells(polygon);
                }
            }
        }

        /// <summary>
        /// Parses the cached JSON and appends one row per component, in the order the components
        /// are stored. The label is the percentage, so 40 gives "40%". The value is the soil name.
        /// The Tag is the component ID as invariant text, which ComponentDetailRow_Pressed parses
        /// back.
        /// </summary>
        private void AddPolygonCells(SoilSurveyPolygonCacheDB polygon)
        {
            Boolean alternateshading = false;
            SoilSurvey_Polygon_Obj_V1 obj = SoilSurveyPolygonCache_Manager.FromJson(polygon.polygonjson);
            foreach (SoilSurvey_CMP_Obj_V1 comp in obj.Components)
            {
                CRCell_LabelAndValue cmp = new CRCell_LabelAndValue();
                cmp.Label = $"{comp.Percent.ToString(CultureInfo.InvariantCulture)}%";
                cmp.Value = comp.SoilName.SoilName;
                cmp.Tag = comp.CMPID.ToString(CultureInfo.InvariantCulture);
                _cells.Add(cmp);
                alternateshading = !alternateshading;
            }
        }

        /// <summary>
        /// The expression body builds a new Command each time the property is read. Tags that are
        /// not strings are ignored. A string tag is parsed with invariant culture, matching how
        /// AddPolygonCells wrote it.
        /// </summary>
        public ICommand ComponentDetailRow_Pressed => new Command((Object Tag) => {
            if (Tag is string)
            {
                int componentID = Int32.Parse(Tag as string, CultureInfo.InvariantCulture);
                navigationState.navigationCoordinator.DisplaySoilSurveyComponentScreen(_FieldDB, componentID);
            }
        });


        /// <summary>
        /// Checks the cache again before contacting the server, so a polygon cached after
        /// RefreshData's lookup is not fetched twice. The server receives the device user's
        /// credentials, the device ID, the app version, two zero arguments and the polygon ID.
        /// Convert.ToInt32 throws OverflowException for an ID outside the Int32 range.
        /// </summary>
        private void DownloadPolygons()
        {
            Int64 polygonid = _FieldDB.soilSurveyPolygonID;
            UserDatabase db = Global.navigationState.userDatabase;
            SoilSurveyPolygonCacheDB polygon = SoilSurveyPolygonCache_Manager.GetSoilSurveyPolygonCacheDB(polygonid, db);
            
            if (polygon == null)
            {
                // Not cached, Grab it.
                var result = Global.navigationState.CropRecordsServer.GetSoilSurvey(
                    Global.navigationState.ClientDeviceUserDB.userid,
                    Global.navigationState.ClientDeviceUserDB.password,
                    Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString(),
                    Global.version,
                    0,
                    0,
                    Convert.ToInt32(polygonid));

                // On success every returned polygon is cached. The wanted one is then read back
                // from the cache, so the rows come from the same stored JSON as on the cached
                // path.
                if (result.Success)
                {
                    if (result.Polygons != null)
                    {
                        if (result.Polygons != null)
                        {
                            foreach (SoilSurvey_Polygon_Obj_V1 poly in result.Polygons)
                            {
                                SoilSurveyPolygonCache_Manager.CachePolygon(db, poly);
                            }
                            polygon = SoilSurveyPolygonCache_Manager.GetSoilSurveyPolygonCacheDB(polygonid, db);
                        }
                    }
                }
            }

            // If the call failed or returned no matching polygon, the status indicator stays
            // visible and no rows are added.
            if (polygon != null)
            {
                DownloadPolygonStatusVisible = false;
                AddPolygonCells(polygon);
            }
        }
    }

    /// <summary>
    /// Carries the field to display into the view model's constructor; RefreshData reads it again
    /// on every call.
    /// </summary>
    public class FieldSoilSurvey_ViewModel_Args
    {
        public FieldDB fieldDB { get; set; }
    }
}
