using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace RenraTec.Images
{
    /// <summary>
    /// A raster of the PNG's pixels that have one of the given colours. Each such pixel can be
    /// given its distance in pixels to the nearest pixel outside (its blob value), and the pixels
    /// can be labelled into blobs (four-way connected).
    /// </summary>
    public class CR_RasterForBlobDetection
    {
        public int Width { get; }
        public int Height { get; }
        public CR_RasterPixel[,] Pixels { get; }
        /// <summary>Distance to the nearest pixel that is off, per pixel; 0 for pixels that are off.</summary>
        public int[,] BlobValues { get; }

        private CR_RasterForBlobDetection(int width, int height)
        {
            Width = width;
            Height = height;
            Pixels = new CR_RasterPixel[width, height];
            BlobValues = new int[width, height];
        }

        public CR_RasterForBlobDetection(CR_PNG png, int[] colors, bool printDiagnostics, Stopwatch diagnosticTimerNorthingEasting, Stopwatch diagnosticTimerLatitudeLongitude, Stopwatch diagnosticTimerPolygonFromBlob)
            : this(png.imageWidth, png.imageHeight)
        {
            HashSet<int> wanted = new HashSet<int>(colors);
            for (int x = 0; x < Width; x++)
            {
                for (int y = 0; y < Height; y++)
                {
                    Pixels[x, y].col = x;
                    Pixels[x, y].row = y;
                    Pixels[x, y].On = wanted.Contains(png.GetPixel(x, y));
                }
            }
        }

        /// <summary>
        /// Gives each pixel that is on its distance (in steps to a neighbour, counting the image
        /// edge as off) to the nearest pixel that is off, up to maxDistance.
        /// </summary>
        public void CalculateNearestEdgeDistances(int maxDistance)
        {
            Queue<(int, int)> queue = new Queue<(int, int)>();
            for (int x = 0; x < Width; x++)
            {
                for (int y = 0; y < Height; y++)
                {
                    BlobValues[x, y] = Pixels[x, y].On ? int.MaxValue : 0;
                    if (Pixels[x, y].On && (x == 0 || y == 0 || x == Width - 1 || y == Height - 1 || HasOffNeighbour(x, y)))
                    {
                        BlobValues[x, y] = 1;
                        queue.Enqueue((x, y));
                    }
                }
            }
            while (queue.Count > 0)
            {
                (int x, int y) = queue.Dequeue();
                int next = BlobValues[x, y] + 1;
                if (next > maxDistance)
                {
                    continue;
                }
                foreach ((int nx, int ny) in Neighbours(x, y))
                {
                    if (BlobValues[nx, ny] > next)
                    {
                        BlobValues[nx, ny] = next;
                        queue.Enqueue((nx, ny));
                    }
                }
            }
        }

        private bool HasOffNeighbour(int x, int y)
        {
            return Neighbours(x, y).Any(n => !Pixels[n.Item1, n.Item2].On);
        }

        private IEnumerable<(int, int)> Neighbours(int x, int y)
        {
            if (x > 0) yield return (x - 1, y);
            if (x < Width - 1) yield return (x + 1, y);
            if (y > 0) yield return (x, y - 1);
            if (y < Height - 1) yield return (x, y + 1);
        }

        /// <summary>
        /// A copy in which only the pixels whose blob value reaches the threshold are on.
        /// </summary>
        public CR_RasterForBlobDetection GetRasterAboveThreshold(int threshold)
        {
            CR_RasterForBlobDetection raster = new CR_RasterForBlobDetection(Width, Height);
            for (int x = 0; x < Width; x++)
            {
                for (int y = 0; y < Height; y++)
                {
                    raster.Pixels[x, y] = Pixels[x, y];
                    raster.Pixels[x, y].On = Pixels[x, y].On && BlobValues[x, y] >= threshold;
                    raster.BlobValues[x, y] = raster.Pixels[x, y].On ? BlobValues[x, y] : 0;
                }
            }
            return raster;
        }

        /// <summary>
        /// Labels the four-way connected patches of pixels that are on (Hoshen-Kopelman, with
        /// union-find), sets each pixel's blobNumber and returns the blobs, largest first.
        /// </summary>
        public List<CRBlob> FindBlobsUsingHoshenKopelmanAlgorithm()
        {
            List<int> parent = new List<int> { 0 };
            int Find(int label)
            {
                while (parent[label] != label)
                {
                    parent[label] = parent[parent[label]];
                    label = parent[label];
                }
                return label;
            }

            int[,] labels = new int[Width, Height];
            for (int x = 0; x < Width; x++)
            {
                for (int y = 0; y < Height; y++)
                {
                    if (!Pixels[x, y].On)
                    {
                        continue;
                    }
                    int west = x > 0 ? labels[x - 1, y] : 0;
                    int north = y > 0 ? labels[x, y - 1] : 0;
                    if (west == 0 && north == 0)
                    {
                        parent.Add(parent.Count);
                        labels[x, y] = parent.Count - 1;
                    }
                    else if (west != 0 && north != 0)
                    {
                        int a = Find(west), b = Find(north);
                        parent[System.Math.Max(a, b)] = System.Math.Min(a, b);
                        labels[x, y] = System.Math.Min(a, b);
                    }
                    else
                    {
                        labels[x, y] = west != 0 ? west : north;
                    }
                }
            }

            Dictionary<int, CRBlob> blobs = new Dictionary<int, CRBlob>();
            for (int x = 0; x < Width; x++)
            {
                for (int y = 0; y < Height; y++)
                {
                    if (labels[x, y] == 0)
                    {
                        continue;
                    }
                    int root = Find(labels[x, y]);
                    Pixels[x, y].blobNumber = root;
                    if (!blobs.TryGetValue(root, out CRBlob blob))
                    {
                        blob = new CRBlob { BlobNumber = root };
                        blobs.Add(root, blob);
                    }
                    blob.BlobSize++;
                }
            }

            List<CRBlob> result = blobs.Values.ToList();
            result.Sort();
            return result;
        }

        /// <summary>
        /// The pixels that are on and whose blob value reaches the threshold.
        /// </summary>
        public List<CR_RasterPixel> GetPixelsAboveThreshold(int threshold)
        {
            List<CR_RasterPixel> pixels = new List<CR_RasterPixel>();
            for (int x = 0; x < Width; x++)
            {
                for (int y = 0; y < Height; y++)
                {
                    if (Pixels[x, y].On && BlobValues[x, y] >= threshold)
                    {
                        pixels.Add(Pixels[x, y]);
                    }
                }
            }
            return pixels;
        }
    }
}
