using System;

namespace BelroVan
{
    /// <summary>
    /// Table cell with a image and a button to the left
    /// </summary>
    public class CRCell_ImageAndButton : CRCell
    {
        /// <summary>
        /// String
        /// </summary>
        public string button1Text { get; set;} = "";

        /// <summary>
        /// file name of image being displayed
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// size of the cell holding the image
        /// </summary>
        /// <returns></returns>
        public CRImageCellSize CellSize { get; set; }

        /// <summary>
        /// FileName defaults to an empty string here. The overload below stores the given name
        /// unchecked.
        /// </summary>
        public CRCell_ImageAndButton() : base()
        {
            FileName = "";
        }

        /// <summary>
        /// Create and intialize an CRCell_ImageAndButton
        /// </summary>
        /// <param name="fileName">Name of image file</param>
        public CRCell_ImageAndButton(string fileName) : base()
        {
            FileName = fileName;
        }

        /// <summary>
        /// Notify button 1 in cell has been pressed
        /// </summary>
        public void Button1Pressed()
        {
            RaiseButton1PressedEvent();
        }

        /// <summary>
        /// Notify cell has been pressed
        /// </summary>
        public void ImagePressed()
        {
            RaiseImagePressedEvent();
        }


        /// <summary>
        /// Delegate called when the button 1 in the cell is pressed
        /// </summary>
        public event CRCell_PressedEvent onButton1Pressed;
        /// <summary>
        /// The button and the image have separate events, so a handler for one never sees presses
        /// on the other. Both pass Tag, and both do nothing without subscribers.
        /// </summary>
        private void RaiseButton1PressedEvent()
        {
            if (onButton1Pressed != null)
            {
                onButton1Pressed(Tag);
            }
        }

        /// <summary>
        /// Delegate called when the cell image is pressed
        /// </summary>
        public event CRCell_ImageAndButton_ImagePressedEvent onImagePressed;
        /// <summary>
        /// Uses a delegate type specific to this cell, unlike the button event, which uses the
        /// shared CRCell_PressedEvent.
        /// </summary>
        private void RaiseImagePressedEvent()
        {
            if (onImagePressed != null)
            {
                onImagePressed(Tag);
            }
        }


    }
}
