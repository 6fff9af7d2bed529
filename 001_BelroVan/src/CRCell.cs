using System;
using System.ComponentModel;

namespace BelroVan
{
    #region CRCell

    /// <summary>
    /// CRCell.
    /// </summary>
    public class CRCell : INotifyPropertyChanged
    {
        /// <summary>
        /// Subclasses raise this through RaisePropertyChanged; properties declared as
        /// auto-properties raise no change notice.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Gets the cell identifier.
        /// </summary>
        /// <value>The cell identifier.</value>
        public string CellID
        {
            // A new GUID is assigned once per instance and never changes, so each cell gets its
            // own ID.
            get;
        } = System.Guid.NewGuid().ToString();

        public string SearchableText { get; set; }

        /// <summary>
        /// Gets or sets the cell category.
        /// </summary>
        /// <value>The cell category.</value>
        public string CellCategory { get; set; } = "";

        /// <summary>
        /// Gets or sets the background color.
        /// </summary>
        /// <value>The background color.</value>
        public CRCell_Color BGColor { get; set; }

        /// <summary>
        /// Gets or sets the index of the saved.
        /// </summary>
        /// <value>The index of the saved.</value>
        public int SavedIndex { get; set; }

        /// <summary>
        /// Gets or sets the tag.
        /// </summary>
        /// <value>The tag.</value>
        public object Tag { get; set; }


        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BelroVan.CRCell"/> class.
        /// </summary>
        public CRCell()
        {

        }

        #endregion



        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(
                this,
                new PropertyChangedEventArgs(propertyName)
            );
        }

    }
    #endregion
}
