using System;

namespace BelroVan
{
    /// <summary>
    /// Button to be shown as a link in a section
    /// </summary>
    public class CRCell_LinkButton : CRCell
    {
        /// <summary>
        /// Text of the button
        /// </summary>
        public string Text { get; set; } = "";

        /// <summary>
        /// Show button as enabled
        /// </summary>
        public bool Enabled { get; set; } = true;

        public CRCell_LinkButton() : base()
        {

        }

        /// <summary>
        /// Text defaults to an empty string. Passing null here overrides that default.
        /// </summary>
        public CRCell_LinkButton(string text) : base()
        {
            Text = text;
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
        public event CRCell_LinkButton_ClickedEvent onButtonPressed;
        /// <summary>
        /// A press while Enabled is false is swallowed, so handlers never see it even though the
        /// button is still shown.
        /// </summary>
        private void RaiseButtonPressedEvent()
        {
            if (Enabled)
            {
                if (onButtonPressed != null)
                {
                    onButtonPressed.Invoke(Tag);
                }
            }
        }
    }
}
