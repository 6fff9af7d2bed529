using System;

namespace BelroVan
{
    /// <summary>
    /// TextView cell showing a title and 2 margin to the right
    /// </summary>
    public class CRCell_TitleAndThreeLabelandValueFourLine : CRCell
    {
        /// <summary>
        /// String
        /// </summary>
        public string title { get; set; } = "";
        /// <summary>
        /// String
        /// </summary>
        public string label1 { get; set; } = "";
        /// <summary>
        /// String
        /// </summary>
        public string label2 { get; set; } = "";
        /// <summary>
        /// String
        /// </summary>
        public string label3 { get; set; } = "";
        /// <summary>
        /// String
        /// </summary>
        public string value1 { get; set; } = "";
        /// <summary>
        /// String
        /// </summary>
        public string value2 { get; set; } = "";
        /// <summary>
        /// String
        /// </summary>
        public string value3 { get; set; } = "";

        /// <summary>
        /// Selectable
        /// </summary>
        public bool Selectable { get; set; } = true;

        /// <summary>
        /// Wrap value text
        /// </summary>
        public bool WrapValue1 { get; set; }

        /// <summary>
        /// Wrap value text
        /// </summary>
        public bool WrapValue2 { get; set; }

        /// <summary>
        /// Wrap value text
        /// </summary>
        public bool WrapValue3 { get; set; }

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
        /// Notify cell has been pressed
        /// </summary>
        public void CellPressed()
        {
            // Reports a press of the whole cell, with no distinction between the label and value
            // rows.
            RaiseCellPressedEvent();
        }


        /// <summary>
        /// Delegate called when the cell is pressed
        /// </summary>
        public event CRCell_PressedEvent onCellPressed;
        /// <summary>
        /// Tag is the only identity passed. Selectable is not checked before raising.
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
