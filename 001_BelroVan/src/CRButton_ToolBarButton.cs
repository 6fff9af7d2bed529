using BelroVan.ResX;

namespace BelroVan
{
    #region CRButton_ToolBarButton
    /// <summary>
    /// Toolbar button.
    /// </summary>
    public class CRButton_ToolBarButton
    {
        #region public variables
        /// <summary>
        /// Gets the button text.
        /// </summary>
        /// <value>The button text.</value>
        public string ButtonText
        {
            // Fixed labels for the standard types; only Custom uses CustomText. An unknown enum
            // value yields an empty string.
            get
            {
                switch (ButtonType)
                {
                    case CRButton_ToolBarButtonType.Accept:
                        return "Accept";
                    case CRButton_ToolBarButtonType.Cancel:
                        return "Cancel";
                    case CRButton_ToolBarButtonType.Custom:
                        return CustomText;
                    case CRButton_ToolBarButtonType.Delete:
                        return "Delete";
                    case CRButton_ToolBarButtonType.Edit:
                        return "Edit";
                    case CRButton_ToolBarButtonType.Ok:
                        return "Ok";
                    default:
                        return "";
                }
            }
        }

		/// <summary>
		/// Gets or sets the type of the button.
		/// </summary>
		/// <value>The type of the button.</value>
		public CRButton_ToolBarButtonType ButtonType { get; set; } = CRButton_ToolBarButtonType.Custom;

        /// <summary>
        /// Gets or sets the custom text.
        /// </summary>
        /// <value>The custom text.</value>
        public string CustomText { get; set; } = "";

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="BelroVan.CRButton_ToolBarButton"/> is visible.
        /// </summary>
        /// <value><c>true</c> if visible; otherwise, <c>false</c>.</value>
        public bool Visible { get; set; } = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="BelroVan.CRButton_ToolBarButton"/> class.
        /// </summary>
        public CRButton_ToolBarButton()
        {
        }

        #endregion

        #region commands
        /// <summary>
        /// Button was pressed.
        /// </summary>
        public void ButtonPressed()
        {
            RaiseButtonPressedEvent();
        }
        #endregion

        #region public variables

        /// <summary>
        /// Gets or sets the background color.
        /// </summary>
        /// <value>The background color.</value>
        public CRCell_Color BGColor { get; set; }
        #endregion

        #region events

        /// <summary>
        /// Occurs when on button pressed.
        /// </summary>
        public event CRCell_PressedEvent onButtonPressed;

        /// <summary>
        /// Raises the button pressed event.
        /// </summary>
        private void RaiseButtonPressedEvent()
        {
            if (onButtonPressed != null)
            {
                // The pressed event carries no tag; null is always passed.
                onButtonPressed(null);
            }
        }

        #endregion

        /// <summary>
        /// Redraw this instance.
        /// </summary>
        public void Redraw()
        {


        }
    }
    #endregion

}
