/*
 * Declares an image tied to a geographic box. The factory creates one from an integer width and
 * height and the north-west and south-east corners. Callers then draw shapes and text on it and
 * read it out as bytes or save it to a path.
 */
namespace RenraTec.GIS
{
    public interface ICROverlayImage
    {
        CRLatLon NorthWestCorner { get; }
        CRLatLon SouthEastCorner { get; }

        /// <summary>
        /// A circle takes only a fill color. A rectangle and a triangle also take a border color,
        /// and a polygon takes a line color and width instead.
        /// </summary>
        void DrawCircle(double X, double Y, double Radius, CR_RGBA fillColor);
        void DrawRectangle(double centerX, double centerY, double width, double height, CR_RGBA fillColor, CR_RGBA borderColor);
        void DrawTriangle(double centerX, double centerY, double size, CR_RGBA fillColor, CR_RGBA borderColor);
        void DrawPolygon(CRPointD[] points, CR_RGBA lineColor, double lineWidth);
        void DrawText(double centerX, double centerY, string text, double heightPixels);

        byte[] GetBytes();
        void SaveAs(string path);
        void SaveAsJpg(string path);
    }

    public interface ICROverlayImage_Factory
    {
        ICROverlayImage CreateNew(int width, int height, CRLatLon northWestCorner, CRLatLon southEastCorner);
    }
}
