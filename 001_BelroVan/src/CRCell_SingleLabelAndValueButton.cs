using System;

namespace BelroVan
{
    /// <summary>
    /// Table cell with a single left justified lable or image, and a button to the right
    /// </summary>
    public class CRCell_SingleLabelAndValueButton : CRCell
    {
        /// <summary>
        /// String
        /// </summary>
        public string label { get; set; } = "";
        /// <summary>
        /// String
        /// </summary>
        public string value { get; set; } = "";

        /// <summary>
        /// Selectable
        /// </summary>
        public bool Selectable { get; set; } = true;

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
        /// Notify cell has been pressed
        /// </summary>
        public void CellPressed()
        {
            // The only interaction this cell reports is a press of the whole cell; there is no
            // separate event for the button.
            RaiseCellPressedEvent();
        }

        /// <summary>
        /// Delegate called when the cell is pressed
        /// </summary>
        public event CRCell_PressedEvent onCellPressed;
        /// <summary>
        /// Tag identifies the cell. A press is ignored if there are no handlers.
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
