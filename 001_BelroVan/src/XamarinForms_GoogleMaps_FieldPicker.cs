/*
 * Shows farm fields as clickable polygons on a satellite Google map, with a preview pane above it.
 * The constructor builds a two-row grid holding a default preview and the map. SetArgs must then
 * be called, and may be called again, to reset the page. It swaps in the caller's preview pane,
 * draws each field's "Field Border" region, records the polygons per field and zooms to the union
 * of their bounding boxes. Tapping a polygon sends its farm and field to the preview pane.
 * FieldChanged recolours a field's recorded polygons. The Reloader in the arguments is handed a
 * reference back to this page, so callers can reach it later.
 */
using CyvaVan.Pages;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.GoogleMaps;
using System.Collections.Generic;
using System.Linq;
using FormsMaps = Xamarin.Forms.GoogleMaps;

namespace BelroVan
{
    public class XamarinForms_GoogleMaps_FieldPicker : ContentPage
    {
        public XamarinForms_GoogleMaps_FieldPicker_Args args;
        Xamarin.Forms.GoogleMaps.Map googleMap;
        /// <summary>
        /// Null until SetArgs assigns it.
        /// </summary>
        NavigationCoordinator appNavigation;
        Label fieldNameLabel;
        CyvaVan.Pages.XamarinForms_GoogleMaps_FieldPicker_Preview previewPane;
        Grid grid;


        public XamarinForms_GoogleMaps_FieldPicker()
        {
            Title = "Fields";

            fieldNameLabel = new Label() { Text = "Pick Fields ", TextColor = Color.White };
            this.On<iOS>().SetUseSafeArea(true);

            googleMap = new Xamarin.Forms.GoogleMaps.Map() { MapType = MapType.Satellite };
      
            grid = new Grid();
            grid.BackgroundColor = Color.White;
            Content = grid;
            Content.Margin = 5;
            // Row 0 sizes to the preview pane; row 1, the map, takes all remaining height.
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

            var stackTest = new StackLayout();
            stackTest.Children.Add(new Button() { Text = "Test1", Command = Test1Command });
            stackTest.Children.Add(new Button() { Text = "Test2", Command = Test1Command });
            stackTest.Children.Add(fieldNameLabel);
            stackTest.BackgroundColor = Color.Red;

            // Built before SetArgs runs, so this default pane gets the appNavigation field's
            // default null.
            previewPane = new CyvaVan.Pages.XamarinForms_GoogleMaps_FieldPicker_Preview_Default(appNavigation);

            grid.Children.Add(previewPane, 0, 0);
            grid.Children.Add(googleMap, 0, 1);
        }



        /// <summary>
        /// Clears the polygon map, the dictionary and the old preview first, so a repeated call
        /// replaces the previous field set instead of adding to it.
        /// </summary>
        public void SetArgs(XamarinForms_GoogleMaps_FieldPicker_Args args, NavigationCoordinator _appNavigation)
        {
            FieldPolygonDictionary.Clear();
            this.appNavigation = _appNavigation;
            this.args = args;
            googleMap.Polygons.Clear();

            if (grid.Children.Contains(previewPane))
            {
                grid.Children.Remove(previewPane);
            }
            // Lets whoever holds the Reloader reach this page later, for example to call
            // FieldChanged after changing colours.
            if (this.args.Reloader != null)
            {
                this.args.Reloader.SetXamarinForms_GoogleMaps_FieldPicker(this);
            }

            // Uses the caller's preview pane when given, otherwise a new default one.
            previewPane = args.PreviewPane != null ? args.PreviewPane : new CyvaVan.Pages.XamarinForms_GoogleMaps_FieldPicker_Preview_Default(appNavigation);
            grid.Children.Add(previewPane, 0, 0);

            var listOfBounding = new List<RenraTec.GIS.WKT.CRWKT_BoundingBox>();

            foreach (var farmAndField in args.Fields)
            {
                var polygons = new List<Polygon>();
                // Keys compare by reference; an entry listed twice keeps the list from its first
                // appearance.
                if (FieldPolygonDictionary.ContainsKey(farmAndField) == false)
                {
                    FieldPolygonDictionary.Add(farmAndField, polygons);
                }

                // The field's regions come from the current user's database. A field with none
                // stays keyed in the dictionary with an empty polygon list.
                var fieldRegionsDBs = FieldRegionDB_Manager.GetFieldRegions(farmAndField.FieldDB, Global.navigationState.userDatabase);
                if (fieldRegionsDBs != null)
                {
                    // Only the first region of type "Field Border" is drawn; other region types
                    // are ignored.
                    var firstFieldRegion = fieldRegionsDBs.FirstOrDefault(t => t.fieldRegionType == "Field Border");
                    if (firstFieldRegion != null)
                    {
                        var googleMapsPolygonsAndBounds = GoogleMaps_Manager.GoogleMapsPolygons(firstFieldRegion);

                        // Each drawn field adds one box to the later union.
                        listOfBounding.Add(googleMapsPolygonsAndBounds.BoundingBox);
                        foreach (var polygon in googleMapsPolygonsAndBounds.Polygons)
                        {
                            polygon.FillColor = farmAndField.FillColor;
                            polygon.StrokeColor = farmAndField.StrokeColor;
                            // Needed for the Clicked handler below to fire.
                            polygon.IsClickable = true;

                            googleMap.Polygons.Add(polygon);
                            polygons.Add(polygon);

                            // The foreach variable is fresh on each iteration, so each polygon
                            // reports its own farm and field.
                            polygon.Clicked += (object sender, System.EventArgs e) =>
                            {
                                FieldClicked(farmAndField.FarmDB, farmAndField.FieldDB);
                            };
                        }
                    }
                }
            }
            // If no field had a border, this freshly constructed box is what the map zooms to.
            RenraTec.GIS.WKT.CRWKT_BoundingBox fullBounding = new RenraTec.GIS.WKT.CRWKT_BoundingBox();

            for (int i = 0; i < listOfBounding.Count; i++)
            {
                var bound = listOfBounding[i];
                if (i == 0)
                {
                    // The first box seeds the union, and later boxes can only widen it. For
                    // example, latitudes 50–51 and 50.5–52 combine to 50–52.
                    fullBounding = bound;
                }
                else
                {
                    if (fullBounding.MaxLatitude < bound.MaxLatitude)
                    {
                        fullBounding.MaxLatitude = bound.MaxLatitude;
                    }
                    if (fullBounding.MinLatitude > bound.MinLatitude)
                    {
                        fullBounding.MinLatitude = bound.MinLatitude;
                    }
                    if (fullBounding.MaxLongitude < bound.MaxLongitude)
                    {
                        fullBounding.MaxLongitude = bound.MaxLongitude;
                    }
                    if (fullBounding.MinLongitude > bound.MinLongitude)
                    {
                        fullBounding.MinLongitude = bound.MinLongitude;
                    }

                }
            }

            googleMap.MyLocationEnabled = true;
            googleMap.UiSettings.MyLocationButtonEnabled = true;
            googleMap.UiSettings.CompassEnabled = true;

            // Corners are the southwest (minimum) and northeast (maximum) points of the union.
            var mapSpan = MapSpan.FromBounds(new Bounds(new Position(fullBounding.MinLatitude, fullBounding.MinLongitude), new Position(fullBounding.MaxLatitude, fullBounding.MaxLongitude)));
            // False moves the camera without animation.
            googleMap.MoveToRegion(mapSpan, false);
        }
        /// <summary>
        /// Called from a polygon tap. The preview pane gets the field, and the label gets text in
        /// the form "farm - field".
        /// </summary>
        void FieldClicked(FarmDB farmDB, FieldDB fieldDB)
        {
            previewPane.SetField(farmDB, fieldDB);


            fieldNameLabel.Text = farmDB.farmName + " - " + fieldDB.fieldName;
        }
        /// <summary>
        /// Moves the camera to fixed coordinates at zoom 11. Both test buttons bind to this
        /// command.
        /// </summary>
        public Xamarin.Forms.Command Test1Command
        {
            get
            {
                return new Xamarin.Forms.Command(() =>
                {


                    var loc = Xamarin.Forms.GoogleMaps.CameraUpdateFactory.NewPositionZoom(new Position(52.420742, -104.497158), 11);
                    googleMap.MoveCamera(loc);




                });
            }
        }

        /// <summary>
        /// Maps each field entry to the polygons drawn for it. SetArgs fills it and FieldChanged
        /// reads it.
        /// </summary>
        Dictionary<XamarinForms_GoogleMaps_FieldPicker_FarmAndField, List<Polygon>> FieldPolygonDictionary = new Dictionary<XamarinForms_GoogleMaps_FieldPicker_FarmAndField, List<Polygon>>();

        /// <summary>
        /// Reapplies an entry's current colours to its existing polygons without redrawing. Entries
        /// that were never passed to SetArgs are ignored.
        /// </summary>
        internal void FieldChanged(XamarinForms_GoogleMaps_FieldPicker_FarmAndField farmAndField)
        {
            if (FieldPolygonDictionary.ContainsKey(farmAndField))
            {
                foreach (var polygon in FieldPolygonDictionary[farmAndField])
                {
                    polygon.FillColor = farmAndField.FillColor;
                    polygon.StrokeColor = farmAndField.StrokeColor;
                }
            }
        }
    }

    /// <summary>
    /// Input to SetArgs. PreviewPane and Reloader are optional, and Fields lists the fields to
    /// draw.
    /// </summary>
    public class XamarinForms_GoogleMaps_FieldPicker_Args
    {
        public XamarinForms_GoogleMaps_FieldPicker_Reloader Reloader;
        public CyvaVan.Pages.XamarinForms_GoogleMaps_FieldPicker_Preview PreviewPane;

        public string Title = "";

        public List<XamarinForms_GoogleMaps_FieldPicker_FarmAndField> Fields = new List<XamarinForms_GoogleMaps_FieldPicker_FarmAndField>();
    }
    /// <summary>
    /// One field to draw, with its farm and colours. Stroke and fill both default to orange.
    /// </summary>
    public class XamarinForms_GoogleMaps_FieldPicker_FarmAndField
    {
        public FarmDB FarmDB;
        public FieldDB FieldDB;
        public Xamarin.Forms.Color StrokeColor = Color.Orange;
        public Xamarin.Forms.Color FillColor = Color.Orange;
        public string ExtendedText = "";
    }
    /// <summary>
    /// Holds the field picker last set up with this reloader, so code outside the page can call
    /// back into it.
    /// </summary>
    public class XamarinForms_GoogleMaps_FieldPicker_Reloader
    {
        public XamarinForms_GoogleMaps_FieldPicker XamarinForms_GoogleMaps_FieldPicker;
        public void SetXamarinForms_GoogleMaps_FieldPicker(XamarinForms_GoogleMaps_FieldPicker fieldPicker)
        {
            this.XamarinForms_GoogleMaps_FieldPicker = fieldPicker;
        }
    }
}
