using System;
using System.Collections.Generic;

namespace BelroVan
{
    /// <summary>
    /// TextView cell showing a label and zero or more thumbnails to the right
    /// </summary>
    public class CRCell_TextAndThumbnails : CRCell
    {
        /// <summary>
        /// String
        /// </summary>
        public string Text { get; set; } = "";

        /// <summary>
        /// Wrap text label 
        /// </summary>
        /// <returns></returns>
        public bool WrapLabel { get; set; }

        /// <summary>
        /// Show accessory icon
        /// </summary>
        public bool ShowAccessory { get; set; }

        /// <summary>
        /// Show separator
        /// </summary>
        /// <returns></returns>
        public bool ShowSeparator { get; set; }

        /// <summary>
        /// Selectable
        /// </summary>
        public bool Selectable { get; set; } = true;

        /// <summary>
        /// file name of image being displayed
        /// </summary>
        /// <returns></returns>
        public string FileName { get; set; }

        /// <summary>
        /// list of file names of images being displayed
        /// </summary>
        /// <returns></returns>
        public List<string> FileNames { get; set; } = new List<string>();

        /// <summary>
        /// size of the cells holding the images
        /// </summary>
        /// <returns></returns>
        public CRImageCellSize CellSize { get; set; }

        /// <summary>
        /// FileName starts as an empty string, and FileNames starts as an empty list, never null,
        /// unless a caller replaces it.
        /// </summary>
        public CRCell_TextAndThumbnails() : base()
        {
            FileName = "";
        }

        /// <summary>
        /// Create and intialize an CRCell_TextAndThumbnails
        /// </summary>
        /// <param name="fileName">Name of image file</param>
        public CRCell_TextAndThumbnails(string fileName) : base()
        {
            // Sets only the single FileName and leaves the FileNames list empty.
            FileName = fileName;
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
        /// <summary>
        /// Handlers get Tag only, not which thumbnail was tapped.
        /// </summary>
        private void RaiseCellPressedEvent()
        {
            if (onCellPressed != null)
            {
                onCellPressed.Invoke(Tag);
            }
        }

    }

}
