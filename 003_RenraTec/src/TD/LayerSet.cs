using BitFaster.Caching;
using BitFaster.Caching.Lru;
using RenraTec.GIS;
using NLog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Urho;
using Urho.Resources;

#pragma warning disable S112 // General exceptions should never be thrown

namespace RenraTec.TD
{
    /// <summary>
    /// Class LayerSet.
    /// </summary>
    /// <seealso cref="UrhoSkiaBase" />
    public class LayerSet : UrhoSkiaBase
    {
        #region Fields

        /// <summary>
        /// One logger is shared by all LayerSet instances.
        /// </summary>
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();
        private bool isDisposed = false;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets the cached layer resources.
        /// </summary>
        /// <value>
        /// The layer cache resources.
        /// </value>
        public static ConcurrentDictionary<string, LayerUrho> LayerCache { get; } = new ConcurrentDictionary<string, LayerUrho>();

        /// <summary>
        /// Gets the layers.
        /// </summary>
        /// <value>The layers.</value>
        public List<Layer> Layers { get; private set; } = new List<Layer>();

        /// <summary>
        /// Gets the top layer.
        /// </summary>
        /// <value>The top layer.</value>
        public LayerUrho TopLayer { get; private set; }

        /// <summary>
        /// Gets or sets the legend images.
        /// </summary>
        /// <value>The legend images.</value>
        public List<Image> LegendImages { get; set; } = new List<Image>();

        /// <summary>
        /// Gets the UTM zone.
        /// </summary>
        /// <value>The UTM zone.</value>
        public int UTMZone { get; private set; }

        #endregion Properties

        #region Contructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LayerSet"/> class.
        /// </summary>
        public LayerSet()
        {
        }

        #endregion Contructors

        #region Destructors

        /// <summary>
        /// Finalizes an instance of the <see cref="LayerSet"/> class.
        /// </summary>
        ~LayerSet()
        {
            Dispose(false);
        }

        #endregion Destructors

        #region Methods

        /// <summary>
        /// Sets the layers.
        /// </summary>
        /// <param name="layers">The layers.</param>
        /// <param name="utmZone">The UTM zone.</param>
        public void SetLayers(List<Layer> layers, int utmZone)
        {
            // The list is stored by reference, not copied, and Dispose later disposes these Layer
            // objects.
            Layers = layers;
            UTMZone = utmZone;
        }

        /// <summary>
        /// Creates the layered surface image.
        /// </summary>
        /// <returns>Urho.Resources.Image.</returns>
        /// <exception cref="System.Exception">
        /// Attempted to add duplicate layer
        /// </exception>
        public Image CreateLayeredSurfaceImage()
        {
            // Legend images are rebuilt on every call, so they always match the current layer
            // list.
            LegendImages.Clear();
            int nonNullTexture = 0;

            if (Layers.Count > 0)
            {
                var layerUrhos = new List<LayerUrho>();
                foreach (var layer in Layers)
                {
                    if (layer.TextureImage != null)
                    {
                        // A cache entry is rebuilt when the file changed on disk or the opacity
                        // changed, since either alters the blended image.
                        if (LayerCache.TryGetValue(layer.LayerPath, out LayerUrho layerUrhoCacheEntry))
                        {
                            // Check to see if the layer file has been modified since it has been cached
                            if (File.GetLastWriteTime(layer.LayerPath) != layer.LastWriteTime || layer.Opacity != layerUrhoCacheEntry.Opacity)
                            {
                                // reload the layer
                                layerUrhoCacheEntry = new LayerUrho(layer);
                                LayerCache[layer.LayerPath] = layerUrhoCacheEntry;
                            }
                        }
                        else
                        {
                            layerUrhoCacheEntry = new LayerUrho(layer);
                            // TryAdd fails only when another thread has added the same path since
                            // the TryGetValue above.
                            if (!LayerCache.TryAdd(layerUrhoCacheEntry.LayerPath, layerUrhoCacheEntry))
                            {
                                throw new Exception("Attempted to add duplicate layer");
                            }
                        }
                    }
                    // Always return a new copy of the layer
                    layerUrhos.Add(new LayerUrho(layer));
                }
                // Be sure that initial layer is top most and process the most basic image first
                layerUrhos.Reverse();
                if (layerUrhos.Count > 0)
                {
                    // Find the first layer containing texture image
                    TopLayer = null;
                    // Scanning from the end finds the earliest layer in the original order that
                    // has a texture; it becomes TopLayer, and every textured layer is counted.
                    for (int i = layerUrhos.Count - 1; i >= 0; i -= 1)
                    {
                        if (layerUrhos[i].TextureImage != null)
                        {
                            if (TopLayer == null)
                            {
                                TopLayer = layerUrhos[i];
                            }
                            nonNullTexture++;
                        }
                    }
                    // Bounds are expressed in TopLayer's coordinate system (UTM or lat/lon), so
                    // TopLayer must be chosen before this call.
                    CRBounds bounds = GetLayerSetBounds(layerUrhos);
                    try
                    {
                        Image newTopImage;
                        if (nonNullTexture > 0)
                        {
                            // The top layer's image is padded to cover every layer, so the output
                            // pixel grid spans the full set.
                            InflateLayerToBounds(TopLayer, bounds);

                            if (nonNullTexture > 1)
                            {
                                newTopImage = new Image();
                                newTopImage.SetSize(TopLayer.TextureImage.Width, TopLayer.TextureImage.Height, 4);
                                for (int yPixel = 0; yPixel < newTopImage.Height; yPixel++)
                                {
                                    // Get Latitude
                                    double Latitude = TopLayer.LatitudeSouth +
                                                                 ((newTopImage.Height - (yPixel + .5)) / newTopImage.Height) *
                                                                 (TopLayer.LatitudeNorth - TopLayer.LatitudeSouth);
                                    for (int xPixel = 0; xPixel < newTopImage.Width; xPixel++)
                                    {
                                        //  Get Longitude
                                        double Longitude = TopLayer.LongitudeWest +
                                                                          ((xPixel + .5) / newTopImage.Width) *
                                                                          (TopLayer.LongitudeEast - TopLayer.LongitudeWest);

                                        // Initial pixel value
                                        var initialPixel = TopLayer.TextureImage.GetPixel(xPixel, yPixel);

                                        //  Build pixel of all subordinate layer images
                                        Urho.Color newPixel = new Urho.Color(0, 0, 0, 0);
                                        // Layers are composited from the lowest index upward, so
                                        // later subordinate layers cover earlier ones; the last
                                        // entry is left for the top-layer pass.
                                        for (int j = 0; j <= Layers.Count - 2; j++)
                                        {
                                            if (layerUrhos[j].TextureImage != null)
                                            {
                                                //  Get subordinate pixel at the given latitude and longitude
                                                var candidate = layerUrhos[j].GetPixelAtRealWorldPosition(Longitude, Latitude, TopLayer.IsUTM, UTMZone);

                                                //  Compute opacity of candidate
                                                var candidateOpacity = ((float)layerUrhos[j].Opacity / 100) * candidate.A;

                                                //  Adjust color
                                                if (candidateOpacity < 1)
                                                {
                                                    // Contributions below 1% are dropped; a value of 1
                                                    // or more replaces the accumulated pixel outright.
                                                    if (candidateOpacity >= 0.01)
                                                    {
                                                        // Compute color mix from candidateOpacity
                                                        newPixel = ApplyPixel(newPixel, candidate, candidateOpacity);
                                                    }
                                                }
                                                else
                                                {
                                                    newPixel = candidate;
                                                }
                                            }
                                        }
                                        //  newTopImage pixels have already been output in Grid fonts and colors
                                        //  This is not the case for Layer KMZ pixels!

                                        //  Compute opacity of the top image
                                        float topImageOpacity = ((float)TopLayer.Opacity / 100) * initialPixel.A;

                                        //  Build the top layer on top of the accumulated underlying layers
                                        if (newPixel.A == 0 && topImageOpacity == 0)
                                        {
                                            // This should only occur in the center region of a UTM map
                                            //   newTopImage is all by one image which means texture coordinates
                                            //   of objects in the center region are mapped to transparent pixels
                                            // To prevent this, just make those transparent pixels white
                                            newPixel = Urho.Color.White;
                                        }
                                        else
                                        {
                                            //  Blend the new pixel
                                            newPixel = ApplyPixel(newPixel, initialPixel, topImageOpacity);
                                        }
                                        newTopImage.SetPixel(xPixel, yPixel, newPixel);
                                    }
                                }
                            }
                            else
                            {
                                //  There is only one raster layer, so don't render a new image
                                newTopImage = TopLayer.TextureImage;
                            }
                        }
                        else
                        {
                            //  There are no raster layers - display the default image
                            newTopImage = LayerUrho.InitializeDummyImage();
                        }

                        // N.B. - SYBEBEX map logoImages are the same - arguably, we only need to keep the first map here
                        foreach (var layerUrho in layerUrhos)
                        {
                            if (layerUrho.LogoImage != null)
                            {
                                LegendImages.Add(layerUrho.LogoImage);
                            }
                            if (layerUrho.LegendImage != null)
                            {
                                LegendImages.Add(layerUrho.LegendImage);
                            }
                        }
                        foreach (var layerUrho in layerUrhos)
                        {
                            if (layerUrho.CopyrightImage != null)
                            {
                                LegendImages.Add(layerUrho.CopyrightImage);
                                break;
                            }
                        }

                        return newTopImage;
                    }
                    // We may have psuedo-layers testing the UI so don't rely on exported bitmaps
                    //   Putting this catch lets us render them in upper left corner without crashing.
                    catch (Exception ex)
                    {
                        logger.Error(ex.ToString());
                        // Any failure, including the "Layers do not overlap" size limit, falls
                        // back to the placeholder image instead of propagating.
                        return LayerUrho.InitializeDummyImage();
                    }
                }
                else
                {
                    //  No layers to blend - return a default image
                    return LayerUrho.InitializeDummyImage();
                }
            }
            else
            {
                //  No layers- return a default image
                return LayerUrho.InitializeDummyImage();
            }
        }

        /// <summary>
        /// Linear blend of RGB by opacity: opacity 0.25 keeps 75% of the old color. The result is
        /// always fully opaque.
        /// </summary>
        private static Urho.Color ApplyPixel(Urho.Color pixel, Urho.Color pixelCandidate, float pixelOpacity)
        {
            pixel.R = (pixel.R * (1 - pixelOpacity)) + (pixelCandidate.R * pixelOpacity);
            pixel.G = (pixel.G * (1 - pixelOpacity)) + (pixelCandidate.G * pixelOpacity);
            pixel.B = (pixel.B * (1 - pixelOpacity)) + (pixelCandidate.B * pixelOpacity);
            pixel.A = (float)1.0;

            return pixel;
        }

        /// <summary>
        /// Requires TopLayer to be set. Each textured layer's corners are converted into TopLayer's
        /// coordinate system before being added to the union.
        /// </summary>
        private CRBounds GetLayerSetBounds(List<LayerUrho> layers)
        {
            LatLngUTMConverter transform = new LatLngUTMConverter();
            CRBounds layersSetbounds = new CRBounds();

            foreach (var layer in layers)
            {
                if (layer.TextureImage != null)
                {
                    if (TopLayer.IsUTM)
                    {
                        if (layer.IsUTM)
                        {
                            // Limits of UTM are x=160,000 to 840,000, y=0,000,000 to 9,999,999
                            layersSetbounds.AddPoint(new CRPoint(layer.LongitudeWest, layer.LatitudeSouth));
                            layersSetbounds.AddPoint(new CRPoint(layer.LongitudeEast, layer.LatitudeNorth));
                        }
                        else
                        {
                            var min = transform.convertLatLngToUtm(layer.LatitudeSouth, layer.LongitudeWest);
                            layersSetbounds.AddPoint(new CRPoint(min.Easting, min.Northing));
                            var max = transform.convertLatLngToUtm(layer.LatitudeNorth, layer.LongitudeEast);
                            layersSetbounds.AddPoint(new CRPoint(max.Easting, max.Northing));
                        }
                    }
                    else
                    {
                        if (layer.IsUTM)
                        {
                            // UTM corners are converted with the set's UTMZone, so every UTM layer
                            // is assumed to share that zone.
                            var min = transform.convertUtmToLatLng(layer.LongitudeWest, layer.LatitudeSouth, UTMZone, true);
                            layersSetbounds.AddPoint(new CRPoint(min.Lon, min.Lat));
                            var max = transform.convertUtmToLatLng(layer.LongitudeEast, layer.LatitudeNorth, UTMZone, true);
                            layersSetbounds.AddPoint(new CRPoint(max.Lon, max.Lat));
                        }
                        else
                        {
                            layersSetbounds.AddPoint(new CRPoint(layer.LongitudeWest, layer.LatitudeSouth));
                            layersSetbounds.AddPoint(new CRPoint(layer.LongitudeEast, layer.LatitudeNorth));
                        }
                    }
                }
            }

            return layersSetbounds;
        }

        private static void InflateLayerToBounds(LayerUrho layer, CRBounds layerSetBounds)
        {
            // Despite the names, these are pixels per unit of the layer's own coordinates, degrees
            // or meters: 500 rows over 1000 units gives 0.5.
            double vpixelsPerMeter = (double)layer.TextureImage.Height / (layer.LatitudeNorth - layer.LatitudeSouth);
            double hpixelsPerMeter = (double)(layer.TextureImage.Width / (layer.LongitudeEast - layer.LongitudeWest));
            // north, south, west, and east are the number of extra rows and columns
            int north = (int)Math.Ceiling((layerSetBounds.MaxY - layer.LatitudeNorth) * vpixelsPerMeter);
            int south = (int)Math.Ceiling((layer.LatitudeSouth - (layerSetBounds.MinY)) * vpixelsPerMeter);
            int west = (int)Math.Ceiling((layer.LongitudeWest - (layerSetBounds.MinX)) * hpixelsPerMeter);
            int east = (int)Math.Ceiling((layerSetBounds.MaxX - layer.LongitudeEast) * hpixelsPerMeter);

            //   This image size can be shrunk later, in the UrhoController
            if ((north > 0) || (south > 0) || (west > 0) || (east > 0))
            {
                // Bounds grow by whole pixels, so the edges stay aligned with the padded image's
                // pixel grid.
                layer.LatitudeNorth += north / vpixelsPerMeter;
                layer.LatitudeSouth -= south / vpixelsPerMeter;
                layer.LongitudeWest -= west / hpixelsPerMeter;
                layer.LongitudeEast += east / hpixelsPerMeter;
                Image newLayerImage = new Image();
                var newWidth = layer.TextureImage.Width + west + east;
                var newHeight = layer.TextureImage.Height + north + south;
                // More than 5000 pixels on either side is taken to mean the layers are too far
                // apart; the exception is caught in CreateLayeredSurfaceImage.
                if (newWidth > 5000 || newHeight > 5000)
                {
                    throw new Exception("Layers do not overlap");
                }
                newLayerImage.SetSize(newWidth, newHeight, 4);
                for (int row = north; row < newLayerImage.Height - south; row++)
                {
                    for (int column = west; column < newLayerImage.Width - east; column++)
                    {
                        // The original pixels are copied into the interior, offset by the west and
                        // north padding; the padding keeps whatever SetSize initialized it to.
                        newLayerImage.SetPixelInt(column, row, layer.TextureImage.GetPixelInt(column - west, row - north));
                    }
                }
                // This replaces the texture of the per-call copy, not of the cached entry.
                layer.TextureImage = newLayerImage;
            }
        }

        /// <summary>
        /// Clears resource dictionaries used by this instance.
        /// </summary>
        public static void ReleaseCacheResources()
        {
            // Disposes every cached entry before clearing, so any LayerSet still holding one of
            // them holds a disposed object.
            foreach (var cacheUrhoEntry in LayerCache.Values)
            {
                cacheUrhoEntry.Dispose();
            }
            LayerCache.Clear();
        }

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
                    foreach (var item in LegendImages)
                    {
                        item.Dispose();
                    }
                    // Both lists are set to null after disposal, so using this instance afterwards
                    // throws.
                    LegendImages = null;

                    foreach (var layer in Layers)
                    {
                        layer.Dispose();
                    }
                    Layers = null;
                }
                isDisposed = true;
                base.Dispose(disposing);
            }
        }

        #endregion Methods
    }
}
