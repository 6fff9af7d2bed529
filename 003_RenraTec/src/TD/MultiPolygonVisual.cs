/*
 * A quad visual whose texture is a filled multipolygon rasterized with SkiaSharp. The polygon
 * comes either from a list of polygons or from well-known text, and its bounds become the quad's
 * bounding box. Initialize rasterizes the texture and hands it to QuadVisual.Initialize at level
 * 16. Changing TextureSize rebuilds the material from a freshly drawn texture. The width and
 * height of the texture follow the ground distances across the bounding box, so the polygon is not
 * stretched on the quad.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Urho;
using Urho.Actions;
using Urho.Extensions;
using Urho.Gui;
using Urho.Physics;
using Urho.Resources;
using Urho.Urho2D;
using SkiaSharp;

namespace RenraTec.TD
{
    public class MultiPolygonVisual : QuadVisual
    {
        private bool isDisposed;
        private readonly MultiPolygon multiPolygon;
        private int textureSize = 16;

        public MultiPolygonVisual(object tag, string layerName, string caption, PolygonPressedEvent polygonPressedEvent, List<CRPolygon> shapePolygons)
        {
            this.multiPolygon = new MultiPolygon(shapePolygons);
            this.InitializeProperties(tag, layerName, caption, polygonPressedEvent);
        }

        public MultiPolygonVisual(object tag, string layerName, string caption, PolygonPressedEvent polygonPressedEvent, string shapeWellKnownText)
        {
            this.multiPolygon = new MultiPolygon(shapeWellKnownText);
            this.InitializeProperties(tag, layerName, caption, polygonPressedEvent);
        }

        private void InitializeProperties(object tag, string layerName, string caption, PolygonPressedEvent polygonPressedEvent)
        {
            this.Tag = tag;
            this.Caption = caption;
            this.LayerName = layerName;
            this.PolygonPressedEvent = polygonPressedEvent;
            // Polygon Y is used as latitude and X as longitude: MaxY becomes north, MinY south,
            // MinX west and MaxX east, the same argument order OverlayVisual uses with named
            // latitudes and longitudes.
            this.BoundingBox = new QuadModelBoundingBox(this.multiPolygon.Bounds.MaxY, this.multiPolygon.Bounds.MinY, this.multiPolygon.Bounds.MinX, this.multiPolygon.Bounds.MaxX);
        }

        public int TextureSize
        {
            get
            {
                return this.textureSize;
            }

            set
            {
                // Setting the current value again does nothing, so the texture is only rasterized
                // again when the size really changes.
                if (this.textureSize != value)
                {
                    this.textureSize = value;
                    this.UpdateMaterial();
                }
            }
        }

        public void Initialize(TileTreeUrhoOptions tileTreeOptions)
        {
            // The image is disposed as soon as base.Initialize returns, so the material has to
            // take what it needs during that call. Level 16 makes the base build a grid of 2×2
            // vertices (2 triangles), or 2 columns by 4 rows if the box touches a pole.
            using (var image = this.CreatePolygonTexture())
            {
                base.Initialize(tileTreeOptions, string.Empty, image, 16);
            }
        }

        public override void UpdateMaterial()
        {
            // The old material's reference is released before it is replaced, so each material
            // keeps exactly the one AddRef taken below.
            if (this.Material != null)
            {
                this.Material.ReleaseRef();
            }
            
            this.Material = GeometryHelper.CreateMaterial(this.CreatePolygonTexture(), CoreAssets.Techniques.DiffAlpha);
            this.Material.AddRef();
        }

        public Image CreatePolygonTexture()
        {
            // The scale divides both axes by the longer side of the box. For example, a box 0.02
            // wide and 0.01 tall gets scale 50, which gives a path of 1 × 0.5.
            var multiPolygonSize = this.BoundingBox.GetSize();
            double multiPolygonBoundingBoxUniformLength = Math.Max(multiPolygonSize.X, multiPolygonSize.Y);
            var polygonScale = new CRPoint(1/multiPolygonBoundingBoxUniformLength, 1/multiPolygonBoundingBoxUniformLength);

            Image image;
            using (var path = this.multiPolygon.CreatePath(polygonScale, new CRPoint(0, 0)))
            {
                // Both distances are measured along the centre lines of the box: north to south at
                // the middle longitude, and east to west at the middle latitude.
                var latitudeDistanceInMeters = GeometryHelper.GetDistanceBetweenPoints(this.BoundingBox.North, (this.BoundingBox.East + this.BoundingBox.West) / 2, this.BoundingBox.South, (this.BoundingBox.East + this.BoundingBox.West) / 2);
                var longitudeDistanceInMeters = GeometryHelper.GetDistanceBetweenPoints((this.BoundingBox.North + this.BoundingBox.South) / 2, this.BoundingBox.East, (this.BoundingBox.North + this.BoundingBox.South) / 2, this.BoundingBox.West);
                var maximumDistanceInMeters = latitudeDistanceInMeters > longitudeDistanceInMeters ? latitudeDistanceInMeters : longitudeDistanceInMeters;

                // The longer ground side gets TextureSize pixels and the other side gets its
                // share. With TextureSize 16, 1000 m north-south and 500 m east-west, the image is
                // 8 wide and 16 tall; the int casts round the smaller side down.
                SKImageInfo imageInfo = new SKImageInfo((int)(this.TextureSize * longitudeDistanceInMeters / maximumDistanceInMeters), (int)(this.TextureSize * latitudeDistanceInMeters / maximumDistanceInMeters));
                using (var surface = SKSurface.Create(imageInfo))
                {
                    var pathBounds = new SKRect();
                    path.GetBounds(out pathBounds);

                    // The path bounds are stretched separately on each axis to fill the whole
                    // image.
                    var canvasScale = new CRPoint(imageInfo.Width / pathBounds.Width, imageInfo.Height / pathBounds.Height);

                    surface.Canvas.Clear(SKColors.Transparent);
                    // The canvas is cleared to transparent first, so everything outside the
                    // polygon stays see-through under the DiffAlpha technique. The fourth argument
                    // shrinks as the texture grows, for example 0.125 at TextureSize 16.
                    this.multiPolygon.DrawPolygon(path, surface.Canvas, canvasScale, 2f / this.TextureSize, this.State);

                    image = CreateImageFromSurface(imageInfo, surface);
                }
            }

            return image;
        }

        /// <summary>
        /// Copies the snapshot pixel by pixel into an Urho image with 4 components, turning each
        /// 0–255 channel into a 0–1 float (255 → 1.0). The loops go row i, column j.
        /// </summary>
        private static Image CreateImageFromSurface(SKImageInfo imageInfo, SKSurface surface)
        {
            Image image;
            using (var imageSnapshot = surface.Snapshot())
            {
                using (var peekPixels = imageSnapshot.PeekPixels())
                {
                    image = new Image();
                    image.SetSize(imageInfo.Width, imageInfo.Height, 4);
                    for (int i = 0; i < image.Height; i++)
                    {
                        for (int j = 0; j < image.Width; j++)
                        {
                            var pixelColor = peekPixels.GetPixelColor(j, i);
                            image.SetPixel(j, i, new Color(pixelColor.Red / 255f, pixelColor.Green / 255f, pixelColor.Blue / 255f, pixelColor.Alpha / 255f));
                        }
                    }
                }
            }

            return image;
        }

        ~MultiPolygonVisual()
        {
            this.Dispose(false);
        }

        protected override void Dispose(bool disposing)
        {
            // The flag makes a second Dispose, or the finalizer after Dispose, return at once.
            if (this.isDisposed)
            {
                return;
            }

            this.isDisposed = true;

            base.Dispose(disposing);
        }
    }
}
