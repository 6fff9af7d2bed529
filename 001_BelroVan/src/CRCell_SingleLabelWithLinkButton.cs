using System;

namespace BelroVan
{
    /// <summary>
    /// Table cell with a single left justified lable or image
    /// </summary>
    public class CRCell_SingleLabelWithLinkButton : CRCell
    {
        /// <summary>
        /// String
        /// </summary>
        public string label { get; set; } = "";

        /// <summary>
        /// String
        /// </summary>
        public string buttonText { get; set; } = "";

        /// <summary>
        /// Show separator
        /// </summary>
        /// <returns></returns>
        public bool ShowSeparator { get; set; }


        /// <summary>
        /// Notify button has been pressed
        /// </summary>
        public void ButtonPressed()
        {
            RaiseButtonPressedEvent();
        }

        /// <summary>
        /// Delegate called when the Button is pressed
        /// </summary>
        public event CRCell_PressedEvent onButtonPressed;
        /// <summary>
        /// Only the button press is reported; the label has no event. Handlers receive Tag.
        /// </summary>
        private void RaiseButtonPressedEvent()
        {
            if (onButtonPressed != null)
            {
                onButtonPressed.Invoke(Tag);
            }
        }

    }
}
