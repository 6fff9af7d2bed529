using System;

namespace BelroVan
{
    /// <summary>
    /// TextView cell showing 6 labels, all left justified
    /// </summary>
    public class CRCell_SixLabelOneLine : CRCell
    {
        /// <summary>
        /// String
        /// </summary>
        public string Label1 { get; set; } = "";
        /// <summary>
        /// String
        /// </summary>
        public string Label2 { get; set; } = "";
        /// <summary>
        /// String
        /// </summary>
        public string Label3 { get; set; } = "";
        /// <summary>
        /// String
        /// </summary>
        public string Label4 { get; set; } = "";
        /// <summary>
        /// String
        /// </summary>
        public string Label5 { get; set; } = "";
        /// <summary>
        /// String
        /// </summary>
        public string Label6 { get; set; } = "";

        /// <summary>
        /// Selectable
        /// </summary>
        public bool Selectable { get; set; } = true;

        /// <summary>
        /// Wrap label text
        /// </summary>
        public bool WrapLabel1 { get; set; }

        /// <summary>
        /// Wrap label text
        /// </summary>
        public bool WrapLabel2 { get; set; }

        /// <summary>
        /// Wrap label text
        /// </summary>
        public bool WrapLabel3 { get; set; }

        /// <summary>
        /// Wrap label text
        /// </summary>
        public bool WrapLabel4 { get; set; }

        /// <summary>
        /// Wrap label text
        /// </summary>
        public bool WrapLabel5 { get; set; }

        /// <summary>
        /// Wrap label text
        /// </summary>
        public bool WrapLabel6 { get; set; }

        /// <summary>
        /// Show separator
        /// </summary>
        /// <returns></returns>
        public bool ShowSeparator { get; set; }

        /// <summary>
        /// size of the cell holding the image
        /// </summary>
        /// <returns></returns>
        public CRImageCellSize CellSize { get; set; }

        /// <summary>
        /// Notify cell has been pressed
        /// </summary>
        public void CellPressed()
        {
            // Raises the event even when Selectable is false; this class does not check it.
            RaiseCellPressedEvent();
        }


        /// <summary>
        /// Delegate called when the cell is pressed
        /// </summary>
        public event CRCell_PressedEvent onCellPressed;
        /// <summary>
        /// One event covers the whole row, so handlers cannot tell which of the six labels was
        /// pressed, only which cell, through Tag.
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
