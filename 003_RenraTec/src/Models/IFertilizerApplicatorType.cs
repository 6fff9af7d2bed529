/*
 * Names a fertilizer applicator type with an Obsolete flag, offering save and delete but no load.
 */
using System;

namespace RenraTec.Models
{
    public interface IFertilizerApplicatorType
    {
        string ApplicatorType { get; set; }
        Guid FertilizerApplicatorTypeID { get; set; }
        Boolean Obsolete { get; set; }

        void Delete();

        void Delete(Boolean AddRevision);

        Guid RowID();
        void Save();
    }
}
