namespace RenraTec.GIS
{
    /// <summary>
    /// An image laid over a map: a ground overlay (with its lat/lon edges) or a screen overlay.
    /// </summary>
    public interface ICRGIS_Overlay
    {
        byte[] Overlay { get; set; }
        string OverlayFileName { get; set; }
    }
}
