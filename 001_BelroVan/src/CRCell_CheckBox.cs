namespace BelroVan
{
    #region CRCell_CheckBox

    /// <summary>
    /// CRCell_CheckBox.
    /// </summary>
    public class CRCell_CheckBox : CRCell
    {
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="BelroVan.CRCell_CheckBox"/> checked.
        /// </summary>
        /// <value><c>true</c> if checked; otherwise, <c>false</c>.</value>
        private bool checked1;
        public bool Checked
        {
            get
            {
                return checked1;
            }
            set
            {
                checked1 = value;
                RaisePropertyChanged("Checked");
            }
        }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>The text.</value>
        private string text = "";

        public string Text
        {
            get
            {
                return text;
            }

            set
            {
                text = value;
                RaisePropertyChanged("Text");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="BelroVan.CRCell_CheckBox"/> wrap text.
        /// </summary>
        /// <value><c>true</c> if wrap text; otherwise, <c>false</c>.</value>
        public bool WrapText { get; set; }

        public bool ShowSeparator { get; set; }

        private bool locked;

        /// <summary>
        /// Raises a change notice so a bound switch can be enabled or disabled live. SwitchChanged
        /// does not check Locked.
        /// </summary>
        public bool Locked
        {
            get
            {
                return locked;
            }
            set
            {
                locked = value;
                RaisePropertyChanged("Locked");
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BelroVan.CRCell_CheckBox"/> class.
        /// </summary>
        public CRCell_CheckBox()
		{

		}

		/// <summary>
		/// Switchs the changed.
		/// </summary>
		public void SwitchChanged()
		{
			// Sends only the Tag; handlers read Checked from the cell if they need the new state.
			RaiseSwitchChangedEvent(Tag);
		}

		#region events

		/// <summary>
		/// Occurs when on switch changed.
		/// </summary>
		public event CRCell_Checkbox_SwitchChangedEvent onSwitchChanged;

		/// <summary>
		/// Raises the switch changed event.
		/// </summary>
		/// <param name="Tag">Tag.</param>
		private void RaiseSwitchChangedEvent(object Tag)
		{
            if (onSwitchChanged != null)
            {
                onSwitchChanged(Tag);
            }
		}

		#endregion
	}
	#endregion
}
