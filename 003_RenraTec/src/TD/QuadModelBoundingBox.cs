/*
 * Holds a north/south/west/east extent in degrees, built either from explicit bounds or from a Web
 * Mercator tile x, y and zoom. It derives a rectangle with north at the top, a centre, a size and
 * a half-size, with longitude as X and latitude as Y.
 */
using System.Drawing;
using RenraTec.GIS;

namespace RenraTec.TD
{
    public class QuadModelBoundingBox
    {
        public QuadModelBoundingBox(double north, double south, double west, double east)
        {
            North = north;
            South = south;
            West = west;
            East = east;
        }
        /// <summary>
        /// Tile rows count southward, so row y gives the north edge and row y + 1 the south edge;
        /// likewise column x + 1 gives the east edge. Zoom, X and Y are set only by this
        /// constructor and stay 0 otherwise.
        /// </summary>
        public QuadModelBoundingBox(int x, int y, int zoom)
        {
            North = CRWebMercator.GetLatitudeFromTile(y, zoom);
            South = CRWebMercator.GetLatitudeFromTile(y + 1, zoom);
            West = CRWebMercator.GetLongitudeFromTile(x, zoom);
            East = CRWebMercator.GetLongitudeFromTile(x + 1, zoom);
            Zoom = zoom;
            X = x;
            Y = y;
        }

        public RectangleF GetRectangle()
        {
            // Uses -North as the top so that the rectangle's Y grows toward the south; the height
            // is North - South.
            return (new RectangleF((float)West, (float)-North, (float)(East - West), (float)(North - South)));
        }

        public CRPoint3D GetCenter()
        {
            return (new CRPoint3D((East + West) / 2, (North + South) / 2, 0.0));
        }

        public CRPoint3D GetSize()
        {
            return (new CRPoint3D(East - West, North - South, 0.0));
        }

        public CRPoint3D GetHalfSize()
        {
            return (new CRPoint3D((East - West) / 2.0, (North - South) / 2.0, 0.0));
        }
        public double North { get; set; }
        public double South { get; set; }
        public double East { get; set; }
        public double West { get; set; }
        public int Zoom { get; set; }
        public int X { get; set; }
        public int Y { get; set; }

        public override string ToString()
        {
            return "N: " + North.ToString() + " S: " + South.ToString() + " W: " + West.ToString() + " E: " + East.ToString();
        }
    }
}
