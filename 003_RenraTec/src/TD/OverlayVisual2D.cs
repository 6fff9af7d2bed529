/*
 * Draws the bitmap held in Model, stretched over the pixel rectangle that the bounding box covers
 * in the current tile view. Model has to be an SKBitmap and BoundingBox has to be set before Draw,
 * but this class sets neither.
 */
using RenraTec.GIS;
using RenraTec.GIS.CRTiles;
using SkiaSharp;

namespace RenraTec.TD
{
    //display overlays in small model types
    public class OverlayVisual2D : QuadVisual2D
    {
        private bool isDisposed = false;
        public CRPoint scaleFactor;

        public override void Draw(SKSurface target, CRTilePosition topLeftTilePosition, int zoomLevel)
        {
            CalculateScaleFactorAndOffset(topLeftTilePosition, zoomLevel, out scaleFactor, out var offset);

            SKImageInfo imageInfo = new SKImageInfo((int)scaleFactor.X, (int)scaleFactor.Y);
            SKPaint paint = new SKPaint
            {
                FilterQuality = SKFilterQuality.Low
            };
            // The corner is truncated to whole pixels, and the width and height come from the
            // truncated scaleFactor. So 100.7 × 50.2 draws as 100 × 50.
            drawOffset = new SKPoint((int)(offset.X - scaleFactor.X / 2), (int)(offset.Y - scaleFactor.Y / 2));
            SKRect drawRectangle = new SKRect(drawOffset.X, drawOffset.Y, drawOffset.X + imageInfo.Width, drawOffset.Y + imageInfo.Height);
            target.Canvas.DrawBitmap((SKBitmap)Model, drawRectangle, paint);
        }

        //DISPOSE STUFF
        ~OverlayVisual2D()
        {
            Dispose(false);
        }

        protected override void Dispose(bool disposing)
        {
            // The flag stops a repeated dispose from reaching the base twice.
            if (isDisposed)
            {
                return;
            }
            isDisposed = true;
            base.Dispose(disposing);
        }
    }
}
