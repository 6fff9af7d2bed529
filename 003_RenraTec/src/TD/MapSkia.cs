/*
 * Renders a slippy-map view with SkiaSharp from a quad tile tree, with polygon and overlay visuals
 * drawn on top. Tiles and visuals go into an off-screen surface three times the view size
 * (DrawOffscreenTarget), and OnPaintSurface copies that surface centred into the front surface,
 * applying any live drag offset or pinch scale until the gesture ends. Two timer ticks work
 * together: LoadTileTimer_Tick compares the queried tile set with the previous one and raises
 * rebuildPending, and RebuildTimer_Tick redraws the off-screen surface when that flag is set.
 * Mouse handlers pan, zoom and hit-test visuals by converting pixels to latitude/longitude through
 * the top-left tile position that Refresh computes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using RenraTec.GIS;
using SkiaSharp;

namespace RenraTec.TD
{
    public class MapSkia
    {
        /// <summary>
        /// The off-screen surface is drawn at this multiple of the view size so panning within that
        /// margin shows already-rendered content.
        /// </summary>
        public const double OffScreenSurfaceScale = 3.0;
        private string highlighted = string.Empty;

        /// <summary>
        /// Changing the size marks the off-screen image stale; it is redrawn on the next
        /// RebuildTimer_Tick.
        /// </summary>
        public SKSize Size { get => size;
            set {
                size = value;
                rebuildPending = true;
            }
        }

        public float ScreenScale { get; set; }

        bool rebuildPending;
        int zoomLevel = 4;
        /// <summary>
        /// The previous tile query result, compared against each new query to detect tiles that
        /// appeared or disappeared.
        /// </summary>
        List<QuadTreeNode<Quad>> lastScene = new List<QuadTreeNode<Quad>>();
        TileTree<Quad> tileTree;
        /// <summary>
        /// Kept with its sign flipped relative to geographic latitude: ZoomToViewRange stores
        /// -center.Lat and Refresh and DrawOffscreenTarget negate it back.
        /// </summary>
        double CenterLatitude = -52.420101165771484;
        double CenterLongitude = -104.49849700927734;
        float degreesWidth = 0.0f;
        CRTilePosition TopLeftTileTargetPosition = new CRTilePosition();
        CRTilePosition TopLeftTilePosition = new CRTilePosition();
        CRTilePosition CenterTilePosition = new CRTilePosition();
        CRTileInfo CenterTileInfo;

        bool isMouseDown = false;
        CRLatLon mouseDownLatLon;
        CRLatLon mouseMoveLatLon;
        SKPoint targetTranslate = new SKPoint(0, 0);
        System.Drawing.PointF mouseDownPoint;
        float targetScale = 1;

        SKSize size;
        bool renderSubLevels;

        List<OverlayVisual2D> overlays = new List<OverlayVisual2D>();
        List<MultiPolygonVisual2D> polygons = new List<MultiPolygonVisual2D>();

        public MapSkia(bool renderSubLevels = true)
        {
            this.renderSubLevels = renderSubLevels;
            tileTree = new TileTree<Quad>(new TileTreeOptions());
        }

        /// <summary>
        /// Assigning either list immediately zooms to the visuals' extents, which reads
        /// OffScreenCanvasSize and ScreenScale, so those need their values first.
        /// </summary>
        public List<OverlayVisual2D> Overlays { get => overlays;
            set {
                overlays = value;
                ZoomExtents();
            }
        }
        public List<MultiPolygonVisual2D> Polygons { get => polygons;
            set {
                polygons = value;
                ZoomExtents();
            }
        }

        public SKSurface OffScreenSurface { get; set; }
        public SKSize OffScreenCanvasSize { get; set; }

        /// <summary>
        /// Clamps to 0..18; for example setting 20 stores 18 and setting -3 stores 0.
        /// </summary>
        public int ZoomLevel { get => zoomLevel; 
            set {
                zoomLevel = value;
                zoomLevel = Math.Max(zoomLevel, 0);
                zoomLevel = Math.Min(zoomLevel, 18);
            }
        }

        public CRLatLon CursorLatLon { get => mouseMoveLatLon; }

        public string Highlighted {
            get => highlighted;
        }

        public void OnPaintSurface(SKSurface frontSurface)
        {
            // create a SKCanvas to draw on
            SKCanvas canvas = frontSurface.Canvas;
            canvas.Scale(ScreenScale);

            // clear the canvas / fill with White
            canvas.Clear(SKColors.White);

            // The width of the view in degrees of longitude at this zoom, with 256-pixel tiles.
            // Example: zoom 4 and width 1024 give 360 / 16 / 256 * 1024 = 90 degrees. The tile
            // queries use this value, so it is only refreshed when a frame is painted.
            degreesWidth = 360.0f / (float)Math.Pow(2, ZoomLevel) / 256.0f * Size.Width;

            // A pending pinch scale is previewed around the view centre and takes precedence over
            // the drag offset; both are reset when the gesture ends.
            if (targetScale != 1)
            {
                canvas.Scale(targetScale, targetScale, (Size.Width / ScreenScale / 2), Size.Height / ScreenScale / 2);
            }
            else
            {
                canvas.Translate(targetTranslate);
            }

            // The off-screen surface is larger than the view, so its origin is shifted left and up
            // to put its centre on the view centre.
            canvas.DrawSurface(OffScreenSurface, new SKPoint((Size.Width / ScreenScale / 2) - (Size.Width) * (float)MapSkia.OffScreenSurfaceScale / 2.0f,
                                                             (Size.Height / ScreenScale / 2) - (Size.Height) * (float)MapSkia.OffScreenSurfaceScale / 2.0f));

            // Captions are drawn straight onto the front surface after the tiles, using
            // TopLeftTilePosition rather than the off-screen origin.
            DrawCaptions(frontSurface, TopLeftTilePosition, ZoomLevel);

            canvas.Flush();
        }

        /// <summary>
        /// Only flags a rebuild; the drawing happens in RebuildTimer_Tick. Except compares tile
        /// nodes by equality, so any node added or dropped triggers a redraw.
        /// </summary>
        public void LoadTileTimer_Tick()
        {
            List<QuadTreeNode<Quad>> scene = tileTree.QueryQuads(new PointF((float)CenterLongitude, (float)CenterLatitude), ZoomLevel, degreesWidth, renderSubLevels);

            List<QuadTreeNode<Quad>> added = scene.Except(lastScene).ToList();
            List<QuadTreeNode<Quad>> removed = lastScene.Except(scene).ToList();

            if (added.Any() || removed.Any())
            {
                rebuildPending = true;
            }

            lastScene = scene;
        }

        /// <summary>
        /// Returns true only when it redrew, letting the caller know it needs to repaint the front
        /// surface.
        /// </summary>
        public bool RebuildTimer_Tick()
        {
            bool result = false;
            if (rebuildPending)
            {
                DrawOffscreenTarget();

                rebuildPending = false;
                result = true;
            }
            return result;
        }

        public void ZoomExtents()
        {
            CRLatLonBounds extents = GetViewRange();
            ZoomToViewRange(extents);
        }

        /// <summary>
        /// Searches from zoom 18 downward for the first level at which the pixel distance from the
        /// extents' north-west corner to their centre fits within half of the off-screen canvas
        /// divided by OffScreenSurfaceScale and ScreenScale. Example: off-screen width 3072 and
        /// ScreenScale 1 allow 3072 / 3 / 1 / 2 = 512 pixels, i.e. two tiles.
        /// </summary>
        public void ZoomToViewRange(CRLatLonBounds extents)
        {
            // Calculate distance to set the camera to
            CRLatLon center = extents.CenterPoint();
            CRLatLon topLeft = new CRLatLon(extents.MaxLat, extents.MinLon);

            int zoomLevel = 18;
            bool foundZoom = false;
            while (!foundZoom)
            {
                CRTilePosition top = CRLatLon_Manager.GetTilePositionAtLatLon(topLeft, zoomLevel);
                CRTilePosition cent = CRLatLon_Manager.GetTilePositionAtLatLon(center, zoomLevel);
                double widthDelta = (cent.X - top.X) * 256;
                bool isCenterInsideWidth = OffScreenCanvasSize.Width / MapSkia.OffScreenSurfaceScale / ScreenScale / 2.0 - widthDelta > 0;
                double heightDelta = (cent.Y - top.Y) * 256;
                bool isCenterInsideHeight = OffScreenCanvasSize.Height / MapSkia.OffScreenSurfaceScale / ScreenScale / 2.0 - heightDelta > 0;
                if (isCenterInsideWidth && isCenterInsideHeight)
                {
                    foundZoom = true;
                }
                else
                {
                    // The search stops at zoom 7: if zoom 8 still does not fit, 7 is used without
                    // testing it.
                    if (zoomLevel == 8)
                    {
                        zoomLevel = 7;
                        foundZoom = true;
                    }
                    else
                    {
                        zoomLevel -= 1;
                    }
                }
            }
            this.ZoomLevel = zoomLevel;
            CenterLongitude = center.Lon;
            // Sets the centre and zoom only; nothing is redrawn until the next rebuild.
            CenterLatitude = -center.Lat;
        }

        /// <summary>
        /// Recomputes the tile positions that pixel-to-latitude/longitude conversion and caption
        /// and overlay drawing depend on, from the current centre, zoom and size.
        /// </summary>
        void Refresh()
        {
            CenterTilePosition = CRWebMercator.GetTilePositionAtLatLon(ZoomLevel, -CenterLatitude, CenterLongitude);
            CenterTileInfo = CRTilePosition_Manager.TileInfo(CenterTilePosition);
            // The view's top-left tile position, used by GetMouseLatLon and DrawCaptions.
            TopLeftTilePosition = CRTilePosition_Manager.GetTilePosition_Offset(CenterTilePosition, -(Size.Width / 2) / ScreenScale, -(Size.Height / 2) / ScreenScale);
            // The off-screen surface's top-left tile position, OffScreenSurfaceScale times farther
            // out, used when drawing the visuals off-screen.
            TopLeftTileTargetPosition = CRTilePosition_Manager.GetTilePosition_Offset(CenterTilePosition, -(Size.Width) * MapSkia.OffScreenSurfaceScale / 2.0f, -(Size.Height) * MapSkia.OffScreenSurfaceScale / 2.0f);
        }

        public void SKElement_MouseDown(float x, float y)
        {
            mouseDownPoint = new PointF(x, y);
            mouseDownLatLon = GetMouseLatLon(mouseDownPoint);
            isMouseDown = true;
        }

        /// <summary>
        /// Ends a drag or pinch as MouseUp would, but uses the last position seen by MouseMove
        /// instead of a new point, and runs no hit testing.
        /// </summary>
        public void SKElement_MouseLeave()
        {
            if (isMouseDown)
            {
                if (targetScale != 1)
                {
                    ApplyScale();
                }
                else
                {
                    // Because CenterLatitude is stored negated, the latitude delta is added while
                    // the longitude delta is subtracted; both move the map with the pointer.
                    CenterLatitude = CenterLatitude + (mouseMoveLatLon.Lat - mouseDownLatLon.Lat);
                    CenterLongitude = CenterLongitude - (mouseMoveLatLon.Lon - mouseDownLatLon.Lon);
                }
                targetScale = 1;
                targetTranslate = new SKPoint(0, 0);
                DrawOffscreenTarget();
                isMouseDown = false;
            }
        }

        public void SKElement_MouseUp(float x, float y)
        {

            // A release without a matching press is ignored.
            if (!isMouseDown) return;
            if (targetScale != 1)
            {
                ApplyScale();
            }
            else
            {
                PointF mouseUpPoint = new PointF(x, y);
                CRLatLon mouseUpLatLon = GetMouseLatLon(mouseUpPoint);
                // Moves under 0.001 degrees on both axes count as a click: every visual is reset
                // to Normal and any that Pick reports as hit raises its pressed event with its
                // Tag. Larger moves pan the map.
                if (Math.Abs(mouseUpLatLon.Lat - mouseDownLatLon.Lat) < 0.001 && Math.Abs(mouseUpLatLon.Lon - mouseDownLatLon.Lon) < 0.001)
                {
                    // Hit testing for polygons
                    foreach (MultiPolygonVisual2D polygonVisual in Polygons)
                    {
                        polygonVisual.State = CRPolygonStates.Normal;
                        if (polygonVisual.Pick(new PointF((float)mouseUpPoint.X, (float)mouseUpPoint.Y), mouseUpLatLon, polygonVisual.scaleFactor, Size, MapSkia.OffScreenSurfaceScale, ScreenScale))
                        {
                            polygonVisual.PolygonPressedEvent?.Invoke(polygonVisual.Tag);
                        }
                    }
                    foreach (OverlayVisual2D overlayVisual in Overlays)
                    {
                        overlayVisual.State = CRPolygonStates.Normal;
                        if (overlayVisual.Pick(new PointF((float)mouseUpPoint.X, (float)mouseUpPoint.Y), mouseUpLatLon, overlayVisual.scaleFactor, Size, MapSkia.OffScreenSurfaceScale, ScreenScale))
                        {
                            overlayVisual.PolygonPressedEvent?.Invoke(overlayVisual.Tag);
                        }
                    }
                }
                else
                {

                    CenterLatitude = CenterLatitude + (mouseUpLatLon.Lat - mouseDownLatLon.Lat);
                    CenterLongitude = CenterLongitude - (mouseUpLatLon.Lon - mouseDownLatLon.Lon);
                }
            }

            targetScale = 1;
            targetTranslate = new SKPoint(0, 0);
            DrawOffscreenTarget();
            isMouseDown = false;
        }

        /// <summary>
        /// Turns the pinch scale into whole zoom steps. Example: scale 3 gives log2 of about 1.585,
        /// which rounds to 2, so zoom rises by 2; scale 0.5 gives -1. The step is limited to -4..4
        /// and the ZoomLevel setter then clamps to 0..18.
        /// </summary>
        void ApplyScale()
        {
            double target = Math.Log(targetScale, 2);
            target = Math.Round(target + Math.Sign(target) / 2);
            if (target < -4)
            {
                target = -4;
            }
            else if (target > 4)
            {
                target = 4;
            }
            ZoomLevel += (int)target;
        }

        public bool SKElement_TwoFingerScale(float scaleFactor)
        {
            targetScale = scaleFactor;
            return true;
        }

        /// <summary>
        /// Returns true when the caller should repaint. While pressed it only records the drag
        /// offset for OnPaintSurface; otherwise it hover-tests every visual.
        /// </summary>
        public bool SKElement_MouseMove(float x, float y)
        {
            PointF mouseMovePoint = new PointF(x, y);
            bool result = false;
            // actual touch coordinates in pixels
            mouseMoveLatLon = GetMouseLatLon(mouseMovePoint);
            if (isMouseDown)
            {
                targetTranslate = new SKPoint((mouseMovePoint.X - mouseDownPoint.X), (mouseMovePoint.Y - mouseDownPoint.Y));
                result = true;
            }
            else
            {
                highlighted = string.Empty;
                // A visual that was highlighted forces a rebuild even if it is no longer hit, so
                // the old highlight is cleared. Overlays are tested after polygons, so a hit
                // overlay's caption wins in highlighted.
                foreach (MultiPolygonVisual2D polygonVisual in Polygons)
                {
                    if (polygonVisual.State != CRPolygonStates.Normal)
                    {
                        rebuildPending = true;
                        result = true;
                    }
                    polygonVisual.State = CRPolygonStates.Normal;
                    if (polygonVisual.Pick(new PointF((float)mouseMovePoint.X, (float)mouseMovePoint.Y), mouseMoveLatLon, polygonVisual.scaleFactor, Size, MapSkia.OffScreenSurfaceScale, ScreenScale))
                    {
                        polygonVisual.State = CRPolygonStates.Selected;
                        rebuildPending = true;
                        result = true;
                        highlighted = polygonVisual.Caption;
                    }
                }
                foreach (OverlayVisual2D overlayVisual in Overlays)
                {
                    if (overlayVisual.State != CRPolygonStates.Normal)
                    {
                        rebuildPending = true;
                        result = true;
                    }
                    overlayVisual.State = CRPolygonStates.Normal;
                    if (overlayVisual.Pick(new PointF((float)mouseMovePoint.X, (float)mouseMovePoint.Y), mouseMoveLatLon, overlayVisual.scaleFactor, Size, MapSkia.OffScreenSurfaceScale, ScreenScale))
                    {
                        overlayVisual.State = CRPolygonStates.Selected;
                        rebuildPending = true;
                        result = true;
                        highlighted = overlayVisual.Caption;
                    }
                }
            }
            return (result);
        }

        /// <summary>
        /// Redraws the off-screen image at once; the ZoomLevel setter keeps the result within
        /// 0..18.
        /// </summary>
        public void SKElement_MouseWheel(int zoomIncrement)
        {
            this.ZoomLevel = ZoomLevel + zoomIncrement;
            DrawOffscreenTarget();
        }

        /// <summary>
        /// Each 256 pixels is one tile from the view's top-left, so the result is only current
        /// after Refresh has run for the present centre and zoom.
        /// </summary>
        CRLatLon GetMouseLatLon(PointF mousePosition)
        {

            CRTilePosition tilePos = new CRTilePosition(TopLeftTilePosition.X + mousePosition.X / 256.0f, TopLeftTilePosition.Y + mousePosition.Y / 256.0f, ZoomLevel);
            CRLatLon latLon = CRTilePosition_Manager.GetLatLonFromTilePosition(tilePos);
            return latLon;
        }

        void DrawOffscreenTarget()
        {
            SKCanvas offScreenCanvas = this.OffScreenSurface.Canvas;

            // clear the canvas / fill with transparent
            offScreenCanvas.Clear();

            // Queries with the degreesWidth from the last paint, then releases tile resources no
            // longer in use before drawing.
            List<QuadTreeNode<Quad>> scene = tileTree.QueryQuads(new PointF((float)CenterLongitude, (float)CenterLatitude), ZoomLevel, degreesWidth, renderSubLevels);
            tileTree.ReleaseUnusedResources();
            // Runs before the visuals are drawn so TopLeftTileTargetPosition matches the current
            // centre and zoom.
            Refresh();
            for (int i = 0; i < scene.Count; i++)
            {
                //calc the lat-lons for each tilePosition to find the offset from the center point of the map;
                CRTilePosition tileX = CRWebMercator.GetTilePositionAtLatLon(scene[i].Value.Level, -CenterLatitude, CenterLongitude);
                // A tile from a coarser level covers 2^(ZoomLevel - level) tiles of the current
                // zoom. Example: level 3 at zoom 4 draws 512 pixels wide, and a tile one column
                // west of the centre's column at that level starts 512 pixels left of the canvas
                // centre.
                double zoom = Math.Pow(2, ZoomLevel - scene[i].Value.Level);
                int tileOffsetX = (int)((scene[i].Value.BoundingBox.X - tileX.X) * 256 * zoom + OffScreenCanvasSize.Width / 2);
                int tileOffsetY = (int)((scene[i].Value.BoundingBox.Y - tileX.Y) * 256 * zoom + OffScreenCanvasSize.Height / 2);

                SKRect imageRect = new SKRect(tileOffsetX, tileOffsetY, tileOffsetX + 256 * (int)zoom, tileOffsetY + 256 * (int)zoom);
                RectangleF outRect = new RectangleF(tileOffsetX, tileOffsetY, 256 * (int)zoom, 256 * (int)zoom);
                RectangleF bounds = new RectangleF(0, 0, OffScreenCanvasSize.Width, OffScreenCanvasSize.Height);
                // Tiles wholly outside the off-screen canvas are skipped; each quad's Model has to
                // be an SKBitmap for the cast to succeed.
                if (outRect.IntersectsWith(bounds))
                {
                    offScreenCanvas.DrawBitmap((SKBitmap)scene[i].Value.Model, imageRect);
                    offScreenCanvas.Flush();
                }
            }

            // Visuals go on top of the tiles; selected overlays also get an outline.
            DrawScene(OffScreenSurface, TopLeftTileTargetPosition, ZoomLevel);
        }

        private void DrawScene(SKSurface surface, CRTilePosition topLeftTilePosition, int zoomLevel)
        {
            foreach (OverlayVisual2D overlayVisual in Overlays)
            {
                overlayVisual.Draw(surface, topLeftTilePosition, zoomLevel);
                if (overlayVisual.State == CRPolygonStates.Selected)
                {
                    overlayVisual.DrawOutline(surface, topLeftTilePosition, zoomLevel);
                }
            }
            foreach (MultiPolygonVisual2D polygonVisual in Polygons)
            {
                polygonVisual.Draw(surface, topLeftTilePosition, zoomLevel);
            }
        }

        private void DrawCaptions(SKSurface surface, CRTilePosition topLeftTilePosition, int zoomLevel)
        {
            foreach (OverlayVisual2D overlayVisual in Overlays)
            {
                overlayVisual.DrawCaption(surface, topLeftTilePosition, zoomLevel);
            }
            foreach (MultiPolygonVisual2D polygonVisual in Polygons)
            {
                polygonVisual.DrawCaption(surface, topLeftTilePosition, zoomLevel);
            }
        }

        /// <summary>
        /// Gathers the north-west and south-east corners of every polygon and overlay bounding box;
        /// with neither list set the bounds stay as newly constructed.
        /// </summary>
        private CRLatLonBounds GetViewRange()
        {
            CRLatLonBounds result = new CRLatLonBounds();
            if (Polygons != null)
            {
                foreach (MultiPolygonVisual2D polygonVisual in Polygons)
                {
                    result.AddPoint(new CRLatLon(polygonVisual.BoundingBox.North, polygonVisual.BoundingBox.West));
                    result.AddPoint(new CRLatLon(polygonVisual.BoundingBox.South, polygonVisual.BoundingBox.East));
                }
            }
            if (Overlays != null)
            {
                foreach (OverlayVisual2D overlayVisual in Overlays)
                {
                    result.AddPoint(new CRLatLon(overlayVisual.BoundingBox.North, overlayVisual.BoundingBox.West));
                    result.AddPoint(new CRLatLon(overlayVisual.BoundingBox.South, overlayVisual.BoundingBox.East));
                }
            }
            return (result);
        }
    }
}
