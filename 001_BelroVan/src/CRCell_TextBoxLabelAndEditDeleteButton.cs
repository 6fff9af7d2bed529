using System;

namespace BelroVan
{
    /// <summary>
    /// TextViev cell to hold a label on the far left and a TextBox with label to the right on the same line
    /// </summary>
    public class CRCell_TextBoxLabelAndEditDeleteButton : CRCell
    {
        /// <summary>
        /// Default text to be shown
        /// </summary>
        public string DefaultText { get; set; }

        /// <summary>
        /// Text value that was entered by the user
        /// </summary>
        public string Text { get; set;}

        /// <summary>
        /// label to the right of the textbox
        /// </summary>
        public string label { get; set;} = "";

        /// <summary>
        /// Show separator
        /// </summary>
        /// <returns></returns>
        public bool ShowSeparator { get; set; }

        /// <summary>
        /// Show the textbox as read only
        /// </summary>
        public bool ReadOnly { get; set; }

        /// <summary>
        /// Hide the text entered in the textbox
        /// </summary>
        public bool SecureTextEntry { get; set; }

        /// <summary>
        /// Content type of textbox
        /// </summary>
        public CRCell_TextBoxType TextBoxType { get; set; }

        /// <summary>
        /// Defaults: empty texts, Text type. The label initializer above makes label empty as well.
        /// </summary>
        public CRCell_TextBoxLabelAndEditDeleteButton() :base()
        {
            DefaultText = "";
            Text = "";
            TextBoxType = CRCell_TextBoxType.Text;
        }

        /// <summary>
        /// Notify cell has been pressed (edit image)
        /// </summary>
        public void CellPressed()
        {
            // Pressing the cell is treated as an edit, so onEditPressed fires for a press on the
            // cell and for the edit button alike; handlers cannot tell the two apart.
            RaiseEditPressedEvent();
        }

        /// <summary>
        /// Notify edit button has been pressed
        /// </summary>
        public void EditPressed()
        {
            RaiseEditPressedEvent();
        }

        /// <summary>
        /// Notify delete button has been pressed
        /// </summary>
        public void DeletePressed()
        {
            RaiseDeletePressedEvent();
        }

        /// <summary>
        /// Delegate called when the edit button is pressed
        /// </summary>
        public event CRCell_PressedEvent onEditPressed;
        /// <summary>
        /// Tag identifies the row. The edit and delete events are separate and each is ignored
        /// without a subscriber.
        /// </summary>
        private void RaiseEditPressedEvent()
        {
            if (onEditPressed != null)
            {
                onEditPressed.Invoke(Tag);
            }
        }

        /// <summary>
        /// Delegate called when the delete button is pressed
        /// </summary>
        public event CRCell_PressedEvent onDeletePressed;
        private void RaiseDeletePressedEvent()
        {
            if (onDeletePressed != null)
            {
                onDeletePressed.Invoke(Tag);
            }
        }

        /// <summary>
        /// Notify cell text has changed
        /// </summary>
        public event CRCell_TextChangedOnListItem_ClickedEvent onTextChanged;
        /// <summary>
        /// Sends Tag and Text, not the cell. Text must be updated before TextChanged is called.
        /// </summary>
        private void RaiseTextChangedEvent()
        {
            if (onTextChanged != null)
            {
                onTextChanged(Tag, Text);
            }
        }

        /// <summary>
        /// Notify cell text has changed
        /// </summary>
        public void TextChanged()
        {
            RaiseTextChangedEvent();
        }
    }
}
