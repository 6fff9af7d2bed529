/*
 * Holds the display state for one file explorer entry: two label strings, wrap, accessory and
 * checkbox flags, a checkbox selection and an icon type. A view layer reports taps by calling
 * CellPressed, which passes the cell's inherited Tag to any onCellPressed subscribers.
 * SetImageType maps a case-insensitive extension to a CRFileExplorerImageTypes value, and also
 * accepts the words "download" and "folder"; anything it does not match becomes Unknown. Only
 * changes to Selected are announced, through the base class's property-changed call. The other
 * properties are plain auto-properties that raise nothing.
 */
using System;

namespace BelroVan
{
    /// <summary>
    /// TextView cell to be shown as a button in the file explorer
    /// </summary>
    public class CRCell_FileExplorerButton : CRCell
    {
        /// <summary>
        /// Backing field for Selected, read and written only through that property so every change
        /// passes through the notification in its setter.
        /// </summary>
        private bool selected;
        /// <summary>
        /// String
        /// </summary>
        public string label1 { get; set; }

        /// <summary>
        /// String
        /// </summary>
        public string label2 { get; set; }

        /// <summary>
        /// Type of image
        /// </summary>
        public CRFileExplorerImageTypes imageType { get; set; }

        /// <summary>
        /// Wrap label text
        /// </summary>
        public bool WrapLabel { get; set; }

        /// <summary>
        /// Show accessory icon
        /// </summary>
        public bool ShowAccessory { get; set; }

        /// <summary>
        /// Show CheckBox icon
        /// </summary>
        public bool ShowCheckBox { get; set; }

        /// <summary>
        /// Get or set if the checkBox is selected
        /// </summary>
        public bool Selected
        {
            get
            {
                return selected;
            }
            set
            {
                selected = value;
                // Raised on every assignment, even when the new value equals the old one, since
                // nothing compares them first.
                RaisePropertyChanged("Selected");
            }
        }

        /// <summary>
        /// Notify cell has been pressed
        /// </summary>
        public void CellPressed()
        {
            RaiseCellPressedEvent();
        }

        /// <summary>
        /// Delegate called when the cell is pressed
        /// </summary>
        public event CRCell_PressedEvent onCellPressed;
        private void RaiseCellPressedEvent()
        {
            // With no subscribers the press is dropped; otherwise every handler receives the
            // cell's inherited Tag so it can tell which entry was pressed.
            if (onCellPressed != null)
            {
                onCellPressed(Tag);
            }
        }

        /// <summary>
        /// Set image type based on extension
        /// </summary>
        /// <param name="extension"></param>
        public void SetImageType(string extension)
        {
            // Lowering first makes matching case-insensitive, so ".JPG" and ".jpg" both end as
            // JPG; a null extension throws here before any branch runs.
            string ext = extension.ToLower();

            // "download" and "folder" have no leading dot, so callers pass them as markers rather
            // than real extensions; each branch returns at once, so the first match wins.
            if (ext.Equals("download"))
            {
                imageType = CRFileExplorerImageTypes.Download;
                return;
            }

            if (ext.Equals(".bmp"))
            {
                imageType = CRFileExplorerImageTypes.BMP;
                return;
            }

            if (ext.Equals(".csv"))
            {
                imageType = CRFileExplorerImageTypes.CSV;
                return;
            }

            if (ext.Equals(".doc"))
            {
                imageType = CRFileExplorerImageTypes.DOC;
                return;
            }

            if (ext.Equals(".gif"))
            {
                imageType = CRFileExplorerImageTypes.GIF;
                return;
            }

            if (ext.Equals(".grd"))
            {
                imageType = CRFileExplorerImageTypes.GRD;
                return;
            }

            if (ext.Equals(".jpg"))
            {
                imageType = CRFileExplorerImageTypes.JPG;
                return;
            }

            if (ext.Equals(".kml"))
            {
                imageType = CRFileExplorerImageTypes.KML;
                return;
            }

            if (ext.Equals(".kmz"))
            {
                imageType = CRFileExplorerImageTypes.KMZ;
                return;
            }

            if (ext.Equals(".pdf"))
            {
                imageType = CRFileExplorerImageTypes.PDF;
                return;
            }

            if (ext.Equals(".png"))
            {
                imageType = CRFileExplorerImageTypes.PNG;
                return;
            }

            if (ext.Equals(".rtf"))
            {
                imageType = CRFileExplorerImageTypes.RTF;
                return;
            }

            if (ext.Equals(".shp"))
            {
                imageType = CRFileExplorerImageTypes.SHP;
                return;
            }

            if (ext.Equals(".txt"))
            {
                imageType = CRFileExplorerImageTypes.TXT;
                return;
            }

            if (ext.Equals(".xls"))
            {
                imageType = CRFileExplorerImageTypes.XLS;
                return;
            }

            if (ext.Equals(".xml"))
            {
                imageType = CRFileExplorerImageTypes.XML;
                return;
            }

            if (ext.Equals("folder"))
            {
                imageType = CRFileExplorerImageTypes.Folder;
                return;
            }

            if (ext.Equals(CRFileExplorerImageTypes.None))
            {
                return;
            }

            // Reached only when no earlier branch returned, so an unlisted extension such as
            // ".zip" leaves the cell showing the Unknown icon.
            imageType = CRFileExplorerImageTypes.Unknown;
        }
    }
}
