/*
 * Declares one weed line within an observation, keyed by a weed ID. It also holds the name, type,
 * distribution, stage and severity as strings, along with a creation date. The file also holds the
 * NoteType enum.
 */
using System;

namespace RenraTec.Models
{
    public interface IWeedObservationDetail
    {
        Guid                WeedObservationDetailID     { get; set; }
        Guid                WeedObservationID           { get; set; }
        Guid                WeedID                      { get; set; }
        string              WeedName                    { get; set; }
        /// <summary>
        /// These values are held as strings, not as Guids of the matching type, distribution, stage
        /// or severity lookup entries.
        /// </summary>
        string              WeedType                    { get; set; }
        string              Distribution                { get; set; }
        string              WeedStage                   { get; set; }
        string              Severity                    { get; set; }
        DateTime            DateCreated                 { get; set; }

        void                Delete();
        void                Delete                      ( Boolean AddRevision );
        Boolean             Load                        ( Guid WeedObservationDetailIDToLoad );
        Boolean             Reload                      ();
        Guid                RowID                       ();
        void                Save                        ();
    }

    /// <summary>
    /// The twelve members have explicit values, from 0 for Undefined to 11 for
    /// VRZoneObservationNote, so each number stays fixed if members are moved.
    /// </summary>
    public enum NoteType
    {
        Undefined                                   = 0,
        FieldNote                                   = 1,
        FarmNote                                    = 2,
        FieldOperationNote                          = 3,
        FieldWorkOrderNote                          = 4,
        EquipmentNote                               = 5,
        VariableRatePrescriptionNote                = 6,
        CropPlantingNote                            = 7,
        StorageLocationNote                         = 8,
        WeedObservationNote                         = 9,
        PlantStandObservationNote                   = 10,
        VRZoneObservationNote                       = 11
    }
}
