using System;

namespace BelroVan
{
    /// <summary>
    /// TextView cell showing a label and some text to the right
    /// </summary>
    public class CRCell_LabelAndValueTwoLine : CRCell
    {
        /// <summary>
        /// String
        /// </summary>
        public string label { get; set; }

        /// <summary>
        /// String
        /// </summary>
        public string value { get; set; }

        /// <summary>
        /// Selectable
        /// </summary>
        public bool Selectable { get; set; } = true;

        /// <summary>
        /// Wrap value text
        /// </summary>
        public bool WrapValue { get; set; } 

        /// <summary>
        /// Show accessory icon
        /// </summary>
        public bool ShowAccessory { get; set; }

        /// <summary>
        /// lazy Loader
        /// </summary>
        public CRCell_LazyLoader lazyLoader { get; set; }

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
            RaiseCellPressedEvent();
        }


        /// <summary>
        /// Delegate called when the cell is pressed
        /// </summary>
        public event CRCell_PressedEvent onCellPressed;
        /// <summary>
        /// Unlike some sibling cells, label and value have no initializer here, so they start as
        /// null until set.
        /// </summary>
        private void RaiseCellPressedEvent()
        {
            if (onCellPressed != null)
            {
                onCellPressed.Invoke(Tag);
            }
        }

        /// <summary>
        /// Maps the loader's Title to label and Value1 to value; Value2 to Value4 go unused.
        /// Nothing happens if lazyLoader is null, and no change notification is raised.
        /// </summary>
        public void LazyLoad()
        {
            if (lazyLoader != null)
            {
                lazyLoader.Reload();
                label = lazyLoader.Title;
                value = lazyLoader.Value1;
            }
        }

    }
}
