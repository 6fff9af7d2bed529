using System;

namespace BelroVan
{
    /// <summary>
    /// Table cell with a single left justified lable or image, and a button to the right
    /// </summary>
    public class CRCell_SingleLabelButton : CRCell
    {
        /// <summary>
        /// String
        /// </summary>
        public string title { get; set; } = "";
        /// <summary>
        /// String
        /// </summary>
        public string label { get; set; } = "";

        /// <summary>
        /// Selectable
        /// </summary>
        public bool Selectable { get; set; } = true;

        /// <summary>
        /// Wrap label text
        /// </summary>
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
        /// lazy Loader
        /// </summary>
        public CRCell_LazyLoader lazyLoader { get; set; }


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
        /// Handlers receive Tag. A press with no subscriber is dropped.
        /// </summary>
        private void RaiseCellPressedEvent()
        {
            if (onCellPressed != null)
            {
                onCellPressed.Invoke(Tag);
            }
        }

        /// <summary>
        /// Only title is refreshed from the loader, and label keeps its value. Does nothing when
        /// lazyLoader is null. The update raises no property-change notification.
        /// </summary>
        public void LazyLoad()
        {
            if (lazyLoader != null)
            {
                lazyLoader.Reload();
                title = lazyLoader.Title;
            }
        }

    }
}
