/*
 * Packages a KML document, an XML metadata sidecar, a main raster PNG and up to three optional
 * overlay PNGs into one .kmz zip archive. PrepFolder must run first: it creates the temporary
 * folder kept in tempPath, with a "files" subfolder, and every save method writes into that
 * folder. Save writes doc.kml at the folder root and the images and sidecar under files, zips the
 * whole folder into DestinationPath, and then deletes the folder. The kml classes below map the
 * document tree onto XML through XmlSerializer, all in the KML 2.1 namespace.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Xml;
using System.Xml.Serialization;

namespace RenraTec.GIS.MultiKMZExport
{
    public partial class KMZInterface
    {
        /// <summary>
        /// Set only by PrepFolder. While it is still null, every save method's Path.Combine throws
        /// ArgumentNullException.
        /// </summary>
        public string tempPath;
        /// <summary>
        /// CompressFiles treats this as the folder that receives the archive, while LoadPAM and
        /// Loadkmldoc open it as the file to read.
        /// </summary>
        public string DestinationPath { get; set; }
        /// <summary>
        /// The base name for the main PNG and its sidecar, after sanitizing. It also names the
        /// archive unless Save gets a non-empty alternate name.
        /// </summary>
        public string filename { get; set; }
        public PAMDataset PAM { get; set; }
        public kml kmldoc { get; set; }
        /// <summary>
        /// Save writes each of these overlay bitmaps only when it is non-null, so a null overlay
        /// just leaves its PNG out of the archive.
        /// </summary>
        public SkiaSharp.SKBitmap SkiaSharpImage { get; set; }
        public SkiaSharp.SKBitmap SkiaSharpLegend { get; set; }
        public SkiaSharp.SKBitmap SkiaSharpCopyrightLegend { get; set; }
        public SkiaSharp.SKBitmap SkiaSharpSupplementaryTextOverlay { get; set; }

        public KMZInterface() { }

        /// <summary>
        /// Every file is written before CompressFiles because the archive is built from whatever
        /// the folder holds at that moment. CleanUp runs last and deletes tempPath, so saving again
        /// needs another PrepFolder call. If any step throws, CleanUp is skipped and the temporary
        /// folder stays on disk.
        /// </summary>
        public void Save(bool overwrite, string alternateFileName)
        {
            Savekmldoc();
            SavePAM();
            SaveImagePng();
            if (this.SkiaSharpLegend != null)
            {
                this.SaveLegendOverlayAsSkiaSharpPng();
            }
            if (this.SkiaSharpCopyrightLegend != null)
            {
                this.SaveCopyrightOverlayAsSkiaSharpPng();
            }
            if (this.SkiaSharpSupplementaryTextOverlay != null)
            {
                this.SaveSupplementaryTextOverlayAsSkiaSharpPng();
            }
            CompressFiles(overwrite, alternateFileName);
            CleanUp();
        }

        public void PrepFolder()
        {
            // GetTempFileName creates a uniquely named empty file. Deleting it and creating a
            // directory with the same path reuses that unique name for a folder.
            string tempfile = Path.GetTempFileName();
            Console.WriteLine(tempfile);
            // The file has to go first because Directory.CreateDirectory throws IOException when a
            // file already has that path.
            File.Delete(tempfile);
            Directory.CreateDirectory(tempfile);
            Directory.CreateDirectory(Path.Combine(tempfile, "files"));
            this.tempPath = tempfile;
        }
        /// <summary>
        /// The sidecar is named from the same sanitized base as SaveImagePng, so the two end up
        /// side by side, for example "site.png" and "site.png.aux.xml" in files.
        /// </summary>
        public void SavePAM()
        {
            XmlSerializer XMLserial = new XmlSerializer(typeof(PAMDataset));
            string sanitizedFileName = Helper.FileNameCompatibility.MakeThisFileNameAcceptableToKMLMarkup(this.filename);
            StreamWriter streamWriter = new StreamWriter(Path.Combine(this.tempPath, "files", sanitizedFileName + ".png.aux.xml"));
            XMLserial.Serialize(streamWriter, this.PAM);
            streamWriter.Close();
        }

        /// <summary>
        /// Replaces PAM with whatever is deserialized from the file at DestinationPath.
        /// </summary>
        public void LoadPAM()
        {
            XmlSerializer XMLserial = new XmlSerializer(typeof(PAMDataset));
            StreamReader streamReader = new StreamReader(this.DestinationPath);
            this.PAM = (PAMDataset)XMLserial.Deserialize(streamReader);
            streamReader.Close();
        }

        /// <summary>
        /// Writes doc.kml at the root of the temporary folder, so it becomes a top-level entry in
        /// the archive.
        /// </summary>
        public void Savekmldoc()
        {
            XmlSerializer XMLserial = new XmlSerializer(typeof(RenraTec.GIS.MultiKMZExport.kml));
            StreamWriter streamWriter = new StreamWriter(Path.Combine(this.tempPath, "doc.kml"));
            XMLserial.Serialize(streamWriter, this.kmldoc);
            streamWriter.Close();
        }

        /// <summary>
        /// Replaces kmldoc with the document deserialized from the file at DestinationPath.
        /// </summary>
        public void Loadkmldoc()
        {
            XmlSerializer XMLserial = new XmlSerializer(typeof(RenraTec.GIS.MultiKMZExport.kml));
            StreamReader streamReader = new StreamReader(this.DestinationPath);
            this.kmldoc = (kml)XMLserial.Deserialize(streamReader);
            streamReader.Close();
        }

        /// <summary>
        /// Uses the same sanitizing call as SavePAM, so the PNG and its sidecar share a base name.
        /// </summary>
        public void SaveImagePng()
        {
            string sanitizedFileName = RenraTec.Helper.FileNameCompatibility.MakeThisFileNameAcceptableToKMLMarkup(this.filename);
            ((System.Drawing.Image)this.Image).Save(Path.Combine(this.tempPath, "files", sanitizedFileName + ".png"), System.Drawing.Imaging.ImageFormat.Png);
        }

        /// <summary>
        /// Encodes the legend bitmap as PNG through an SKImage and copies the encoded stream into
        /// memory. The bytes are then written to files/legend.png.
        /// </summary>
        public void SaveLegendOverlayAsSkiaSharpPng()
        {
            byte[] fileBytes;
            using (Stream stream = SkiaSharp.SKImage.FromBitmap(this.SkiaSharpLegend).
                Encode(SkiaSharp.SKEncodedImageFormat.Png, 100).AsStream())
            {
                MemoryStream m = new MemoryStream();
                using (BinaryReader br = new BinaryReader(m))
                {
                    stream.CopyTo(m);
                    // ToArray is taken inside the using block, before disposing the reader also
                    // disposes m.
                    fileBytes = m.ToArray();
                }
            }

            System.IO.File.WriteAllBytes(Path.Combine(this.tempPath, "files", "legend.png"), fileBytes);
        }
        public void SaveCopyrightOverlayAsSkiaSharpPng()
        {
            byte[] fileBytes;
            using (Stream stream = SkiaSharp.SKImage.FromBitmap(this.SkiaSharpCopyrightLegend).
                Encode(SkiaSharp.SKEncodedImageFormat.Png, 98).AsStream())
            {
                MemoryStream m = new MemoryStream();
                using (BinaryReader br = new BinaryReader(m))
                {
                    stream.CopyTo(m);
                    fileBytes = m.ToArray();
                }
            }

            System.IO.File.WriteAllBytes(Path.Combine(this.tempPath, "files", "Copyright.png"), fileBytes);
        }

        /// <summary>
        /// Same steps again, written to the fixed name files/SupplementaryText.png.
        /// </summary>
        public void SaveSupplementaryTextOverlayAsSkiaSharpPng()
        {
            byte[] fileBytes;
            using (Stream stream = SkiaSharp.SKImage.FromBitmap(this.SkiaSharpSupplementaryTextOverlay).
                Encode(SkiaSharp.SKEncodedImageFormat.Png, 98).AsStream())
            {
                MemoryStream m = new MemoryStream();
                using (BinaryReader br = new BinaryReader(m))
                {
                    stream.CopyTo(m);
                    fileBytes = m.ToArray();
                }
            }

            System.IO.File.WriteAllBytes(Path.Combine(this.tempPath, "files", "SupplementaryText.png"), fileBytes);
        }

        /// <summary>
        /// Picks the archive path and then zips the temporary folder into it. When overwrite is
        /// false and "site.kmz" exists, the loop tries "site[0].kmz", then "site[1].kmz", and so on
        /// until it finds a free name. When overwrite is true, an existing archive is deleted
        /// first.
        /// </summary>
        public void CompressFiles(bool overwrite, string alternateFileName)
        {
            int i = 0;
            // An empty alternate name falls back to filename. A null alternate is not "", so the
            // base becomes null, and null + ".kmz" gives an archive named just ".kmz".
            string zipFilenameBase = alternateFileName != "" ? alternateFileName : this.filename;
            string zipthisdirectoryTo = Path.Combine(this.DestinationPath, zipFilenameBase + ".kmz");
            if (!overwrite)
            {
                while (File.Exists(zipthisdirectoryTo))
                {
                    zipthisdirectoryTo = Path.Combine(this.DestinationPath, zipFilenameBase + "[" + i.ToString() + "].kmz");
                    i++;
                }
            }
            else if (File.Exists(zipthisdirectoryTo))
            {
                // The existing archive has to be removed because ZipFile.CreateFromDirectory
                // throws IOException if the destination file already exists.
                File.Delete(zipthisdirectoryTo);
                System.Threading.Thread.Sleep(1000); // Give the operating system a second to clean up, otherwise the Zip file op might fail.
            }

            // The base directory is not included, so entry paths are relative to tempPath: doc.kml
            // sits at the root and the images sit under files/.
            ZipFile.CreateFromDirectory(this.tempPath, zipthisdirectoryTo);
        }

        /// <summary>
        /// Deletes the temporary folder recursively, including the files subfolder.
        /// </summary>
        public void CleanUp()
        {
            Directory.Delete(this.tempPath, true);
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://earth.google.com/kml/2.1")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://earth.google.com/kml/2.1", IsNullable = false)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class kml
    {
        /// <summary>
        /// The single child of the kml root. It is serialized as the Document element.
        /// </summary>
        private kmlDocument documentField;

        /// <remarks/>
        public kmlDocument Document
        {
            get
            {
                return this.documentField;
            }
            set
            {
                this.documentField = value;
            }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://earth.google.com/kml/2.1")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class kmlDocument
    {
        private string nameField;
        private kmlDocumentRegion regionField;
        /// <summary>
        /// The XmlElement attribute on ScreenOverlay turns each list item into its own repeated
        /// ScreenOverlay element with no wrapper element. A null list emits none.
        /// </summary>
        private List<kmlDocumentScreenOverlay> screenOverlays;
        private kmlDocumentGroundOverlay groundOverlay;
        private kmlDocumentPlacemark placemarkField;

        /// <remarks/>
        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        /// <remarks/>
        public kmlDocumentRegion Region
        {
            get
            {
                return this.regionField;
            }
            set
            {
                this.regionField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ScreenOverlay")]
        public List<kmlDocumentScreenOverlay> ScreenOverlay
        {
            get
            {
                return this.screenOverlays;
            }
            set
            {
                this.screenOverlays = value;
            }
        }

        /// <remarks/>
        public kmlDocumentGroundOverlay GroundOverlay
        {
            get
            {
                return this.groundOverlay;
            }
            set
            {
                this.groundOverlay = value;
            }
        }

        /// <remarks/>
        public kmlDocumentPlacemark Placemark
        {
            get
            {
                return this.placemarkField;
            }
            set
            {
                this.placemarkField = value;
            }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://earth.google.com/kml/2.1")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class kmlDocumentRegionLatLonAltBox
    {

        /// <summary>
        /// The four edges are decimals, so the values serialize exactly as they are stored, with no
        /// floating-point rounding.
        /// </summary>
        private decimal northField;

        private decimal southField;

        private decimal eastField;

        private decimal westField;

        /// <remarks/>
        public decimal north
        {
            get
            {
                return this.northField;
            }
            set
            {
                this.northField = value;
            }
        }

        /// <remarks/>
        public decimal south
        {
            get
            {
                return this.southField;
            }
            set
            {
                this.southField = value;
            }
        }

        /// <remarks/>
        public decimal east
        {
            get
            {
                return this.eastField;
            }
            set
            {
                this.eastField = value;
            }
        }

        /// <remarks/>
        public decimal west
        {
            get
            {
                return this.westField;
            }
            set
            {
                this.westField = value;
            }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://earth.google.com/kml/2.1")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class kmlDocumentScreenOverlay
    {
        private string nameField;
        private kmlDocumentScreenOverlayIcon iconField;
        private kmlDocumentScreenOverlayOverlayXY _overlayXY;
        private kmlDocumentScreenOverlayScreenXY _screenXY;
        /// <summary>
        /// Kept as a string, so the value is written exactly as it was set.
        /// </summary>
        private string _rotation;
        private kmlDocumentScreenOverlaySizeXY _sizeXY;
        private kmlDocumentGroundOverlayLatLonBox latLonBoxField;

        /// <remarks/>
        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        /// <remarks/>
        public kmlDocumentScreenOverlayIcon Icon
        {
            get
            {
                return this.iconField;
            }
            set
            {
                this.iconField = value;
            }
        }

        /// <remarks/>
        public kmlDocumentScreenOverlayOverlayXY overlayXY
        {
            // XmlSerializer names the element after the property, so it is written as overlayXY,
            // with its x, y and units as attributes.
            get
            {
                return this._overlayXY;
            }
            set
            {
                this._overlayXY = value;
            }
        }

        /// <summary>
        /// Serialized as a screenXY element that carries x, y, xunits and yunits attributes.
        /// </summary>
        public kmlDocumentScreenOverlayScreenXY screenXY
        {
            get
            {
                return this._screenXY;
            }
            set
            {
                this._screenXY = value;
            }
        }

        /// <summary>
        /// Serialized as a sizeXY element with the same four attributes.
        /// </summary>
        public kmlDocumentScreenOverlaySizeXY sizeXY
        {
            get
            {
                return this._sizeXY;
            }
            set
            {
                this._sizeXY = value;
            }
        }

        public string rotation
        {
            get
            {
                return this._rotation;
            }
            set
            {
                this._rotation = value;
            }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://earth.google.com/kml/2.1")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class kmlDocumentGroundOverlay
    {
        private string nameField;
        private kmlDocumentGroundOverlayIcon iconField;
        private kmlDocumentGroundOverlayLatLonBox latLonBoxField;

        /// <remarks/>
        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        /// <remarks/>
        public kmlDocumentGroundOverlayIcon Icon
        {
            get
            {
                return this.iconField;
            }
            set
            {
                this.iconField = value;
            }
        }

        /// <remarks/>
        public kmlDocumentGroundOverlayLatLonBox LatLonBox
        {
            get
            {
                return this.latLonBoxField;
            }
            set
            {
                this.latLonBoxField = value;
            }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://earth.google.com/kml/2.1")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class kmlDocumentScreenOverlayOverlayXY
    {
        /// <summary>
        /// Each member here is written as an XML attribute, not a child element. The doubles always
        /// appear, defaulting to 0, while a null units string is left out.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double x { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double y { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string xunits { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string yunits { get; set; }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://earth.google.com/kml/2.1")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class kmlDocumentScreenOverlayScreenXY
    {

        /// <summary>
        /// Same attribute layout as the overlay anchor. An unset x or y is written as 0.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double x { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double y { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string xunits { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string yunits { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://earth.google.com/kml/2.1")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class kmlDocumentScreenOverlaySizeXY
    {

        /// <summary>
        /// Same four attributes again. A null xunits or yunits is simply omitted.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double x { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double y { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string xunits { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string yunits { get; set; }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://earth.google.com/kml/2.1")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class kmlDocumentGroundOverlayLatLonBox
    {
        /// <summary>
        /// The box edges use decimal, like the region box above.
        /// </summary>
        private decimal northField;

        private decimal southField;

        private decimal eastField;

        private decimal westField;

        /// <remarks/>
        public decimal north
        {
            get
            {
                return this.northField;
            }
            set
            {
                this.northField = value;
            }
        }

        /// <remarks/>
        public decimal south
        {
            get
            {
                return this.southField;
            }
            set
            {
                this.southField = value;
            }
        }

        /// <remarks/>
        public decimal east
        {
            get
            {
                return this.eastField;
            }
            set
            {
                this.eastField = value;
            }
        }

        /// <remarks/>
        public decimal west
        {
            get
            {
                return this.westField;
            }
            set
            {
                this.westField = value;
            }
        }
    }
}
