namespace RenraTec
{
    /// <summary>
    /// Drawing states of a polygon on the 2D map; a visual's State holds one, and it indexes the
    /// polygon's state colours.
    /// </summary>
    public static class CRPolygonStates
    {
        public const int Normal = 0;
        public const int Selected = 1;
    }
}

namespace RenraTec.TD
{
    /// <summary>
    /// Drawing states of a polygon on the globe.
    /// </summary>
    public static class MultiPolygonState
    {
        public const int Normal = 0;
        public const int Highlighted = 1;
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
