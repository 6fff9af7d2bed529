/*
 * Holds one field's entry in a crop report, with notes on annuals, perennials and recropping
 * restrictions, tied to a report by CropReportID and to a field by FieldID or IField.
 */
using System;
using System.Data;

namespace RenraTec.Models
{
    public interface ICropReportField
    {
        string Annuals { get; set; }
        Guid CropReportFieldID { get; set; }
        Guid CropReportID { get; set; }
        /// <summary>
        /// IField and FieldID are both settable, so the contract does not keep them on the same
        /// field.
        /// </summary>
        IField IField { get; set; }
        Guid FieldID { get; set; }
        string Notes { get; set; }
        string RecroppingRestrictions { get; set; }
        string WinterAnnualsPerennials { get; set; }
        bool Delete();
        bool Delete(Boolean AddRevision);

        bool Load(Guid CropReportFieldIDToLoad);
        void LoadFromDataRow(DataRow dr1);
        bool Reload();
        Guid RowID();

        bool Save();
    }
}
