/*
 * Groups six numbered map slots for one field, crop planting and farm contact. Each slot has a map
 * file, two legend files, a caption and a map type. Every file appears twice, as a Guid key and as
 * an IFileReference object. The set also carries a direction, a creation time in ticks, notes and
 * a Complete flag.
 */
using System;
namespace RenraTec.Models
{
    public interface IMap3D
    {
        bool Complete { get; set; }
        ICropPlanting ICropPlanting { get; set; }
        Guid CropPlantingID { get; set; }
        long DateCreatedTicks { get; set; }
        int Direction { get; set; }
        /// <summary>
        /// Unlike ICropPlanting and IField, this property has no setter. Through this interface the
        /// contact can be changed only by setting FarmContactID.
        /// </summary>
        IFarmContact IFarmContact { get; }
        Guid FarmContactID { get; set; }
        IField IField { get; set; }
        Guid FieldID { get; set; }
        /// <summary>
        /// FileReferenceID1 to 6 are the map files' keys, and FileReference1 to 6 are the objects
        /// for the same slots.
        /// </summary>
        Guid FileReferenceID1 { get; set; }
        Guid FileReferenceID2 { get; set; }
        Guid FileReferenceID3 { get; set; }
        Guid FileReferenceID4 { get; set; }
        Guid FileReferenceID5 { get; set; }
        Guid FileReferenceID6 { get; set; }
        IFileReference FileReference1 { get; set; }
        IFileReference FileReference2 { get; set; }
        IFileReference FileReference3 { get; set; }
        IFileReference FileReference4 { get; set; }
        IFileReference FileReference5 { get; set; }
        IFileReference FileReference6 { get; set; }
        /// <summary>
        /// Each slot has two legend keys, LegendFileReferenceIDn and LegendFileReferenceIDbn. For
        /// slot 2 these are LegendFileReferenceID2 and LegendFileReferenceIDb2, paired with
        /// LegendFileReference2 and LegendFileReferenceb2.
        /// </summary>
        Guid LegendFileReferenceID1 { get; set; }
        Guid LegendFileReferenceID2 { get; set; }
        Guid LegendFileReferenceID3 { get; set; }
        Guid LegendFileReferenceID4 { get; set; }
        Guid LegendFileReferenceID5 { get; set; }
        Guid LegendFileReferenceID6 { get; set; }
        Guid LegendFileReferenceIDb1 { get; set; }
        Guid LegendFileReferenceIDb2 { get; set; }
        Guid LegendFileReferenceIDb3 { get; set; }
        Guid LegendFileReferenceIDb4 { get; set; }
        Guid LegendFileReferenceIDb5 { get; set; }
        Guid LegendFileReferenceIDb6 { get; set; }
        IFileReference LegendFileReference1 { get; set; }
        IFileReference LegendFileReference2 { get; set; }
        IFileReference LegendFileReference3 { get; set; }
        IFileReference LegendFileReference4 { get; set; }
        IFileReference LegendFileReference5 { get; set; }
        IFileReference LegendFileReference6 { get; set; }
        IFileReference LegendFileReferenceb1 { get; set; }
        IFileReference LegendFileReferenceb2 { get; set; }
        IFileReference LegendFileReferenceb3 { get; set; }
        IFileReference LegendFileReferenceb4 { get; set; }
        IFileReference LegendFileReferenceb5 { get; set; }
        IFileReference LegendFileReferenceb6 { get; set; }
        Guid Map3DID { get; set; }
        /// <summary>
        /// Captions and map types use the same slot numbers as the files, so slot 3's texts are
        /// MapCaption3 and MapType3.
        /// </summary>
        string MapCaption1 { get; set; }
        string MapCaption2 { get; set; }
        string MapCaption3 { get; set; }
        string MapCaption4 { get; set; }
        string MapCaption5 { get; set; }
        string MapCaption6 { get; set; }
        string MapType1 { get; set; }
        string MapType2 { get; set; }
        string MapType3 { get; set; }
        string MapType4 { get; set; }
        string MapType5 { get; set; }
        string MapType6 { get; set; }
        string Notes { get; set; }

        void Delete();
        void Delete(bool AddRevision);
        Guid RowID();
        void Save();
    }
}
