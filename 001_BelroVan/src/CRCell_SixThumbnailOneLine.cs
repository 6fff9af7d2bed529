using System;

namespace BelroVan
{
    /// <summary>
    /// TextView cell showing 6 labels, all left justified
    /// </summary>
    public class CRCell_SixThumbnailOneLine : CRCell
    {
        /// <summary>
        /// String
        /// </summary>
        public string Image1FileName { get; set; } = "";
        /// <summary>
        /// String
        /// </summary>
        public string Image2FileName { get; set; } = "";
        /// <summary>
        /// String
        /// </summary>
        public string Image3FileName { get; set; } = "";
        /// <summary>
        /// String
        /// </summary>
        public string Image4FileName { get; set; } = "";
        /// <summary>
        /// String
        /// </summary>
        public string Image5FileName { get; set; } = "";
        /// <summary>
        /// String
        /// </summary>
        public string Image6FileName { get; set; } = "";

        /// <summary>
        /// Selectable
        /// </summary>
        public bool Selectable { get; set; } = true;

        /// <summary>
        /// Show separator
        /// </summary>
        /// <returns></returns>
        public bool ShowSeparator { get; set; }

        /// <summary>
        /// size of the cells holding the images
        /// </summary>
        /// <returns></returns>
        public CRImageCellSize CellSize { get; set; }

        /// <summary>
        /// Notify cell has been pressed
        /// </summary>
        public void CellPressed()
        {
            // Selectable is not checked here; any gating must happen in the view.
            RaiseCellPressedEvent();
        }


        /// <summary>
        /// Delegate called when the cell is pressed
        /// </summary>
        public event CRCell_PressedEvent onCellPressed;
        /// <summary>
        /// A press anywhere reports the whole cell via Tag, so no index of a thumbnail is passed.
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
