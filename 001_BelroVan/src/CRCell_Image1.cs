using System;

namespace BelroVan
{
    /// <summary>
    /// Cell to show image (either thumbnail or full image)
    /// </summary>
    public class CRCell_Image1 : CRCell
    {
        /// <summary>
        /// file name of image being displayed
        /// </summary>
        /// <returns></returns>
        public string FileName { get; set; }

        /// <summary>
        /// size of the cell holding the image
        /// </summary>
        /// <returns></returns>
        public CRImageCellSize CellSize { get; set; }

        /// <summary>
        /// FileName starts as an empty string rather than null, so readers can use it without a
        /// null check. The constructor that takes a file name stores its argument as given, null
        /// included.
        /// </summary>
        public CRCell_Image1() : base()
        {
            FileName = "";
        }

        /// <summary>
        /// Create and intialize an CRCell_Image1
        /// </summary>
        /// <param name="fileName">Name of image file</param>
        public CRCell_Image1(string fileName) : base()
        {
            FileName = fileName;
        }

        /// <summary>
        /// Notify cell has been pressed
        /// </summary>
        public void ImagePressed()
        {
            RaiseImagePressedEvent();
        }

        /// <summary>
        /// Delegate called when the cell is pressed
        /// </summary>
        public event CRCell_Image1_ImagePressedEvent onImagePressed;
        /// <summary>
        /// Handlers receive Tag rather than the cell, so the caller must set Tag to tell cells
        /// apart. With no subscriber, nothing happens.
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
