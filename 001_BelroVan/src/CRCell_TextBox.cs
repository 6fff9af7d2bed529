namespace BelroVan
{
    /// <summary>
    /// TextBox cell to be displayed in a editable section
    /// </summary>
    public class CRCell_TextBox : CRCell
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
        /// Show the textbox as read only
        /// </summary>
        public bool ReadOnly { get; set; }

        /// <summary>
        /// Hide the text entered in the textbox
        /// </summary>
        public bool SecureTextEntry { get; set; }

        /// <summary>
        /// Option to have textBox clear it's contents when editing stats
        /// </summary>
        public bool ClearTextBoxTextOnBeginEdit { get; set; }

        /// <summary>
        /// Content type of textbox
        /// </summary>
        public CRCell_TextBoxType TextBoxType { get; set; }

        /// <summary>
        /// Disable autoCorrection for a text box
        /// Only effects text and email type boxes
        /// </summary>
        public bool DisableAutoCorrect { get; set; }

        /// <summary>
        /// Defaults: empty DefaultText and Text, with the Text content type. ReadOnly and
        /// SecureTextEntry start false.
        /// </summary>
        public CRCell_TextBox() :base()
        {
            DefaultText = "";
            Text = "";
            TextBoxType = CRCell_TextBoxType.Text;
        }

        /// <summary>
        /// Called each time the text in the textbox changes
        /// </summary>
        public event CRCell_TextBox_TextChanged_Event onTextChanged;

        /// <summary>
        /// Called each time the text in the textbox changes
        /// This should replace the above eventhandler but can not
        /// becuase it would break backward compatability to other apps
        /// that depend on it.
        /// </summary>
        public event CRCell_TextBox_TextChanged_Event2 onTextChanged2;

        /// <summary>
        /// The legacy handler fires first, then the newer one that also carries Tag. Both fire when
        /// both are attached. Text is read at raise time, so Text must be updated before
        /// TextChanged is called.
        /// </summary>
        private void RaiseTextChangedEvent()
        {
            if (onTextChanged != null)
            {
                onTextChanged(this, Text);
            }

            if (onTextChanged2 != null)
            {
                onTextChanged2(this, Text, this.Tag);
            }
        }

        /// <summary>
        /// Notify textbox changed event has occurred
        /// </summary>
        public void TextChanged()
        {
            RaiseTextChangedEvent();
        }

    }

}
