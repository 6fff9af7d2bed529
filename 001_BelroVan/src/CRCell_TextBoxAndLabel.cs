namespace BelroVan
{
    /// <summary>
    /// TextViev cell to hold a label on the far left and a TextBox with label to the right on the same line
    /// </summary>
    public class CRCell_TextBoxAndLabel : CRCell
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
        public string Label { get; set;}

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
        /// Same defaults as CRCell_TextBox. Label has no initializer and starts as null.
        /// </summary>
        public CRCell_TextBoxAndLabel() :base()
        {
            DefaultText = "";
            Text = "";
            TextBoxType = CRCell_TextBoxType.Text;
        }

        /// <summary>
        /// Notify cell text has changed
        /// </summary>
        public event CRCell_TextChanged_ClickedEvent onTextChanged;
        /// <summary>
        /// Passes the cell and its Text, not Tag.
        /// </summary>
        private void RaiseTextChangedEvent()
        {
            if (onTextChanged != null)
            {
                onTextChanged(this, Text);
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
