using System;

namespace BelroVan
{
    /// <summary>
    /// Menu button cell. Of its properties, only ButtonText raises a property-change notification.
    /// </summary>
    public class CRCell_MenuButton : CRCell
    {
        private string buttonText = "";
        /// <summary>
        /// Button text
        /// </summary>
        /// <returns></returns>
        public string ButtonText
        {
            get { return buttonText; }
            set
            {
                buttonText = value;
                RaisePropertyChanged("ButtonText");
            }
        }

        /// <summary>
        /// Button color
        /// </summary>
        public Xamarin.Forms.Color ButtonColor { get; set; } 

        /// <summary>
        /// Constructor
        /// </summary>
        public CRCell_MenuButton() : base()
        {
            // Assigns the field directly, so construction raises no ButtonText notification.
            buttonText = "";
            // Blue is the default color in both constructors.
            ButtonColor = Xamarin.Forms.Color.Blue;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="buttonText"></param>
        public CRCell_MenuButton(string buttonText) : base()
        {
            this.buttonText = buttonText;
            ButtonColor = Xamarin.Forms.Color.Blue;
        }

        /// <summary>
        /// Notify button has been pressed
        /// </summary>
        public void ButtonPressed()
        {
            RaiseButtonPressedEvent();
        }

        /// <summary>
        /// Delegate called when the button is pressed
        /// </summary>
        public event CRCell_MenuButton_ClickedEvent onButtonPressed;
        /// <summary>
        /// The handler takes no arguments, not even Tag, so several menu buttons sharing one
        /// handler cannot be told apart by the call itself.
        /// </summary>
        private void RaiseButtonPressedEvent()
        {
            if (onButtonPressed != null)
            {
                onButtonPressed();
            }
        }
    }
}
