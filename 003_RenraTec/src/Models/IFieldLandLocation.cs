using System;
using System.Data;

namespace RenraTec.Models
{
    /// <summary>
    /// Geographic location of a field, with a shape plus a bounding box and a center point.
    /// </summary>
    public interface IFieldLandLocation
    {
        #region Properties

        /// <summary>
        /// Center point latitude; it should lie between MinLat and MaxLat.
        /// </summary>
        double CenterLat { get; set; }

        double CenterLon { get; set; }

        string City { get; set; }

        string Country { get; set; }

        Guid FieldID { get; set; }

        Guid FieldLandLocationID { get; set; }

        string LandLocation { get; set; }

        /// <summary>
        /// MaxLat, MaxLon, MinLat and MinLon form the bounding box of Shape.
        /// </summary>
        double MaxLat { get; set; }

        double MaxLon { get; set; }

        double MinLat { get; set; }

        double MinLon { get; set; }

        /// <summary>
        /// Boundary geometry kept as text.
        /// </summary>
        string Shape { get; set; }

        string State { get; set; }

        #endregion

        #region Methods
        /// <summary>
        /// Deletes from database the record referenced by this object
        /// </summary>
        bool Delete();

        /// <summary>
        /// Delete that lets the caller choose whether a revision entry is recorded.
        /// </summary>
        bool Delete(bool AddRevision);

        /// <summary>
        /// Loads by FieldLandLocationID, not by FieldID.
        /// </summary>
        bool Load(Guid FieldLandLocationIDToLoad);

        /// <summary>
        /// Fills the object from an already fetched DataRow, skipping a separate query.
        /// </summary>
        bool LoadFromDataRow(DataRow dr1);

        /// <summary>
        /// Returns RowID
        /// </summary>
        Guid RowID();

        /// <summary>
        /// Saves to database the record referenced by this object
        /// </summary>
        bool Save();
        #endregion

    }
}
