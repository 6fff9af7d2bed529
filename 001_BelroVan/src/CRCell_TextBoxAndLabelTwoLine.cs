namespace BelroVan
{
    /// <summary>
    /// TextViev cell to show a title in the first row, and one or two textBoxes in the 2nd row
    /// </summary>
    public class CRCell_TextBoxAndLabelTwoLine : CRCell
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
        public string Label1 { get; set; } = "";

        /// <summary>
        /// label to the right of the textbox
        /// </summary>
        public string Label2 { get; set; } = "";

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
        /// Text and DefaultText start empty, and both labels are initialized to empty strings.
        /// </summary>
        public CRCell_TextBoxAndLabelTwoLine() :base()
        {
            DefaultText = "";
            Text = "";
            TextBoxType = CRCell_TextBoxType.Text;
        }

        /// <summary>
        /// Notify cell text has changed
        /// </summary>
        public event CRCell_TextChangedOnListItem_ClickedEvent onTextChanged;
        /// <summary>
        /// Unlike CRCell_TextBoxAndLabel, this passes Tag instead of the cell, so list handlers
        /// identify the row by Tag.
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
