using System;
using System.Collections.Generic;
using System.Linq;
using Urho;
using Urho.Resources;
using Urho.Urho2D;
using SkiaSharp;
using BitMiracle.LibTiff.Classic;

namespace RenraTec.TD
{
    /// <summary>
    /// Static helpers with no state; the vertex routines write into locked vertex buffers through
    /// raw pointers.
    /// </summary>
    public static class GeometryHelper
    {
        // Epsilon value for a valid Triangle
        private const double kEpsilon = 0.000001f;
        // The earth's mean radius in metres.
        public const double EARTH_RADIUS_MEAN = 6371008.8;

        /// <summary>
        /// Assumes each vertex starts with its position, so the Y at the vertex start is
        /// position.Y. Only vertices at or above zero are rescaled, and currentScale must not be
        /// zero. Example: Y 10, currentScale 2, newScale 5 gives 25. minY and maxY cover every
        /// vertex after scaling.
        /// </summary>
        public static unsafe bool ScaleVerticesVertically(float currentScale, float newScale, VertexBuffer vertexBuffer, out float minY, out float maxY)
        {
            bool verticesUpdated = false;
            // With no vertices or a failed lock, these extremes come back unchanged, leaving minY
            // greater than maxY.
            minY = float.MaxValue;
            maxY = float.MinValue;

            // Vertex data is stored as array of Vertex structs; positions are stored in "Vertex.position"
            IntPtr vertexRawData = vertexBuffer.Lock(0, vertexBuffer.VertexCount);

            // Vertex buffer locked
            if (vertexRawData != IntPtr.Zero)
            {
                // Update the Y value of each vertex
                uint vertexCount = vertexBuffer.VertexCount;
                uint vertexStructSize = vertexBuffer.VertexSize;
                for (int i = 0; i < vertexCount; i++)
                {
                    // Get the position of the vertex
                    var currentVectorNativeInstance = (Vector3*)IntPtr.Add(vertexRawData, i * (int)vertexStructSize);

                    if ((*currentVectorNativeInstance).Y >= 0)
                    {
                        // Apply a new vertical scale to the current Y value
                        (*currentVectorNativeInstance).Y = (*currentVectorNativeInstance).Y / currentScale * newScale;
                    }

                    if ((*currentVectorNativeInstance).Y < minY)
                    {
                        minY = (*currentVectorNativeInstance).Y;
                    }

                    if ((*currentVectorNativeInstance).Y > maxY)
                    {
                        maxY = (*currentVectorNativeInstance).Y;
                    }
                }

                // Unlock the buffer so 3d can use it
                vertexBuffer.Unlock();
                // False means the lock failed and nothing was changed.
                verticesUpdated = true;
            }

            return verticesUpdated;
        }

        /// <summary>
        /// Adds translation to the position at the start of each vertex and leaves other vertex
        /// data untouched. Returns false when the buffer cannot be locked.
        /// </summary>
        public static unsafe bool TranslateVertices(Vector3 translation, VertexBuffer vertexBuffer)
        {
            bool verticesUpdated = false;

            // Vertex data is stored as array of Vertex structs; positions are stored in "Vertex.position"
            IntPtr vertexRawData = vertexBuffer.Lock(0, vertexBuffer.VertexCount);

            // Vertex buffer locked
            if (vertexRawData != IntPtr.Zero)
            {
                // Update the position of each vertex
                uint vertexCount = vertexBuffer.VertexCount;
                uint vertexStructSize = vertexBuffer.VertexSize;
                for (int i = 0; i < vertexCount; i++)
                {
                    // Get the vertex
                    var currentVectorNativeInstance = (Vector3*)IntPtr.Add(vertexRawData, i * (int)vertexStructSize);

                    // Apply the translation to the X, Y, Z values of the vertex
                    (*currentVectorNativeInstance).X += translation.X;
                    (*currentVectorNativeInstance).Y += translation.Y;
                    (*currentVectorNativeInstance).Z += translation.Z;
                }

                // Unlock the buffer so 3d can use it
                vertexBuffer.Unlock();
                verticesUpdated = true;
            }

            return verticesUpdated;
        }

        /// <summary>
        /// vertexData must use the buffer's own stride in floats, VertexSize / 4 per vertex:
        /// position at 0..2, normal at 3..5 and texcoord at 6..7, matching byte offsets 0, 12 and
        /// 24. Example: a 32-byte vertex takes 8 floats, so vertex 2 starts at index 16. The array
        /// needs at least VertexCount * VertexSize / 4 floats.
        /// </summary>
        public static unsafe void UpdateVertices(VertexBuffer vertexBuffer, float[] vertexData, float scaleFactor = 1)
        {
            // Vertex data is stored as array of Vertex structs; positions are stored in "Vertex.position"
            IntPtr vertexRawData = vertexBuffer.Lock(0, vertexBuffer.VertexCount);

            // Vertex buffer locked
            if (vertexRawData != IntPtr.Zero)
            {
                // Update each vertex
                uint vertexCount = vertexBuffer.VertexCount;
                uint vertexStructSize = vertexBuffer.VertexSize;
                // When scaleFactor is not 1, the Y already in the buffer decides. A new scaled Y
                // is written only over a non-negative old Y, and a negative old Y is kept.
                for (int i = 0; i < vertexCount; i++)
                {
                    // Get the position of the vertex
                    var currentVectorNativeInstance = (Vector3*)IntPtr.Add(vertexRawData, i * (int)vertexStructSize);
                    (*currentVectorNativeInstance).X = vertexData[i * (int)vertexStructSize / 4];
                    // Scale Y values >= 0
                    if ((*currentVectorNativeInstance).Y >= 0 || scaleFactor == 1)
                    {
                        (*currentVectorNativeInstance).Y = vertexData[i * (int)vertexStructSize / 4 + 1] * scaleFactor;
                    }
                    (*currentVectorNativeInstance).Z = vertexData[i * (int)vertexStructSize / 4 + 2];

                    // Normal data is stored a Vector3, but it is 12 bytes left from the beginning of the Vertex structure
                    var currentNormalNativeInstance = (Vector3*)IntPtr.Add(vertexRawData, i * (int)vertexStructSize + 12);
                    (*currentNormalNativeInstance).X = vertexData[i * (int)vertexStructSize / 4 + 3];
                    (*currentNormalNativeInstance).Y = vertexData[i * (int)vertexStructSize / 4 + 4];
                    (*currentNormalNativeInstance).Z = vertexData[i * (int)vertexStructSize / 4 + 5];

                    // TexCoord data is stored a Vector2, but it is 24 bytes left from the beginning of the Vertex structure
                    var currentTexCoordNativeInstance = (Vector2*)IntPtr.Add(vertexRawData, i * (int)vertexStructSize + 24);
                    (*currentTexCoordNativeInstance).X = vertexData[i * (int)vertexStructSize / 4 + 6];
                    (*currentTexCoordNativeInstance).Y = vertexData[i * (int)vertexStructSize / 4 + 7];
                }
                // Unlock the buffer so Urho can use it
                vertexBuffer.Unlock();
            }
        }

        /// <summary>
        /// Writes one scaled, translated position per point, so pointList must not have more
        /// entries than the buffer has vertices. Returns a default box when the lock fails.
        /// </summary>
        public static BoundingBox UpdatePoints(VertexBuffer vertexBuffer, List<CRPoint3D> pointList, double scale, CRPoint3D translation)
        {
            int vertexStructSize = (int)vertexBuffer.VertexSize;
            BoundingBox boundingBox = new BoundingBox();

            // Vertex data is stored as array of Vertex structs; positions are stored in "Vertex.position"
            IntPtr vertexRawData = vertexBuffer.Lock(0, vertexBuffer.VertexCount);

            // Vertex buffer locked
            if (vertexRawData != IntPtr.Zero)
            {
                boundingBox = UpdatePoints(vertexRawData, vertexStructSize, pointList, scale, translation);
                // Unlock the buffer so Urho can use it
                vertexBuffer.Unlock();
            }
            return boundingBox;
        }

        /// <summary>
        /// Each position is point * scale + translation, narrowed to float and written at the start
        /// of vertex i; the rest of each vertex is left as it is. Example: point (1, 2, 3), scale 2
        /// and translation (10, 0, 0) give (12, 4, 6).
        /// </summary>
        public static unsafe BoundingBox UpdatePoints(IntPtr vertexRawData, int vertexSize, List<CRPoint3D> pointList, double scale, CRPoint3D translation)
        {
            int vertexCount = pointList.Count;
            // Starts inverted so the first Merge sets both corners; an empty list returns it still
            // inverted.
            BoundingBox bb = new BoundingBox(new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), new Vector3(float.MinValue, float.MinValue, float.MinValue));
            for (int i = 0; i < vertexCount; i++)
            {
                Vector3 position = (Vector3)(pointList[i] * scale + translation);
                bb.Merge(position);
                var currentPositionNativeInstance = (Vector3*)IntPtr.Add(vertexRawData, i * vertexSize);
                *currentPositionNativeInstance = position;
            }
            return bb;
        }

        /// <summary>
        /// The technique goes in slot 0, and a white diffuse colour keeps the texture's colours
        /// unchanged.
        /// </summary>
        public static Material CreateMaterial(Image textureImage, Technique technique)
        {
            Texture2D texture = CreateTextureFromImage(textureImage);

            // Create a new material from scratch, using the given technique
            Material newMaterial = new Material();
            newMaterial.SetTechnique(0, technique );
            newMaterial.SetTexture(TextureUnit.Diffuse, texture);
            newMaterial.SetShaderParameter("MatDiffColor", Color.White);
            return newMaterial;
        }

        /// <summary>
        /// image.DataBytes must hold RGBA data, 4 bytes per pixel, for Width * Height pixels.
        /// </summary>
        public static Texture2D CreateTextureFromImage(Image image)
        {
            // Create texture
            var texture = new Texture2D();
            // Only level 0 is uploaded, so a single level leaves no unfilled mip levels.
            texture.SetNumLevels(1);
            texture.SetSize(image.Width, image.Height, Graphics.RGBAFormat, TextureUsage.Dynamic);
            texture.SetData(0, 0, 0, image.Width, image.Height, image.DataBytes);
            texture.FilterMode = TextureFilterMode.Bilinear;
            // Clamping keeps bilinear filtering at the edges from blending in texels from the
            // opposite side.
            texture.SetAddressMode(TextureCoordinate.U, TextureAddressMode.Clamp);
            texture.SetAddressMode(TextureCoordinate.V, TextureAddressMode.Clamp);
            texture.SetAddressMode(TextureCoordinate.W, TextureAddressMode.Clamp);
            return texture;
        }

        /// <summary>
        /// Get the world position based on a latitude/longitude
        /// </summary>
        /// <param name="latitude"></param>
        /// <param name="longitude"></param>
        /// <returns></returns>
        public static CRPoint3D GetWorldPositionFromLatLon(double latitude, double longitude)
        {
            // Polar angle from the +Y axis and azimuth, both in radians
            double thetaRad = (90d - latitude) * (Math.PI / 180);
            // Azimuth is 180 minus longitude. Example: latitude 0, longitude 90 gives theta and
            // phi of 90 degrees, so x 0, z 1, y 0, returned as (1, 0, 0).
            double phiRad = (-longitude + 180) * (Math.PI / 180);

            double x = Math.Sin(thetaRad) * Math.Cos(phiRad);
            double z = Math.Sin(thetaRad) * Math.Sin(phiRad);
            double y = Math.Cos(thetaRad);
            // X and Z are swapped on return. This puts longitude 0 on -Z and 90 east on +X of a
            // unit sphere with the north pole on +Y.
            return new CRPoint3D(z, y, x);
        }

        /// <summary>
        /// Get the latitude value of the given world position vector
        /// </summary>
        /// <param name="worldPosition"></param>
        /// <returns></returns>
        public static double GetLatitudeFromWorldPosition(CRPoint3D worldPosition)
        {
            // Dividing by the length lets any point in the same direction work, not only points on
            // the unit sphere; a zero vector yields NaN.
            double magnitude = Math.Sqrt(worldPosition.X * worldPosition.X + worldPosition.Y * worldPosition.Y + worldPosition.Z * worldPosition.Z);
            return Math.Acos(worldPosition.Y / magnitude) / Math.PI * 180 - 90;
        }

        /// <summary>
        /// Get the distance, in meters, between two latitude/longitude coordinates
        /// </summary>
        /// <param name="latitude0"></param>
        /// <param name="longitude0"></param>
        /// <param name="latitude1"></param>
        /// <param name="longitude1"></param>
        /// <returns></returns>
        public static double GetDistanceBetweenPoints(double latitude0,
        double longitude0, double latitude1, double longitude1)
        {
          latitude0 = latitude0 * Math.PI / 180;
          longitude0 = longitude0 * Math.PI / 180;
          latitude1 = latitude1 * Math.PI / 180;
          longitude1 = longitude1 * Math.PI / 180;
          // The result is arc length in metres on a sphere of this radius. Example: one degree of
          // latitude along a meridian gives about 111,319 m.
          double R = 6378137;
          // Spherical law of cosines:
          return R * Math.Acos(Math.Sin(latitude0) * Math.Sin(latitude1) +
            Math.Cos(latitude0) * Math.Cos(latitude1) * Math.Cos(longitude0 - longitude1));
        }

        public static double GetLongitudeFromWorldPosition(CRPoint3D worldPosition)
        {
            // Recovers the azimuth used by GetWorldPositionFromLatLon, and the branch maps it back
            // to a longitude from -180 up to but not including 180. Example: (1, 0, 0) gives 90
            // degrees, so longitude 90.
            double radians = Math.Atan2(worldPosition.X, worldPosition.Z);
            double degrees = radians * 180 / Math.PI;
            return degrees > 0 ? 180 - degrees : -(180 + degrees);
        }

        // Computes the distance along the ray to its intersection with the triangle that v0, v1, v2 defines
        public static float IntersectRayTriangle(Ray ray, Vector3 v0, Vector3 v1, Vector3 v2)
        {
            // A miss stays NaN after the cast to float. Test it with float.IsNaN, since NaN fails
            // every comparison.
            return (float)IntersectRayTriangle(ray, CRPoint3D.ToCRPoint3D(v0), CRPoint3D.ToCRPoint3D(v1), CRPoint3D.ToCRPoint3D(v2));
        }

        /// <summary>
        /// Möller–Trumbore test. Returns t, the hit distance in multiples of ray.Direction (a true
        /// distance only for a unit direction), or NaN when there is no hit. Triangles are hit from
        /// either side, since det may be negative.
        /// </summary>
        public static double IntersectRayTriangle(Ray ray, CRPoint3D v0, CRPoint3D v1, CRPoint3D v2)
        {
            // compute the triangle's edges
            CRPoint3D v0v1 = v1 - v0;
            CRPoint3D v0v2 = v2 - v0;

            // no need to normalize
            CRPoint3D N = CRPoint3D.Cross(CRPoint3D.ToCRPoint3D(ray.Direction), v0v2);
            double det = CRPoint3D.Dot(v0v1, N);

            // if ray and triangle are nearly parallel the dot product
            // between them is close to 0
            if (det > -kEpsilon && det < kEpsilon)
            {
                return double.NaN;
            }

            double invDet = 1 / det;

            CRPoint3D oV0 = CRPoint3D.ToCRPoint3D(ray.Origin) - v0;
            // u and v are barycentric coordinates; a hit needs u >= 0, v >= 0 and u + v <= 1.
            double u = invDet * CRPoint3D.Dot(oV0, N);

            // the u barycentric coordinate is out of bounds
            if (u < 0 || u > 1)
                return double.NaN;

            CRPoint3D Q = CRPoint3D.Cross(oV0, v0v1);
            double v = invDet * CRPoint3D.Dot(CRPoint3D.ToCRPoint3D(ray.Direction), Q);

            // the v coordinate is out of bounds
            if (v < 0 || u + v > 1)
                return double.NaN;

            // at this point we know that we HAVE an intersection (i.e. t is defined)
            double t = invDet * CRPoint3D.Dot(v0v2, Q);

            // Hits at or behind the ray origin, including those within kEpsilon of it, are
            // rejected.
            if (t > kEpsilon)
            {
                return t;
            }

            return double.NaN;
        }
    }
}
