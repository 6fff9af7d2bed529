/*
 * Collects points and polygons in Web Mercator meters, grouped into layers, and renders them to an
 * image made by the injected factory. Every added point, including each polygon vertex from a
 * shape file, widens a running bounding box by a 200-meter border. GenerateImage maps that box
 * onto pixels, so all data must be added before generating. Layer 0 exists from construction and
 * takes the caller's default style at render time. Each shape file gets a new layer carrying its
 * own style, and layers without a style fall back to the default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using RenraTec.GIS;
using SkiaSharp;

namespace RenraTec.GIS
{
    public class CRGISOverlay
    {
		private ICROverlayImage_Factory overlayImageFactory;
        /// <summary>
        /// The bounds start inverted, with each max very low and each min very high, so the first
        /// added point sets both sides of the box.
        /// </summary>
        public CRGISOverlay(ICROverlayImage_Factory overlayImageFactory)
        {

			Layers.Add(new OverlayLayer());
			Y_Max = -100000000;
			Y_Min = 100000000;
			X_Max = -100000000;
			X_Min = 100000000;
			this.overlayImageFactory = overlayImageFactory;
        }

        public double Y_Max {get; private set;}
        public double Y_Min {get; private set;}
        public double X_Max {get; private set;}
        public double X_Min {get; private set;}
        /// <summary>
        /// This margin in meters is added on every side of each point. A point at X=1000 pushes
        /// X_Min to at most 800 and X_Max to at least 1200.
        /// </summary>
        private double mapBorder = 200;


        /// <summary>
        /// A null CR_GKT_VAF means the layer is drawn with the default style passed to
        /// GenerateImage.
        /// </summary>
        private class OverlayLayer
        {
            public CR_GKT_VAF CR_GKT_VAF;
			public List<PointToDraw> pointsToDraw = new List<PointToDraw>();
            public List<ImageToDraw> images = new List<ImageToDraw>();
            public List<PolygonToDraw> polygonsToDraw = new List<PolygonToDraw>();
        }


        private class PolygonToDraw
        {
            public CRPointD[] points = new CRPointD[0];

            public PolygonToDraw(CRPointD[] points)
            {
                this.points = points;
            }

        }
        /// <summary>
        /// Keeps the original lat/lon beside the meter X/Y, but drawing reads only X, Y and Label.
        /// </summary>
        private class PointToDraw
        {
            public double Lat;
            public double Lon;
            public double X;
            public double Y;
            public string Label = "";

            public PointToDraw(double lat, double lon, double x, double y, string label)
            {
                this.Lat = lat;
                this.Lon = lon;
                this.X = x;
                this.Y = y;
                this.Label = label;
            }
        }

        private class ImageToDraw
        {
            public CRPoint NorthWest;
            public CRPoint SouthEast;
            public byte[] Bytes;
            public ImageToDraw(CRPoint NorthWest, CRPoint SouthEast, byte[] bytes)
            {
                this.NorthWest = NorthWest;
                this.SouthEast = SouthEast;
                this.Bytes = bytes;
            }
        }
        private List<OverlayLayer> Layers = new List<OverlayLayer>();


     
        public void AddPoint(double Lat, double Lon, string Label)
        {
            AddPointToLayer(Lat, Lon, Label, 0);
        }

        /// <summary>
        /// Converts the point to meters, widens the bounds, creates layers up to the index if
        /// needed, then appends the point.
        /// </summary>
        private void AddPointToLayer(double Lat, double Lon, string Label, int layer)
        {
            CRPoint RawPoint = CRWebMercator.LatLonToMeters(Lat, Lon);

            AdjustMinAndMax(RawPoint);
            EnsureEnoughLayers(layer);
            Layers[layer].pointsToDraw.Add(new PointToDraw(Lat, Lon, RawPoint.X, RawPoint.Y, Label));
        }
        private void AdjustMinAndMax(CRPoint pointMeters)
        {
            if (pointMeters.Y + this.mapBorder > Y_Max)
            {
                Y_Max = pointMeters.Y + this.mapBorder;
            }
            if (pointMeters.Y - this.mapBorder < Y_Min)
            {
                Y_Min = pointMeters.Y - this.mapBorder;
            }
            if (pointMeters.X + this.mapBorder > X_Max)
            {
                X_Max = pointMeters.X + this.mapBorder;
            }

            if (pointMeters.X - this.mapBorder < X_Min)
            {
                X_Min = pointMeters.X - this.mapBorder;
            }
        }
        
        /// <summary>
        /// Appends empty layers until the index exists. With one layer, asking for layer 3 adds
        /// indexes 1, 2 and 3. A negative index adds none, and the indexing that follows then
        /// throws.
        /// </summary>
        private void EnsureEnoughLayers(int layer)
        {
            if (layer > Layers.Count - 1)
            {
                for (int i = Layers.Count; i <= layer; i++)
                {
                    Layers.Add(new OverlayLayer());
                }
            }
        }


        public void AddPoint(double Lat, double Lon)
        {
            AddPoint(Lat, Lon, "");
        }

        public void AddPointToLayer(double Lat, double Lon, int layer)
        {
            AddPointToLayer(Lat, Lon, "", layer);
        }

        /// <summary>
        /// Grows the layer list the same way, but does not touch the bounds. AddShapeFile widens
        /// the bounds for every vertex before calling this.
        /// </summary>
        private void AddPolygonToLayer(PolygonToDraw polygon, int layer)
        {
            if (layer > Layers.Count - 1)
            {
                for (int i = Layers.Count; i <= layer; i++)
                {
                    Layers.Add(new OverlayLayer());
                }
            }

            Layers[layer].polygonsToDraw.Add(polygon);
        }

        public void AddImage(CRPoint NorthWest, CRPoint SouthEast, Byte[] bytes)
        {
        }

        /// <summary>
        /// The count is taken before the new layer is added, so layerCount is that layer's index.
        /// With only the default layer present, the shape data goes to layer 1.
        /// </summary>
        public void AddShapeFile(ShapeFile shapeFile)
        {
			int layerCount = Layers.Count();
			OverlayLayer newLayer = new OverlayLayer();
			this.Layers.Add(newLayer);

			newLayer.CR_GKT_VAF = shapeFile.CR_GKT_VAF;

            foreach (ShapeFileRecord record in shapeFile.Records)
            {

                if (record.ShapeType == ShapeType.Polygon)
                {
                    PolygonRecord polyRecord = record as PolygonRecord;

                    foreach (PolygonPart part in polyRecord.Parts)
                    {
                        CRPointD[] points = new CRPointD[part.Points.Count];

                        for (int i = 0; i < part.Points.Count; i++)
                        {
                            PolygonPartPoint point = part.Points[i];
                            // Shape records store longitude in X and latitude in Y, hence Y is
                            // passed first as the latitude.
                            CRPoint WebMercatorPoint = CRWebMercator.LatLonToMeters(point.Y, point.X);
                            AdjustMinAndMax(WebMercatorPoint);
                            points[i] = new CRPointD(WebMercatorPoint.X, WebMercatorPoint.Y);
                        }

						// Empty parts add no polygon, though they still produced no bounds change.
						if (points.Length > 0)
						{
							AddPolygonToLayer(new PolygonToDraw(points), layerCount);
						}
                    }
                }

                // Only polygon and point records are drawn; any other shape type is passed over.
                if (record.ShapeType == ShapeType.Point)
                {
                    PointRecord pointRecord = record as PointRecord;

					AddPointToLayer(pointRecord.Y, pointRecord.X, layerCount);
                }
            }


        }

        /// <summary>
        /// Width starts at 1024 and height follows the meter aspect ratio, so a spread 2000 wide by
        /// 1000 tall gives 1024x512. If sizeLimit is positive and below that height, height is
        /// clamped and width recomputed. For a spread 1000 wide by 2000 tall, height 2048 with
        /// limit 256 becomes 256x128.
        /// </summary>
        public ICROverlayImage GenerateImage(CR_GKT_VAF cr_GKT_VAF, int sizeLimit = -1)
        {
            double yTotal = Y_Max - Y_Min;
            double xTotal = X_Max - X_Min;

            int imageWidth = 1024;
            int imageHeight = Convert.ToInt32(imageWidth * ((double)yTotal / (double)xTotal));

			if (sizeLimit > 0)
			{
				// see if we need to resize
				if (imageHeight > sizeLimit)
				{
					imageHeight = sizeLimit;
					imageWidth = Convert.ToInt32(imageHeight * ((double)xTotal / (double)yTotal));
				}
			}

            // Northwest is (X_Min, Y_Max) because meter Y grows northward. Both corners are
            // converted back to lat/lon to georeference the image.
            CRPoint MetersNW = new CRPoint(X_Min, Y_Max);
            CRPoint MetersSE = new CRPoint(X_Max, Y_Min);

            CRLatLon LatLonNW = CRWebMercator.MetersToLatLon(MetersNW);
            CRLatLon LatLonSE = CRWebMercator.MetersToLatLon(MetersSE);

            // create a picture at a specific width and height base on the spread, to a max..
			ICROverlayImage overlayImage = overlayImageFactory.CreateNew(imageWidth, imageHeight, LatLonNW, LatLonSE);

			CR_GKT_VAF defaultGKT_VAF = cr_GKT_VAF;
			// The default style always overwrites layer 0's style, so points added without a layer
			// use the caller's style. A null cr_GKT_VAF leaves layer 0 unstyled, and the
			// DrawingAttributes access below then throws.
			Layers[0].CR_GKT_VAF = defaultGKT_VAF;

			// go through each layer and draw with the correct characteristics..
            foreach (OverlayLayer layer in Layers)
            {
                var localCR_GKT_VAF = layer.CR_GKT_VAF;
                if (localCR_GKT_VAF == null)
                {
                    localCR_GKT_VAF = defaultGKT_VAF;
                }

				// Fill and border stay opaque red when the style leaves those colors null.
				CR_RGBA localFillColor = new CR_RGBA(255, 0, 0, 255);
				if (localCR_GKT_VAF.DrawingAttributes.DrawingFillColor != null)
				{
					localFillColor = localCR_GKT_VAF.DrawingAttributes.DrawingFillColor.toCF_RGBA();
				}
                CR_RGBA localBorderColor = new CR_RGBA(255, 0, 0, 255);
				if (localCR_GKT_VAF.DrawingAttributes.DrawingLineColor != null)
				{
					localBorderColor = localCR_GKT_VAF.DrawingAttributes.DrawingLineColor.toCF_RGBA();
				}

                double pointSize = 20;
                double fontHeightPixels = 5;
				double pointStyle = 0;

                // Map meters per image pixel, scaled by 3.28084. This value converts both the
                // world-sized point size and the label size into pixels.
                double MetersPerPixel = ((double)xTotal / (double)imageWidth) * 3.28084;

				if (localCR_GKT_VAF != null)
				{
					pointSize = localCR_GKT_VAF.DrawingAttributes.LabelSize;
					// Marker size in pixels is PointWorldSize divided by MetersPerPixel when
					// DrawWithWorldSize is set. Otherwise it is PointFixedSize times 5.
					fontHeightPixels = localCR_GKT_VAF.DrawingAttributes.DrawWithWorldSize ? localCR_GKT_VAF.DrawingAttributes.PointWorldSize / MetersPerPixel
					: localCR_GKT_VAF.DrawingAttributes.PointFixedSize * 5;

					pointStyle = localCR_GKT_VAF.DrawingAttributes.PointStyle;
				}

                // Label height in pixels is LabelSize divided by the same per-pixel factor.
                double labelHeightInPixels = pointSize / MetersPerPixel;


                foreach (PointToDraw pointToDraw in layer.pointsToDraw)
                {
                    // X scales linearly from X_Min, and Y is flipped because pixel rows grow
                    // downward. A point at Y_Max lands on row 0, and one at Y_Min lands on row
                    // imageHeight.
                    double X_pixels = ((double)imageWidth * (pointToDraw.X - X_Min) / (double)xTotal);
                    double Y_pixels = (double)imageHeight - ((double)imageHeight * (pointToDraw.Y - Y_Min) / (double)yTotal);

                    // Style 0 draws a circle whose diameter is the marker size, style 2 draws a
                    // triangle, and any other value draws a square.
                    if (pointStyle == 0)
                    {
                        overlayImage.DrawCircle(X_pixels, Y_pixels, fontHeightPixels / 2, localFillColor);
                    }
					else if (pointStyle == 2)
					{
						overlayImage.DrawTriangle(X_pixels, Y_pixels, fontHeightPixels, localFillColor, localBorderColor);

					}
                    else
                    {
                        overlayImage.DrawRectangle(X_pixels, Y_pixels, fontHeightPixels, fontHeightPixels, localFillColor, localBorderColor);
 					} 

                    // The label is drawn after the marker so the text sits on top, starting at the
                    // point's pixel position.
                    if (pointToDraw.Label != "")
					{
                        overlayImage.DrawText(X_pixels , Y_pixels , pointToDraw.Label, labelHeightInPixels);
					}
                }



                // Polygons are drawn after all points of the same layer, as outlines in the border
                // color with width 2. Later layers paint over earlier ones.
                foreach (PolygonToDraw polyToDraw in layer.polygonsToDraw)
                {


					CRPointD[] points = new CRPointD[polyToDraw.points.Length];

                    for (int i = 0; i < polyToDraw.points.Length; i ++)
					{ 
                        double X_pixels = ((double)imageWidth * (polyToDraw.points[i].X - X_Min) / (double)xTotal);
						double Y_pixels = (double)imageHeight - (double)imageHeight * (polyToDraw.points[i].Y - Y_Min) / (double)yTotal;
						points[i] = new CRPointD(X_pixels, Y_pixels);
					}

					overlayImage.DrawPolygon(points, localBorderColor, 2);
                }

            }

            return overlayImage;
        }

        /// <summary>
        /// Renders with a freshly constructed default style and no size limit.
        /// </summary>
        public ICROverlayImage GenerateImage()
        {
            return GenerateImage(new CR_GKT_VAF(), -1);
        }
    }
}
