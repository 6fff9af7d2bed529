/*
 * Draws a shape made of several polygons, built from a polygon list or from well-known text, onto
 * a tile-based map surface. Both constructors build the MultiPolygon first and then call
 * InitializeProperties, which needs it to derive the bounding box. The first Draw renders a
 * tile-sized pick bitmap into Model, which the base class's Pick later samples. Each Draw sizes
 * and places the shape from the bounding box, records the top-left corner in drawOffset and
 * strokes the scaled path.
 */
using RenraTec.GIS;
using System.Collections.Generic;
using SkiaSharp;

namespace RenraTec.TD
{
    //when multiple polygons are used to describe each visual this class handles that 
    public class MultiPolygonVisual2D : QuadVisual2D
    {
        private bool isDisposed = false;
        private readonly MultiPolygon multiPolygon;
        public CRPoint scaleFactor;

        public MultiPolygonVisual2D(object tag, string layerName, string caption, PolygonPressedEvent polygonPressedEvent, List<CRPolygon> shapePolygons)
        {
            multiPolygon = new MultiPolygon(shapePolygons);
            InitializeProperties(tag, layerName, caption, polygonPressedEvent);
        }

        public MultiPolygonVisual2D(object tag, string layerName, string caption, PolygonPressedEvent polygonPressedEvent, string shapeWellKnownText)
        {
            multiPolygon = new MultiPolygon(shapeWellKnownText);

            InitializeProperties(tag, layerName, caption, polygonPressedEvent);
        }

        private void InitializeProperties(object tag, string layerName, string caption, PolygonPressedEvent polygonPressedEvent)
        {
            Tag = tag;
            Caption = caption;
            LayerName = layerName;
            PolygonPressedEvent = polygonPressedEvent;

            // CalculateScaleFactorAndOffset reads this box to place and size the shape, so it has
            // to be set before any Draw.
            BoundingBox = new QuadModelBoundingBox(multiPolygon.Bounds.MaxY, multiPolygon.Bounds.MinY, multiPolygon.Bounds.MinX, multiPolygon.Bounds.MaxX); ;
        }

        public override void Draw(SKSurface target, CRTilePosition topLeftTilePosition, int zoomLevel)
        {
            // The pick bitmap is made once, using State at the time of the first Draw, and kept in
            // Model for Pick.
            if (Model == null)
            {
                Model = CreatePickSKBitmap();
            }

            CalculateScaleFactorAndOffset(topLeftTilePosition, zoomLevel, out scaleFactor, out var offset);
            var boundingBoxSize = BoundingBox.GetSize();
            // offset is the box centre in pixels, so subtracting half the size gives the top-left
            // corner. For example, offset (300,200) and scaleFactor (100,50) give drawOffset
            // (250,175).
            drawOffset = new SKPoint((float)(offset.X - scaleFactor.X / 2), (float)(offset.Y - scaleFactor.Y / 2));

            // The path scale is pixels per bounding-box unit. A box 0.5 units wide drawn 100 px
            // wide gives 200 px per unit. The path is already scaled here, so DrawPolygon gets a
            // unit scale.
            SKPath path = multiPolygon.CreatePath(new CRPoint(scaleFactor.X / boundingBoxSize.X, scaleFactor.Y / boundingBoxSize.Y), new CRPoint(drawOffset.X, drawOffset.Y));
            multiPolygon.DrawPolygon(path, target.Canvas, new CRPoint(1, 1), strokeWidth: 1f, state: State);
        }

        private SKBitmap CreatePickSKBitmap()
        {
            SKImageInfo sKImageInfo = new SKImageInfo(RenraTec.GIS.CRTiles.CRTileFactory.TileSize, RenraTec.GIS.CRTiles.CRTileFactory.TileSize);
            return multiPolygon.CreateSKBitmap(sKImageInfo, State);
        }

        //DISPOSE STUFF
        ~MultiPolygonVisual2D()
        {
            Dispose(false);
        }

        protected override void Dispose(bool disposing)
        {
            // The flag stops a second call, such as the finalizer after an explicit dispose, from
            // reaching the base again.
            if (isDisposed)
            {
                return;
            }
            isDisposed = true;
            base.Dispose(disposing);
        }
    }
}
