/*
 * Base class for visuals that occupy a rectangle of the map given by BoundingBox.
 * CalculateScaleFactorAndOffset turns the box corners into pixel size (scaleFactor) and centre
 * (offset) relative to the view's top-left tile. DrawOutline, DrawCaption and the subclasses' Draw
 * methods are built on it. Subclasses record the top-left pixel in drawOffset while drawing, and
 * Pick uses that, together with Model as an SKBitmap, to hit-test by pixel alpha. Pick therefore
 * reflects the most recent Draw. Captions are word-wrapped by SplitLines and centred by DrawText.
 */
using RenraTec.GIS;
using RenraTec.GIS.CRTiles;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;

namespace RenraTec.TD
{
    //describes a class that is rendered to the screen that takes up part of the total surface
    public class QuadVisual2D : Quad
    {
        private bool isDisposed = false;
        /// <summary>
        /// This is the top-left pixel of the last Draw, set by subclasses and read by Pick.
        /// </summary>
        protected SKPoint drawOffset;

        //implement in each child class to draw to itself to destination surface
        public virtual void Draw(SKSurface destination, CRTilePosition topLeftTilePosition, int zoomLevel)
        {
            //empty as each child type must implement themselves
        }

        public void DrawOutline(SKSurface target, CRTilePosition topLeftTilePosition, int zoomLevel)
        {
            CalculateScaleFactorAndOffset(topLeftTilePosition, zoomLevel, out var scaleFactor, out var offset);
            SKPaint paint = new SKPaint
            {
                Color = SKColor.Parse("F87875"),
                IsAntialias = false,
                Style = SKPaintStyle.Stroke
            };
            // The rectangle is centred on offset, with scaleFactor as its width and height.
            SKRect boundsRectangle = new SKRect((float)(offset.X - scaleFactor.X / 2), (float)(offset.Y - scaleFactor.Y / 2), (float)(offset.X + scaleFactor.X / 2), (float)(offset.Y + scaleFactor.Y / 2));
            target.Canvas.DrawRect(boundsRectangle, paint);
        }

        public void DrawCaption(SKSurface target, CRTilePosition topLeftTilePosition, int zoomLevel)
        {
            // Captions appear only from zoom 12 upward.
            if (zoomLevel > 11)
            {
                CalculateScaleFactorAndOffset(topLeftTilePosition, zoomLevel, out var scaleFactor, out var offset);
                // The text size is log2(zoomLevel × 512), truncated. Zoom 12 gives log2(6144) ≈
                // 12.58, so 12. Zoom 16 gives log2(8192) = 13.
                SKPaint paint = new SKPaint
                {
                    Color = SKColors.Black,
                    IsAntialias = true,
                    Style = SKPaintStyle.Fill,
                    TextSize = (int)Math.Log(zoomLevel * 512, 2)
                };
                DrawText(target.Canvas, Caption, new SKRect((float)(offset.X - scaleFactor.X / 2), (float)(offset.Y - scaleFactor.Y / 2), (float)(offset.X + scaleFactor.X / 2), (float)(offset.Y + scaleFactor.Y / 2)), paint: paint);
            }
        }

        private void DrawText(SKCanvas canvas, string text, SKRect area, SKPaint paint)
        {
            // The lines are centred as a block around area.MidY. The baseline is advanced before
            // each line is drawn, so the first baseline sits one line height below the block top.
            // For example, with two lines, TextSize 10 and MidY 100, lineHeight is 12 and the
            // baselines are 100 and 112.
            float lineHeight = paint.TextSize * 1.2f;
            var lines = SplitLines(text, paint, area.Width);
            float startHeight = lines.Count() * lineHeight;
            float textHeight = (float)area.MidY - (float)startHeight / 2;
            foreach (var line in lines)
            {
                textHeight += lineHeight;
                // Each line is centred horizontally using its measured width, which includes its
                // trailing space.
                float textX = area.MidX - line.Width / 2;
                canvas.DrawText(line.Value, textX, textHeight, paint);
            }
        }

        private Line[] SplitLines(string text, SKPaint paint, float maxWidth)
        {
            float spaceWidth = paint.MeasureText(" ");
            // Text is split on '\n' and then on single spaces, and words are placed greedily on
            // lines. Words are never broken, so a word wider than maxWidth stays on one line. If
            // such a word comes first, an empty line is added before it. Consecutive spaces give
            // empty words that each add one space width.
            var result = text.Split(new[] { '\n' }).SelectMany(line =>
            {
                var lines = new List<Line>();
                var words = line.Split(new[] { " " }, StringSplitOptions.None);
                var sb = new StringBuilder();
                float lineWidth = 0f;
                foreach (var word in words)
                {
                    var wordWidth = paint.MeasureText(word);
                    var wordWithSpace = wordWidth + spaceWidth;
                    var wordWithSpaceText = word + " ";
                    // The fit test leaves out the new word's trailing space but counts the
                    // trailing spaces already in lineWidth.
                    if (lineWidth + wordWidth > maxWidth)
                    {

                        lines.Add(new Line { Value = sb.ToString(), Width = lineWidth });
                        sb = new StringBuilder(wordWithSpaceText);
                        lineWidth = wordWithSpace;
                    }
                    else
                    {
                        sb.Append(wordWithSpaceText);
                        lineWidth += wordWithSpace;
                    }
                }

                lines.Add(new Line { Value = sb.ToString(), Width = lineWidth });
                return lines.ToArray();
            });
            return result.ToArray();
        }

        //if the point on the surface is inside our polygon then the shape has been pressed
        public bool Pick(System.Drawing.PointF point, CRLatLon latLon, CRPoint scaleFactor, SKSize surfaceSize, double offScreenSurfaceScale, double screenScale)
        {
            // A cheap box test on the lat/lon, with latitude negated, comes first. Only points
            // that pass it reach the bitmap sampling.
            if (BoundingBox.GetRectangle().Contains(new PointF((float)latLon.Lon, -(float)latLon.Lat)))
            {
                // off shifts the screen point into off-screen surface coordinates. With width
                // 1000, offScreenSurfaceScale 2 and screenScale 1, off.X is 1000 − 500 = 500.
                SKPoint off = new SKPoint((surfaceSize.Width * (float)offScreenSurfaceScale) / 2 - (surfaceSize.Width / (float)screenScale) / 2, (surfaceSize.Height * (float)offScreenSurfaceScale) / 2 - (surfaceSize.Height / (float)screenScale) / 2);

                // The point's distance from drawOffset, divided by the drawn size, is a 0–1
                // fraction, which is then scaled to bitmap pixels. For example, 0.25 of a 512-wide
                // bitmap gives pixel 128.
                int pixelX = (int)(((point.X - drawOffset.X + off.X) / scaleFactor.X) * ((SKBitmap)Model).Width);
                int pixelY = (int)(((point.Y - drawOffset.Y + off.Y) / scaleFactor.Y) * ((SKBitmap)Model).Height);

                // A hit needs a pixel inside the bitmap that is not fully transparent, so empty
                // parts of the box are not counted.
                if (pixelX >= 0 && pixelX < ((SKBitmap)Model).Width && pixelY >= 0 && pixelY < ((SKBitmap)Model).Height && ((SKBitmap)Model).GetPixel(pixelX, pixelY).Alpha != byte.MinValue)
                    return true;
            }

            return false;
        }

        //converts the bounding box into the correct surface size offset
        protected void CalculateScaleFactorAndOffset(CRTilePosition topLeftTilePosition, int zoomLevel, out CRPoint scaleFactor, out CRPoint offset)
        {
            // The north-west and south-east corners are converted to tile positions at zoomLevel.
            // Each is then measured in pixels from the view's top-left tile. With TileSize 256,
            // corner tile X values 2 and 4 and a view tile X of 1, tlTile.X is 256 and brTile.X is
            // 768. That gives a width of 512 and a centre X of 512.
            CRTilePosition mapTopLeftTilePosition = CRLatLon_Manager.GetTilePositionAtLatLon(new CRLatLon(BoundingBox.North, BoundingBox.West), zoomLevel);
            CRPoint tlTile = new CRPoint((mapTopLeftTilePosition.X - topLeftTilePosition.X) * CRTileFactory.TileSize, (mapTopLeftTilePosition.Y - topLeftTilePosition.Y) * CRTileFactory.TileSize);

            CRTilePosition mapBottomRightTilePosition = CRLatLon_Manager.GetTilePositionAtLatLon(new CRLatLon(BoundingBox.South, BoundingBox.East), zoomLevel);
            CRPoint brTile = new CRPoint((mapBottomRightTilePosition.X - topLeftTilePosition.X) * CRTileFactory.TileSize, (mapBottomRightTilePosition.Y - topLeftTilePosition.Y) * CRTileFactory.TileSize);

            scaleFactor = new CRPoint(brTile.X - tlTile.X, brTile.Y - tlTile.Y);
            offset = new CRPoint((brTile.X + tlTile.X) / 2, (brTile.Y + tlTile.Y) / 2);
        }

        //DISPOSE STUFF
        ~QuadVisual2D()
        {
            Dispose(false);
        }

        protected override void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls, including the one from the finalizer, reach
            // the base only once.
            if (isDisposed)
            {
                return;
            }
            isDisposed = true;
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Holds one wrapped caption line and its measured pixel width, which DrawText uses for
    /// centring.
    /// </summary>
    public class Line
    {
        public string Value { get; set; }
        public float Width { get; set; }
    }
}
