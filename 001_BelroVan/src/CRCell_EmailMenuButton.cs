namespace BelroVan
{
    #region CRCell_EmailMenuButton_Button

    /// <summary>
    /// CRCell_EmailMenuButton.
    /// </summary>
    public class CRCell_EmailMenuButton : CRCell
    {
        /// <summary>
        /// Gets or sets the button text.
        /// </summary>
        /// <value>The button text.</value>
        public string ButtonText { get; set; }

        /// <summary>
        /// Gets or sets the email address.
        /// </summary>
        /// <value>The email address.</value>
        public string EmailAddress { get; set; }

        /// <summary>
        /// Gets or sets the email cc.
        /// </summary>
        /// <value>The email cc.</value>
        public string EmailCC { get; set; }

        /// <summary>
        /// Gets or sets the subject.
        /// </summary>
        /// <value>The subject.</value>
        public string Subject { get; set; }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>The text.</value>
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the color of the button.
        /// </summary>
        /// <value>The color of the button.</value>
        public CRCell_EmailMenuButton_Color ButtonColor { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="BelroVan.CRCell_EmailMenuButton"/> class.
        /// </summary>
        public CRCell_EmailMenuButton()
        {
            // EmailAddress, EmailCC, Subject and Text stay null unless the caller sets them.
            ButtonText = "";
            ButtonColor = CRCell_EmailMenuButton_Color.Blue;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BelroVan.CRCell_EmailMenuButton"/> class.
        /// </summary>
        /// <param name="buttonText">Button text.</param>
        public CRCell_EmailMenuButton(string buttonText)
        {
            // Only the button text is taken; the email fields must be set separately.
            ButtonText = buttonText;
            ButtonColor = CRCell_EmailMenuButton_Color.Blue;
        }

        /// <summary>
        /// Buttons the pressed.
        /// </summary>
        public void ButtonPressed()
        {
            RaiseButtonPressedEvent();
        }

        #region events

        /// <summary>
        /// Occurs when on button pressed.
        /// </summary>
        public event CRCell_EmailMenuButton_ClickedEvent onButtonPressed;

        /// <summary>
        /// Raises the button pressed event.
        /// </summary>
        private void RaiseButtonPressedEvent()
        {
            if (onButtonPressed != null)
            {
                // The event carries no arguments, so the handler must already hold a reference to
                // this cell to read its email fields.
                onButtonPressed();
            }
        }

        #endregion
    }
    #endregion
}
