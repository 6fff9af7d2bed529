namespace BelroVan
{
    /// <summary>
    /// TextArea cell for entering text
    /// </summary>
    public class CRCell_TextArea : CRCell
    {
        /// <summary>
        /// Set text of TextArea 
        /// </summary>
        /// <returns></returns>
        public string Text { get; set; }


        /// <summary>
        /// Specify the size of TextArea:
        ///     .Small - Small space cell height
        ///     .Large - Large space cell height
        ///     .Custom - Custom space cell height
        /// </summary>
        public CRCell_TextArea_Size TextAreaSize { get; set; }

        /// <summary>
        /// Display border around area
        /// </summary>
        /// <returns></returns>
        public bool DisplayBorder { get; set; }

        /// <summary>
        /// Text starts empty and the size starts Small. DisplayBorder starts false.
        /// </summary>
        public CRCell_TextArea() : base()
        {
            Text = "";
            TextAreaSize = CRCell_TextArea_Size.Small;
        }


        /// <summary>
        /// Notify cell text has changed
        /// </summary>
        public event CRCell_TextChanged_ClickedEvent onTextChanged;
        /// <summary>
        /// Handlers receive the cell itself plus the current Text, not Tag, unlike most press
        /// events.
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
            // The view must call this after updating Text, because the event reads Text at the
            // time it is raised.
            RaiseTextChangedEvent();
        }


    }
}
