using BitFaster.Caching.Lru;
using RenraTec.Helper;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Urho;
using Urho.Resources;
using static SkiaSharp.SKColors;
using static System.Math;
using RenraTec.GIS.MultiKMZExport;

#pragma warning disable S125 // Sections of code should not be commented out
#pragma warning disable S1135 // Track uses of "TODO" tags
#pragma warning disable S2952 // Classes should "Dispose" of members from the classes' own "Dispose" methods

namespace RenraTec.TD
{
    /// <summary>
    /// Class Layer.
    /// </summary>
    /// <seealso cref="UrhoSkiaBase" />
    public class Layer : UrhoSkiaBase
    {
        #region Fields
        private bool isDisposed = false;

        #endregion Fields

        #region Properties
        /// <summary>
        /// Gets or sets the layer path.
        /// </summary>
        /// <value>The layer path.</value>
        public string LayerPath { get; set; }

        /// <summary>
        /// Gets or sets the last write time.
        /// </summary>
        /// <value>The last write time.</value>
        public DateTime LastWriteTime { get; set; }

        /// <summary>
        /// Gets or sets the texture image.
        /// </summary>
        /// <value>The texture image.</value>
        public byte[] TextureImage { get; set; }

        /// <summary>
        /// Gets or sets the grid image.
        /// </summary>
        /// <value>The grid image.</value>
        public float[,] GridImage { get; set; }

        /// <summary>
        /// Gets or sets the bitmap.
        /// </summary>
        /// <value>The bitmap.</value>
        public SKBitmap Bitmap { get; set; }

        /// <summary>
        /// Gets or sets the legend image.
        /// </summary>
        /// <value>The legend image.</value>
        public byte[] LegendImage { get; set; }

        /// <summary>
        /// Gets or sets the logo image.
        /// </summary>
        /// <value>The logo image.</value>
        public byte[] LogoImage { get; set; }

        /// <summary>
        /// Gets or sets the copyright image.
        /// </summary>
        /// <value>The copyright image.</value>
        public byte[] CopyrightImage { get; set; }


        /// <summary>
        /// Gets or sets the latitude north.
        /// </summary>
        /// <value>The latitude north.</value>
        public double LatitudeNorth { get; set; } = double.MinValue;

        /// <summary>
        /// Gets or sets the latitude south.
        /// </summary>
        /// <value>The latitude south.</value>
        public double LatitudeSouth { get; set; } = double.MaxValue;

        /// <summary>
        /// Gets or sets the longitude west.
        /// </summary>
        /// <value>The longitude west.</value>
        public double LongitudeWest { get; set; } = double.MaxValue;

        /// <summary>
        /// Gets or sets the longitude east.
        /// </summary>
        /// <value>The longitude east.</value>
        public double LongitudeEast { get; set; } = double.MinValue;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is UTM.
        /// </summary>
        /// <value><c>true</c> if this instance is UTM; otherwise, <c>false</c>.</value>
        public bool IsUTM { get; set; }

        /// <summary>
        /// Gets or sets the opacity.
        /// </summary>
        /// <value>The opacity.</value>
        public uint Opacity { get; set; }

        /// <summary>
        /// Gets or sets the flags.
        /// </summary>
        /// <value>The flags.</value>
        public List<(CRPoint Point, SKColor Color, float label, string text)> Flags { get; set; } = new List<(CRPoint Point, SKColor Color, float label, string text)>();

        /// <summary>
        /// Gets or sets the units.
        /// </summary>
        /// <value>The units.</value>
        public string Units { get; set; }

        #endregion Properties

        #region Contructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Layer"/> class.
        /// </summary>
        /// <param name="layerPath">The layer path.</param>
        /// <param name="opacity">The opacity.</param>
        /// <param name="latitudeNorth">The latitude north.</param>
        /// <param name="latitudeSouth">The latitude south.</param>
        /// <param name="longitudeWest">The longitude west.</param>
        /// <param name="longitudeEast">The longitude east.</param>
        public Layer(string layerPath, uint opacity, SKColor sceneBackColor,
            double latitudeNorth = double.MinValue,
            double latitudeSouth = double.MaxValue,
            double longitudeWest = double.MaxValue,
            double longitudeEast = double.MinValue)
        {
            LayerPath = layerPath;
            // LayerSet compares this timestamp with the file's current one to decide whether its
            // cached LayerUrho is stale, so it must be read from the same path used as the cache
            // key.
            LastWriteTime = File.GetLastWriteTime(layerPath);

            // Any exception from a loader is swallowed, so a bad file yields a Layer whose
            // TextureImage stays null; LayerSet skips null textures when blending and caching.
            try
            {
                // The extension picks the loader; any extension other than .kmz, .kml or .shp goes
                // to the raster loader, which sets nothing but Opacity for types it does not
                // recognise.
                string extension = Path.GetExtension(layerPath).ToLowerInvariant();

                switch (extension)
                {
                    case ".kmz":
                    case ".kml":
                        // The caller's bounds are applied first; any ground overlay or rendered
                        // geometry in the KMZ can only widen them, because AddBounds never
                        // shrinks.
                        LoadLayerFromKMZFile(layerPath, opacity, sceneBackColor, latitudeNorth, latitudeSouth, longitudeWest, longitudeEast);
                        break;
                    case ".shp":
                        // might be just flags
                        LoadLayerFromShapeFile(layerPath, opacity);
                        break;
                    default:
                        // .bmp .tif .grd file types
                        LoadLayerFromRasterFile(layerPath, opacity, sceneBackColor);
                        break;
                }
            }
            catch
            {
                // Bad Layer - Don't initialize with textureformat so that
                //   creation of textures or images (on UI Thread) will fail.
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Layer"/> class.
        /// </summary>
        public Layer(List<GIS.CRGIS_Image> imageFlags)
        {
            // A fresh GUID as LayerPath keeps this flags-only layer from colliding with any
            // file-backed entry in LayerSet.LayerCache; File.GetLastWriteTime on it refers to no
            // real file.
            LayerPath = Guid.NewGuid().ToString();
            LastWriteTime = DateTime.UtcNow;
            Flags = new List<(CRPoint Point, SKColor Color, float label, string text)>();

            foreach (var image in imageFlags)
            {
                // The height is kept both as the numeric label and as text with one decimal, for
                // example 12.34 becomes "12.3".
                Flags.Add((new CRPoint(image.Longitude, image.Latitude), image.Color, image.Height, image.Height.ToString("N1")));
            }
        }

        #endregion Contructors

        #region Destructors

        /// <summary>
        /// Finalizes an instance of the <see cref="Layer"/> class.
        /// </summary>
        ~Layer()
        {
            // The finalizer path passes false, so Bitmap is only dropped, not disposed, when no
            // one called Dispose explicitly.
            Dispose(false);
        }

        #endregion Destructors

        #region Methods

        // N.B. - the Layer not implement IDisposable since the Texture is being used - just
        //        make Dispose the way to cleanup the bitmap

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (!isDisposed)
            {
                if (disposing)
                {
                    // The bitmap is disposed only on an explicit Dispose; afterwards it is set to
                    // null, so a second call does nothing.
                    Bitmap?.Dispose();
                }
                Bitmap = null;
                isDisposed = true;
                base.Dispose(disposing);
            }
        }

        private void LoadLayerFromRasterFile(string rasterFilePath, uint opacity, SKColor sceneBackColor)
        {
            string extension = Path.GetExtension(rasterFilePath).ToLowerInvariant();

            switch (extension)
            {
                case ".bmp":
                    {
                        var rasterFileSet = new RasterFileSet(rasterFilePath, sceneBackColor);
                        // The decoded pixels are copied into a bitmap built from a default
                        // SKImageInfo, so the texture uses SkiaSharp's default color type whatever
                        // the .bmp's own format.
                        var originalImage = SKBitmap.Decode(rasterFilePath);
                        var pixels = originalImage.Pixels;

                        Bitmap = new SKBitmap(new SKImageInfo(originalImage.Width, originalImage.Height));
                        Bitmap.Pixels = pixels;
                        using (SKImage image = SKImage.FromBitmap(Bitmap))
                        {
                            using (SKData data = image.Encode(SKEncodedImageFormat.Png, 80))
                            {
                                TextureImage = data.ToArray();
                            }
                        }
                        // The bounds are in the raster's Northing/Easting units, not degrees; the
                        // extent is the pixel count times the resolution, for example 400 columns
                        // at Xres 2 span 800 units east of Easting.
                        AddBounds(rasterFileSet.Northing, rasterFileSet.Northing + Bitmap.Height * rasterFileSet.Yres, rasterFileSet.Easting, rasterFileSet.Easting + Bitmap.Width * rasterFileSet.Xres);
                        // This also marks the layer as UTM, which matches the Northing/Easting
                        // bounds just set.
                        SetCommonBmpGridProperties(rasterFileSet);
                    }
                    break;
                case ".tif":
                case ".tiff":
                    {
                        var geoImageInfo = GeoTIFFHelper.DecodeGeoTIFF(rasterFilePath);
                        // The GeoTIFF extent is passed as north = maxy, south = miny, west = minx,
                        // east = maxx.
                        AddBounds(geoImageInfo.maxy, geoImageInfo.miny, geoImageInfo.minx, geoImageInfo.maxx);
                        Bitmap = geoImageInfo.bitmap;
                        using (SKImage image = SKImage.FromBitmap(Bitmap))
                        {
                            using (SKData data = image.Encode(SKEncodedImageFormat.Png, 80))
                            {
                                TextureImage = data.ToArray();
                                // A longitude beyond ±180 degrees cannot be geographic, so such a
                                // value means the GeoTIFF bounds are projected UTM coordinates.
                                if (Abs(LongitudeWest) > 180)
                                {
                                    // The lat/lon bounds were set to UTM
                                    IsUTM = true;
                                }
                            }
                        }
                    }
                    break;
                case ".grd":
                    var gridLite = new GridLite(rasterFilePath, sceneBackColor);
                    // The raw grid values are kept in GridImage besides the colored bitmap made
                    // for display.
                    GridImage = gridLite.CreateGridArray();
                    var bitmap = gridLite.CreateSKBitmap();
                    using (SKImage image = SKImage.FromBitmap(bitmap))
                    {
                        using (SKData data = image.Encode(SKEncodedImageFormat.Png, 80))
                        {
                            TextureImage = data.ToArray();
                            Bitmap = bitmap;
                            // Grid bounds come from the grid's own Y/X limits and are in UTM
                            // units, as SetCommonBmpGridProperties sets IsUTM.
                            AddBounds(gridLite.Yhi, gridLite.Ylo, gridLite.Xlo, gridLite.Xhi);
                            SetCommonBmpGridProperties(gridLite);
                        }
                    }
                    break;
            }
            Opacity = opacity;
        }

        /// <summary>
        /// Shared by .bmp and .grd layers: it encodes the raster's legend to PNG, copies its units
        /// and always sets IsUTM.
        /// </summary>
        private void SetCommonBmpGridProperties(RasterFileSet gridFileSet)
        {
            using (var image = SKImage.FromBitmap(gridFileSet.Legend))
            {
                using (var data = image.Encode(SKEncodedImageFormat.Png, 80))
                {
                    LegendImage = data.ToArray();
                }
            }
            // Save off the units in the layer for future use
            Units = gridFileSet.units;
            // Both raster types using this method carry projected coordinates, so the layer is
            // never treated as lat/lon.
            IsUTM = true;
        }

        /// <summary>
        /// Loads the layer from the file.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="opacity">The opacity.</param>
        private void LoadLayerFromKMZFile(
            string filePath,
            uint opacity,
            SKColor sceneBackColor,
            double latitudeNorth = double.MinValue,
            double latitudeSouth = double.MaxValue,
            double longitudeWest = double.MaxValue,
            double longitudeEast = double.MinValue)
        {
            // N.B. - we can't use "rawZippedStream" stuff in UrhoSharp pcl application - just grab the .kmz file data
            GIS.CRKmz kmz;

            kmz = new GIS.CRKmz(filePath);
            AddBounds(latitudeNorth, latitudeSouth, longitudeWest, longitudeEast);
            // Ground overlay and geometry go first so that TextureImage and bounds exist before
            // screen overlays supply legend and logo images.
            ExtractKMZGroundOverlayAndPolygons(kmz);
            // Here the SYBEBEX test uses only the file name; the legend fallback below tests the full
            // path.
            bool isSYBEBEXMap = SYBEBEX.IsSybebexMapName(Path.GetFileName(filePath));
            ExtractKMZScreenOverlays(kmz, sceneBackColor, isSYBEBEXMap);
            // A legend found among the screen overlays takes priority; the file-set legend is read
            // only when none was present.
            if (LegendImage == null && SYBEBEX.IsSybebexMapName(filePath))
            {
                // Sort of work-around: A "zipped" KMZ will retain the Legend - Here we extract it from older, "raw" KMZs
                RasterFileSet bfs = new RasterFileSet(filePath, sceneBackColor);
                using (var image = SKImage.FromBitmap(bfs.Legend))
                {
                    using (var data = image.Encode(SKEncodedImageFormat.Png, 80))
                    {
                        LegendImage = data.ToArray();
                    }
                }
            }
            // Opacity is a percentage; LayerSet divides it by 100 when blending.
            Opacity = opacity;
        }

        /// <summary>
        /// Loads the layer from shape file.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="opacity">The opacity.</param>
        private void LoadLayerFromShapeFile(string filePath, uint opacity)
        {
            // The shapefile has to be read first.
            var bytes = File.ReadAllBytes(filePath);
            // The .shp file is required and read in full; the .dbf beside it is optional and only
            // loaded when it exists.
            GIS.ShapeFile shapeFile = new GIS.ShapeFile();
            shapeFile.SetBytes(ref bytes);
            var dbfFilePath = Path.ChangeExtension(filePath, ".dbf");
            if (File.Exists(dbfFilePath))
            {
                var dbfBytes = File.ReadAllBytes(dbfFilePath);
                shapeFile.SetDBF(ref dbfBytes);
            }

            // Flags is reset so a polygon shape file yields no flags, and only point shape files
            // fill it.
            Flags = new List<(CRPoint Point, SKColor Color, float label, string text)>();
            if (shapeFile.ShapeType == GIS.ShapeType.Polygon)
            {
                List<CRMultiPolygon> multiPolygons = GIS.ShapeFile_Manager.GetPolygons(shapeFile);

                // Polygon shape files become a texture; point shape files produce only flags and
                // leave TextureImage null, so LayerSet does not blend them.
                RenderLatLonGeometryToTextureImage(multiPolygons);
            }
            else if (shapeFile.ShapeType == GIS.ShapeType.Point)
            {
                // The color is saved off in the layers - we only need to save off the points
                Flags = GIS.ShapeFile_Manager.GetPoints(shapeFile);
            }
            Opacity = opacity;
        }

        /// <summary>
        /// Extracts the scale bar and multi polygon information from the KMZ.
        /// </summary>
        /// <param name="kmz">The kmz.</param>
        private void ExtractKMZGroundOverlayAndPolygons(GIS.CRKmz kmz)
        {
            // Only the first ground overlay is used; any further ground overlays in the KMZ are
            // ignored.
            var overlay = kmz.Overlays
                                .Where(t => t.GetType().Equals(typeof(GIS.CRGIS_GroundOverlay)))
                                .Select(t => t)
                                .FirstOrDefault() as GIS.CRGIS_GroundOverlay;

            if (overlay != null)
            {
                // Ground overlay bounds widen the bounds already set by the caller.
                AddBounds(overlay.Latitude_North, overlay.Latitude_South, overlay.Longitude_West, overlay.Longitude_East);
                // This image is the base that later polygon or line rendering draws on, because
                // GetBitmap decodes an existing TextureImage instead of making a new bitmap.
                TextureImage = overlay.Overlay;
            }

            if (kmz?.MultiPolygons.Count > 0)
            {
                // HRU shape file
                RenderLatLonGeometryToTextureImage(kmz.MultiPolygons);
            }

            if (kmz?.LineStrings.Count > 0)
            {
                //// SYBEBEX Reach polyline shape file
                RenderLineStringLatLonGeometryToTextureImage(kmz.LineStrings);
            }

            // Bitmap is rebuilt from the final encoded PNG so it matches TextureImage after all
            // rendering steps.
            if (TextureImage != null)
            {
                // N.B. - Layers loaded from a file have no scale bar
                //        Layers loaded from shape files are not reduced in resolution
                Bitmap = SKBitmap.Decode(TextureImage);
            }
        }

        /// <summary>
        /// Bounds only ever grow: each edge moves outward and never inward. The initial Min/Max
        /// defaults make the first call take its values as they are.
        /// </summary>
        private void AddBounds(double latitudeNorth, double latitudeSouth, double longitudeWest, double longitudeEast)
        {
            if (latitudeNorth > LatitudeNorth)
            {
                LatitudeNorth = latitudeNorth;
            }

            if (latitudeSouth < LatitudeSouth)
            {
                LatitudeSouth = latitudeSouth;
            }

            if (longitudeWest < LongitudeWest)
            {
                LongitudeWest = longitudeWest;
            }

            if (longitudeEast > LongitudeEast)
            {
                LongitudeEast = longitudeEast;
            }
        }

        private void RenderLatLonGeometryToTextureImage(List<CRMultiPolygon> multiPolygons)
        {
            // The union of all geometry bounds sizes a new texture when none exists yet.
            CRBounds geometryBounds = new CRBounds();

            foreach (var mp in multiPolygons)
            {
                geometryBounds.AddBounds(mp.Bounds);
            }

            CRBounds bounds = geometryBounds;

            // The pixel-per-meter scale relates UTM distances to pixel offsets in the target
            // bitmap.
            GetBitmap(bounds, out SKBitmap bitmap, out double pixelsPerMeterX, out double pixelsPerMeterY);
            GIS.GeoSKBitmap.RenderMultPolygonsToBitmap(multiPolygons, bitmap, LatitudeNorth, LatitudeSouth, LongitudeWest, LongitudeEast, pixelsPerMeterX, pixelsPerMeterY);
            using (SKImage image = SKImage.FromBitmap(bitmap))
            {
                using (SKData data = image.Encode(SKEncodedImageFormat.Png, 80))
                {
                    TextureImage = data.ToArray();
                }
            }

            Bitmap = bitmap;
        }

        /// <summary>
        /// With no texture yet, a new bitmap of about one pixel per 2 m is sized from the widened
        /// bounds. Otherwise the existing texture is decoded and the scale comes from the geometry
        /// bounds alone.
        /// </summary>
        private void GetBitmap(CRBounds bounds, out SKBitmap bitmap, out double pixelsPerMeterX, out double pixelsPerMeterY)
        {
            GIS.LatLngUTMConverter transform = new GIS.LatLngUTMConverter();
            GIS.UTMPoint min;
            GIS.UTMPoint max;
            if (TextureImage == null)
            {
                // This occurs for SYBEBEX newly render layers
                AddBounds(bounds.MaxY, bounds.MinY, bounds.MinX, bounds.MaxX);

                min = transform.convertLatLngToUtm(LatitudeSouth, LongitudeWest);
                max = transform.convertLatLngToUtm(LatitudeNorth, LongitudeEast);
                // N.B. - DO NOT make this any bigger than needed - it causes much slower processing of SYBEBEX KMZs
                //      UtilEnum 13 takes 83.323355 seconds to complete
                bitmap = new SKBitmap(new SKImageInfo((int)Ceiling((max.Easting - min.Easting) * 0.5), (int)Ceiling((max.Northing - min.Northing) * 0.5)));
            }
            else
            {
                min = transform.convertLatLngToUtm(bounds.MinY, bounds.MinX);
                max = transform.convertLatLngToUtm(bounds.MaxY, bounds.MaxX);
                bitmap = SKBitmap.Decode(TextureImage);
            }
            // For example, 1000 pixels across 2000 m of easting gives 0.5 pixels per meter; a
            // zero-width extent would divide by zero here.
            pixelsPerMeterX = bitmap.Width / (max.Easting - min.Easting);
            pixelsPerMeterY = bitmap.Height / (max.Northing - min.Northing);
        }

        /// <summary>
        /// Renders the line string lat lon geometry to texture image.
        /// </summary>
        /// <param name="lineStrings">The line strings.</param>

        private void RenderLineStringLatLonGeometryToTextureImage(List<CRLineString> lineStrings)
        {
            CRBounds geometryBounds = new CRBounds();

            foreach (var ls in lineStrings)
            {
                geometryBounds.AddBounds(ls.Bounds);
            }

            CRBounds bounds = geometryBounds;

            // Like polygons, lines draw onto the existing texture when there is one, so the
            // overlay's bounds stay in effect.
            GetBitmap(bounds, out SKBitmap bitmap, out double pixelsPerMeterX, out double pixelsPerMeterY);

            GIS.GeoSKBitmap.RenderLineStringsToBitmap(lineStrings, bitmap, LatitudeNorth, LatitudeSouth, LongitudeWest, LongitudeEast, pixelsPerMeterX, pixelsPerMeterY);

            using (SKImage image = SKImage.FromBitmap(bitmap))
            {
                using (SKData data = image.Encode(SKEncodedImageFormat.Png, 80))
                {
                    TextureImage = data.ToArray();
                }
            }

            Bitmap = bitmap;
        }


        /// <summary>
        /// Extracts the KMZ screen overlays.
        /// </summary>
        /// <param name="kmz">The kmz.</param>
        /// <param name="sceneBackColor">Color of the scene back.</param>
        private void ExtractKMZScreenOverlays(GIS.CRKmz kmz, SKColor sceneBackColor, bool isSYBEBEXMap)
        {
            // Only exact CRGIS_ScreenOverlay instances are taken; subclasses are excluded by the
            // exact type comparison.
            var screenOverlays = kmz.Overlays
                                 .Where(t => t.GetType().Equals(typeof(GIS.CRGIS_ScreenOverlay)))
                                 .Select(t => t)
                                 .ToList();

            if (screenOverlays != null)
            {
                foreach (var screenOverlay in screenOverlays)
                {
                    if (screenOverlay is GIS.CRGIS_ScreenOverlay t2)
                    {
                        // To avoid ambiguity - always ensure the overlay is ARGB
                        //      Recall that a KMZ opaqueness is stored as the first element of a 32-bit word
                        //      This will affect the Legend of SYBEBEX Grid maps and KMZ legend png's
                        using (SKBitmap overlay = SKBitmap.Decode(t2.Overlay))
                        {
                            // Non-RGBA overlays are always re-decoded as Rgba8888 and re-encoded,
                            // so the stored overlay bytes no longer match the file in the KMZ.
                            if (overlay.ColorType != SKColorType.Rgba8888)
                            {
                                using (var bitmap = SKBitmap.Decode(t2.Overlay, new SKImageInfo(overlay.Width, overlay.Height, SKColorType.Rgba8888)))
                                {
                                    // Legends are recognized by "legend" in the file name,
                                    // ignoring case.
                                    if (t2.OverlayFileName.ToLower().Contains("legend"))
                                    {
                                        TouchUpLegendLettering(bitmap, sceneBackColor, isSYBEBEXMap);
                                    }

                                    using (SKImage image = SKImage.FromBitmap(bitmap))
                                    {
                                        using (SKData data = image.Encode(SKEncodedImageFormat.Png, 80))
                                        {
                                            t2.Overlay = data.ToArray();
                                        }
                                    }
                                }
                            }
                            else if (t2.OverlayFileName.ToLower().Contains("legend") && sceneBackColor != Black)
                            {
                                // For opaqueness there are 8-bits per pixel [0..255].  
                                using (var bitmap = SKBitmap.Decode(t2.Overlay, new SKImageInfo(overlay.Width, overlay.Height, SKColorType.Rgba8888)))
                                {
                                    TouchUpLegendLettering(bitmap, sceneBackColor, isSYBEBEXMap);

                                    using (SKImage image = SKImage.FromBitmap(bitmap))
                                    {
                                        using (SKData data = image.Encode(SKEncodedImageFormat.Png, 80))
                                        {
                                            t2.Overlay = data.ToArray();
                                        }
                                    }
                                }
                            }
                        }

                        if (t2.OverlayFileName.ToLower() == "logo.png")
                        {
                            LogoImage = t2.Overlay;
                        }
                        else if (t2.OverlayFileName.ToLower().Contains("legend"))
                        {
                            LegendImage = t2.Overlay;
                        }
                        else if (t2.OverlayFileName.ToLower().Contains("copyright"))
                        {
                            CopyrightImage = t2.Overlay;
                        }
                        else
                        {
                            LegendImage = t2.Overlay;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Recolors the legend's white lettering so it stays readable on a non-black scene. Alpha
        /// is kept and only RGB is replaced, and only legends with a transparent top-left pixel are
        /// changed.
        /// </summary>
        private static void TouchUpLegendLettering(SKBitmap legend, SKColor sceneBackColor, bool isSybebexMap)
        {
            if (sceneBackColor != Black)
            {
                SKColor overlayTextColor = sceneBackColor == Black ? WhiteSmoke : Black;
                if (legend.GetPixel(0, 0).Alpha == 0)
                {
                    // Pure white is recolored anywhere. Near-white is recolored only below the
                    // text region, which starts at row 0 for SYBEBEX legends and at 55% of the height
                    // for others; for example, rows above 55 of a 100-row legend.
                    int textRegion = isSybebexMap ? 0 : (int)(legend.Height * 0.55);
                    for (int i = 0; i < legend.Width; i++)
                    {
                        for (int j = 0; j < legend.Height; j++)
                        {
                            var p = legend.GetPixel(i, j);
                            // 229.5 is 90% of 255, so channels of 230 or more count as near-white.
                            if (p == White || (j > textRegion && p.Red > 229.5 && p.Green > 229.5 && p.Blue > 229.5))
                            {
                                legend.SetPixel(i, j, new SKColor(overlayTextColor.Red, overlayTextColor.Green, overlayTextColor.Blue, p.Alpha));
                            }
                        }
                    }
                }
            }
        }

        #endregion Methods
    }
}
