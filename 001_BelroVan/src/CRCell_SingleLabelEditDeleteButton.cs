using System;

namespace BelroVan
{
    /// <summary>
    /// Table cell with a single left justified lable or image, and a button to the right
    /// </summary>
    public class CRCell_SingleLabelEditDeleteButton : CRCell
    {
        /// <summary>
        /// String
        /// </summary>
        public string label { get; set; } = "";
        /// <summary>
        /// String
        /// </summary>
        public string button1Text { get; set; } = "";
        /// <summary>
        /// String
        /// </summary>
        public string button2Text { get; set; } = "";

        /// <summary>
        /// Show separator
        /// </summary>
        /// <returns></returns>
        public bool ShowSeparator { get; set; }


        /// <summary>
        /// Notify edit button has been pressed
        /// </summary>
        public void EditPressed()
        {
            RaiseEditPressedEvent();
        }

        /// <summary>
        /// Notify delete button has been pressed
        /// </summary>
        public void DeletePressed()
        {
            RaiseDeletePressedEvent();
        }

        /// <summary>
        /// Delegate called when the edit button is pressed
        /// </summary>
        public event CRCell_PressedEvent onEditPressed;
        /// <summary>
        /// The edit and delete events are independent, and each passes Tag so that handlers know
        /// which row was acted on. With no subscriber, a press is silently ignored.
        /// </summary>
        private void RaiseEditPressedEvent()
        {
            if (onEditPressed != null)
            {
                onEditPressed.Invoke(Tag);
            }
        }

        /// <summary>
        /// Delegate called when the delete button is pressed
        /// </summary>
        public event CRCell_PressedEvent onDeletePressed;
        /// <summary>
        /// The same pattern as the edit event, but on its own delegate list.
        /// </summary>
        private void RaiseDeletePressedEvent()
        {
            if (onDeletePressed != null)
            {
                onDeletePressed.Invoke(Tag);
            }
        }
    }
}
