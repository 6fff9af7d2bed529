/*
 * Adds members to partial classes used with XmlSerializer: an image on KMZInterface, KML 2.1 types
 * for a region with its level of detail, a placemark line string and the overlay icons, and the
 * types of GDAL's PAM side file. Each property maps to an element of the same name unless it is
 * marked as an attribute or as text.
 */
using System.Xml.Serialization;

namespace RenraTec.GIS.MultiKMZExport
{
    public partial class KMZInterface
    {
        /// <summary>The ground overlay image, saved as files/&lt;name&gt;.png.</summary>
        public System.Drawing.Bitmap Image { get; set; }
    }

    /// <remarks/>
    [XmlType(AnonymousType = true, Namespace = "http://earth.google.com/kml/2.1")]
    public partial class kmlDocumentRegion
    {
        /// <summary>
        /// In KML a region makes its features active only while this box is in view and the Lod
        /// limits are met.
        /// </summary>
        public kmlDocumentRegionLatLonAltBox LatLonAltBox { get; set; }
        public kmlDocumentRegionLod Lod { get; set; }
    }

    /// <remarks/>
    [XmlType(AnonymousType = true, Namespace = "http://earth.google.com/kml/2.1")]
    public partial class kmlDocumentRegionLod
    {
        /// <summary>
        /// The region becomes active only once it covers at least this many screen pixels.
        /// </summary>
        public int minLodPixels { get; set; }
    }

    /// <remarks/>
    [XmlType(AnonymousType = true, Namespace = "http://earth.google.com/kml/2.1")]
    public partial class kmlDocumentPlacemark
    {
        public kmlDocumentPlacemarkLineString LineString { get; set; }
    }

    /// <remarks/>
    [XmlType(AnonymousType = true, Namespace = "http://earth.google.com/kml/2.1")]
    public partial class kmlDocumentPlacemarkLineString
    {
        /// <summary>
        /// In KML, 1 lets the line follow the terrain and 0 leaves it straight.
        /// </summary>
        public int tessellate { get; set; }
        /// <summary>
        /// KML "lon,lat[,alt]" tuples separated by white space.
        /// </summary>
        public string coordinates { get; set; }
    }

    /// <remarks/>
    [XmlType(AnonymousType = true, Namespace = "http://earth.google.com/kml/2.1")]
    public partial class kmlDocumentScreenOverlayIcon
    {
        public string href { get; set; }
    }

    /// <remarks/>
    [XmlType(AnonymousType = true, Namespace = "http://earth.google.com/kml/2.1")]
    public partial class kmlDocumentGroundOverlayIcon
    {
        public string href { get; set; }
    }

    /// <summary>
    /// GDAL's raster side file (&lt;image&gt;.aux.xml): spatial reference, geotransform and metadata.
    /// </summary>
    [XmlRoot(IsNullable = false)]
    public partial class PAMDataset
    {
        public string SRS { get; set; }
        /// <summary>
        /// GDAL's six comma-separated coefficients: origin X, pixel width, row rotation, origin Y,
        /// column rotation, pixel height.
        /// </summary>
        public string GeoTransform { get; set; }

        /// <summary>
        /// Each Metadata element sits directly under PAMDataset, without a wrapping array element.
        /// </summary>
        [XmlElement("Metadata")]
        public PAMDatasetMetadata[] Metadata { get; set; }
    }

    /// <remarks/>
    [XmlType(AnonymousType = true)]
    public partial class PAMDatasetMetadata
    {
        public PAMDatasetMetadataMDI MDI { get; set; }

        /// <summary>
        /// The metadata domain these items belong to.
        /// </summary>
        [XmlAttribute]
        public string domain { get; set; }
    }

    /// <remarks/>
    [XmlType(AnonymousType = true)]
    public partial class PAMDatasetMetadataMDI
    {
        [XmlAttribute]
        public string key { get; set; }

        /// <summary>
        /// The element's text is the value: &lt;MDI key="AREA_OR_POINT"&gt;Area&lt;/MDI&gt; gives
        /// key AREA_OR_POINT and Value Area.
        /// </summary>
        [XmlText]
        public string Value { get; set; }
    }
}
