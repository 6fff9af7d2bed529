/*
 * Declares a record of one prescription export. It holds the destination path, the export time as
 * long ticks, the exported CSV text and an Obsolete flag. It also keeps its own copies of the
 * prescription's file name, type, description, crop planting, field, farm and farm contact IDs.
 * Object views of the crop planting, field and farm contact sit beside those IDs, and every method
 * is synchronous.
 */
using System;

namespace RenraTec.Models
{
    public interface IVariableRatePrescriptionExport
    {
        Guid            VariableRatePrescriptionExportID { get; set; }
        Guid            VariableRatePrescriptionID { get; set; }
        string          DestinationFilePath { get; set; }
        long            ExportTimeStampTicks { get; set; }
        string          ExportedCSV { get; set; }
        Boolean         Obsolete { get; set; }
        string          PrescriptionFileName { get; set; }
        Guid            CropPlantingID { get; set; }
        string          PrescriptionType { get; set; }
        string          Description { get; set; }
        Guid            FieldID { get; set; }
        Guid            FarmContactID { get; set; }
        Guid            FarmID { get; set; }

        ICropPlanting   ICropPlanting { get; set; }
        IField          IField { get; set; }
        IFarmContact    IFarmContact { get; set; }
        void            Delete();
        void            Delete(Boolean AddRevision);
        Boolean         Load(Guid VariableRatePrescriptionExportIDToLoad);
        Boolean         Reload();
        Guid            RowID();
        void            Save();
    }
}
