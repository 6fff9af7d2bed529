/*
 * Builds and owns a quad tile mesh laid on a sphere between its bounding box latitudes and
 * longitudes. GenerateGeometry makes a grid of unscaled world points, scales them by Scale × Earth
 * radius × MetersToUrhoUnits into an interleaved array of 8 floats per vertex (position, unscaled
 * point as normal, UV) and builds matching triangle indices. CreateModel uploads both arrays into
 * Urho buffers in a CRModel. Initialize picks the material from an Image, from an existing texture
 * file, or from a fixed colour. The camera-relative update methods rewrite positions from the kept
 * point list, either through the buffer or through a raw pointer taken by LockVertexBuffer and
 * given back by UnLockVertexBuffer. Model and Material each hold one AddRef that ReleaseResources
 * gives back.
 */
using Urho;
using Urho.Extensions;
using System;
using System.Collections.Generic;
using System.IO;
using Urho.Resources;
using SkiaSharp;
using RenraTec.GIS;

namespace RenraTec.TD
{
    public class QuadVisual : Quad
    {
        /// <summary>
        /// The WGS 84 equatorial radius in metres; world points are multiplied by it and by
        /// MetersToUrhoUnits to reach scene units.
        /// </summary>
        private const double EarthRadiusInMeters = 6378137.0;

        /// <summary>
        /// Set by LockVertexBuffer; it stays zero when there was no vertex buffer to lock, and the
        /// locked update is skipped in that case.
        /// </summary>
        IntPtr lockedVertexRawData = IntPtr.Zero;

        private bool isDisposed;

        /// <summary>
        /// The unscaled points from GeneratePointsAndUVs, kept so that positions can be computed
        /// again for a new scale or offset without rebuilding the grid.
        /// </summary>
        private List<CRPoint3D> generatedPointList;

        private VertexBuffer lockedVertexBuffer;

        public double Scale { get; set; } = 1.0;

        public CRPoint3D Offset { get; set; }

        public Material Material { get; set; }

        public string TexturePath { get; set; }

        public void UpdateCameraRelativeData(CRPoint3D offset, double scale)
        {
            // Calls where both scale and offset are unchanged do nothing; otherwise the first
            // vertex buffer is rewritten and the model's bounding box is replaced with the one
            // GeometryHelper returns.
            if (this.Scale != scale || this.Offset != offset)
            {
                this.Scale = scale;
                this.Offset = offset;
                if (((CRModel)this.Model).GetGeometry(0, 0).VertexBuffers.Count > 0)
                {
                    var newBBox = GeometryHelper.UpdatePoints(((CRModel)this.Model).GetGeometry(0, 0).VertexBuffers[0], this.generatedPointList, this.Scale * EarthRadiusInMeters * GridVisual.MetersToUrhoUnits, offset);
                    ((CRModel)this.Model).BoundingBox = newBBox;
                }
            }
        }

        public override bool IsLoaded()
        {
            return Model != null && Material != null;
        }

        public void UpdateLockedCameraRelativeData(CRPoint3D offset, double scale)
        {
            // Scale and Offset are only stored when a locked pointer exists, so a call made before
            // locking leaves them unchanged and a later call still sees the difference and applies
            // it.
            if (this.Scale != scale || this.Offset != offset)
            {
                if (this.lockedVertexRawData != IntPtr.Zero)
                {
                    this.Scale = scale;
                    this.Offset = offset;

                    var newBBox = GeometryHelper.UpdatePoints(this.lockedVertexRawData, (int)this.lockedVertexBuffer.VertexSize, this.generatedPointList, this.Scale * EarthRadiusInMeters * GridVisual.MetersToUrhoUnits, offset);
                    ((CRModel)this.Model).BoundingBox = newBBox;
                }
            }
        }

        public void LockVertexBuffer()
        {
            this.lockedVertexRawData = IntPtr.Zero;
            if (((CRModel)this.Model).GetGeometry(0, 0).VertexBuffers.Count > 0)
            {
                this.lockedVertexBuffer = ((CRModel)this.Model).GetGeometry(0, 0).VertexBuffers[0];
                // The whole buffer is locked with overwrite off, so the existing vertices stay
                // readable while only the positions are rewritten through the pointer.
                this.lockedVertexRawData = this.lockedVertexBuffer.Lock(0, this.lockedVertexBuffer.VertexCount, overwrite: false);
            }
        }
                
        public void UnLockVertexBuffer()
        {
            if (this.lockedVertexRawData != IntPtr.Zero)
            {
                this.lockedVertexBuffer.Unlock();
            }
        }

        /// <summary>
        /// The options must be TileTreeUrhoOptions or the cast throws. The model is built from
        /// this.BoundingBox, Scale, Tag and PolygonPressedEvent, so these must be set before this
        /// call.
        /// </summary>
        public override void Initialize(TileTreeOptions initializationOptions, string name, object source, int level)
        {
            this.Level = level;
            this.Name = name;
            var urhoInitializationOptions = (TileTreeUrhoOptions)initializationOptions;
                        
            this.Model = CreateModel(
                name,
                urhoInitializationOptions.Context,
                this.Tag,
                this.PolygonPressedEvent,
                this.BoundingBox,
                this.Scale,
                level,
                out this.generatedPointList);

            ((CRModel)this.Model).AddRef();

            // An Image source is used directly and a string source is stored as TexturePath; any
            // other type is ignored and leads to the file check or the fallback colour.
            Image image = null;
            if (source != null)
            {
                if (source is Image)
                {
                    image = (Image)source;
                }
                else if (source is string)
                {
                    this.TexturePath = (string)source;
                }
            }

            // Priority is the Image, then a texture file that exists on disk, then a fixed opaque
            // colour.
            if (image != null)
            {
                this.Material = GeometryHelper.CreateMaterial(image, urhoInitializationOptions.Technique);
            }
            else if (File.Exists(this.TexturePath))
            {
                this.Material = CreateMaterial(this.TexturePath, urhoInitializationOptions.Technique);
            }
            else
            {
                this.Material = Material.FromColor(new Color(242f / 255f, 239f / 255f, 233f / 255f, 1f));
            }

            // This reference is the one ReleaseResources gives back and the one
            // MultiPolygonVisual.UpdateMaterial releases.
            this.Material.AddRef();
        }

        protected static CRModel CreateModel(
            string name,
            Context context,
            object tag,
            PolygonPressedEvent polygonPressedEvent,
            QuadModelBoundingBox boundingBox,
            double scale,
            int level,
            out List<CRPoint3D> pointList)
        {
            float[] vertexData;
            uint[] indexData;
            BoundingBox bbox;

            // The grid is built with a zero translation; camera offsets are applied later by the
            // update methods.
            GenerateGeometry(
               boundingBox,
               level,
               scale,
               new CRPoint3D(),
               out pointList,
               out vertexData,
               out indexData,
               out bbox);

            var vertexBuffer = new VertexBuffer(context, false)
            {
                Shadowed = true
            };
            // The vertex count is floats / 8, and the element mask (position 3 + normal 3 +
            // texcoord 2) must match the 8-float layout that GenerateVertices writes.
            vertexBuffer.SetSize((uint)vertexData.Length / 8, ElementMask.Position | ElementMask.Normal | ElementMask.TexCoord1, false);
            vertexBuffer.SetData(vertexData);

            var model = new CRModel()
            {
                Tag = tag,
                PolygonPressedEvent = polygonPressedEvent
            };

            var indexBuffer = new IndexBuffer(context, false);
            var geometry = new Geometry();
            
            indexBuffer.Shadowed = true;
            // The index array is uint, and the large-indices flag asks Urho for 32-bit indices to
            // match it.
            indexBuffer.SetSize((uint)indexData.Length, true, true);
            indexBuffer.SetData(indexData);

            geometry.SetVertexBuffer(0, vertexBuffer);
            geometry.IndexBuffer = indexBuffer;
            // All indices are drawn as one triangle list starting at index 0.
            geometry.SetDrawRange(PrimitiveType.TriangleList, 0, (uint)indexData.Length, true);

            model.NumGeometries = 1;
            model.SetGeometry(0, 0, geometry);
            model.BoundingBox = bbox;
            model.Name = name;

            return model;
        }

        /// <summary>
        /// The "normal" is the world position of the box centre from GetWorldPositionFromLatLon,
        /// using the midpoint latitude and longitude.
        /// </summary>
        public CRPoint3D GetNormal()
        {
            var latitude = (this.BoundingBox.North + this.BoundingBox.South) / 2;
            var longitude = (this.BoundingBox.East + this.BoundingBox.West) / 2;

            return GeometryHelper.GetWorldPositionFromLatLon(latitude, longitude);
        }

        private static unsafe Material CreateMaterial(string tilePath, Technique technique)
        {
            Material material;
            using (var ms = new MemoryStream())
            {
                using (var file = File.OpenRead(tilePath))
                {
                    file.CopyTo(ms);
                    ms.Position = 0;
                    // The file is decoded as RGBA8888 pixels and copied through a raw pointer into
                    // a 4-component Urho image, which is disposed once the material has been made
                    // from it.
                    using (var skBitmap = SKBitmap.Decode(ms, new SKImageInfo(256, 256, SKColorType.Rgba8888)))
                    {
                        using (var image = new Image())
                        {
                            image.SetSize(skBitmap.Width, skBitmap.Height, 4);
                            image.SetData((byte*)skBitmap.GetPixels().ToPointer());
                            material = GeometryHelper.CreateMaterial(image, technique);
                        }
                    }
                }
            }

            return material;
        }

        private static SKBitmap ConvertImageToRGBFormat(SKBitmap img)
        {
            return new SKBitmap(img.Width, img.Height, false)
            {
                Pixels = img.Pixels
            };
        }

        private static void GenerateGeometry(
            QuadModelBoundingBox box,
            int level,
            double scale,
            CRPoint3D translation,
            out List<CRPoint3D> pointList,
            out float[] vertexData,
            out uint[] indexData,
            out BoundingBox viewBox)
        {
            GenerateVertices(box, level,
                scale * EarthRadiusInMeters * GridVisual.MetersToUrhoUnits,
                translation, out pointList, out vertexData, out viewBox);
            GenerateTriangles(box, level, out indexData);
        }

        private static void GenerateTriangles(QuadModelBoundingBox box, int level, out uint[] indexData)
        {
            // Grid width is 2^max(8 − level, 0) + 1 vertices: level 0 gives 257, level 6 gives 5,
            // and level 8 or higher gives 2.
            var size = (int)Math.Pow(2, Math.Max(8 - level, 0)) + 1;
            var sizeY = size;
            // A tile touching a pole always gets 4 rows. This test must match the one in
            // GeneratePointsAndUVs, or the indices refer to vertices that do not exist.
            if (box.North == 90 || box.South == -90)
            {
                sizeY = 4;
            }

            // For example, at level 6 with no pole there are 2 × 4 × 4 = 32 triangles, which means
            // 96 indices.
            var numTriangles = (uint)(2 * (size - 1) * (sizeY - 1));
            indexData = new uint[3 * numTriangles];
            int indexDataIndex = 0;

            for (int y = 0; y < (sizeY - 1); y++)
            {
                for (int x = 0; x < (size - 1); x++)
                {
                    // Vertices are numbered row by row, as y × size + x, which is the order
                    // GeneratePointsAndUVs adds them. Each cell becomes two triangles, (TL, TR,
                    // BL) and (BL, TR, BR).
                    var topLeft = (uint)(y * size + x);
                    var topRight = (uint)(y * size + x + 1);
                    var bottomLeft = (uint)((y + 1) * size + x);
                    var bottomRight = (uint)((y + 1) * size + x + 1);

                    indexData[indexDataIndex++] = topLeft;
                    indexData[indexDataIndex++] = topRight;
                    indexData[indexDataIndex++] = bottomLeft;
                    indexData[indexDataIndex++] = bottomLeft;
                    indexData[indexDataIndex++] = topRight;
                    indexData[indexDataIndex++] = bottomRight;
                }
            }
        }

        private static void GenerateVertices(
            QuadModelBoundingBox box,
            int level,
            double scale,
            CRPoint3D translation,
            out List<CRPoint3D> pointList,
            out float[] vertexData,
            out BoundingBox viewBox)
        {
            List<Vector3> uvList;

            GeneratePointsAndUVs(box, level, out pointList, out uvList);

            // The box starts inverted (min at MaxValue, max at MinValue), so the first Merge sets
            // it to that vertex.
            viewBox = new BoundingBox(
                new Vector3(float.MaxValue, float.MaxValue, float.MaxValue),
                new Vector3(float.MinValue, float.MinValue, float.MinValue));

            vertexData = new float[pointList.Count * 8];
            uint vertexIndex = 0;
            int vertexCount = 0;

            foreach (var point in pointList)
            {
                // The position is the point × scale + translation; the unscaled point is written
                // next as the normal, followed by the UV, for 8 floats in all.
                var vertex = (Vector3)((point * scale) + translation);
                vertexData[vertexIndex++] = vertex.X;
                vertexData[vertexIndex++] = vertex.Y;
                vertexData[vertexIndex++] = vertex.Z;
                vertexData[vertexIndex++] = (float)point.X;
                vertexData[vertexIndex++] = (float)point.Y;
                vertexData[vertexIndex++] = (float)point.Z;
                vertexData[vertexIndex++] = uvList[vertexCount].X;
                vertexData[vertexIndex++] = uvList[vertexCount].Y;
                viewBox.Merge(vertex);
                vertexCount++;
            }
        }

        private static void GeneratePointsAndUVs(QuadModelBoundingBox box, int level, out List<CRPoint3D> pointList, out List<Vector3> uvList)
        {
            var levelAdjustment = Math.Max(8 - level, 0);
            int size = (int)Math.Pow(2, levelAdjustment) + 1;
            int sizeY = size;
            if (box.North == 90 || box.South == -90)
            {
                sizeY = 4;
            }

            pointList = new List<CRPoint3D>();
            uvList = new List<Vector3>();
            int index = 0;
            // The rows lie on a Web Mercator grid at zoom level + levelAdjustment, which is max(8,
            // level). For example, level 6 with box.Y 10 gives size 5 and reads rows 40 to 44 at
            // zoom 8.
            int offset = box.Y * (sizeY - 1);
            for (int y = 0; y < sizeY; y++)
            {
                for (int x = 0; x < size; x++)
                {
                    var longitude = box.West + (((box.East - box.West) * x) / (size - 1));
                    CRPoint3D worldPosition;
                    // Grids of 3 or fewer columns (level 7 and above) and polar tiles instead
                    // space their latitudes evenly from North to South.
                    if (size > 3 && box.North != 90 && box.South != -90)
                    {
                        var latitude = CRWebMercator.GetLatitudeFromTile(offset + y, levelAdjustment + level);
                        worldPosition = GeometryHelper.GetWorldPositionFromLatLon(latitude, longitude);
                    }
                    else
                    {
                        var latitude = box.North + (((box.South - box.North) * y) / (sizeY - 1));
                        worldPosition = GeometryHelper.GetWorldPositionFromLatLon(latitude, longitude);
                    }

                    pointList.Add(worldPosition);
                    // Polar tiles get the same UV for every vertex, (0, 0) at the north pole and
                    // (0, 1) at the south pole, so the whole tile samples one corner of the
                    // texture.
                    if (box.North == 90)
                    {
                        uvList.Add(new Vector3(0, 0, 0));
                    }
                    else if (box.South == -90)
                    {
                        uvList.Add(new Vector3(0, 1, 0));
                    }
                    else
                    {
                        uvList.Add(new Vector3((float)x / (size - 1), (float)y / (sizeY - 1), 0));
                    }

                    index++;
                }
            }
        }

        /// <summary>
        /// Both objects are disposed and released together, which assumes Material is non-null
        /// whenever Model is. Both references are then cleared, so IsLoaded reports false
        /// afterwards.
        /// </summary>
        public override void ReleaseResources()
        {
            if (this.Model != null)
            {
                ((CRModel)this.Model).Dispose();
                ((CRModel)this.Model).ReleaseRef();
                this.Material.Dispose();
                this.Material.ReleaseRef();

                this.Model = null;
                this.Material = null;
            }
        }

        ~QuadVisual()
        {
            this.Dispose(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (this.isDisposed)
            {
                return;
            }

            // Model and Material are only disposed on an explicit Dispose, and any exception there
            // is swallowed. On the finalizer path the references are only cleared.
            if (disposing)
            {
                try
                {
                    if (this.Model != null)
                    {
                        ((CRModel)this.Model).Dispose();
                    }
                    if (this.Material != null)
                    {
                        this.Material.Dispose();
                    }
                }
                catch
                {
                }
            }

            this.Model = null;
            this.Material = null;
            this.isDisposed = true;

            base.Dispose(disposing);
        }
    }
}
