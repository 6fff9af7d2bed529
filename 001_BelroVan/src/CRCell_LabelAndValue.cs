using System;

namespace BelroVan
{
    /// <summary>
    /// TextView cell showing a label and some text to the right
    /// </summary>
    public class CRCell_LabelAndValue : CRCell
    {
        /// <summary>
        /// Backing fields start empty so the getters never return null unless null is assigned
        /// explicitly.
        /// </summary>
        private string label = "";
        /// <summary>
        /// String
        /// </summary>
        public string Label
        {
            get
            {
                return label;
            }
            set
            {
                label = value;
                RaisePropertyChanged("Label");
            }
        }

        private string value = "";
        /// <summary>
        /// String
        /// </summary>
        public string Value
        {
            get
            {
                return value;
            }
            set
            {
                this.value = value;
                // this.value names the field; a bare "value" on the left here would mean the
                // setter parameter. Notification fires on every assignment.
                RaisePropertyChanged("Value");
            }
        }


        /// <summary>
        /// Show separator
        /// </summary>
        /// <returns></returns>
        public bool ShowSeparator { get; set; }


        /// <summary>
        /// Show accessory icon
        /// </summary>
        public bool ShowAccessory { get; set; }

        /// <summary>
        /// Delegate called when the cell is pressed
        /// </summary>
        public event CRCell_PressedEvent onCellPressed;
        /// <summary>
        /// Tag identifies the cell to handlers. With no subscriber the press is ignored.
        /// </summary>
        private void RaiseCellPressedEvent()
        {
            if (onCellPressed != null)
            {
                onCellPressed.Invoke(Tag);
            }
        }

        /// <summary>
        /// Notify cell has been pressed
        /// </summary>
        public void CellPressed()
        {
            RaiseCellPressedEvent();
        }

    }
}
