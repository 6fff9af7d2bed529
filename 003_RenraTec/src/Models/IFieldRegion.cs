/*
 * Declares a region within a field, held as shape text with its format and an obsolete flag, plus
 * calls to load, reload, save and delete it. Several of these calls take a source screen Guid.
 */
using System;
using System.Data;

namespace RenraTec.Models
{
    public interface IFieldRegion
    {
        #region Properties
        string Description { get; set; }

        Guid FieldID { get; set; }

        Guid FieldRegionID { get; set; }

        string FieldRegionType { get; set; }

        bool Obsolete { get; set; }

        string Shape { get; set; }

        string ShapeFormat { get; set; }

        #endregion

        #region Methods

        void Delete(bool AddRevision, Guid sourceScreen);

        void Delete(Guid sourceScreen);

        /// <summary>
        /// Loads a record from the database into this IFieldRegion interface
        /// </summary>
        bool Load(Guid FieldRegionIDToLoad);

        /// <summary>
        /// Fills the object from an already fetched DataRow instead of querying by ID.
        /// </summary>
        void LoadFromDataRow(DataRow dr1);

        bool Reload();

        Guid RowID();

        void Save();

        void Save(Guid sourceScreen);

        #endregion
    }
}
