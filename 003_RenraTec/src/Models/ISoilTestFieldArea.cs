using System;

namespace RenraTec.Models
{
    /// <summary>
    /// This is the base interface for SoilTestFieldArea objects in CropRecords.
    /// The interface are a required source of abstraction since at a minimum 
    /// it lets us ...
    /// </summary>
    public interface ISoilTestFieldArea
    {
        /// <summary>
        /// This is the name that ISoilTestFieldAreaRepository looks records up by.
        /// </summary>
        string FieldArea { get; set; }
        /// <summary>
        /// An obsolete area stays stored so existing soil tests can still reference it.
        /// </summary>
        bool Obsolete { get; set; }
        Guid SoilTestFieldAreaID { get; set; }
        /// <summary>
        /// This is a long sort key, separate from the name.
        /// </summary>
        long SortOrder { get; set; }

        bool Delete();
        bool Load(Guid SoilTestFieldAreaIDToLoad);
        bool Save();
    }
}
