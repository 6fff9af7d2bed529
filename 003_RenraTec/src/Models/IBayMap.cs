/*
 * Declares a bay map for one field and crop planting. It has up to three maps, each with a file
 * reference ID, a loaded IFileReference and a caption. The creation time is stored as a long tick
 * count.
 */
using System;

namespace RenraTec.Models
{
    public interface IBayMap
    {
        Guid BayMapID { get; set; }
        bool Complete { get; set; }
        ICropPlanting ICropPlanting { get; set; }
        Guid CropPlantingID { get; set; }
        long DateCreatedTicks { get; set; }
        /// <summary>
        /// IFarmContact is get-only here, while FarmContactID is settable, so the contact can be
        /// changed only through its ID.
        /// </summary>
        IFarmContact IFarmContact { get; }
        // ReSharper disable once InconsistentNaming
        Guid FarmContactID { get; set; }
        IField IField { get; set; }
        Guid FieldID { get; set; }
        Guid FileReferenceID1 { get; set; }
        IFileReference IFileReference1 { get; set; }
        Guid FileReferenceID2 { get; set; }
        IFileReference IFileReference2 { get; set; }
        Guid FileReferenceID3 { get; set; }
        IFileReference IFileReference3 { get; set; }
        string MapCaption1 { get; set; }
        string MapCaption2 { get; set; }
        string MapCaption3 { get; set; }
        string Notes { get; set; }

        void Delete();

        void Delete(bool AddRevision);

        Guid RowID();

        void Save();
    }
}
