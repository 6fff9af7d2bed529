namespace BelroVan
{
    #region CRCell_DoubleLinkButton

    /// <summary>
    /// CRCell_DoubleLinkButton.
    /// </summary>
    public class CRCell_DoubleLinkButton : CRCell
    {
        /// <summary>
        /// Gets or sets the link1 text.
        /// </summary>
        /// <value>The link1 text.</value>
        public string Link1Text { get; set; } = "";

        /// <summary>
        /// Gets or sets the link2 text.
        /// </summary>
        /// <value>The link2 text.</value>
        public string Link2Text { get; set; } = "";

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="BelroVan.CRCell_DoubleLinkButton"/> enabled.
		/// </summary>
		/// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
		public bool Enabled { get; set; } = true;

		/// <summary>
		/// Initializes a new instance of the <see cref="BelroVan.CRCell_DoubleLinkButton"/> class.
		/// </summary>
		public CRCell_DoubleLinkButton()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BelroVan.CRCell_DoubleLinkButton"/> class.
        /// </summary>
        /// <param name="link1Text">Link1 text.</param>
        /// <param name="link2Text">Link2 text.</param>
        public CRCell_DoubleLinkButton(string link1Text, string link2Text)
        {
            Link1Text = link1Text;
            Link2Text = link2Text;
        }

		#region commands
		/// <summary>
		/// Link1 was pressed.
		/// </summary>
		public void Link1Pressed()
		{
			RaiseLink1PressedEvent();
		}

		/// <summary>
		/// Link2 was pressed.
		/// </summary>
		public void Link2Pressed()
		{
			RaiseLink2PressedEvent();
		}

		#endregion

		#region events

		/// <summary>
		/// Occurs when on link1 pressed.
		/// </summary>
		public event CRCell_DoubleLinkButton_ClickedEvent onLink1Pressed;

		/// <summary>
		/// Raises the link1 pressed event.
		/// </summary>
		private void RaiseLink1PressedEvent()
		{
			// Presses are dropped while Enabled is false, even with a subscriber attached.
			if (Enabled && onLink1Pressed != null)
			{
				onLink1Pressed(this, Tag);
			}
		}

		/// <summary>
		/// Occurs when on link2 pressed.
		/// </summary>
		public event CRCell_DoubleLinkButton_ClickedEvent onLink2Pressed;

		/// <summary>
		/// Raises the link2 pressed event.
		/// </summary>
		private void RaiseLink2PressedEvent()
		{
			// Same Enabled gate as link 1.
			if (Enabled && onLink2Pressed != null)
			{
				onLink2Pressed(this, Tag);
			}
		}

		#endregion
    }
    #endregion
}
