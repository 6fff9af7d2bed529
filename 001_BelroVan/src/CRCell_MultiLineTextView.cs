namespace BelroVan
{
    /// <summary>
    /// Holds only the text to show, with no change event.
    /// </summary>
    public class CRCell_MultiLineTextView : CRCell
    {
        /// <summary>
        /// Set initial text to be shown
        /// </summary>
        public string Text { get; set; }
    }
}
