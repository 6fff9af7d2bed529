using System;
using System.Collections.Generic;

namespace BelroVan
{
    #region CRCell_AutoCompleteTextArea

    public delegate void CRCell_AutoCompleteItemsChanged_Event(List<String> values);

    public delegate void CRCell_Send_Event();

    /// <summary>
    /// CRCell_AutoCompleteTextArea.
    /// </summary>
    public class CRCell_AutoCompleteTextArea : CRCell
    {
        /// <summary>
        /// Set only by callers; nothing in this class reads it.
        /// </summary>
        public string EditingCellWord { get; set; } = "";

        public String Text
        {
            get;
            set;
        }
        public List<String> AutoCompleteItems { get; set; } = new List<string>();


        public bool EditingCell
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
        /// Initializes a new instance of the <see cref="BelroVan.CRCell_AutoCompleteTextArea"/> class.
        /// </summary>
        public CRCell_AutoCompleteTextArea()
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
                // Passes the cell itself and its current Text; Text is not a notifying property,
                // so a caller must set it before calling TextChanged.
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

        /// <summary>
        /// Occurs when the auto complete items change.
        /// </summary>
        public event CRCell_AutoCompleteItemsChanged_Event onAutoCompleteItemsChanged;
        /// <summary>
        /// Raises the auto complete items changed event.
        /// </summary>
        private void RaiseAutoCompleteItemsChangedEvent()
        {
            onAutoCompleteItemsChanged?.Invoke(AutoCompleteItems);
        }

        /// <summary>
        /// Replaces the list reference rather than copying it, then notifies subscribers with the
        /// same list.
        /// </summary>
        public void SetAutoCompleteItems(List<string> autoCompleteItems)
        {
            AutoCompleteItems = autoCompleteItems;
            RaiseAutoCompleteItemsChangedEvent();
        }


        public event CRCell_Send_Event onSend;

        private void RaiseSendEvent()
        {
            onSend?.Invoke();
        }

        /// <summary>
        /// Fires onSend with no arguments; the text must be read from Text by the handler.
        /// </summary>
        public void Send()
        {
            RaiseSendEvent();
        }
        #endregion
    }
    #endregion
}
