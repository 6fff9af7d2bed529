/*
 * An ICROverlayImage backed by a SkiaSharp raster surface of the given pixel size, cleared to
 * transparent. The lat/lon corners are only stored as properties. Draw calls paint directly onto
 * the canvas in call order, so later shapes cover earlier ones. GetBytes encodes PNG and keeps
 * transparency, while SaveAsJpg flattens onto white first.
 */
using System;
using System.IO;
using SkiaSharp;


namespace RenraTec.GIS
{
    public class CROverlayImageSkiaSharp1 : ICROverlayImage
    {
        private SKCanvas canvas;
		private SKSurface skSurface;



        public CRLatLon NorthWestCorner { get; private set; }
        public CRLatLon SouthEastCorner { get; private set; }

        public CROverlayImageSkiaSharp1(int width, int height, CRLatLon northWestCorner, CRLatLon southEastCorner)
        {
            this.NorthWestCorner = northWestCorner;
            this.SouthEastCorner = southEastCorner;

            var imageInfo = new SKImageInfo(width, height);
			skSurface = SKSurface.Create(imageInfo);
            canvas = skSurface.Canvas;
            canvas.Clear(SKColors.Transparent);
        }

        /// <summary>
        /// Draws a filled circle only, with no outline.
        /// </summary>
        public void DrawCircle(double centerX, double centerY, double radius, CR_RGBA fillColor)
        {
            SKPaint paint = new SKPaint
            {
                IsAntialias = true,
                Color = toSKColor(fillColor),
                StrokeCap = SKStrokeCap.Round
            };

            SKPoint point = new SKPoint((float)centerX, (float)centerY);

            canvas.DrawCircle(point, (float)radius, paint);
        }

        /// <summary>
        /// The rectangle is centered on the point. It is filled first and then stroked at the
        /// paint's default stroke width, so the border lies on top.
        /// </summary>
        public void DrawRectangle(double centerX, double centerY, double width, double height, CR_RGBA fillColor, CR_RGBA borderColor)
        {
            double RectangleTop = centerY - height / 2;
            double RectangleBottom = centerY + height / 2;
            double RectangleLeft = centerX - width / 2;
            double RectangleRight = centerX + width / 2;

            SKPaint rectanglePaint = new SKPaint
            {
                IsAntialias = true,
                Color = toSKColor(fillColor),
                Style = SKPaintStyle.Fill
            };

            SKRect skRect = new SKRect((float)RectangleLeft, (float)RectangleTop, (float)RectangleRight, (float)RectangleBottom);
            canvas.DrawRect(skRect, rectanglePaint);

            SKPaint borderPaint = new SKPaint
            {
                IsAntialias = true,
                Color = toSKColor(borderColor),
                StrokeCap = SKStrokeCap.Round,
                Style = SKPaintStyle.Stroke
            };

            canvas.DrawRect(skRect, borderPaint);
        }

        /// <summary>
        /// Draws an upward triangle with its apex size/2 above the center and its base size/2
        /// below. The base half-width is size/1.732, so size 10 gives corners about ±5.77 from
        /// center at y+5. The path is filled, then outlined.
        /// </summary>
        public void DrawTriangle(double centerX, double centerY, double size, CR_RGBA fillColor, CR_RGBA borderColor)
        {
            double difference = size / 1.732;

            SKPaint backgroundPaint = new SKPaint
            {
                IsAntialias = true,
                Color = toSKColor(fillColor),
                Style = SKPaintStyle.Fill
            };
            SKPath skPath = new SKPath();
            skPath.MoveTo((float)(centerX), (float)(centerY - (size / 2)));
            skPath.LineTo((float)(centerX + difference), (float)(centerY + (size / 2)));
            skPath.LineTo((float)(centerX - difference), (float)(centerY + (size / 2)));
            skPath.LineTo((float)(centerX), (float)(centerY - (size / 2)));
            skPath.Close();
         
            canvas.DrawPath(skPath, backgroundPaint);



            SKPaint borderPaint = new SKPaint
            {
                IsAntialias = true,
                Color = toSKColor(borderColor),
                StrokeCap = SKStrokeCap.Round,
                Style = SKPaintStyle.Stroke
            };
            canvas.DrawPath(skPath, borderPaint);
        }

        /// <summary>
        /// Text size is heightPixels divided by 0.7168, so 10 gives about 13.95. The text is black
        /// Arial, drawn with its baseline starting at the given point rather than centered on it.
        /// </summary>
        public void DrawText(double centerX, double centerY, string text, double heightPixels)
        {
            double modifier = 0.7168;
            SKPaint textPaint = new SKPaint
            {
                IsAntialias = true,
                Color = SKColors.Black,
                StrokeCap = SKStrokeCap.Round,
                TextSize = (float)(heightPixels / modifier),
                Typeface = SKTypeface.FromFamilyName("Arial")

            };

            SKRect boundries = new SKRect();
            textPaint.MeasureText(text, ref boundries);

            canvas.DrawText(text, new SKPoint((float)centerX, (float)centerY), textPaint);
        }

        /// <summary>
        /// Moves to the first point, draws lines to the rest and closes back to the start. An empty
        /// array produces an empty path that draws nothing.
        /// </summary>
        public void DrawPolygon(CRPointD[] points, CR_RGBA lineColor, double lineWidth)
        {
            SKPath skPath = new SKPath();

            for (int i = 0; i < points.Length; i++)
            {
                if (i == 0)
                {
                    skPath.MoveTo((float)points[i].X, (float)points[i].Y);
                }
                else
                {
                    skPath.LineTo((float)points[i].X, (float)points[i].Y);
                }
            }

            skPath.Close();

            SKPaint borderPaint = new SKPaint
            {
                IsAntialias = true,
                Color = toSKColor(lineColor),
                Style = SKPaintStyle.Stroke,
                StrokeWidth = 2
            };

            canvas.DrawPath(skPath, borderPaint);

        }
        

        /// <summary>
        /// Flushing first makes sure pending draws are in the snapshot before it is encoded as PNG.
        /// </summary>
        public byte[] GetBytes()
 		{
			 // snap to flush canvas
			canvas.Flush();

			byte[] imageBytes;
			using (Stream input3File = skSurface.Snapshot().Encode(SKEncodedImageFormat.Png, 100).AsStream())
			using (MemoryStream memStream = new MemoryStream())
			using (BinaryReader reader = new BinaryReader(memStream))
			{
				input3File.CopyTo(memStream);
				imageBytes = memStream.ToArray();
			}

			return imageBytes;
        }

		/// <summary>
		/// Draws the transparent snapshot onto a white surface before JPEG encoding, because JPEG
		/// keeps no alpha.
		/// </summary>
		byte[] GetBytesJPEG()
		{
			// snap to flush canvas
			canvas.Flush();

			SKImage SKimage1 = skSurface.Snapshot();

			//write out white background image, because source image has no background.
			SKSurface surface = SKSurface.Create(new SKImageInfo(SKimage1.Width, SKimage1.Height));
			SKCanvas canvas1 = surface.Canvas;
			canvas1.Clear(SKColors.White);
			canvas1.DrawImage(SKimage1, 0, 0, null);     


			byte[] imageBytes;
			using (Stream input3File = surface.Snapshot().Encode(SKEncodedImageFormat.Jpeg, 100).AsStream())
			using (MemoryStream memStream = new MemoryStream())
			using (BinaryReader reader = new BinaryReader(memStream))
			{
				input3File.CopyTo(memStream);
				imageBytes = memStream.ToArray();
			}

			return imageBytes;
		}

		public void SaveAs(string path)
		{
			var bytes = GetBytes();
			File.WriteAllBytes(path, bytes);
		}

        public void SaveAsJpg(string path)
        {
            var bytes = GetBytesJPEG();
            File.WriteAllBytes(path, bytes);
        }

        /// <summary>
        /// Convert.ToByte throws OverflowException for any component outside 0 to 255.
        /// </summary>
        public SKColor toSKColor(CR_RGBA cR_RGBA)
        {
            byte r = Convert.ToByte(cR_RGBA.Red);
            byte g = Convert.ToByte(cR_RGBA.Green);
            byte b = Convert.ToByte(cR_RGBA.Blue);
            byte a = Convert.ToByte(cR_RGBA.Alpha);

            return new SKColor(r, g, b, a);
        }
	}
}
