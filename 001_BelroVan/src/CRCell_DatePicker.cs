using System;
namespace BelroVan
{
    public delegate void CRCell_DateChanged_Event(DateTime date);

    #region CRCell_DatePicker

    /// <summary>
    /// CRCell_DatePicker.
    /// </summary>
    public class CRCell_DatePicker : CRCell
    {
        /// <summary>
        /// Gets or sets the active date.
        /// </summary>
        /// <value>The date.</value>
        public DateTime date { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="BelroVan.CRCell_DatePicker"/> class.
        /// </summary>
        public CRCell_DatePicker()
        {
            // Defaults to the current UTC time, not local time.
            date = System.DateTime.UtcNow;

        }

        #region events

        /// <summary>
        /// Occurs when on date changed.
        /// </summary>
        public event CRCell_DateChanged_Event onDateChanged;

        /// <summary>
        /// Raises the date changed event.
        /// </summary>
        private void RaiseDateChangedEvent()
        {
            if (onDateChanged != null )
            {
                // Passes the date held at the moment of the call; a caller must set date first.
                onDateChanged(date);
            }
        }

        /// <summary>
        /// Dates changed.
        /// </summary>
        public void DateChanged()
        {
            RaiseDateChangedEvent();
        }
        #endregion
    }
    #endregion

}
