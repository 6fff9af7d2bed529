namespace CropPro_Android
{
    /// <summary>
    /// The file types the Android file explorer has an icon for (Resource.Drawable); each member
    /// names its drawable. Log files have none.
    /// </summary>
    public enum CRFileExplorerImageTypes
    {
        blank,
        csm,
        doc,
        gpsFile,
        gpx,
        image,
        json,
        js,
        ini,
        log,
        mp4,
        pdf,
        ppt,
        svg,
        turnOn,
        turnOff,
        kmz,
        kml,
        unknown,
    }
}
