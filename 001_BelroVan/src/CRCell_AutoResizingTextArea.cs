using System;

namespace BelroVan
{
    #region CRCell_AutoResizingTextArea

    /// <summary>
    /// CRCell_AutoResizingTextArea.
    /// </summary>
    public class CRCell_AutoResizingTextArea : CRCell
    {
        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>The text.</value>

        public String Text
        {
            get;
            set;
        }

        public bool DisplayBorder
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BelroVan.CRCell_AutoResizingTextArea"/> class.
        /// </summary>
        public CRCell_AutoResizingTextArea()
        {
            // Starts as an empty string rather than null, so handlers receive "" before any edit.
            Text = "";

        }

        #region events

        /// <summary>
        /// Occurs when on text changed.
        /// </summary>
        public event CRCell_TextChanged_ClickedEvent onTextChanged;

        /// <summary>
        /// Raises the text changed event.
        /// </summary>
        private void RaiseTextChangedEvent()
        {
            if (onTextChanged != null)
            {
                // Passes the cell and its current Text; a caller must set Text before calling
                // TextChanged.
                onTextChanged(this, Text);
            }
        }

        /// <summary>
        /// Texts the changed.
        /// </summary>
        public void TextChanged()
        {
            RaiseTextChangedEvent();
        }




        #endregion
    }
    #endregion
}
