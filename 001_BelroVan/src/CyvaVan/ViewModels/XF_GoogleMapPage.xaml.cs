/*
 * Hosts a Google map defined in the page's XAML as CRGMap and implements BelroVan.ICRMapView by
 * turning GIS data into map objects: ground overlays, red polygons and pins. Most add methods also
 * return a CRLatLonBounds holding the points they placed, so a caller can fit the view. Marker
 * icons are built with SkiaSharp by scaling an embedded flag image to the screen density and
 * drawing the title text onto it. Screen overlays whose file name contains "Legend" are not drawn
 * on the map; they become the legend image of the bound XF_GoogleMapPageViewModel. ClearOverlays
 * resets the legend counters that AddOverlays advances.
 */
using Xamarin.CommunityToolkit.Behaviors;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Web;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.GoogleMaps;

using RenraTec.GIS;
using BelbenoMobileCore.ViewModels;
using System.Linq;
using Xamarin.Essentials;
using SkiaSharp.Views.Forms;
using SkiaSharp;

namespace CyvaVan.ViewModels
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class XF_GoogleMapPage : ContentPage, BelroVan.ICRMapView
    {
        private int _legendHeight;
        private int _legendWidth;
        private Rectangle legendLayout;
        private AbsoluteLayoutFlags legendLayoutFlags;
        /// <summary>
        /// Incremented once for each legend screen overlay that AddOverlays handles, and set back
        /// to 0 by ClearOverlays.
        /// </summary>
        private int legendRowCount;
        private int layerRowCount;
        private bool oneSybebexLegendAdded;
        private bool oneLegendAdded;

        /// <summary>
        /// The legend properties raise OnPropertyChanged so that XAML bindings on this page update
        /// when the values change.
        /// </summary>
        public int LegendHeight
        {
            get => _legendHeight;
            set
            {
                _legendHeight = value;
                OnPropertyChanged(nameof(LegendHeight));
            }
        }
        public int LegendWidth
        {
            get => _legendWidth;
            set
            {
                _legendWidth = value;
                OnPropertyChanged(nameof(LegendWidth));
            }
        }
        public Rectangle LegendLayout
        {
            get => legendLayout;
            set
            {
                legendLayout = value;
                OnPropertyChanged(nameof(LegendLayout));
            }
        }
        public AbsoluteLayoutFlags LegendLayoutFlags
        {
            get => legendLayoutFlags;
            set
            {
                legendLayoutFlags = value;
                OnPropertyChanged(nameof(LegendLayoutFlags));
            }
        }
        public XF_GoogleMapPage()
        {
            // Must run before the map settings below, because CRGMap is created by the XAML that
            // InitializeComponent loads.
            InitializeComponent();

            CRGMap.UiSettings.CompassEnabled = true;
            CRGMap.UiSettings.RotateGesturesEnabled = true;
            CRGMap.UiSettings.ZoomControlsEnabled = true;
            CRGMap.UiSettings.ZoomGesturesEnabled = true;
            CRGMap.UiSettings.MyLocationButtonEnabled = true;

            CRGMap.MyLocationEnabled = true;
            CRGMap.UiSettings.MapToolbarEnabled = true;
        }

        /// <summary>
        /// Only a CRGIS_GroundOverlay is drawn; any other overlay type returns a result with empty
        /// bounds and leaves the map unchanged.
        /// </summary>
        public BelroVan.CRMapView_AddOverlayResult AddOverlay(RenraTec.GIS.ICRGIS_Overlay overlay)
        {
            var result = new BelroVan.CRMapView_AddOverlayResult();
            if (overlay is RenraTec.GIS.CRGIS_GroundOverlay)
            {
                RenraTec.GIS.CRGIS_GroundOverlay scg = (RenraTec.GIS.CRGIS_GroundOverlay)overlay;

                // The overlay's edges give two corners: (south, west) becomes the south-west
                // corner and (north, east) the north-east corner of both the returned bounds and
                // the map Bounds.
                Position posSW = new Position(scg.Latitude_South, scg.Longitude_West);
                Position posNE = new Position(scg.Latitude_North, scg.Longitude_East);

                result.Bounds.AddPoint(new RenraTec.GIS.CRLatLon(posSW.Latitude, posSW.Longitude));
                result.Bounds.AddPoint(new RenraTec.GIS.CRLatLon(posNE.Latitude, posNE.Longitude));

                Bounds bounds = new Bounds(posSW, posNE);

                Interpolate(new CRLatLon(posSW.Latitude, posSW.Longitude), new CRLatLon(posNE.Latitude, posNE.Longitude), 0.5);
                // The overlay's bytes are image data that is wrapped in a stream and decoded into
                // the map icon; a null Overlay array makes the MemoryStream constructor throw.
                BitmapDescriptor bitmap = BitmapDescriptorFactory.FromStream(new MemoryStream(scg.Overlay));
                var gOverlay = new GroundOverlay
                {
                    Icon = bitmap,
                    Bounds = bounds
                };
                CRGMap.GroundOverlays.Add(gOverlay);

            }
            return result;
        }

        /// <summary>
        /// Draws every ground overlay in the list and routes legend screen overlays to the view
        /// model. The result's bounds grow by the two corners of each ground overlay, while screen
        /// overlays add nothing to them. An empty list returns empty bounds, and a null list throws
        /// at Count.
        /// </summary>
        public BelroVan.CRMapView_AddOverlaysResult AddOverlays(List<ICRGIS_Overlay> overlays)
        {
            var result = new BelroVan.CRMapView_AddOverlaysResult();
            if (overlays.Count > 0)
            {
                foreach (var overlay in overlays)
                {
                    if (overlay is RenraTec.GIS.CRGIS_GroundOverlay)
                    {
                        RenraTec.GIS.CRGIS_GroundOverlay gOverlay = (RenraTec.GIS.CRGIS_GroundOverlay)overlay;

                        Position posSW = new Position(gOverlay.Latitude_South, gOverlay.Longitude_West);
                        Position posNE = new Position(gOverlay.Latitude_North, gOverlay.Longitude_East);

                        result.Bounds.AddPoint(new RenraTec.GIS.CRLatLon(posSW.Latitude, posSW.Longitude));
                        result.Bounds.AddPoint(new RenraTec.GIS.CRLatLon(posNE.Latitude, posNE.Longitude));

                        Bounds bounds = new Bounds(posSW, posNE);

                        Interpolate(new CRLatLon(posSW.Latitude, posSW.Longitude), new CRLatLon(posNE.Latitude, posNE.Longitude), 0.5);
                        BitmapDescriptor bitmap = BitmapDescriptorFactory.FromStream(new MemoryStream(gOverlay.Overlay));
                        var cgOverlay = new GroundOverlay
                        {
                            Icon = bitmap,
                            Bounds = bounds
                        };
                        
                        CRGMap.GroundOverlays.Add(cgOverlay);
                        // When the global debug flag is set, logs the corners that were actually
                        // added to the map.
                        if (BelroVan.Global.DebugGoogleMapsSAProblem)
                        {
                            BelroVan.Global.Logger.LogError(string.Format("ObvaTra_IOS-->CRMapView AddOverlay north={0} south={1} east={2} west={3}",
                                bounds.NorthEast.Latitude,
                                bounds.SouthWest.Latitude,
                                bounds.NorthEast.Longitude,
                                bounds.SouthWest.Longitude));
                        }
                    }

                    // This test is a separate if rather than an else, so each overlay in the list
                    // is checked against both types.
                    if (overlay is RenraTec.GIS.CRGIS_ScreenOverlay)
                    {
                        RenraTec.GIS.CRGIS_ScreenOverlay sOverlay = (RenraTec.GIS.CRGIS_ScreenOverlay)overlay;

                        // The test is a case-sensitive Contains, so only screen overlays whose
                        // file name holds "Legend" with that exact casing are used; any other
                        // screen overlay is skipped.
                        if (sOverlay.OverlayFileName.Contains("Legend"))
                        {
                            // This scans the whole list for ground overlays whose lowercase name
                            // contains "sybebex" or "zone"; the "zonemap" and "zone map" tests are
                            // already covered by "zone".
                            bool foundOverlay = overlays.Where(ov => (ov is CRGIS_GroundOverlay) && ((((CRGIS_GroundOverlay)ov).OverlayFileName.ToLower().Contains("sybebex")) || ((((CRGIS_GroundOverlay)ov).OverlayFileName.ToLower().Contains("zone"))
                                                                                                                                                                || ((((CRGIS_GroundOverlay)ov).OverlayFileName.ToLower().Contains("zonemap")))
                                                                                                                                                                || ((((CRGIS_GroundOverlay)ov).OverlayFileName.ToLower().Contains("zone map")))))).Any();

                            var cDevInfo = DeviceDisplay.MainDisplayInfo;

                            var density = cDevInfo.Density;
                            var height = cDevInfo.Height;
                            var width = cDevInfo.Width;
                            // The legend bytes are decoded with SkiaSharp so they can be shown
                            // through an SKBitmapImageSource instead of as a map object.
                            SKBitmap bitmap = SkiaSharp.SKBitmap.Decode(new MemoryStream(sOverlay.Overlay));

                            var orientation = Xamarin.Essentials.DeviceDisplay.MainDisplayInfo.Orientation;

                            var legendSource = new SkiaSharp.Views.Forms.SKBitmapImageSource();
                            legendSource.Bitmap = bitmap;
                            // If the BindingContext is not an XF_GoogleMapPageViewModel, the
                            // legend is not shown but legendRowCount still goes up. Each legend
                            // replaces the previous Source, so with several legends the last one
                            // in the list is the one shown.
                            var vm = this.BindingContext as XF_GoogleMapPageViewModel;
                            if (vm != null)
                                vm.LegendImage.Source = legendSource;
                            legendRowCount++;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Every part of every record becomes its own Polygon. Stroke and fill are set to fixed
        /// values here: red, stroke width 5, and red fill with alpha 160. The returned bounds cover
        /// every point of every part, and an empty list returns empty bounds.
        /// </summary>
        public CRLatLonBounds AddPolygonRecords(List<PolygonRecord> polygonRecords, RenraTec.Images.CRColor strokeColor, double strokeWidth, RenraTec.Images.CRColor fillColor)
        {
            var result = new CRLatLonBounds();
            foreach (var pr in polygonRecords)
            {
                foreach (var part in pr.Parts)
                {
                    Polygon polygon = new Polygon();
                    polygon.StrokeWidth = 5;
                    polygon.StrokeColor = Color.Red;
                    polygon.FillColor = Color.FromRgba(255, 0, 0, 160);
                    foreach (var point in part.Points)
                    {
                        // The record points store longitude in X and latitude in Y, so they are
                        // swapped into Position(latitude, longitude).
                        polygon.Positions.Add(new Position(point.Y, point.X));
                        result.AddPoint(new CRLatLon(point.Y, point.X));
                    }
                    CRGMap.Polygons.Add(polygon);
                }
            }
            return result;
        }
        /// <summary>
        /// Wraps the single record in a one-item list and uses AddPolygonRecords, so both overloads
        /// draw the same way.
        /// </summary>
        public CRLatLonBounds AddPolygonRecord(PolygonRecord polygonRecord, RenraTec.Images.CRColor strokeColor, double strokeWidth, RenraTec.Images.CRColor fillColor)
        {
            List<PolygonRecord> polygonRecords = new List<PolygonRecord>();
            polygonRecords.Add(polygonRecord);
            return AddPolygonRecords(polygonRecords, strokeColor, strokeWidth, fillColor);
        }
        /// <summary>
        /// Linear interpolation in degrees, done separately for latitude and longitude, not along a
        /// great circle. A fraction of 0 gives fromCoord, 1 gives toCoord, and 0.5 gives the
        /// midpoint: from (10, 20) to (12, 24) at 0.5 gives (11, 22). Longitudes on both sides of
        /// ±180 meet near 0: 179 and -179 at 0.5 give 0.
        /// </summary>
        public CRLatLon Interpolate(CRLatLon fromCoord, CRLatLon toCoord, double fraction)
        {
            double lat = fromCoord.Lat + (toCoord.Lat - fromCoord.Lat) * fraction;
            double lon = fromCoord.Lon + (toCoord.Lon - fromCoord.Lon) * fraction;
            return new CRLatLon(lat, lon);
        }
        public CRLatLonBounds AddPoints(List<BelroVan.CRGIS_Point> points)
        {
            var bounds = new CRLatLonBounds();
            return bounds;

        }
        /// <summary>
        /// Turns a zoom level into a radius in metres: metres per degree at the equator, times
        /// cos(latitude) to narrow it away from the equator, times the degree span for that zoom.
        /// Example: zoom 10 at latitude 60 gives 111319.488 × 0.5 × 0.352 ≈ 19592 m.
        /// </summary>
        double GetMapRadiusForZoomLevel(int zoom, double latitude)
        {
            double EQ = 111319.488;
            double r = 5000;
            // There are 21 entries, each roughly half the one before, for zooms 0 through 20. A
            // zoom of 21 or more keeps the 5000 m default, and a negative zoom passes the check
            // and throws IndexOutOfRangeException.
            double[] zoomArray = new double[] { 360, 180, 90, 45, 22.5, 11.25, 5.625, 2.813, 1.406, 0.703,
                0.352, 0.176, 0.088, 0.044, 0.022, 0.011 , 0.005, 0.003, 0.001, 0.0005, 0.00025  };
            double zoomFactor = Math.Cos(latitude * (Math.PI / 180));
            if (zoom < zoomArray.Length)
            {
                r = EQ * zoomFactor * zoomArray[zoom];
            }
            return r;
        }


        public void CenterAtPoint(CRLatLon latLon, int zoom)
        {
            Position position = new Position(latLon.Lat, latLon.Lon);
            double radius = GetMapRadiusForZoomLevel(zoom, latLon.Lat);
            // The radius around the point sets the visible region, and the move is animated.
            CRGMap.MoveToRegion(MapSpan.FromCenterAndRadius(position, Distance.FromMeters(radius)), true);
        }
        /// <summary>
        /// Reads the embedded resource with manifest name r into a byte array and returns null when
        /// no such resource exists.
        /// </summary>
        public byte[] ImageDataFromResource(string r)
        {
            //return binary blob of the resource
            var assembly = this.GetType().Assembly;
            byte[] ImageData = null;
            using (var stream = assembly.GetManifestResourceStream(r))
            {
                if (stream != null)
                {
                    var length = stream.Length;
                    ImageData = new byte[length];
                    stream.Read(ImageData, 0, (int)length);
                }
            }

            return ImageData;
        }
        public void AddEditableRectangleTest(CRLatLon latLong)
        {
            Polygon polygon = new Polygon();
            Polyline polyline = new Polyline();

        }
        /// <summary>
        /// The flag marker of ICRMapView, for a point that is no shapefile record (record number 0).
        /// </summary>
        public BelroVan.AddMarkerResult AddMarker(CRLatLon latLon, string title, bool draggable)
        {
            return AddMarker(latLon, title, draggable, 0);
        }
        /// <summary>
        /// The pin's Tag holds the record number as a string. A non-empty label gets a custom flag
        /// icon with the label drawn on it, while an empty label keeps the default pin look. A null
        /// label throws at Length. The result holds bounds of only this point and an XF_MapMarker
        /// that keeps the pin and a copy of the position.
        /// </summary>
        public BelroVan.AddMarkerResult AddMarker(CRLatLon latLon, string label, bool draggable, int pointRecordNumber)
        {
            var cDevInfo = DeviceDisplay.MainDisplayInfo;
            Pin pin = new Pin();
                pin.IsDraggable = draggable;
                pin.Position = new Position(latLon.Lat, latLon.Lon);
                pin.Tag = pointRecordNumber.ToString();

                string markerTitle = label;
                if (markerTitle.Length > 0)
                {
                    // The visible Label is set to empty in both branches, so the text is carried
                    // only by the icon.
                    pin.Label = "";
                    var density = cDevInfo.Density;
                    string bundlePath = "BelroVan.Icons.soiltestmarkerflag.png";
                    SKBitmap bitmap;
                    using (var stream = this.GetType().GetTypeInfo().Assembly.GetManifestResourceStream(bundlePath))
                    {
                        bitmap = SKBitmap.Decode(stream);
                    }

                    float textSize = 14;
                    float scale = 1;

                    // Density picks scale and text size: 3 or more gives 3 and 56, 1 up to 3 gives
                    // 2 and 28, and below 1 gives 1 and 14.
                    if (density >= 3)
                    {
                        textSize = 56;
                        scale = 3;
                    }
                    else if (density >= 1)
                    {
                        textSize = 28;
                        scale = 2;
                    }
                    else
                    {
                        textSize = 14;
                        scale = 1;
                    }

                    var longerTitles = markerTitle.Length - 3;
                    // Each character past the third widens the icon by half the flag width. With
                    // label "12345" at density 2, the width factor is 2 + 2 × 0.5 = 3 and the
                    // height factor is 2. Labels of three or fewer characters are scaled the same
                    // way in both directions.
                    var widthIncrease = markerTitle.Length > 3 ?  scale + longerTitles * 0.5f : scale;
                    var overlay = new SKBitmap((int)Math.Round(bitmap.Width * widthIncrease), (int)Math.Round(bitmap.Height * scale), bitmap.ColorType, bitmap.AlphaType);
                    var overlayCanvas = new SKCanvas(overlay);

                    // The scale matrix stretches the flag to fill the new bitmap; it is reset
                    // before the text is drawn so the text size is not scaled a second time.
                    var matrix = SKMatrix.MakeScale(widthIncrease, scale);
                    overlayCanvas.SetMatrix(matrix);
                    overlayCanvas.DrawBitmap(bitmap, 0, 0);
                    overlayCanvas.ResetMatrix();

                    var textpaint = new SKPaint
                    {
                        Color = SKColors.Black,
                        TextSize = textSize,
                        IsAntialias = true,
                        IsStroke = false,
                    };

                    var w = textpaint.MeasureText(markerTitle);
                    // The measured width centres the text horizontally, and the baseline sits at
                    // half the icon height.
                    overlayCanvas.DrawText(markerTitle, overlay.Width / 2f - w / 2f, overlay.Height / 2f, textpaint);
                    // The composed bitmap is encoded and passed as a stream, because
                    // BitmapDescriptorFactory builds icons from encoded image data.
                    var ms = SKImage.FromBitmap(overlay).Encode().AsStream();

                    pin.Icon = BitmapDescriptorFactory.FromStream(ms);
                }
                else
                {
                    pin.Label = "";
                }

                CRGMap.Pins.Add(pin);
                var result = new BelroVan.AddMarkerResult();
                var crllb = new CRLatLonBounds();
                crllb.AddPoint(latLon);
                result.bounds = crllb;
                var hack = new XF_MapMarker();
                hack.Position = new CRLatLon();
                hack.Position.Lat = latLon.Lat;
                hack.Position.Lon = latLon.Lon;
                hack.pin = pin;
                result.marker = hack;
                return result;
        }
        /// <summary>
        /// Adds a plain non-draggable pin with the default icon and the title as its label, and
        /// returns no bounds or marker.
        /// </summary>
        public void AddSimplePin(CRLatLon latLon, string title)
        {
                Pin pin = new Pin();
                pin.IsDraggable = false;
                pin.Position = new Position(latLon.Lat, latLon.Lon);

                pin.Label = title;
                             CRGMap.Pins.Add(pin);
        }
        /// <summary>
        /// The pin's Tag starts as the tagged point's ID. The flag icon is always drawn with the
        /// title on it and scaled the same way in both directions; the result is built in the same
        /// way as in the other AddMarker overloads.
        /// </summary>
        public BelroVan.AddMarkerResult AddMarker(CRLatLon latLon, string title, bool draggable, BelroVan.TaggedPointDB taggedPoint)
        {
            var cDevInfo = DeviceDisplay.MainDisplayInfo;
                Pin pin = new Pin();
                pin.IsDraggable = draggable;
                pin.Position = new Position(latLon.Lat, latLon.Lon);
                pin.Tag = taggedPoint.taggedPointID;

                var density = cDevInfo.Density;
                ImageSource imageSource = ImageSource.FromFile("soiltestmarkerflag.png");

                string bundlePath = "BelroVan.Icons.soiltestmarkerflag.png";
                SKBitmap bitmap;
                using (var stream = this.GetType().GetTypeInfo().Assembly.GetManifestResourceStream(bundlePath))
                {
                    bitmap = SKBitmap.Decode(stream);
                }

                int intVal = -1;

                float textSize = 14;
                float scale = 1;

                if (density >= 3)
                {
                    textSize = 56;
                    scale = 3;
                }
                else if (density >= 1)
                {
                    textSize = 28;
                    scale = 2;
                }
                else
                {
                    textSize = 14;
                    scale = 1;
                }
                var t2 = title.Length;
                // A title longer than 3 characters enlarges the whole icon by 1.5 while the text
                // size stays the same. At density 3 this gives a scale of 4.5 with text size 56.
                if (title.Length > 3)
                {
                    scale *= 1.5f;
                }

                var t = title.Length;
                var overlay = new SKBitmap((int)Math.Round(bitmap.Width * scale), (int)Math.Round(bitmap.Height * scale), bitmap.ColorType, bitmap.AlphaType);
                var overlayCanvas = new SKCanvas(overlay);

                var matrix = SKMatrix.MakeScale((float)scale, (float)(scale));
                overlayCanvas.SetMatrix(matrix);
                overlayCanvas.DrawBitmap(bitmap, 0, 0);
                overlayCanvas.ResetMatrix();

                var textpaint = new SKPaint
                {

                    Color = SKColors.Black,
                    TextSize = textSize,
                    IsAntialias = true,
                    IsStroke = false,
                    TextAlign = SKTextAlign.Center
                };

                // Because TextAlign is Center, the x coordinate passed to DrawText is the centre
                // of the text, so half the icon width centres it.
                var w = textpaint.MeasureText(title);
                overlayCanvas.DrawText(title, (overlay.Width / 2f)  , (overlay.Height / 2f)  , textpaint);

                var ms = SKImage.FromBitmap(overlay).Encode().AsStream();

                pin.Icon = BitmapDescriptorFactory.FromStream(ms);

                // A title that parses as a number under the invariant culture clears the Tag and
                // leaves the Label unset. Any other title becomes the Label and the Tag keeps the
                // ID. For example, "12" ends with Tag "", and "A7" ends with Label "A7".
                if (int.TryParse(title, NumberStyles.Any, CultureInfo.InvariantCulture, out intVal))
                {
                    pin.Tag = "";
                }
                else
                {
                    pin.Label = title; 
                }

                CRGMap.Pins.Add(pin);
                var result = new BelroVan.AddMarkerResult();
                var crllb = new CRLatLonBounds();
                crllb.AddPoint(latLon);
                result.bounds = crllb;
                var hack = new XF_MapMarker();
                hack.Position = new CRLatLon();
                hack.Position.Lat = latLon.Lat;
                hack.Position.Lon = latLon.Lon;
                hack.pin = pin;
                result.marker = hack;
                return result;
        }

        public void ClearMarkers()
        {
            CRGMap.Pins.Clear();
        }

        /// <summary>
        /// Only overlays are cleared; pins and polygons stay on the map.
        /// </summary>
        public void Clear()
        {
            ClearOverlays();
        }

        /// <summary>
        /// Also resets the legend counters so the next AddOverlays starts from zero; the legend
        /// image already set on the view model is not touched.
        /// </summary>
        public void ClearOverlays()
        {
            CRGMap.GroundOverlays.Clear();
            legendRowCount = 0;
            oneSybebexLegendAdded = false;
            oneLegendAdded = false;
        }
        /// <summary>
        /// The following properties pass straight through to the map's settings, so changes take
        /// effect at once.
        /// </summary>
        public bool CompassButton
        {
            get => CRGMap.UiSettings.CompassEnabled;
            set => CRGMap.UiSettings.CompassEnabled = value;
        }
        public bool MyLocationEnabled
        {
            get => CRGMap.MyLocationEnabled;
            set => CRGMap.MyLocationEnabled = value;
        }
        public bool MyLocationButton
        {
            get => CRGMap.UiSettings.MyLocationButtonEnabled;
            set => CRGMap.UiSettings.MyLocationButtonEnabled = value;
        }
        public bool RotateGestures
        {
            get => CRGMap.UiSettings.RotateGesturesEnabled;
            set => CRGMap.UiSettings.RotateGesturesEnabled = value;
        }
        /// <summary>
        /// Converts between the Google Maps map types and BelroVan.CRMapViewType, with Street
        /// matching Normal. Values that have no match fall back to Normal when read and to Street
        /// when set.
        /// </summary>
        public BelroVan.CRMapViewType MapType
        {
            get
            {
                switch (CRGMap.MapType)
                {
                    case Xamarin.Forms.GoogleMaps.MapType.Hybrid:
                        return BelroVan.CRMapViewType.Hybrid;
                    case Xamarin.Forms.GoogleMaps.MapType.None:
                        return BelroVan.CRMapViewType.None;
                    case Xamarin.Forms.GoogleMaps.MapType.Satellite:
                        return BelroVan.CRMapViewType.Satellite;
                    case Xamarin.Forms.GoogleMaps.MapType.Street:
                        return BelroVan.CRMapViewType.Normal;
                    case Xamarin.Forms.GoogleMaps.MapType.Terrain:
                        return BelroVan.CRMapViewType.Terrain;
                    default:
                        return BelroVan.CRMapViewType.Normal;
                }
            }
            set
            {
                switch (value)
                {
                    case BelroVan.CRMapViewType.Hybrid:
                        CRGMap.MapType = Xamarin.Forms.GoogleMaps.MapType.Hybrid;
                        break;
                    case BelroVan.CRMapViewType.None:
                        CRGMap.MapType = Xamarin.Forms.GoogleMaps.MapType.None;
                        break;
                    case BelroVan.CRMapViewType.Satellite:
                        CRGMap.MapType = Xamarin.Forms.GoogleMaps.MapType.Satellite;
                        break;
                    case BelroVan.CRMapViewType.Normal:
                        CRGMap.MapType = Xamarin.Forms.GoogleMaps.MapType.Street;
                        break;
                    case BelroVan.CRMapViewType.Terrain:
                        CRGMap.MapType = Xamarin.Forms.GoogleMaps.MapType.Terrain;
                        break;
                    default:
                        CRGMap.MapType = Xamarin.Forms.GoogleMaps.MapType.Street;
                        break;
                }
            }
        }
    }
}
