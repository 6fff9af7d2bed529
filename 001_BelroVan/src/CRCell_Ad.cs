namespace BelroVan
{
    #region CRCell_Ad

    /// <summary>
    /// Advertisement cell.
    /// </summary>
    public class CRCell_Ad : CRCell
    {
        /// <summary>
        /// Sizes.
        /// </summary>
        /// <value>The size.</value>
        public CRAdCellSize AdSize
        {
            get;set;
        } = CRAdCellSize.Small;

        /// <summary>
        /// Gets or sets the URL.
        /// </summary>
        /// <value>The URL.</value>
        public string Url { get; set; } = "https://www.farmsoftware.example";

        /// <summary>
        /// Initializes a new instance of the <see cref="BelroVan.CRCell_Ad"/> class.
        /// </summary>
        public CRCell_Ad()
        {

        }

        /// <summary>
        /// Hyperlink was pressed.
        /// </summary>
        /// <param name="url">URL Hyperlink to open. </param>
        public void HyperlinkPressed(string url)
        {
            RaiseHyperlinkPressedEvent(url);
        }

        #region events

        /// <summary>
        /// Occurs when on hyperlink pressed.
        /// </summary>
        public event CRCell_HyperlinkPressedEvent onHyperlinkPressed;

        /// <summary>
        /// Raises the hyperlink pressed event.
        /// </summary>
        private void RaiseHyperlinkPressedEvent(string url)
        {
            // With no subscriber, the press is silently dropped.
            if (onHyperlinkPressed != null)
            {
                onHyperlinkPressed(url);
            }
        }

        #endregion
    }

    #endregion

}
