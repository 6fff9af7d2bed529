namespace RenraTec
{
    /// <summary>
    /// Drawing state of a polygon on the 2D map; the value indexes the polygon's state colours.
    /// </summary>
    public enum CRPolygonStates
    {
        Normal = 0,
        Selected = 1
    }
}

namespace RenraTec.TD
{
    /// <summary>
    /// Drawing state of a polygon on the globe.
    /// </summary>
    public enum MultiPolygonState
    {
        Normal = 0,
        Highlighted = 1
    }

    /// <summary>
    /// The globe model's constants.
    /// </summary>
    public static class QuadModel
    {
        /// <summary>Radius of the globe: the earth's mean radius in metres.</summary>
        public static double globeRadiusMeters = 6371008.8;
    }
}
