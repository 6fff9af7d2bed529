using System;

namespace BelroVan
{
    /// <summary>
    /// TextView cell showing a title and 4 margin to the right
    /// </summary>
    public class CRCell_LabelAndFourValueFourLine : CRCell
    {
        /// <summary>
        /// String
        /// </summary>
        public string title { get; set;} = "";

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
        /// String
        /// </summary>
        public string value4 { get; set; } = "";

        /// <summary>
        /// Selectable
        /// </summary>
        public bool Selectable { get; set; } = true;

        /// <summary>
        /// Wrap title text
        /// </summary>
        public bool WrapTitle { get; set; }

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
        /// Wrap value text
        /// </summary>
        public bool WrapValue4 { get; set; }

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
        /// Passes Tag to identify the cell. A press with no subscriber is ignored.
        /// </summary>
        private void RaiseCellPressedEvent()
        {
            if (onCellPressed != null)
            {
                onCellPressed.Invoke(Tag);
            }
        }

        /// <summary>
        /// Does nothing when no lazyLoader is set, and the current texts stay as they are. Reload
        /// runs first so that the copied values are fresh. The loader's values overwrite all five
        /// texts without raising property-change notifications, so views bound earlier may not
        /// update.
        /// </summary>
        public void LazyLoad()
        {
            if (lazyLoader != null)
            {
                lazyLoader.Reload();
                title = lazyLoader.Title;
                value1 = lazyLoader.Value1;
                value2 = lazyLoader.Value2;
                value3 = lazyLoader.Value3;
                value4 = lazyLoader.Value4;
            }
        }

    }
}
