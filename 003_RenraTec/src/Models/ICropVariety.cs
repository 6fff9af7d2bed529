/*
 * Describes a variety of a crop, reachable through CropID or ICrop, with a description and an
 * Obsolete flag.
 */
using System;

namespace RenraTec.Models
{
    public interface ICropVariety
    {
        ICrop ICrop { get; set; }
        /// <summary>
        /// Both text forms are read-only, and the contract does not say how they differ.
        /// </summary>
        string CropAndVarietyString { get; }
        string CropAndVarietyString2 { get; }
        Guid CropID { get; set; }
        Guid CropVarietyID { get; set; }
        string Description { get; set; }
        bool Obsolete { get; set; }

        void Delete();
        void Delete(Boolean AddRevision);
        void Reload();
        Guid RowID();
        void Save();
    }
}
