namespace RenraTec.GIS.CRTiles
{
    /// <summary>
    /// Map tiles are square, TileSize pixels a side (the Web Mercator tile scheme).
    /// </summary>
    public static class CRTileFactory
    {
        public const int TileSize = 256;
    }
}
