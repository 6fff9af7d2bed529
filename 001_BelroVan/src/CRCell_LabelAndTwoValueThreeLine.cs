using System;

namespace BelroVan
{
    /// <summary>
    /// TextView cell showing a title and 2 margin to the right
    /// </summary>
    public class CRCell_LabelAndTwoValueThreeLine : CRCell
    {
        /// <summary>
        /// String
        /// </summary>
        public string title { get; set; } = "";
        /// <summary>
        /// String
        /// </summary>
        public string value1 { get; set; } = "";
        /// <summary>
        /// String
        /// </summary>
        public string value2 { get; set; } = "";

        /// <summary>
        /// Wrap value text
        /// </summary>
        public bool WrapValue1 { get; set; }
        /// <summary>
        /// Wrap value text
        /// </summary>
        public bool WrapValue2 { get; set; }

        /// <summary>
        /// Selectable
        /// </summary>
        public bool Selectable { get; set; } = true;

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
        /// Handlers get Tag, not the cell itself.
        /// </summary>
        private void RaiseCellPressedEvent()
        {
            if (onCellPressed != null)
            {
                onCellPressed.Invoke(Tag);
            }
        }

        /// <summary>
        /// Only title, value1 and value2 are taken from the loader, and Value3 and Value4 are
        /// ignored. No-op without a loader, and no change notification is raised after the values
        /// are assigned.
        /// </summary>
        public void LazyLoad()
        {
            if (lazyLoader != null)
            {
                lazyLoader.Reload();
                title = lazyLoader.Title;
                value1 = lazyLoader.Value1;
                value2 = lazyLoader.Value2;
            }
        }

    }

}
