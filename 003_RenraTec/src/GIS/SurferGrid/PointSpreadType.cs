/*
 * Ways to spread a point; Circle is 0 and so is the default value.
 */
namespace RenraTec.GIS.SurferGrid
{
    public enum PointSpreadType
    {
        Circle,
        Rectangle,
        Point
    }
}
