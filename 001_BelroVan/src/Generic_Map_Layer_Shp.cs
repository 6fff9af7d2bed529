/*
 * Draws a shapefile on the map view, using its optional attribute (.dbf) and drawing-settings
 * (.gkt_vaf) sidecar files of the same name. Each polygon record is drawn as a filled shape. Point
 * records are collected first. In editing mode each becomes a marker registered with the marker
 * controller under its point index; otherwise all of them are rendered into one ground-overlay
 * image. Labels come from a DBF column named in the drawing settings, and every drawn element's
 * bounds are merged into the result.
 */
using CyvaVan.ViewModels;
using RenraTec.GIS;
using RenraTec.Images;
using RenraTec.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace BelroVan
{
    public class Generic_Map_Layer_Shp : IGeneric_Map_Layer
    {
        protected ICRDataContext dataContext;

        public Generic_Map_Layer_Shp(ICRDataContext dataContext)
        {
            this.dataContext = dataContext;
        }

        public Generic_Map_LoadLayer_Result Display(GenericMap_File genericMapFile, ICRMapView cRMapView, IGeneric_Map_MarkerController generic_Map_MarkerController)
        {
            // The device path is converted to an app path so the data context's IO helpers can
            // find the sidecar files; with a null context nothing is loaded and empty bounds are
            // returned.
            FilePathDevice inputSHP_FilePathDevice = new FilePathDevice(genericMapFile.FilePath);
            Generic_Map_LoadLayer_Result result = new Generic_Map_LoadLayer_Result();
            if (dataContext != null)
            {
                CRGIS crg = dataContext.CRGIS;

                //SHP attributes should be in a file named the same as the SHP file with GKT_VAF as the extension.
                FilePathApp inputSHP_FilePathApp = dataContext.IO.Path.GetFilePathApp(inputSHP_FilePathDevice);
                // When a sidecar file is missing, an empty FilePathApp is passed to LoadShapeFile
                // in its place.
                FilePathApp GKT_VAF_FilePathApp = dataContext.IO.Path.ReplaceExtension(inputSHP_FilePathApp, ".gkt_vaf");
                FilePathApp GKT_VAF_FilePath = new FilePathApp("");
                if (dataContext.IO.File.Exists(GKT_VAF_FilePathApp))
                {
                    GKT_VAF_FilePath = GKT_VAF_FilePathApp;
                }
                FilePathApp DBF_FilePath = dataContext.IO.Path.ReplaceExtension(inputSHP_FilePathApp, ".dbf");
                FilePathApp DBF_FilePathApp2 = new FilePathApp("");
                if (dataContext.IO.File.Exists(DBF_FilePath))
                {
                    DBF_FilePathApp2 = DBF_FilePath;
                }


                ShapeFile shapeFile = crg.LoadShapeFile(inputSHP_FilePathApp, DBF_FilePathApp2, GKT_VAF_FilePath);
                cRMapView.MyLocationEnabled = true;
                cRMapView.MapType = CRMapViewType.Hybrid;
                cRMapView.MyLocationButton = true;

                bool isPolygon = false;
                int count = 0;
                if (shapeFile.CR_GKT_VAF.DrawingAttributes.DrawWithWorldSize)
                {
                    isPolygon = true;
                }
                else//Point
                {
                    int pointFixedSize = shapeFile.CR_GKT_VAF.DrawingAttributes.PointFixedSize;
                }
                CR_GKT_VAF_Color bstroke = shapeFile.CR_GKT_VAF.DrawingAttributes.DrawingLineColor;
                CR_GKT_VAF_Color bfill = shapeFile.CR_GKT_VAF.DrawingAttributes.DrawingFillColor;
                string labelFieldName = shapeFile.CR_GKT_VAF.DrawingAttributes.LabelField;
                // An empty label field falls back to a column named AUTO_ID. The match against DBF
                // column names ignores case and takes the first hit. labelColumn stays -1 when
                // there is no DBF or no such column, and every label is then empty.
                if (labelFieldName == "")
                {
                    labelFieldName = "AUTO_ID";
                }
                int labelColumn = -1;
                if (shapeFile.CR_DBF != null)
                {
                    CR_DBF_Column cR_DBF_Column = shapeFile.CR_DBF.Columns.Where(c => c.FieldName.Equals(labelFieldName, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
                    if (cR_DBF_Column != null)
                    {
                        labelColumn = cR_DBF_Column.ColumnNumber;
                    }
                }
                List<PointRecord> points = new List<PointRecord>();
                // Only polygon and point records are handled; records of any other shape type are
                // counted but not drawn. Polygons get a yellow outline of width 1.0 and a red fill
                // at alpha 100 of 255.
                foreach (var item in shapeFile.Records)
                {
                    if (item.ShapeType == ShapeType.Polygon)
                    {
                        PolygonRecord polygonRecord = item as PolygonRecord;
                        CRLatLonBounds crllb = cRMapView.AddPolygonRecord(polygonRecord, CRColor.Yellow, 1.0, CRColor.FromArgb(100, 255, 0, 0));                        
                        result.Bounds.AddBounds(crllb);
                    }
                    if (item.ShapeType == ShapeType.Point)
                    {
                        PointRecord PointRecord = item as PointRecord;
                        points.Add(PointRecord);
                    }
                    count++;
                }
                if (points.Count > 0)
                {
                    // A point's index i among the point records selects DBF row i for its label
                    // and is stored with the marker. Row order must therefore match the order of
                    // the point records. Latitude is taken from Y and longitude from X. The third
                    // AddMarker argument is true, in the same position where the tagged-point
                    // layer passes its Moveable flag.
                    if (genericMapFile.FileMode == GenericMap_FileMode.Editing)
                    {
                        int i = 0;
                        foreach (var item in points)
                        {
                            string desc = "";
                            if (labelColumn >= 0)
                            {
                                desc = shapeFile.CR_DBF.Rows[i].Cells[labelColumn].ToString();
                            }
                            // A Google-map marker controller requires the view to be an
                            // XF_GoogleMapPage, whose AddMarker also receives the index. Any other
                            // view type makes the cast throw InvalidCastException.
                            if(generic_Map_MarkerController is XF_GoogleMapMarkerController)
                            {
                                XF_GoogleMapMarkerController XF_GoogleMapMarkerController = (XF_GoogleMapMarkerController)generic_Map_MarkerController;
                                AddMarkerResult addMarkerResult = ((XF_GoogleMapPage)cRMapView).AddMarker(new CRLatLon(item.Y, item.X), desc, true, i);
                                result.Bounds.AddBounds(addMarkerResult.bounds);
                                // A marker the controller already holds is not registered again,
                                // but its bounds still count.
                                if (!generic_Map_MarkerController.Contains(addMarkerResult.marker))
                                {
                                    generic_Map_MarkerController.AddMarker(addMarkerResult.marker, genericMapFile, i);
                                }
                                
                            }
                            else
                            {
                                AddMarkerResult result2 = cRMapView.AddMarker(new CRLatLon(item.Y, item.X), desc, true);
                                result.Bounds.AddBounds(result2.bounds);
                                if (!generic_Map_MarkerController.Contains(result2.marker))
                                {
                                    generic_Map_MarkerController.AddMarker(result2.marker, genericMapFile, i);
                                }
                                
                            }

                            
                            i++;
                        }
                    }
                    else
                    {
                        // Outside editing mode all points go into one image, generated from the
                        // drawing settings with the value 2048. The image's north-west and
                        // south-east corners give the overlay's four edges.
                        CRGISOverlay overlay = new CRGISOverlay(Global.CROverlayImage_Factory);

                        int i = 0;
                        foreach (var item in points)
                        {
                            string desc = "";
                            if (labelColumn >= 0)
                            {
                                desc = shapeFile.CR_DBF.Rows[i].Cells[labelColumn].ToString();
                            }
                            overlay.AddPoint(item.Y, item.X, desc);
                            i++;
                        }

                        ICROverlayImage retOI = overlay.GenerateImage(shapeFile.CR_GKT_VAF, 2048);


                        CRGIS_GroundOverlay crgIS_GroundOverlay = new CRGIS_GroundOverlay();
                        crgIS_GroundOverlay.Overlay = retOI.GetBytes();
                        crgIS_GroundOverlay.Latitude_North = retOI.NorthWestCorner.Lat;
                        crgIS_GroundOverlay.Latitude_South = retOI.SouthEastCorner.Lat;
                        crgIS_GroundOverlay.Longitude_East = retOI.SouthEastCorner.Lon;
                        crgIS_GroundOverlay.Longitude_West = retOI.NorthWestCorner.Lon;
                        CRMapView_AddOverlayResult aror = cRMapView.AddOverlay(crgIS_GroundOverlay);
                        result.Bounds.AddBounds(aror.Bounds);
                    }

                }

            }
            return result;
        }
    }
}
