namespace BelroVan
{
    #region CRCell_CheckBoxFourLine

    /// <summary>
    /// CRCell_CheckBoxFourLine.
    /// </summary>
    public class CRCell_CheckBoxFourLine : CRCell
    {
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="BelroVan.CRCell_CheckBoxFourLine"/> checked.
        /// </summary>
        /// <value><c>true</c> if checked; otherwise, <c>false</c>.</value>
        public bool Checked { get; set; }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>The text.</value>
        public string Text { get; set; } = "";

        /// <summary>
        /// Plain auto-properties without change notice; values set by LazyLoad show only after the
        /// view rebinds.
        /// </summary>
        public string title { get; set; } = "";
        public string value2 { get; set; } = "";
        public string value3 { get; set; } = "";
        public string value4 { get; set; } = "";

        public bool ShowSeparator { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="BelroVan.CRCell_CheckBoxFourLine"/> 
        /// wrap text.
        /// </summary>
        /// <value><c>true</c> if wrap text; otherwise, <c>false</c>.</value>
        public bool WrapTitle { get; set; }
        public bool WrapValue2 { get; set; }
        public bool WrapValue3 { get; set; }
        public bool WrapValue4 { get; set; }

        /// <summary>
        /// The lazy loader.
        /// </summary>
        /// <value>The lazy loader.</value>
        public CRCell_LazyLoader lazyLoader
        {
            get;
            set;
        }

		bool _selected;
		/// <summary>
		/// Unlike Checked on this class, Selected raises a change notice.
		/// </summary>
		public bool Selected
        {
			get
			{
				return _selected;
			}
			set
			{
				_selected = value;
				RaisePropertyChanged("Selected");
			}
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="BelroVan.CRCell_CheckBoxFourLine"/> class.
        /// </summary>
        public CRCell_CheckBoxFourLine()
        {
            

        }

        /// <summary>
        /// Does nothing without a loader. Reload runs first so the four fields copy freshly loaded
        /// values.
        /// </summary>
        public void LazyLoad()
        {
            if (lazyLoader != null)
            {
                lazyLoader.Reload();
                this.title = lazyLoader.Title;
                this.value2 = lazyLoader.Value2;
                this.value3 = lazyLoader.Value3;
                this.value4 = lazyLoader.Value4;
            }
        }

        /// <summary>
        /// Switchs the changed.
        /// </summary>
        public void SwitchChanged()
        {
            RaiseSwitchChangedEvent();
        }

        #region events

        /// <summary>
        /// Occurs when on switch changed.
        /// </summary>
        public event CRCell_CheckboxFourLine_SwitchChangedEvent onSwitchChanged;

        /// <summary>
        /// Raises the switch changed event.
        /// </summary>
        private void RaiseSwitchChangedEvent()
        {
            if (onSwitchChanged != null)
            {
                // Sends both the Tag and the current Checked, unlike CRCell_CheckBox, which sends
                // only the Tag.
                onSwitchChanged(Tag, Checked);
            }
        }

        #endregion

    }
    #endregion


}
