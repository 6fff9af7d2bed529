using BitMiracle.LibTiff.Classic;
using RenraTec;
using RenraTec.Helper;
using RenraTec.Models;
using NLog;
using SkiaSharp;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;
using System.Xml.Serialization;

namespace RenraTec.GIS.MultiKMZExport {
    /// <summary>
    /// Static holder for the grid-to-KMZ extension methods. It keeps no state of its own, so each
    /// call works only on the grdFile, names and paths passed in.
    /// </summary>
    public static class GrdToKml {
        /// <summary>
        /// Convenience overload for a grid that sits correctly in its UTM zone. It forwards
        /// isUTMCorrect = true and a zone of 0; the zone argument is read only on the not-correct
        /// path, so the 0 never takes effect here.
        /// </summary>
        public static void CreateKmz(this grdFile grd, string Path, bool overwrite, string alternateFileName, string colorMapName, string mapSupplementaryText, string forceColorLegend, string legendTitle) {
            grd.CreateKmz(Path, overwrite, alternateFileName, colorMapName, true, 0, mapSupplementaryText, forceColorLegend, legendTitle);
        }
        /// <summary>
        /// Main export, and the order of its steps matters. The geographic box is fixed before
        /// pixels are sampled. Every pixel colour is stored before CreateBMP renders them.
        /// PrepFolder runs after the document and PAM are built but before the images are attached,
        /// and Save runs last. colorMapName, alternateFileName, forceColorLegend and legendTitle
        /// pass through to the legend rules; isUTMCorrect chooses how each pixel is mapped back
        /// into the grid.
        /// </summary>
        public static void CreateKmz(this grdFile grd, string Path, bool overwrite, string alternateFileName, string colorMapName, bool isUTMCorrect, int theWrongUTMThatThisGridIsCalculatedIn, string mapSupplementaryText, string forceColorLegend, string legendTitle) {
            // Refreshes the grid's statistics at the start; CreateLegendType later reads Zlo and
            // Zhi from this same grid to place the legend markings.
            grd.update_grd_statistics();
            // All four corner points are collected so the output box can enclose the grid whatever
            // its orientation against lines of latitude and longitude.
            List<CRLatLon> coordinates = new List<CRLatLon>();
            coordinates.Add(grd.pointfabric.UpperLeftPoint);
            coordinates.Add(grd.pointfabric.UpperRightPoint);
            coordinates.Add(grd.pointfabric.LowerLeftPoint);
            coordinates.Add(grd.pointfabric.LowerRightPoint);

            // The box is the min/max of the corners, not the corners themselves. A UTM grid is
            // usually tilted against lines of longitude: corner longitudes -100.03, -99.97,
            // -100.02 and -99.96 give West -100.03 and East -99.96. The box is then slightly
            // larger than the grid, and pixels in its outer corners fall outside the grid and get
            // the null colour below. The image keeps the grid's Nx by Ny pixel count.
            KMLFile bitmap = new KMLFile {
                East = coordinates.Max(p => p.Lon),
                North = coordinates.Max(p => p.Lat),
                West = coordinates.Min(p => p.Lon),
                South = coordinates.Min(p => p.Lat),
                XpixelsCount = grd.Nx,
                YpixelsCount = grd.Ny,
            };

            // Converter on the WGS 84 ellipsoid. utm starts as the conversion of latitude 0,
            // longitude 0 and only gets a real position inside the branch that follows.
            LatLngUTMConverter ll2utmConverter = new LatLngUTMConverter("WGS 84");
            UTMPoint utm = ll2utmConverter.convertLatLngToUtm(0.0, 0.0);
            ll2utmConverter.convertLatLngToUtm(0.0, 0.0);
            // Stays 0 unless the grid is flagged as not placed correctly in UTM.
            double heightOfPixelInMeters = 0.0;

            // Measures the image's extent in metres. It takes the UTM positions of the first pixel
            // and of the pixel at index grd.gridPoints.Count - 1, then splits the northing and
            // easting spans by the row and column counts.
            if (!isUTMCorrect) {
                //used because we cheat and put the UTM grid or coverage map on a Geographic (latlon) projection
                //need this variable to calculate the SW sie using UTM coordinates
                //can widen the pixels and keep them coloured the same
                var firstCoordinate = bitmap.Get_Point_LatLong(0);
                utm = ll2utmConverter.convertLatLngToUtm(firstCoordinate.Lat, firstCoordinate.Lon);
                var UTMzone = utm.ZoneLetter;

                var lastCoordinate = bitmap.Get_Point_LatLong(grd.gridPoints.Count - 1);
                var utmlast = ll2utmConverter.convertLatLngToUtm(lastCoordinate.Lat, lastCoordinate.Lon);
                // Absolute differences keep both spans positive whichever way round the two
                // sampled pixels lie.
                heightOfPixelInMeters = Math.Abs(utmlast.Northing - utm.Northing);
                var widthOfPixelInMeters = Math.Abs(utmlast.Easting - utm.Easting);

                // Worked case: a northing span of 1000 m over 200 rows gives 5 m per row, and an
                // easting span of 800 m over 160 columns gives 5 m per column.
                var tempHeight = heightOfPixelInMeters / bitmap.YpixelsCount;
                var tempWidth = widthOfPixelInMeters / bitmap.XpixelsCount;
            }

            // Sampling runs in reverse. Each output pixel is mapped back to one grid cell, rather
            // than each cell being pushed onto the image, so every pixel gets exactly one colour
            // and none is left unset.
            if (isUTMCorrect) {
                // Pixels are visited by index from 0 to TotalPixels - 1 and one colour is appended
                // for each. A colour's position in KMLImageData therefore equals its pixel index,
                // and anything reading the list must use the same indexing as Get_Point_LatLong.
                for(int i=0;i<bitmap.TotalPixels;i++) {
                    CRLatLon tempCRLatLon = bitmap.Get_Point_LatLong(i);
                    // GetUTMfromWGS takes longitude first. It returns the UTM position in a
                    // CRLatLon with easting in Lon and northing in Lat, which is how the next two
                    // lines read it.
                    CRLatLon gridpoint = grd.pointfabric.GetUTMfromWGS(tempCRLatLon.Lon, tempCRLatLon.Lat);//get UTM of pixel
                    // Column comes from easting and row from northing. Either may be negative or
                    // past the grid edge for pixels in the box corners that lie outside the tilted
                    // grid.
                    var gridColumn = grd.pointfabric.Get_Column_from_UTM(gridpoint.Lon);
                    var gridRow = grd.pointfabric.Get_Row_from_UTM(gridpoint.Lat);
                    float dec;
                    // Valid cells are columns 0..Nx-1 and rows 0..Ny-1. Anything else takes the
                    // grid's null value instead of being read, so GetGridPoint is never asked for
                    // a cell outside the grid.
                    if( gridColumn < 0 || gridRow < 0 || gridColumn >= grd.Nx || gridRow >= grd.Ny) {
                        dec = Utils.NullValueFloat();
                    } else { 
                        dec = grd.pointfabric.GetGridPoint(gridColumn, gridRow);
                    }
                    // The null value is coloured as well. GetColor returns the same colour that is
                    // later handed to CreateBMP for null cells.
                    bitmap.KMLImageData.Add(grd.GetColor(dec));
                }
            } else {
                //if not a utm properly positioned or a UTM King Grid
                //Find the original UTM coordinates using the LatLon Coordinates
                for (int i = 0; i < bitmap.TotalPixels; i++) {
                    CRLatLon tempCRLatLon = bitmap.Get_Point_LatLong(i);
                    (double kingUTMEasting, double kingUTMNorthing) = grd.pointfabric.GetUTMfromWGS(tempCRLatLon.Lon, tempCRLatLon.Lat, theWrongUTMThatThisGridIsCalculatedIn);
                    // Here the pixel is converted using the zone given in
                    // theWrongUTMThatThisGridIsCalculatedIn. The grid is read in the UTM frame it
                    // was computed in, even though the image itself is placed in latitude and
                    // longitude.
                    var gridColumn = grd.pointfabric.Get_Column_from_UTM(kingUTMNorthing);
                    var gridRow = grd.pointfabric.Get_Row_from_UTM(kingUTMEasting);
                    float dec;
                    // Same bounds rule as the other branch: any pixel whose cell falls outside the
                    // grid takes the null value.
                    if (gridColumn < 0 || gridRow < 0 || gridColumn >= grd.Nx || gridRow >= grd.Ny) {
                        dec = Utils.NullValueFloat();
                    } else {
                        dec = grd.pointfabric.GetGridPoint(gridColumn, gridRow);
                    }
                    bitmap.KMLImageData.Add(grd.GetColor(dec));
                }
            }


            // The grid's destination name serves three purposes: it is the KMZ name, the KML
            // document name and, once sanitised, the image file name inside the package.
            string destinationFileName = grd.DestinationFileName;

            // kmldoc starts as a fresh kml object. Its Document is built below, then receives the
            // screen overlays, the ground overlay and the placemark in that order.
            KMZInterface kmz = new KMZInterface {
                filename = destinationFileName,
                kmldoc = new kml()
            };

            //Create Legend first
            //Legends always in Upper left corner
            kmlDocumentScreenOverlay legend = new kmlDocumentScreenOverlay {
                name = "Legend",
                Icon = new kmlDocumentScreenOverlayIcon() { href = @"files\Legend.png" },
                overlayXY = new kmlDocumentScreenOverlayOverlayXY() { x = 0, y = 1, xunits = "fraction", yunits = "fraction" },
                screenXY = new kmlDocumentScreenOverlayScreenXY() { x = 0, y = 1, xunits = "fraction", yunits = "fraction" },
                rotation = "0",
                sizeXY = new kmlDocumentScreenOverlaySizeXY() { x = 0, y = 0, xunits = "pixels", yunits = "pixels" }
            };

            //Copyright always on the bottom of the map
            kmlDocumentScreenOverlay Copyright = new kmlDocumentScreenOverlay {
                name = "Copyright",
                Icon = new kmlDocumentScreenOverlayIcon() { href = @"files\Copyright.png" },
                overlayXY = new kmlDocumentScreenOverlayOverlayXY() { x = 0.5, y = 1, xunits = "fraction", yunits = "fraction" },
                screenXY = new kmlDocumentScreenOverlayScreenXY() { x = 0.5, y = 1, xunits = "fraction", yunits = "fraction" },
                rotation = "0",
                sizeXY = new kmlDocumentScreenOverlaySizeXY() { x = 0, y = 0, xunits = "pixels", yunits = "pixels" }
            };

            // The Region uses the same box as the image. With minLodPixels = 64, viewers draw the
            // content only once that box covers at least 64 screen pixels, so it stays hidden when
            // zoomed far out.
            kmz.kmldoc.Document = new kmlDocument {
                name = destinationFileName,
                Region = new kmlDocumentRegion {
                    LatLonAltBox = new kmlDocumentRegionLatLonAltBox {
                        north = (decimal)bitmap.North,
                        south = (decimal)bitmap.South,
                        east = (decimal)bitmap.East,
                        west = (decimal)bitmap.West,
                    },
                    Lod = new kmlDocumentRegionLod {
                        minLodPixels = 64
                    }
                }
            };
            kmz.kmldoc.Document.ScreenOverlay = new List<kmlDocumentScreenOverlay>() {
                legend,
                Copyright
            };

            // The image href is built from the sanitised destination name, so the markup carries a
            // name acceptable to KML.
            string newString = FileNameCompatibility.MakeThisFileNameAcceptableToKMLMarkup(destinationFileName);
            // The ground overlay drapes the image over exactly the box the pixels were sampled
            // from. If the two boxes differed, the colours would land on the wrong ground.
            kmz.kmldoc.Document.GroundOverlay = new kmlDocumentGroundOverlay {
                name = "Image",
                Icon = new kmlDocumentGroundOverlayIcon() { href = @"files\" + newString + ".png" },
                LatLonBox = new kmlDocumentGroundOverlayLatLonBox {
                    north = (decimal)bitmap.North,
                    south = (decimal)bitmap.South,
                    east = (decimal)bitmap.East,
                    west = (decimal)bitmap.West,
                }
            };

            kmlDocument kmlDocument = kmz.kmldoc.Document;
            kmlDocumentPlacemark Polygon = new kmlDocumentPlacemark();
            // The outline is a closed LineString in KML's longitude,latitude order. Its five
            // points go NW, NE, SE, SW and back to NW so the ring closes, and tessellate = 1 makes
            // the line follow the terrain. Because the box is the min/max box, the outline frames
            // the whole image rather than the tilted grid.
            Polygon.LineString = new kmlDocumentPlacemarkLineString {
                tessellate = 1,
                coordinates = String.Format("{0},{1}\n{2},{3}\n{4},{5}\n{6},{7}\n{8},{9}\n",
                            bitmap.West, bitmap.North, //North West corner
                            bitmap.East, bitmap.North, //North East corner
                            bitmap.East, bitmap.South, //South East corner
                            bitmap.West, bitmap.South, //South West corner
                            bitmap.West, bitmap.North  //North West corner
                        )
            };
            // This outline becomes the document's single placemark.
            kmlDocument.Placemark = Polygon;

            // Builds a PAM record in GDAL's auxiliary format. The SRS is the WKT for geographic
            // WGS 84 (EPSG 4326), matching the latitude/longitude box the pixels were sampled on.
            kmz.PAM = new PAMDataset {
                SRS = @"GEOGCS[""WGS 84"", DATUM[""WGS_1984"", SPHEROID[""WGS 84"", 6378137, 298.257223563, AUTHORITY[""EPSG"", ""7030""]], AUTHORITY[""EPSG"", ""6326""]], PRIMEM[""Greenwich"", 0], UNIT[""degree"", 0.0174532925199433], AUTHORITY[""EPSG"", ""4326""]]" //this is the PAM data content
            }; 
            // GeoTransform follows GDAL's six-term order: origin x (West), pixel width, row
            // rotation, origin y (North), column rotation, pixel height. The height is negated
            // because rows run south from the north edge, so a CalculatedZres of 0.0001 is written
            // as -1.0000000000000000e-4. Both rotations are 0 because the image is axis-aligned in
            // latitude and longitude.
            kmz.PAM.GeoTransform = (bitmap.West).ToString("0.0000000000000000e0") + "," +
                                    bitmap.CalculatedXres.ToString("0.0000000000000000e0") + ", " +
                                    (0.0).ToString("0.0000000000000000e0") + ", " +
                                    (bitmap.North).ToString("0.0000000000000000e0") + ", " +
                                    (0.0).ToString("0.0000000000000000e0") + "," +
                                    ((-1.0) * bitmap.CalculatedZres).ToString("0.0000000000000000e0");
            // INTERLEAVE = PIXEL in the IMAGE_STRUCTURE domain records that the colour bands are
            // stored together for each pixel.
            PAMDatasetMetadataMDI pixelorno = new PAMDatasetMetadataMDI { key = "INTERLEAVE", Value = "PIXEL" };
            PAMDatasetMetadata image_structure = new PAMDatasetMetadata { domain = "IMAGE_STRUCTURE", MDI = pixelorno };

            // AREA_OR_POINT = Area says each value covers its whole cell, so the origin is the
            // outer corner of the first pixel. It has no domain, so it sits in the default
            // metadata domain.
            PAMDatasetMetadataMDI areaorpoint = new PAMDatasetMetadataMDI { key = "AREA_OR_POINT", Value = "Area" };
            PAMDatasetMetadata areaorpointMetaData = new PAMDatasetMetadata { MDI = areaorpoint };

            // The array is sized for exactly the two entries filled in next.
            kmz.PAM.Metadata = new PAMDatasetMetadata[2];
            kmz.PAM.Metadata[0] = image_structure;
            kmz.PAM.Metadata[1] = areaorpointMetaData;
            // grdImage is assigned before PrepFolder and replaced after it by the bitmap sampled
            // above. The saved raster is therefore the one built from KMLImageData.
            kmz.Image = grd.grdImage;
            kmz.DestinationPath = Path;

            // Folder preparation comes after the document, PAM and destination path are set but
            // before the rendered image and legend bitmaps are attached.
            kmz.PrepFolder();

            // CreateBMP receives the colour GetColor returns for the null value, the same colour
            // written for every out-of-grid pixel. MakeTransparent then turns pixels of
            // Color.Transparent in the bitmap fully transparent.
            Bitmap bmpImage = bitmap.CreateBMP(grd.GetColor(Utils.NullValueFloat())); 
            bmpImage.MakeTransparent(Color.Transparent);
            kmz.Image = bmpImage;


            // The discrete colour count feeds the legend choice: a count of 10 selects the zone
            // legend when neither a forced legend nor an NDVI name came first.
            int numcolors = grdFile.howManyDiscreteColors(grd.colorGroups);
            // Computed once here and passed in. It lets a grid recognised by its content get the
            // LandMapR legend even when its name does not contain lmf.
            bool isThisALandMapRConcavePlanarConvexGrid = grd.IsThisALandMapRConcavePlanarConvexGrid();

            // The mean is computed before the legend is drawn, because the drawing call receives
            // the grid itself as well as the LegendType.
            grd.CalculateMean();

            // CreateLegendType describes the legend. KMLFile.CreateLegendUsingSkiaSharp draws it
            // on a WhiteSmoke background and also receives the grid and its colour groups.
            SkiaSharp.SKBitmap skiaSharpBMP = KMLFile.CreateLegendUsingSkiaSharp(CreateLegendType(grd, colorMapName, mapSupplementaryText, grd.FileName, grd.baseFilename,
                alternateFileName, forceColorLegend, legendTitle, numcolors, isThisALandMapRConcavePlanarConvexGrid),
                grd, grd.colorGroups, SkiaSharp.SKColors.WhiteSmoke);
            kmz.SkiaSharpLegend = skiaSharpBMP;

            //the mobile app shows a copyright and confidential picture with the Bay Map on top of it
            //Get bitmap with copyright and confidentality
            var copyrightBmp = bitmap.CreateCopyrightLegendUsingSkiaSharp(SkiaSharp.SKColors.WhiteSmoke);
            // This bitmap is drawn by the same KMLFile instance on the same background colour as
            // the legend.
            kmz.SkiaSharpCopyrightLegend = copyrightBmp;

            //write the result to the desired zip location
            string newHrefString = FileNameCompatibility.MakeThisFileNameAcceptableToKMLMarkup(alternateFileName);
            // overwrite is passed straight through. SaveKMZ always passes false and handles
            // replacing an existing file itself, by deleting it and moving the new one in.
            kmz.Save(overwrite,newHrefString);

        }

        //Create the legend
        public static LegendType CreateLegendType(RasterFileSet grd, string colorMapName, string mapSupplementaryText, string fileName, string baseFilename, string alternateFileName, string forceColorLegend, string legendTitle, int numcolors, bool isThisALandMapRConcavePlanarConvexGrid) {
            // A colour table is built only for a non-empty colorMapName. Otherwise the legend
            // keeps whatever ColorMapTable it had when constructed.
            ColorMapTable actualColorMapTable = null;
            if(colorMapName != "") {
                actualColorMapTable = new ColorMapTable(colorMapName);
            }
            // The legend is decided by one long else-if chain, and the first matching test wins.
            // The first group matches forceColorLegend exactly. Later groups test the lower-cased
            // fileName with Contains or StartsWith, so a broader test placed earlier takes every
            // name it covers; a new rule must go above any test that would also match its names.
            // Only the forced group consults legendTitle.
            LegendType lt = new LegendType();
            lt.MapSupplementaryText = mapSupplementaryText;
            if (actualColorMapTable != null) {
                lt.ColorMapTable = actualColorMapTable;
            }

            // Rainbow and FiveMarkingsRainbow set identical legends. In the forced branches an
            // explicit legendTitle wins. Otherwise the title is baseFilename followed by
            // printUnits' units in parentheses, with Grid replacing baseFilename only when units
            // are present and baseFilename is blank.
            if(forceColorLegend == "Rainbow") {
                lt.legendName = Legends.FiveMarkingsRainbow;

                if (String.IsNullOrWhiteSpace(legendTitle)) {
                    if (String.IsNullOrWhiteSpace(grd.units)) {
                        lt.titleOfLegend = baseFilename + " (" + printUnits(grd.units) + ")";
                    } else if (String.IsNullOrWhiteSpace(baseFilename)) {
                        lt.titleOfLegend = "Grid (" + printUnits(grd.units) + ")";
                    } else {
                        lt.titleOfLegend = baseFilename + " (" + printUnits(grd.units) + ")";
                    }
                } else {
                    lt.titleOfLegend = legendTitle;
                }

                //FiveMarkingsRainbow legend always has five markings regardless of the number of colors
                lt.minValue = grd.Zlo;
                // The five markings sit at even quarters of the data range. With Zlo 10 and Zhi
                // 30, the markings are 10, 15, 20, 25 and 30.
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;

            } else if (forceColorLegend == "Electrical Conductivity") {
                lt.legendName = Legends.Electrical_Conductivity;
                lt.transparencyApplied = true;
                if (String.IsNullOrWhiteSpace(legendTitle)) {
                    lt.titleOfLegend = "Electrical Conductivity";
                } else {
                    lt.titleOfLegend = legendTitle;
                }
                lt.lowString = "Low";
                lt.midString = "Med";
                lt.upperString = "High";
                lt.transparencyApplied = true;

            } else if (forceColorLegend == "RedYellowGreen SYBEBEX Map") {
                // The zone legend gets only its name and title: no marking values and no word
                // labels.
                lt.legendName = Legends.SYBEBEX_MAP;
                lt.transparencyApplied = true;
                if (String.IsNullOrWhiteSpace(legendTitle)) {
                    lt.titleOfLegend = "SYBEBEX Zones";
                } else {
                    lt.titleOfLegend = legendTitle;
                }

            } else if (forceColorLegend == "BlackToWhite5Markings") {
                // Uses the same title and five-marking rules as the rainbow case, with the
                // black-to-white legend.
                lt.legendName = Legends.FiveMarkingsBlackAndWhite;

                if (String.IsNullOrWhiteSpace(legendTitle)) {
                    if (String.IsNullOrWhiteSpace(grd.units)) {
                        lt.titleOfLegend = baseFilename + " (" + printUnits(grd.units) + ")";
                    } else if (String.IsNullOrWhiteSpace(baseFilename)) {
                        lt.titleOfLegend = "Grid (" + printUnits(grd.units) + ")";
                    } else {
                        lt.titleOfLegend = baseFilename + " (" + printUnits(grd.units) + ")";
                    }
                } else {
                    lt.titleOfLegend = legendTitle;
                }

                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;

            } else if (forceColorLegend == "FiveMarkingsRainbow") {
                lt.legendName = Legends.FiveMarkingsRainbow;

                if (String.IsNullOrWhiteSpace(legendTitle)) {
                    if (String.IsNullOrWhiteSpace(grd.units)) {
                        lt.titleOfLegend = baseFilename + " (" + printUnits(grd.units) + ")";
                    } else if (String.IsNullOrWhiteSpace(baseFilename)) {
                        lt.titleOfLegend = "Grid (" + printUnits(grd.units) + ")";
                    } else {
                        lt.titleOfLegend = baseFilename + " (" + printUnits(grd.units) + ")";
                    }
                } else {
                    lt.titleOfLegend = legendTitle;
                }

                //FiveMarkingsRainbow legend always has five markings regardless of the number of colors
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;

            } else if (forceColorLegend == "LeafAreaPercentage") {
                //Put in an eleven marking rainbow legend
                lt.legendName = Legends.ElevenMarkingsRainbow;

                if (String.IsNullOrWhiteSpace(legendTitle)) {
                    if (String.IsNullOrWhiteSpace(grd.units)) {
                        lt.titleOfLegend = baseFilename + " (" + printUnits(grd.units) + ")";
                    } else if (String.IsNullOrWhiteSpace(baseFilename)) {
                        lt.titleOfLegend = "Grid (" + printUnits(grd.units) + ")";
                    } else {
                        lt.titleOfLegend = baseFilename + " (" + printUnits(grd.units) + ")";
                    }
                } else {
                    lt.titleOfLegend = legendTitle;
                }

                //ElevenMarkingsRainbow legend always has eleven markings.
                lt.minValue = 0.0;
                lt.value10 = 10.0;
                lt.value20 = 20.0;
                lt.value30 = 30.0;
                lt.value40 = 40.0;
                lt.midValue = 50.0;
                lt.value60 = 60.0;
                lt.value70 = 70.0;
                lt.value80 = 80.0;
                lt.value90 = 90.0;
                lt.upperValue = 100.0;
                lt.transparencyApplied = true;

            } else if (forceColorLegend == "SWATCAM10Zones") {
                // Only the legend and title are set for this scheme; no marking values.
                lt.legendName = Legends.SWATCAM10Zones;
                if (String.IsNullOrWhiteSpace(legendTitle)) {
                    if (String.IsNullOrWhiteSpace(grd.units)) {
                        lt.titleOfLegend = baseFilename + " (" + printUnits(grd.units) + ")";
                    } else if (String.IsNullOrWhiteSpace(baseFilename)) {
                        lt.titleOfLegend = "Grid (" + printUnits(grd.units) + ")";
                    } else {
                        lt.titleOfLegend = baseFilename + " (" + printUnits(grd.units) + ")";
                    }
                } else {
                    lt.titleOfLegend = legendTitle;
                }
                lt.transparencyApplied = true;

            } else if (forceColorLegend == "BayMap3Markings") {
                // The three-marking bay map forms still receive all five range values computed
                // from Zlo and Zhi.
                lt.legendName = Legends.BayMap3Markings;

                if (String.IsNullOrWhiteSpace(legendTitle)) {
                    if (String.IsNullOrWhiteSpace(grd.units)) {
                        lt.titleOfLegend = baseFilename + " (" + printUnits(grd.units) + ")";
                    } else if (String.IsNullOrWhiteSpace(baseFilename)) {
                        lt.titleOfLegend = "Grid (" + printUnits(grd.units) + ")";
                    } else {
                        lt.titleOfLegend = baseFilename + " (" + printUnits(grd.units) + ")";
                    }
                } else {
                    lt.titleOfLegend = legendTitle;
                }

                //3 Marking Bay Map has three markings
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;

            } else if (forceColorLegend == "BayMap3MarkingsContinuous") {
                lt.legendName = Legends.BayMap3MarkingsContinuous;

                if (String.IsNullOrWhiteSpace(legendTitle)) {
                    if (String.IsNullOrWhiteSpace(grd.units)) {
                        lt.titleOfLegend = baseFilename + " (" + printUnits(grd.units) + ")";
                    } else if (String.IsNullOrWhiteSpace(baseFilename)) {
                        lt.titleOfLegend = "Grid (" + printUnits(grd.units) + ")";
                    } else {
                        lt.titleOfLegend = baseFilename + " (" + printUnits(grd.units) + ")";
                    }
                } else {
                    lt.titleOfLegend = legendTitle;
                }

                //3 Marking Bay Map has three markings
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;

            } else if (forceColorLegend == "OMWhiteToBlack5MarkingsWhiteBorderLowMedHigh") {
                // Word labels Low, Med and High take the place of numeric markings here and in the
                // three-marking LowMedHigh case below.
                lt.legendName = Legends.OMWhiteToBlack5MarkingsWhiteBorderLowMedHigh;

                if (String.IsNullOrWhiteSpace(legendTitle)) {
                    if (String.IsNullOrWhiteSpace(grd.units)) {
                        lt.titleOfLegend = baseFilename + " (" + printUnits(grd.units) + ")";
                    } else if (String.IsNullOrWhiteSpace(baseFilename)) {
                        lt.titleOfLegend = "Grid (" + printUnits(grd.units) + ")";
                    } else {
                        lt.titleOfLegend = baseFilename + " (" + printUnits(grd.units) + ")";
                    }
                } else {
                    lt.titleOfLegend = legendTitle;
                }
                lt.lowString = "Low";
                lt.midString = "Med";
                lt.upperString = "High";
                lt.transparencyApplied = true;

            } else if (forceColorLegend == "BayMap3MarkingsLowMedHigh") {
                lt.legendName = Legends.BayMap3MarkingsLowMedHigh;

                if (String.IsNullOrWhiteSpace(legendTitle)) {
                    if (String.IsNullOrWhiteSpace(grd.units)) {
                        lt.titleOfLegend = baseFilename + " (" + printUnits(grd.units) + ")";
                    } else if (String.IsNullOrWhiteSpace(baseFilename)) {
                        lt.titleOfLegend = "Grid (" + printUnits(grd.units) + ")";
                    } else {
                        lt.titleOfLegend = baseFilename + " (" + printUnits(grd.units) + ")";
                    }
                } else {
                    lt.titleOfLegend = legendTitle;
                }
                lt.lowString = "Low";
                lt.midString = "Med";
                lt.upperString = "High";
                lt.transparencyApplied = true;

            } else if (forceColorLegend == "ManuallyPaintColorSchemeFromGDWWithFiveAnnotations") {
                // Both manually painted schemes receive the full five-value range; they differ
                // only in the legend constant chosen.
                lt.legendName = Legends.FiveMarkingsRainbowManuallyPaintColorSchemeFromGDWFiveAnnotations;
                if (String.IsNullOrWhiteSpace(legendTitle)) {
                    if (String.IsNullOrWhiteSpace(grd.units)) {
                        lt.titleOfLegend = baseFilename + " (" + printUnits(grd.units) + ")";
                    } else if (String.IsNullOrWhiteSpace(baseFilename)) {
                        lt.titleOfLegend = "Grid (" + printUnits(grd.units) + ")";
                    } else {
                        lt.titleOfLegend = baseFilename + " (" + printUnits(grd.units) + ")";
                    }
                } else {
                    lt.titleOfLegend = legendTitle;
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;

            } else if (forceColorLegend == "ManuallyPaintColorSchemeFromGDWWithThreeAnnotations") {
                lt.legendName = Legends.FiveMarkingsRainbowManuallyPaintColorSchemeFromGDWThreeAnnotations;
                if (String.IsNullOrWhiteSpace(legendTitle)) {
                    if (String.IsNullOrWhiteSpace(grd.units)) {
                        lt.titleOfLegend = baseFilename + " (" + printUnits(grd.units) + ")";
                    } else if (String.IsNullOrWhiteSpace(baseFilename)) {
                        lt.titleOfLegend = "Grid (" + printUnits(grd.units) + ")";
                    } else {
                        lt.titleOfLegend = baseFilename + " (" + printUnits(grd.units) + ")";
                    }
                } else {
                    lt.titleOfLegend = legendTitle;
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;

            } else if (fileName.ToLower().Contains("ndvi")) {
                // From here on the name decides the legend and legendTitle is not consulted. The
                // title is plain NDVI when units are blank, NDVI with units when only baseFilename
                // is blank, and baseFilename with units otherwise.
                lt.legendName = Legends.BayMap3Markings;

                if (String.IsNullOrWhiteSpace(grd.units)) {
                    lt.titleOfLegend = "NDVI";
                } else if (String.IsNullOrWhiteSpace(baseFilename)) {
                    lt.titleOfLegend = "NDVI" + " (" + printUnits(grd.units) + ")";
                } else {
                    lt.titleOfLegend = baseFilename + " (" + printUnits(grd.units) + ")";
                }

                //3 Marking Bay Map has three markings
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;

            } else if (numcolors == 10) {
                //SYBEBEX color template file
                lt.legendName = Legends.SYBEBEX_MAP;
                lt.transparencyApplied = true;
                lt.titleOfLegend = "SYBEBEX Zones";

            } else if (fileName.ToLower().Contains("hills")) {
                // The Hills title never uses baseFilename; units are added only when present.
                lt.legendName = Legends.Hills;
                if (String.IsNullOrWhiteSpace(grd.units)) {
                    lt.titleOfLegend = "Hills";
                } else {
                    lt.titleOfLegend = "Hills" + " (" + printUnits(grd.units) + ")";
                }

                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;

            } else if (fileName.ToLower().Contains("readily_available_water_afc")) {
                // The water-balance rules strip unit suffixes from baseFilename with
                // case-sensitive Replace. Readily_Available_Water_AFC-mm with units mm becomes
                // Readily_Available_Water_AFC (mm). A suffix in other casing stays in the title,
                // even though the match itself ignored case.
                lt.legendName = Legends.FiveMarkingsRainbow;

                if (String.IsNullOrWhiteSpace(grd.units)) {
                    lt.titleOfLegend = "RAW";
                } else if (String.IsNullOrWhiteSpace(baseFilename)) {
                    lt.titleOfLegend = "RAW" + " (" + printUnits(grd.units) + ")";
                } else {
                    lt.titleOfLegend = baseFilename.Replace("-mm", "") + " (" + printUnits(grd.units) + ")";
                }

                //FiveMarkingsRainbow legend always has five markings regardless of the number of colors
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;

            } else if (fileName.ToLower().Contains("readily_available_water_remaining")) {
                lt.legendName = Legends.FiveMarkingsRainbow;

                if (String.IsNullOrWhiteSpace(grd.units)) {
                    lt.titleOfLegend = "RAW";
                } else if (String.IsNullOrWhiteSpace(baseFilename)) {
                    lt.titleOfLegend = "RAW" + " (" + printUnits(grd.units) + ")";
                } else {
                    // For remaining water the whole stem is swapped:
                    // Readily_Available_Water_Remaining-mm becomes RAW_Remaining before the units
                    // are added.
                    lt.titleOfLegend = baseFilename.Replace("Readily_Available_Water_Remaining-mm", "RAW_Remaining") + " (" + printUnits(grd.units) + ")";
                }

                //FiveMarkingsRainbow legend always has five markings regardless of the number of colors
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;

            } else if (fileName.ToLower().Contains("total_available_water_afc")) {
                lt.legendName = Legends.FiveMarkingsRainbow;

                if (String.IsNullOrWhiteSpace(grd.units)) {
                    lt.titleOfLegend = "TAW";
                } else if (String.IsNullOrWhiteSpace(baseFilename)) {
                    lt.titleOfLegend = "TAW" + " (" + printUnits(grd.units) + ")";
                } else {
                    lt.titleOfLegend = baseFilename.Replace("-mm", "") + " (" + printUnits(grd.units) + ")";
                }

                //FiveMarkingsRainbow legend always has five markings regardless of the number of colors
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;

            } else if (fileName.ToLower().Contains("total_available_water_remaining")) {
                lt.legendName = Legends.FiveMarkingsRainbow;

                if (String.IsNullOrWhiteSpace(grd.units)) {
                    lt.titleOfLegend = "TAW";
                } else if (String.IsNullOrWhiteSpace(baseFilename)) {
                    lt.titleOfLegend = "TAW" + " (" + printUnits(grd.units) + ")";
                } else {
                    lt.titleOfLegend = baseFilename.Replace("Total_Available_Water_Remaining-mm", "TAW_Remaining") + " (" + printUnits(grd.units) + ")";
                }

                //FiveMarkingsRainbow legend always has five markings regardless of the number of colors
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;

            } else if (fileName.ToLower().Contains("ref_evapotranspiration")) {
                lt.legendName = Legends.FiveMarkingsRainbow;

                if (String.IsNullOrWhiteSpace(grd.units)) {
                    lt.titleOfLegend = "Ref ET";
                } else if (String.IsNullOrWhiteSpace(baseFilename)) {
                    lt.titleOfLegend = "Ref ET" + " (" + printUnits(grd.units) + ")";
                } else {
                    // Strips -mm_per_day, so Ref_Evapotranspiration-mm_per_day with units mm/day
                    // becomes Ref_Evapotranspiration (mm/day).
                    lt.titleOfLegend = baseFilename.Replace("-mm_per_day", "") + " (" + printUnits(grd.units) + ")";
                }

                //FiveMarkingsRainbow legend always has five markings regardless of the number of colors
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;

            } else if (fileName.ToLower().Contains("plant_available_water") || fileName.ToLower().Contains("plantavailable_water")) {
                // Two spellings of the name are accepted, with and without the underscore after
                // plant.
                lt.legendName = Legends.FiveMarkingsRainbowManuallyPaintColorSchemeFromGDWThreeAnnotations;

                if (String.IsNullOrWhiteSpace(grd.units)) {
                    lt.titleOfLegend = "PAW";
                } else if (String.IsNullOrWhiteSpace(baseFilename)) {
                    lt.titleOfLegend = "PAW" + " (" + printUnits(grd.units) + ")";
                } else {
                    lt.titleOfLegend = baseFilename.Replace("-mm", "") + " (" + printUnits(grd.units) + ")";
                }

                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;

            } else if (fileName.ToLower().Contains("daysuntil_wilting_point") || fileName.ToLower().Contains("days_until_wilting_point") || fileName.ToLower().Contains("days_to_wp") || fileName.ToLower().Contains("daysto_wp")) {
                // Four spellings of the days-to-wilting-point name lead to the same legend, and
                // -days is removed from baseFilename for the title.
                lt.legendName = Legends.FiveMarkingsRainbowManuallyPaintColorSchemeFromGDWThreeAnnotations;

                if (String.IsNullOrWhiteSpace(grd.units)) {
                    lt.titleOfLegend = "D2W";
                } else if (String.IsNullOrWhiteSpace(baseFilename)) {
                    lt.titleOfLegend = "D2W" + " (" + printUnits(grd.units) + ")";
                } else {
                    lt.titleOfLegend = baseFilename.Replace("-days", "") + " (" + printUnits(grd.units) + ")";
                }

                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;

            } else if (fileName.ToLower().Contains("volumetric_water_content-%vol")) {
                // The %vol form is tested before the -mm form, and both before the general
                // water_content test further down. Each volumetric file therefore has its own
                // suffix stripped.
                lt.legendName = Legends.FiveMarkingsRainbowManuallyPaintColorSchemeFromGDWThreeAnnotations;

                if (String.IsNullOrWhiteSpace(grd.units)) {
                    lt.titleOfLegend = "VWC";
                } else if (String.IsNullOrWhiteSpace(baseFilename)) {
                    lt.titleOfLegend = "VWC" + " (" + printUnits(grd.units) + ")";
                } else {
                    lt.titleOfLegend = baseFilename.Replace("-%Vol", "") + " (" + printUnits(grd.units) + ")";
                }

                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;

            } else if (fileName.ToLower().Contains("volumetric_water_content-mm")) {
                lt.legendName = Legends.FiveMarkingsRainbowManuallyPaintColorSchemeFromGDWThreeAnnotations;

                if (String.IsNullOrWhiteSpace(grd.units)) {
                    lt.titleOfLegend = "VWC";
                } else if (String.IsNullOrWhiteSpace(baseFilename)) {
                    lt.titleOfLegend = "VWC" + " (" + printUnits(grd.units) + ")";
                } else {
                    lt.titleOfLegend = baseFilename.Replace("-mm", "") + " (" + printUnits(grd.units) + ")";
                }

                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;

            } else if (fileName.ToLower().Contains("water_holding_capacity")) {
                lt.legendName = Legends.FiveMarkingsRainbowManuallyPaintColorSchemeFromGDWThreeAnnotations;

                if (String.IsNullOrWhiteSpace(grd.units)) {
                    lt.titleOfLegend = "Water Holding Capacity";
                } else if (String.IsNullOrWhiteSpace(baseFilename)) {
                    lt.titleOfLegend = "Water Holding Capacity" + " (" + printUnits(grd.units) + ")";
                } else {
                    lt.titleOfLegend = baseFilename + " (" + printUnits(grd.units) + ")";
                }

                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;

            } else if (fileName.ToLower().Contains("avail_water_total")) {
                // This test must stay above the shorter avail_water test, which would otherwise
                // match these names first.
                lt.legendName = Legends.FiveMarkingsRainbowManuallyPaintColorSchemeFromGDWThreeAnnotations;

                if (String.IsNullOrWhiteSpace(grd.units)) {
                    lt.titleOfLegend = "Available Water Total";
                } else if (String.IsNullOrWhiteSpace(baseFilename)) {
                    lt.titleOfLegend = "Available Water Total" + " (" + printUnits(grd.units) + ")";
                } else {
                    lt.titleOfLegend = baseFilename + " (" + printUnits(grd.units) + ")";
                }

                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;

            } else if (fileName.ToLower().Contains("avail_water")) {
                lt.legendName = Legends.FiveMarkingsRainbowManuallyPaintColorSchemeFromGDWThreeAnnotations;

                if (String.IsNullOrWhiteSpace(grd.units)) {
                    lt.titleOfLegend = "Available Water";
                } else if (String.IsNullOrWhiteSpace(baseFilename)) {
                    lt.titleOfLegend = "Available Water" + " (" + printUnits(grd.units) + ")";
                } else {
                    lt.titleOfLegend = baseFilename + " (" + printUnits(grd.units) + ")";
                }

                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;

            } else if (fileName.ToLower().Contains("water_content")) {
                lt.legendName = Legends.FiveMarkingsRainbowManuallyPaintColorSchemeFromGDWThreeAnnotations;

                if (String.IsNullOrWhiteSpace(grd.units)) {
                    lt.titleOfLegend = "Water Content";
                } else if (String.IsNullOrWhiteSpace(baseFilename)) {
                    lt.titleOfLegend = "Water Content" + " (" + printUnits(grd.units) + ")";
                } else {
                    lt.titleOfLegend = baseFilename + " (" + printUnits(grd.units) + ")";
                }

                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;

            } else if (fileName.ToLower().Contains("vmc-fc")) {
                // StandardLegend sets the legend, a captioned title and the five range values in a
                // single call.
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbowManuallyPaintColorSchemeFromGDWFiveAnnotations, "Field Capacity");

            } else if (fileName.ToLower().Contains("vmc-wp")) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbowManuallyPaintColorSchemeFromGDWFiveAnnotations, "Wilting Point");

            } else if (fileName.ToLower().Contains("vmc-asatdate")) {
                // Month and day come from the file name. calculateMonthAndDayFromFilename throws
                // when no month token is found; the exception is not handled here or in CreateKmz,
                // and SaveKMZ catches and logs it and returns false.
                lt.legendName = Legends.FiveMarkingsRainbowManuallyPaintColorSchemeFromGDWFiveAnnotations;

                (string month, string day) = calculateMonthAndDayFromFilename(fileName.ToLower());
                if (String.IsNullOrWhiteSpace(grd.units)) {
                    lt.titleOfLegend = "Volumetric Water Content " + month + " " + day;
                } else {
                    lt.titleOfLegend = "Volumetric Water Content " + month + " " + day + " (" + printUnits(grd.units) + ")";
                }

                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;

            } else if (fileName.ToLower().Contains("yield")) {
                // The remaining single-call rules differ only in legend constant and caption.
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbowManuallyPaintColorSchemeFromGDWThreeAnnotations, "Yield");

            } else if (fileName.ToLower().Contains("as applied")) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "As Applied");

            } else if (fileName.ToLower().Contains("bay map")) {
                // Bay map, NIR and organic matter grids use word labels. Their titles fall back to
                // a fixed caption when either units or baseFilename is blank, and otherwise use
                // baseFilename without units.
                lt.legendName = Legends.BayMap3MarkingsLowMedHigh;

                if (String.IsNullOrWhiteSpace(grd.units)) {
                    lt.titleOfLegend = "NDVI";
                } else if (String.IsNullOrWhiteSpace(baseFilename)) {
                    lt.titleOfLegend = "NDVI";
                } else {
                    lt.titleOfLegend = baseFilename;
                }

                //3 Marking Bay Map has three markings
                lt.lowString = "Low";
                lt.midString = "Med";
                lt.upperString = "High";
                lt.transparencyApplied = true;

            } else if (fileName.ToLower().Contains("nir")) {
                lt.legendName = Legends.OMWhiteToBlack5MarkingsWhiteBorderLowMedHigh;

                if (String.IsNullOrWhiteSpace(grd.units)) {
                    lt.titleOfLegend = "NIR";
                } else if (String.IsNullOrWhiteSpace(baseFilename)) {
                    lt.titleOfLegend = "NIR";
                } else {
                    lt.titleOfLegend = baseFilename;
                }

                lt.lowString = "Low";
                lt.midString = "Med";
                lt.upperString = "High";
                lt.transparencyApplied = true;

            } else if (fileName.ToLower().Contains("om map") || fileName.ToLower().Contains("organic matter")) {
                lt.legendName = Legends.OMWhiteToBlack5MarkingsWhiteBorderLowMedHigh;

                if (String.IsNullOrWhiteSpace(grd.units)) {
                    lt.titleOfLegend = "Organic Matter";
                } else if (String.IsNullOrWhiteSpace(baseFilename)) {
                    lt.titleOfLegend = "Organic Matter";
                } else {
                    lt.titleOfLegend = baseFilename;
                }

                lt.lowString = "Low";
                lt.midString = "Med";
                lt.upperString = "High";
                lt.transparencyApplied = true;

            } else if (fileName.ToLower().Contains("aspect")) {
                StandardLegend(lt, grd, grd.units, Legends.Aspect, "Aspect");

            } else if (fileName.ToLower().StartsWith("Available_Water-cm_cm-".ToLower())) {
                // Each StartsWith rule lower-cases both sides, so these mixed-case prefixes match
                // names in any casing, but only at the very start of fileName.
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbowManuallyPaintColorSchemeFromGDWFiveAnnotations, "Available Water");

            } else if (fileName.ToLower().StartsWith("Available_Water-mm_30cm-".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbowManuallyPaintColorSchemeFromGDWFiveAnnotations, "Available Water");

            } else if (fileName.ToLower().StartsWith("Available_Water-mm_100mm-".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbowManuallyPaintColorSchemeFromGDWFiveAnnotations, "Available Water");

            } else if (fileName.ToLower().StartsWith("Field_Capacity-%Vol-".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Field Capacity");

            } else if (fileName.ToLower().StartsWith("Matric_Bulk_Density-g_cm3-".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Matric Bulk Density");

            } else if (fileName.ToLower().StartsWith("InfiltrationPaper-mm_hr-".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Infiltration");

            } else if (fileName.ToLower().StartsWith("Infiltration-mm_hr-".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Infiltration");

            } else if (fileName.ToLower().StartsWith("Saturation-%Vol-".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Saturation");

            } else if (fileName.ToLower().StartsWith("Texture_Class-nogrd.units-".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Texture Class");

            } else if (fileName.ToLower().StartsWith("WiltingPoint-%Vol-".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Wilting Point");

            } else if (fileName.ToLower().StartsWith("Available_Water_Holding_Capacity-in_ft-".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Available Water Holding Capacity");

            } else if (fileName.ToLower().StartsWith("Available_Water_Holding_Capacity-mm_30cm-".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Available Water Holding Capacity");

            } else if (fileName.ToLower().StartsWith("0-0-60_".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "0-0-60");

            } else if (fileName.ToLower().StartsWith("NTot (0-24)_".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "n Nitrogen");

            } else if (fileName.ToLower().StartsWith("11-52-0_".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "11-52-0");

            } else if (fileName.ToLower().StartsWith("18-46-0_".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "18-46-0");

            } else if (fileName.ToLower().StartsWith("46-0-0".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "46-0-0");

            } else if (fileName.ToLower().StartsWith("Acres_".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Acres Yield Goal");

            } else if (fileName.ToLower().StartsWith("Altitude_".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Altitude");
            } else if (fileName.ToLower().StartsWith("237.578_".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Altitude");

            } else if (fileName.ToLower().StartsWith("AW_".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Available Water");
            } else if (fileName.ToLower().StartsWith("AWHCIN_".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Available Water Holding Capacity");

            } else if (fileName.ToLower().StartsWith("AWHCMM_".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Available Water Holding Capacity");

            } else if (fileName.ToLower().StartsWith("CEC_".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "CEC");

            } else if (fileName.ToLower().StartsWith("Curve_".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Curve Elevation");

            } else if (fileName.ToLower().StartsWith("Depth_".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Depth");

            } else if (fileName.ToLower().StartsWith("EC_Ratio_".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "EC Ratio");

            } else if (fileName.ToLower().StartsWith("Elevation_".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Elevation");

            } else if (fileName.ToLower().StartsWith("FC_".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Field Capacity");

            } else if (fileName.ToLower().StartsWith("InfiltrationPaper_".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Infiltration");

            } else if (fileName.ToLower().StartsWith("InfiltrationProgram_".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Infiltration");

            } else if (fileName.ToLower().StartsWith("IR_".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "IR");

            } else if (fileName.ToLower().StartsWith("Lidar Import_".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Lidar Elevation");
            } else if (fileName.ToLower().StartsWith("Lidar".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Lidar Elevation");

            } else if (fileName.ToLower().StartsWith("MBD_".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Matric Bulk Density");

            } else if (fileName.ToLower().StartsWith("GKT_IDX_".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Mod");

            } else if (fileName.ToLower().StartsWith("N(N1-N2)_".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Nitrogen 0-24");

            } else if (fileName.ToLower().StartsWith("N fert lb_".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "N2 Rec lbs");

            } else if (fileName.ToLower().StartsWith("PO_".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Olsen Phosphorus");

            } else if (fileName.ToLower().StartsWith("OM_".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Organic Matter");

            } else if (fileName.ToLower().StartsWith("OM_Ratio_".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "OM Ratio");

            } else if (fileName.ToLower().StartsWith("P1_".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "P1");

            } else if (fileName.ToLower().StartsWith("pH_".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "pH");

            } else if (fileName.ToLower().StartsWith("K ppm_".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Potassium");

            } else if (fileName.ToLower().StartsWith("Red_".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Red");

            } else if (fileName.ToLower().StartsWith("Sample Nbr_".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Sample Number");

            } else if (fileName.ToLower().StartsWith("SATN_".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Saturation by Vol");

            } else if (fileName.ToLower().StartsWith("S fert lb_".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "SFertLbRec");

            } else if (fileName.ToLower().StartsWith("Red_".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Red");

            } else if (fileName.ToLower().StartsWith("Slope_".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Slope");

            } else if (fileName.ToLower().StartsWith("Soil _pH_1_".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Soil pH_1");

            } else if (fileName.ToLower().StartsWith("Soil_Nitr__".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Soil Nitrogen");

            } else if (fileName.ToLower().StartsWith("Soil_P1_pp_".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Soil P1_pp");

            } else if (fileName.ToLower().StartsWith("Salt 1_".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Soluble Salts 0-6");

            } else if (fileName.ToLower().StartsWith("Salt 2_".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Soluble Salts 6-24");

            } else if (fileName.ToLower().StartsWith("S1 lb_".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Sulfur 0-6");

            } else if (fileName.ToLower().StartsWith("S2 lb_".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Sulfur 6-24");

            } else if (fileName.ToLower().StartsWith("Temp_".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Temp");

            } else if (fileName.ToLower().StartsWith("TC_".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Texture Class");

            } else if (fileName.ToLower().StartsWith("Deep_".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Veris Deep");

            } else if (fileName.ToLower().StartsWith("Norm Deep_".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Veris Norm Deep");

            } else if (fileName.ToLower().StartsWith("Norm Surf_".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Veris Norm Surface");

            } else if (fileName.ToLower().StartsWith("Shallow_".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Veris Surface");
            } else if (fileName.ToLower().StartsWith("Surface_".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Veris Surface");

            } else if (fileName.ToLower().StartsWith("Wilting Point_".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Wilting Point by Volume");

            } else if (fileName.ToLower().StartsWith("Y1d1_".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Y1d1 Yield Goal");

            } else if (fileName.ToLower().StartsWith("Yield Goal_".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Yield Goal");

            } else if (fileName.ToLower().StartsWith("Zn ppm_".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Zinc");

            } else if (fileName.ToLower().Contains("Harvesting_HarvestMoisture.grd".ToLower())) {
                // Harvesting_HarvestMoisture.grd is tested before the shorter
                // _HarvestMoisture.grd. Harvesting files get the plain rainbow, and other
                // harvest-moisture files get the painted scheme.
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Harvest Moisture");

            } else if (fileName.ToLower().Contains("_HarvestMoisture.grd".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbowManuallyPaintColorSchemeFromGDWThreeAnnotations, "Harvest Moisture");

            } else if (fileName.ToLower().Contains("Fertilizing_ApplicationRateVolumeActual.grd".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Fert Appld VRA");

            } else if (fileName.ToLower().Contains("Spraying_ApplicationRateVolumeActual.grd".ToLower())) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbow, "Applied Spray VRA");

            } else if (fileName.ToLower().Contains("_ApplicationRateVolumeActual.grd".ToLower())) {
                // Other application-rate files get a caption from their own name:
                // Field12_Corn_ApplicationRateVolumeActual.grd becomes Field12 Corn VRA.
                string titleofLegend = GetFieldViewLegendTitle(fileName) + " VRA";
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbowManuallyPaintColorSchemeFromGDWThreeAnnotations, titleofLegend);

            } else if (fileName.ToLower().Contains("watersheds")) {
                // Terrain products each have a dedicated legend constant, captioned through
                // StandardLegend.
                StandardLegend(lt, grd, grd.units, Legends.Watershed, "Watersheds");

            } else if (fileName.ToLower().Contains("slope")) {
                StandardLegend(lt, grd, grd.units, Legends.Slope, "Slope");

            } else if (fileName.ToLower().Contains("flowaccumulation")) {
                StandardLegend(lt, grd, grd.units, Legends.FlowAccumulation, "Flow Accumulation");

            } else if (fileName.ToLower().Contains("topofeatures")) {
                StandardLegend(lt, grd, grd.units, Legends.TopographicalFeatures, "Topo Features");

            } else if (fileName.ToLower().Contains("depressions")) {
                StandardLegend(lt, grd, grd.units, Legends.Depressions, "Depressions");
            } else if (fileName.ToLower().Contains("lmf") | isThisALandMapRConcavePlanarConvexGrid) {
                lt.legendName = Legends.LandMapR;

                lt.transparencyApplied = true;
                lt.lowString = "Dep.";
                lt.midString = "Midslopes";
                lt.upperString = "Hills";
                lt.titleOfLegend = "LandMapR Topography Modelling";
            } else if (fileName.ToLower().Contains("lidar") || fileName.ToLower().Contains("elevation")) {
                // Elevation uses a fixed caption, adds units only when present, and takes the five
                // values from the grid's range.
                lt.legendName = Legends.Elevation;
                if (String.IsNullOrWhiteSpace(grd.units)) {
                    lt.titleOfLegend = "Field Elevation";
                } else {
                    lt.titleOfLegend = "Field Elevation" + " (" + printUnits(grd.units) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;

            } else if (alternateFileName == "Electrical Conductivity") {
                // The only rule keyed on alternateFileName. SaveKMZ passes the sanitised grid name
                // there, so this matches only a grid with that name.
                lt.legendName = Legends.Electrical_Conductivity;
                lt.transparencyApplied = true;
                lt.lowString = "Low";
                lt.midString = "Med";
                lt.upperString = "High";
                lt.titleOfLegend = "Electrical Conductivity";

            } else if (fileName.ToLower().Contains("dayofyear")) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbowManuallyPaintColorSchemeFromGDWThreeAnnotations, "Day of Year");

            } else if (fileName.ToLower().Contains("vehiclespeed")) {
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbowManuallyPaintColorSchemeFromGDWThreeAnnotations, "Vehicle Speed");

            } else if (fileName.ToLower().Contains("seedrateactual") || fileName.ToLower().Contains("seedratemassactual")) {
                // Seed-rate files reuse the name-derived caption with SRA appended.
                string titleofLegend = GetFieldViewLegendTitle(fileName) + " SRA";
                StandardLegend(lt, grd, grd.units, Legends.FiveMarkingsRainbowManuallyPaintColorSchemeFromGDWThreeAnnotations, titleofLegend);

            } else {
                // Fallback for any name no earlier rule matched. The title is the trimmed
                // baseFilename, or Grid when it is blank, with printUnits' units in parentheses
                // only when units are present.
                lt.legendName = Legends.FiveMarkingsRainbow;
                if (String.IsNullOrWhiteSpace(baseFilename)) {
                    if (String.IsNullOrWhiteSpace(grd.units)) {
                        lt.titleOfLegend = "Grid";
                    } else {
                        lt.titleOfLegend = "Grid" + " (" + printUnits(grd.units) + ")";
                    }
                } else {
                    if (String.IsNullOrWhiteSpace(grd.units)) {
                        lt.titleOfLegend = baseFilename.Trim();
                    } else {
                        lt.titleOfLegend = baseFilename.Trim() + " (" + printUnits(grd.units) + ")";
                    }
                }

                //FiveMarkingsRainbow legend always has five markings regardless of the number of colors
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;

            }

            //Cleanup null and infinite values because SkiaSharp will crash in this case.
            if (lt.minValue == double.MinValue || lt.minValue == double.MaxValue || lt.minValue == float.MinValue || lt.minValue == float.MaxValue) {
                if (lt.upperValue == double.MinValue || lt.upperValue == double.MaxValue || lt.upperValue == float.MinValue || lt.upperValue == float.MaxValue) {

                    lt.minValue = 0.0;
                    lt.midValue = 0.0;
                    lt.upperValue = 0.0;
                    lt.minMidValue = 0.0;
                    lt.midUpperValue = 0.0;
                }
            }

            return lt;
        }

        //Make this file name when exported to KMZ
        private static string GetFieldViewLegendTitle(string fileName) {
            // Splits on underscores, drops every part ending in .grd (case-sensitive, so .GRD
            // stays) and joins the rest with spaces. Trim removes the space added after the last
            // kept part. A name with no underscore that ends in .grd yields an empty string.
            string[] parts = fileName.Split('_');
            string titleofLegend = string.Empty;
            foreach (var p in parts) {
                if (!p.EndsWith(".grd")) {
                    titleofLegend += p + " ";
                }
            }
            titleofLegend = titleofLegend.Trim();
            return titleofLegend;
        }

        public static string printUnits(string units) {
            // Trims the units and maps exactly percent to %; other spellings such as Percent are
            // only trimmed. units must not be null, because Trim is called on it directly.
            if (units.Trim() == "percent") {
                return "%";
            }
            return units.Trim();

        }

        /// <summary>
        /// Shared by the single-call rules. It sets the legend, the caption with units in
        /// parentheses when units are present, and the five range values from Zlo and Zhi. Units
        /// are only trimmed here, not passed through printUnits, so percent is shown as written.
        /// </summary>
        private static void StandardLegend(LegendType lt, RasterFileSet grd, string units, Legends legend, string legendTitle) {
            lt.legendName = legend;

            if (String.IsNullOrWhiteSpace(units)) {
                lt.titleOfLegend = legendTitle;
            } else {
                lt.titleOfLegend = legendTitle + " (" + units.Trim() + ")";
            }
            lt.minValue = grd.Zlo;
            lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
            lt.upperValue = grd.Zhi;
            lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
            lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
            lt.transparencyApplied = true;
        }


        public static (string month, string day) calculateMonthAndDayFromFilename(string fileName) {
            string month = String.Empty;
            string day = String.Empty;
            // Tests for the month tokens -jan- through -dec- in that fixed order on the
            // lower-cased name, and throws when none is present.
            if (fileName.ToLower().Contains("-jan-")) {
                month = "Jan";
            } else if (fileName.ToLower().Contains("-feb-")) {
                month = "Feb";
            } else if (fileName.ToLower().Contains("-mar-")) {
                month = "Mar";
            } else if (fileName.ToLower().Contains("-apr-")) {
                month = "Apr";
            } else if (fileName.ToLower().Contains("-may-")) {
                month = "May";
            } else if (fileName.ToLower().Contains("-jun-")) {
                month = "Jun";
            } else if (fileName.ToLower().Contains("-jul-")) {
                month = "Jul";
            } else if (fileName.ToLower().Contains("-aug-")) {
                month = "Aug";
            } else if (fileName.ToLower().Contains("-sep-")) {
                month = "Sep";
            } else if (fileName.ToLower().Contains("-oct-")) {
                month = "Oct";
            } else if (fileName.ToLower().Contains("-nov-")) {
                month = "Nov";
            } else if (fileName.ToLower().Contains("-dec-")) {
                month = "Dec";
            } else {
                throw new Exception("Can't determine the month from the grid filename. You need to have something like '-Jul-' in the filename so the month can be determined.");
            }

            // The day is taken through the helper with the pattern \-(\d+), applied to the whole
            // lower-cased name, so the first hyphen followed by digits anywhere in it supplies the
            // day.
            day = Helper.SimpleRegex.firstGroupMatchJustLikeInPerl(fileName.ToLower(), @"\-(\d+)");

            return (month, day);
        }

        /// <summary>
        /// Loads the grid at sourceGridPath, places it in the given UTM zone and hemisphere, and
        /// exports it through CreateKmz into a temporary folder. It then moves the result to
        /// destinationKMZPath. Returns true only once that move has succeeded. A failed
        /// CreatePointFabric returns false without writing anything, and any exception is logged
        /// and also gives false.
        /// </summary>
        public static bool SaveKMZ(ICRDataContext dataContext, string sourceGridPath, string destinationKMZPath, int utmZone, bool isNorth, string colorMapName, string mapSupplementaryText, string forceColorLegend, string legendTitle) {

            //Grd KMZ's always overwritten
            Logger log = LogManager.GetCurrentClassLogger();
            // Set only after the finished file has been moved into place.
            bool outputGrdKZMExisted = false;
            try {
                string dir = System.IO.Path.GetDirectoryName(sourceGridPath);
                string origFilename = System.IO.Path.GetFileName(sourceGridPath);
                string grdOriginalFilename = System.IO.Path.GetFileNameWithoutExtension(sourceGridPath); 
                // The sanitised grid name becomes alternateFileName for CreateKmz, which hands it
                // to the legend rules and to Save.
                grdOriginalFilename = FileNameCompatibility.MakeThisFileNameAcceptableToKMLMarkup(grdOriginalFilename);
                // The destination is sanitised too, so the file lands at the transformed path
                // rather than the exact one passed in.
                destinationKMZPath = FileNameCompatibility.MakeThisFileNameAcceptableToKMLMarkup(destinationKMZPath);
                string destPath = System.IO.Path.GetDirectoryName(destinationKMZPath);
                string destFileNameKMZ = System.IO.Path.GetFileName(destinationKMZPath);
                string destFileNameKMLPNG = System.IO.Path.GetFileNameWithoutExtension(destFileNameKMZ);//only filenames have been defrobbed no need to do it again

                // A new Guid-named folder under the daily temp directory gives each call its own
                // empty folder, so CreateKmz can run with overwrite false.
                string tempDirectory = System.IO.Path.Combine(dataContext.TempDirectoryDaily.ToString(), Guid.NewGuid().ToString());
                System.IO.Directory.CreateDirectory(tempDirectory);
                // The move later expects the package at tempDirectory under destFileNameKMZ, which
                // is also the name the grdFile is constructed with just below.
                string tempPath = System.IO.Path.Combine(tempDirectory, destFileNameKMZ);
                grdFile grd = new grdFile(dir, origFilename, destFileNameKMZ);
                // When the point fabric cannot be created, nothing is exported and the method
                // returns false.
                if (grd.CreatePointFabric()) {

                    // LoadUTM must run after CreatePointFabric and before CreateKmz, whose
                    // coordinate conversions go through the point fabric.
                    grd.pointfabric.LoadUTM(utmZone, isNorth);
                    grd.CreateKmz(tempDirectory, false, grdOriginalFilename, colorMapName, mapSupplementaryText, forceColorLegend, legendTitle);
                    FilePaths_Helper.MakeFoldersIfTheyDontExist(destPath);
                    FilePaths_Helper.MakeFoldersIfTheyDontExist(destinationKMZPath);
                    // Replacement is done as delete-then-move because File.Move without an
                    // overwrite flag throws when the target already exists.
                    if (File.Exists(destinationKMZPath)) {
                        File.Delete(destinationKMZPath);
                    }
                    File.Move(tempPath, destinationKMZPath);
                    outputGrdKZMExisted = true;
                }
                try {
                    // Directory.Delete without the recursive flag removes only an empty folder.
                    // Any error here is ignored, so a leftover temp folder does not turn a
                    // finished export into a failure.
                    Directory.Delete(tempDirectory);
                } catch {
                }
                // Logged after every attempt that did not throw, including one where the point
                // fabric could not be created.
                log.Trace(Hostname.Is() + ": Save KMZ to : " + destFileNameKMZ);
            } catch (Exception ex) {
                log.Error($"Error7623233223 in SaveKMZ {ex}");
            }
            return outputGrdKZMExisted;
        }



    }
}
