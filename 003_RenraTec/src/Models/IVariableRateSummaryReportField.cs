/*
 * Declares a row linking a summary report to one field, with an IField object view; Delete, Load
 * and Save return a Boolean.
 */
using System;

namespace RenraTec.Models
{
    public interface IVariableRateSummaryReportField
    {
        Guid VariableRateSummaryReportFieldID { get; set; }
        Guid VariableRateSummaryReportID { get; set; }
        Guid FieldID { get; set; }

        IField IField { get; set; }

        Boolean Delete();
        Boolean Delete(Boolean AddRevision);
        Boolean Load(Guid VariableRateSummaryReportFieldIDToLoad);
        Guid RowID();
        Boolean Save();
    }
}
