/*
 * Draws a satellite map of farm fields, each coloured by the crop planted in a chosen year. The
 * constructor copies the farm and field list and fills fifteen year choices, counting back from
 * the current year. Setting CropYearSelectedIndex, first through InitializeCropYear, clears the
 * polygons and redraws each field that has a border region, adds a labelled pin for it, and fits
 * the map to every drawn border. Tapping a polygon or a pin stores that farm and field as the
 * active selection, which the soil sampling, scouting and plant stand commands need before they
 * navigate. The crop colour dictionary sets polygon colours and is also handed to the legend.
 */
using JalmeDor.Helper;
using RenraTec.GIS;
using RenraTec.GIS.WKT;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using System.Globalization;
using System.Reflection;
using SkiaSharp;
using System.IO;
using CyvaVan.Helper;

namespace BelroVan.Views.FarmView
{
    public class FarmViewFieldPage_ViewModel : ViewModel_Base
    {
        private Map fieldMap;
        public Map FieldMap {
            get
            {
                return fieldMap;
            }
            set
            {
                fieldMap = value;
                OnPropertyChanged("FieldMap");
            }
        }

        private string fieldNameLabel;
        public string FieldNameLabel
        {
            get
            {
                return fieldNameLabel;
            }
            set
            {
                fieldNameLabel = value;
                OnPropertyChanged("FieldNameLabel");
            }
        }

        public string ScreenTitle { get { return "Fields"; } }

        /// <summary>
        /// Farm and field chosen by the last polygon or pin tap. It stays null until the first tap,
        /// and while it is null the three navigation commands do nothing.
        /// </summary>
        private FarmView_FarmAndOneField activefarmField;
        /// <summary>
        /// Filled item by item in the constructor, so the caller's list object is not held, though
        /// its farm entries are.
        /// </summary>
        private List<FarmView_FarmAndFields> FarmAndFieldsList;

        private int cropYearSelectedIndex;
        public int CropYearSelectedIndex
        {
            get
            {
                return cropYearSelectedIndex;
            }
            set
            {
                // The map is redrawn before the change is announced. LoadFieldsOntoMap reads
                // CropYearChoices at this index, so any value set here must be a valid index into
                // that collection.
                cropYearSelectedIndex = value;
                LoadFieldsOntoMap();
                OnPropertyChanged("CropYearSelectedIndex");
            }
        }
        private ObservableCollection<string> cropYearChoices = new ObservableCollection<string>();
        public ObservableCollection<string> CropYearChoices {
            get {
                return cropYearChoices;
            }
            set
            {
                cropYearChoices = value;
                OnPropertyChanged("CropYearChoices");

            }
        }

        /// <summary>
        /// GetCropColor matches these keys as case-insensitive substrings of a crop name. The same
        /// dictionary is passed whole to the legend screen.
        /// </summary>
        Dictionary<string, Color> CropColorDictionary = new Dictionary<string, Color>() { { "wheat", Color.Yellow }, { "barley", Color.Blue }, { "soy", Color.Purple }, { "canola", Color.Pink }, { "corn", Color.LightGreen }, { "bean", Color.Brown } };

        public FarmViewFieldPage_ViewModel(NavigationState navigationState, List<FarmView_FarmAndFields> farmAndFieldList) : base(navigationState)
        {
            FieldMap = new Xamarin.Forms.GoogleMaps.Map { MapType = Xamarin.Forms.GoogleMaps.MapType.Satellite, MyLocationEnabled = true };
            FieldMap.UiSettings.ZoomControlsEnabled = true;
            FieldMap.UiSettings.ZoomGesturesEnabled = true;
            FieldMap.UiSettings.MyLocationButtonEnabled = true;
            this.FarmAndFieldsList = new List<FarmView_FarmAndFields>();
            foreach (FarmView_FarmAndFields fieldList in farmAndFieldList)
            {
                this.FarmAndFieldsList.Add(fieldList);
            }
            // Choices run newest first: if the current year is Y, index 0 holds Y and index 14
            // holds Y minus 14.
            int currentYear = DateTime.Now.Year;
            for(int i = 0; i < 15; i++)
            {
                this.CropYearChoices.Add((currentYear - i).ToString());
            }
        }

        /// <summary>
        /// Must be called after construction to draw the map the first time, because the
        /// constructor never sets the index.
        /// </summary>
        public void InitializeCropYear()
        {
            CropYearSelectedIndex = 0;
        }

        /// <summary>
        /// Builds polygons, label pins and the combined bounds for every farm's fields in the
        /// selected crop year.
        /// </summary>
        void LoadFieldsOntoMap()
        {
            List<CRWKT_BoundingBox> boundingBoxes = new List<CRWKT_BoundingBox>();
            fieldMap.Polygons.Clear();
            foreach (FarmView_FarmAndFields farmAndFieldListitem in FarmAndFieldsList)
            {
                foreach (FieldDB field in farmAndFieldListitem.FieldList)
                {
                    // The selected year string is parsed back to an int with invariant culture to
                    // look up this field's plantings. Only the first planting's crop names set the
                    // colour; a field with no plantings gets an empty name and so shows gray.
                    List<CropPlantingsListObject> cropsForField = CropsLogic.getCrops(int.Parse(CropYearChoices[CropYearSelectedIndex], CultureInfo.InvariantCulture), field.fieldID);
                    string cropName = "";
                    if (cropsForField.Count > 0)
                    {
                        cropName = CropPlantingDB_Manager.CropNames(cropsForField[0].cropPlanting);
                    }
                    Color polygonColor = GetCropColor(cropName);
                    List<FieldRegionDB> fieldRegionList = FieldRegionDB_Manager.GetFieldRegions(field, Global.navigationState.userDatabase);
                    if (fieldRegionList != null)
                    {
                        // Only the region typed "Field Border" is drawn. A field without one gets
                        // no polygon and no label, and does not count toward the map bounds.
                        FieldRegionDB fieldBorderRegion = fieldRegionList.FirstOrDefault(x => x.fieldRegionType == "Field Border");
                        if (fieldBorderRegion != null)
                        {
                            // One tag object is shared by all of this field's polygons and its
                            // label pin, so tapping either one selects the same farm and field.
                            FarmView_FarmAndOneField tagData = new FarmView_FarmAndOneField
                            {
                                FarmDB = farmAndFieldListitem.FarmDB,
                                Field = field
                            };
                            GoogleMapsPolygonsAndBounds polygonsAndBounds = GoogleMaps_Manager.GoogleMapsPolygons(fieldBorderRegion);
                            boundingBoxes.Add(polygonsAndBounds.BoundingBox);
                            foreach (Polygon poly in polygonsAndBounds.Polygons)
                            {
                                poly.FillColor =  polygonColor;
                                poly.StrokeColor = polygonColor;
                                poly.IsClickable = true;
                                poly.Tag = tagData; 
                                FieldMap.Polygons.Add(poly);
                                poly.Clicked += (sender, e) =>
                                {
                                    FieldClicked(tagData);
                                };
                            }
                            // The label is the bracketed part of the name, brackets included:
                            // "North 40 (N40)" has "(" at 9 and ")" at 13, giving Substring(9, 5)
                            // = "(N40)". Without both brackets the label is "n/a".
                            int endLocation = field.fieldName.IndexOf(")");
                            int startLocation = field.fieldName.IndexOf("(");
                            string fieldNickname = startLocation >= 0 && endLocation >= 0 ? field.fieldName.Substring(startLocation, (endLocation + 1 - startLocation)) : "n/a";
                            // The label sits at the middle of the field's bounding box; for
                            // example, latitudes 50.0 to 50.2 give 50.1.
                            double centerPointLat = polygonsAndBounds.BoundingBox.MinLatitude + (polygonsAndBounds.BoundingBox.MaxLatitude - polygonsAndBounds.BoundingBox.MinLatitude) / 2;
                            double centerPointLon = polygonsAndBounds.BoundingBox.MinLongitude + (polygonsAndBounds.BoundingBox.MaxLongitude - polygonsAndBounds.BoundingBox.MinLongitude) / 2;
                            AddFieldLabel(new Position(centerPointLat, centerPointLon), fieldNickname, tagData);
                        }
                    }
                }
            }
            FieldMap.PinClicked += FieldNumberClicked;
            // The map is moved, without animation, to the union of all drawn field boxes.
            CRWKT_BoundingBox effectiveBoundingBox = GetEffectiveBoundingBox(boundingBoxes);
            MapSpan mapSpan = MapSpan.FromBounds(new Bounds(new Position(effectiveBoundingBox.MinLatitude, effectiveBoundingBox.MinLongitude), new Position(effectiveBoundingBox.MaxLatitude, effectiveBoundingBox.MaxLongitude)));
            FieldMap.MoveToRegion(mapSpan, false);
        }

        /// <summary>
        /// Starts from the first box and widens it to cover each later one by keeping the larger
        /// maxima and the smaller minima. For example, latitudes 10–12 and 11–15 give 10–15. An
        /// empty list returns a newly constructed box.
        /// </summary>
        private CRWKT_BoundingBox GetEffectiveBoundingBox(List<CRWKT_BoundingBox> boundingBoxes)
        {
            CRWKT_BoundingBox effectiveBoundingBox = new CRWKT_BoundingBox();
            for (int n = 0; n < boundingBoxes.Count; n++)
            {
                CRWKT_BoundingBox nextBound = boundingBoxes[n];
                if (n == 0)
                {
                    effectiveBoundingBox = nextBound;
                }
                else
                {
                    if (effectiveBoundingBox.MaxLatitude < nextBound.MaxLatitude)
                    {
                        effectiveBoundingBox.MaxLatitude = nextBound.MaxLatitude;
                    }
                    if (effectiveBoundingBox.MinLatitude > nextBound.MinLatitude)
                    {
                        effectiveBoundingBox.MinLatitude = nextBound.MinLatitude;
                    }
                    if (effectiveBoundingBox.MaxLongitude < nextBound.MaxLongitude)
                    {
                        effectiveBoundingBox.MaxLongitude = nextBound.MaxLongitude;
                    }
                    if (effectiveBoundingBox.MinLongitude > nextBound.MinLongitude)
                    {
                        effectiveBoundingBox.MinLongitude = nextBound.MinLongitude;
                    }
                }
            }
            return effectiveBoundingBox;
        }

        /// <summary>
        /// Creates a non-draggable pin whose icon is the embedded label image, enlarged for screen
        /// density, with the title drawn in white at its centre.
        /// </summary>
        private void AddFieldLabel(Position latLon, string title, FarmView_FarmAndOneField tagData)
        {
            Xamarin.Essentials.DisplayInfo displayInfo = Xamarin.Essentials.DeviceDisplay.MainDisplayInfo;
            Pin pin = new Pin
            {
                IsDraggable = false,
                Position = new Position(latLon.Latitude, latLon.Longitude),
                Tag = tagData,
            };
            double deviceScale = displayInfo.Density;
            string resourceName = "BelroVan.Icons.farmLabel.png";

            //Set up the bitmap
            SKBitmap bitmap;
            using (Stream stream = GetType().GetTypeInfo().Assembly.GetManifestResourceStream(resourceName))
            {
                bitmap = SKBitmap.Decode(stream);
            }

            float textSize;
            float scale;
            // Density picks the text size and the icon scale: 3 or more gives 56 and 3, 1 or more
            // gives 28 and 2, and anything lower gives 14 and 1.
            if (deviceScale >= 3)
            {
                textSize = 56;
                scale = 3;
            }
            else if (deviceScale >= 1)
            {
                textSize = 28;
                scale = 2;
            }
            else
            {
                textSize = 14;
                scale = 1;
            }
            // Titles longer than three characters widen the icon by another 1.5 times. For
            // example, "(N40)" at density 2 gives scale 3, so a 40×20 icon becomes 120×60.
            if(title.Length > 3)
            {
                scale = scale * 1.5f;
            }

            //stretch the bitmap
            var newBitmap = new SKBitmap((int)(Math.Round(bitmap.Width * scale)), (int)(Math.Round(bitmap.Height * scale)), bitmap.ColorType, bitmap.AlphaType);


            //Draw the bitmap and the text onto a new canvas
            var canvas = new SKCanvas(newBitmap);
            // Scaling the canvas stretches the original icon to fill the enlarged bitmap.
            // Resetting the matrix afterwards lets the text draw at its own pixel size rather than
            // being scaled again.
            canvas.SetMatrix(SKMatrix.CreateScale(scale, scale));
            canvas.DrawBitmap(bitmap, 0, 0);
            canvas.ResetMatrix();

            var paint = new SKPaint
            {
                Color = SKColors.White,
                TextSize = textSize,
                IsAntialias = true,
                IsStroke = false,
                FakeBoldText = true,
                TextAlign = SKTextAlign.Center
            };
            paint.MeasureText(title);
            canvas.DrawText(title, newBitmap.Width / 2f, newBitmap.Height / 2f, paint);

            //save the new stream and make an image
            var outputStream = SKImage.FromBitmap(newBitmap).Encode().AsStream();

            // The encoded image becomes the pin icon. The pin label joins the farm and field names
            // with a space, while the selection label uses " - ".
            pin.Icon = BitmapDescriptorFactory.FromStream(outputStream);
            pin.Label = tagData.FarmDB.farmName + " " + tagData.Field.fieldName;
            fieldMap.Pins.Add(pin);
        }

        /// <summary>
        /// Handles taps on any pin of the map and ignores pins whose Tag is not a farm-and-field
        /// pair.
        /// </summary>
        private void FieldNumberClicked(object sender, PinClickedEventArgs e)
        {
            FarmView_FarmAndOneField tagData = e.Pin.Tag as FarmView_FarmAndOneField;
            if (tagData != null)
            {
                activefarmField = tagData;
                FieldNameLabel = tagData.FarmDB.farmName + " - " + tagData.Field.fieldName;
            }
        }

        /// <summary>
        /// Polygon taps arrive here through the handler attached in LoadFieldsOntoMap and set the
        /// same selection as a pin tap.
        /// </summary>
        private void FieldClicked(FarmView_FarmAndOneField tagData)
        {
            activefarmField = tagData;
            FieldNameLabel = tagData.FarmDB.farmName + " - " + tagData.Field.fieldName;
        }

        /// <summary>
        /// Each read of this property returns a new Command. Like the scouting and plant stand
        /// commands, its action needs a field to have been tapped first.
        /// </summary>
        public Command ViewSoilSamplingCommand
        {
            get
            {
                return new Command(async () =>
                {
                    if (activefarmField != null)
                    {
                        await navigationState.navigationCoordinator.DisplaySoilSamplingFieldScreen(activefarmField.FarmDB, activefarmField.Field);
                    }
                });
            }
        }

        public Command ViewFieldScoutingCommand
        {
            get
            {
                return new Command(async () =>
                {
                    if (activefarmField != null)
                    {
                        await navigationState.navigationCoordinator.DisplayWeedObservationsForSingleFieldListScreen(activefarmField.Field, false);
                    }
                });
            }
        }

        public Command ViewPlantStandsCommand
        {
            get
            {
                return new Command(async () =>
                {
                    if (activefarmField != null)
                    {
                        await navigationState.navigationCoordinator.DisplayPlantStandObservationListScreen(activefarmField.Field);
                    }
                });
            }
        }

        /// <summary>
        /// Works without a selection and passes the colour dictionary, so the legend shows the same
        /// pairs used for the polygons.
        /// </summary>
        public Command ViewLegendCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await navigationState.navigationCoordinator.DisplayFarmViewLegend(CropColorDictionary);
                });
            }
        }

        /// <summary>
        /// Returns the colour of the first dictionary key found inside the crop name, ignoring
        /// case; "Winter Wheat" contains "wheat" and so gives yellow.
        /// </summary>
        public Color GetCropColor(string cropName)
        {
            KeyValuePair<string, Color> kvp = CropColorDictionary.Where(x => cropName.Contains(x.Key, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();

            // A default KeyValuePair has a null key, meaning no key matched, so the field falls
            // back to gray.
            if (kvp.Key == null)
            {
                return Color.Gray;
            }

            return kvp.Value;
        }
    }

    public class FarmView_FarmAndFields
    {
        public FarmDB FarmDB { get; set; }
        public List<FieldDB> FieldList { get; set; }
    }

    public class FarmView_FarmAndOneField
    {
        public FarmDB FarmDB { get; set; }
        public FieldDB Field { get; set; }
    } 
}
