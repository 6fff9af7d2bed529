/*
 * Adds a fertilizer and a blend, each by Guid or reference, to a fertility plan for an application
 * period with a sort order. It can be loaded by Guid or filled from a System.Data DataRow.
 */
using System;
using System.Data;

namespace RenraTec.Models
{
    public interface IFertilityPlanBlend
    {
        string ApplicationPeriod { get; set; }
        IBlend IBlend { get; set; }
        Guid BlendID { get; set; }
        Guid FertilityPlanBlendID { get; set; }
        Guid FertilityPlanID { get; set; }
        IFertilizer IFertilizer { get; set; }
        Guid FertilizerID { get; set; }
        long SortOrder { get; set; }

        bool Delete();

        bool Delete(Boolean AddRevision);

        Boolean Load(Guid FertilityPlanBlendIDToLoad);
        bool LoadFromDataRow(DataRow dr1);
        Boolean Reload();
        Guid RowID();
        bool Save();
    }
}
