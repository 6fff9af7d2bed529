/*
 * Records a field boundary by walking it. Start subscribes to GPS updates and zooms the satellite
 * map to the current fix, each update stores a point and draws a small yellow square, Pause stops
 * listening, and Stop turns the collected points into one polygon record and saves the shapefile.
 * SetArgs must run before any button is used, because it supplies the data context, the target
 * path and the shapefile. It also centres the map on the device's location. Points stay in memory
 * across pauses, so one boundary can be recorded in several stretches.
 */
using System;

using Xamarin.Forms;
using Xamarin.Essentials;
using Xamarin.Forms.GoogleMaps;
using System.Collections.Generic;
using System.Threading.Tasks;
using CyvaVan.Helper;
using RenraTec.GIS.WKT;
using RenraTec.GIS;
using RenraTec.Models;

namespace BelroVan
{
    public class XamarinForms_GoogleMaps_FieldBoundaryRecorder : ContentPage
    {
        /// <summary>
        /// Never cleared, so pausing and restarting continues the same boundary, and every Stop
        /// writes a record from all the points captured so far.
        /// </summary>
        List<CapturedPoint> capturedPoints;
        XamarinForms_GoogleMaps_FieldBoundaryRecorder_Args args;
        Xamarin.Forms.GoogleMaps.Map googleMap;
        INavigation appNavigation;
        NavigationState navigationState;

        Label fieldNameLabel;
        CRDataContext dataContext;
        ICRGPS_LocationListener locationListener;
        /// <summary>
        /// Running count of position updates, shown in the label next to the latest fix.
        /// </summary>
        long pointUpdateCount;

        /// <summary>
        /// Default shape file with no type set. SetArgs replaces it only when a boundary path is
        /// given.
        /// </summary>
        ShapeFile shapeFile = null;
        FilePathApp filePathApp = null;
        FilePathDevice filePathDevice = null;

        public XamarinForms_GoogleMaps_FieldBoundaryRecorder()
        {
            capturedPoints = new List<CapturedPoint>();

            Title = "Record Boundary";

            shapeFile = new ShapeFile();

            fieldNameLabel = new Label()
            {
                Text = "Record Boundary " ,
                TextColor = Color.Black
            };

            // Keeps the page content inside the iOS safe area.
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(
                  this.On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);

            googleMap = new Xamarin.Forms.GoogleMaps.Map()
            {
                MapType = Xamarin.Forms.GoogleMaps.MapType.Satellite
            };

            var stackLayout = new StackLayout();

            stackLayout.Children.Add(new Button()
            {
                Text = "Start",
                Command = StartListeningCommand
            });

            stackLayout.Children.Add( new Button()
            {
                Text = "Pause",
                Command = PauseListeningCommand
            });

            stackLayout.Children.Add(new Button()
            {
                Text = "Stop",
                Command = StopListeningCommand
            });

            stackLayout.Children.Add(fieldNameLabel);

            stackLayout.Children.Add(googleMap);

            stackLayout.BackgroundColor = Color.White;

            Content = stackLayout;

        }
        public async Task SetArgs(XamarinForms_GoogleMaps_FieldBoundaryRecorder_Args args, INavigation appNavigation, NavigationState navigationState)
        {
            this.appNavigation = appNavigation;
            this.navigationState = navigationState;

            dataContext = navigationState.DataContext;

            this.args = args;

            // With an empty path, filePathApp stays null and the constructor's shape file is kept.
            if (args.BoundaryFilePath.ToString() != "")
            {
                filePathApp = args.BoundaryFilePath;
                // A device path is needed because LoadShapeFile takes a plain path string, while
                // the existence check uses the app path.
                filePathDevice = dataContext.IO.Path.GetFilePathDevice(args.BoundaryFilePath);

                if (dataContext.IO.File.Exists(args.BoundaryFilePath))
                {
                    // Loading an existing file means Stop appends its new record after the records
                    // the file already holds.
                    shapeFile = ShapeFile.LoadShapeFile(filePathDevice.ToString(), null);
                }
                else
                {
                    shapeFile = new ShapeFile();
                    shapeFile.ShapeType = ShapeType.Polygon;
                }
            }


            this.googleMap.MyLocationEnabled = true;
            this.googleMap.UiSettings.MyLocationButtonEnabled = true;
            this.googleMap.UiSettings.CompassEnabled = true;

            // Centres the map on the current location with a 2 km radius before recording starts.
            Location location = await Geolocation.GetLocationAsync();
            MapSpan ms = MapSpan.FromCenterAndRadius(new Position(location.Latitude, location.Longitude), Xamarin.Forms.GoogleMaps.Distance.FromKilometers(2));
            this.googleMap.MoveToRegion(ms, false);               

        }


        public void BackButtonPressed()
        {
        }

        /// <summary>
        /// Each read of this property creates a new Command, and each button takes it once at
        /// construction. The listener is created and subscribed only once, so pressing Start again
        /// does not add a second handler.
        /// </summary>
        public Command StartListeningCommand => new Command(() =>
        {
            if (locationListener == null)
            {
                locationListener = dataContext.GetGPSLocationListener();
                locationListener.PositionChangedEvent += LocationListener_PositionChangedEvent;
            }
            
            CRGPSPosition pos = locationListener.StartListening(2f);

            // Zooms to level 18 on the position returned by StartListening.
            CameraUpdate update = CameraUpdateFactory.NewPositionZoom(new Position(pos.Latitude, pos.Longitude), 18);
            this.googleMap.MoveCamera(update);

        });

        /// <summary>
        /// Runs for each GPS fix: it updates the label, stores the point and draws a marker for it.
        /// </summary>
        void LocationListener_PositionChangedEvent(double lat, double lon, float bearing)
        {
            pointUpdateCount = pointUpdateCount + 1;
            fieldNameLabel.Text = $"{lat} {lon}, {bearing}, {pointUpdateCount}";

            capturedPoints.Add(new CapturedPoint(lat, lon, bearing));

            // Draws a square of 2 × 0.000005 degrees around the fix; at latitude 10.0 its corners
            // lie at 10.000005 and 9.999995.
            double padding = 0.000005;

            Xamarin.Forms.GoogleMaps.Polygon polygon = new Xamarin.Forms.GoogleMaps.Polygon();
            polygon.Positions.Add(new Position(lat + padding, lon + -padding));
            polygon.Positions.Add(new Position(lat + padding, lon + padding));
            polygon.Positions.Add(new Position(lat + -padding, lon + padding));
            polygon.Positions.Add(new Position(lat + -padding, lon + -padding));
            polygon.FillColor = Xamarin.Forms.Color.Yellow;
            polygon.StrokeColor = Xamarin.Forms.Color.Yellow;
            this.googleMap.Polygons.Add(polygon);
        }

        /// <summary>
        /// Creates one record with one part whose points follow capture order; no closing point is
        /// added. The shape file is then saved to filePathApp.
        /// </summary>
        public Command StopListeningCommand => new Command(() =>
        {
            if (locationListener != null)
            {
                locationListener.StopListening();
            }

            // Zero or one captured points write nothing.
            if (capturedPoints.Count > 1)
            {
                shapeFile.ShapeType = ShapeType.Polygon;

                PolygonRecord pr = new PolygonRecord();
                shapeFile.Records.Add(pr);

                PolygonPart pp = new PolygonPart();
                pr.Parts.Add(pp);

                foreach (CapturedPoint cp in capturedPoints)
                {
                    pp.Points.Add(new PolygonPartPoint(cp.Latitude, cp.Longitude));
                }

                shapeFile.SaveToFile(dataContext, filePathApp);
            }
        });

        /// <summary>
        /// Only stops the listener; the stored points and the event subscription remain, so Start
        /// resumes the same boundary.
        /// </summary>
        public Command PauseListeningCommand => new Command(() =>
        {
            if (locationListener != null)
            {
                locationListener.StopListening();
            }
        });
    }


    /// <summary>
    /// An empty BoundaryFilePath is what SetArgs treats as having no boundary file.
    /// </summary>
    public class XamarinForms_GoogleMaps_FieldBoundaryRecorder_Args
    {
        public string Title = "";
        public FilePathApp BoundaryFilePath = new FilePathApp("");
    }

    /// <summary>
    /// Stop writes only Latitude and Longitude; Bearing is stored here but not saved.
    /// </summary>
    public class CapturedPoint
    {
        public double Latitude = 0;
        public double Longitude = 0;
        public float Bearing = 0;

        public CapturedPoint()
        { }

        public CapturedPoint(double latitude, double longitude, float bearing)
        {
            Latitude = latitude;
            Longitude = longitude;
            Bearing = bearing;
        }
    }

}
