/*
 * Links a contact to a farm and records what that person does there with one flag per role, such
 * as farmer, consultant, spray operator or harvester, plus whole-farm permission and an Obsolete
 * flag.
 */
using System;

namespace RenraTec.Models
{
    public interface IFarmContact
    {
        IContact IContact { get; set; }
        Guid ContactID { get; set; }
        IFarm IFarm { get; set; }
        Guid FarmContactID { get; set; }
        Guid FarmID { get; set; }
        Boolean IsConsultant { get; set; }
        Boolean IsFarmer { get; set; }
        Boolean IsFertilizerOperator { get; set; }
        Boolean IsFieldOperator { get; set; }
        Boolean IsFieldScoutingOperator { get; set; }
        Boolean IsHarvester { get; set; }
        Boolean IsSeederOperator { get; set; }
        Boolean IsSoilTestOperator { get; set; }
        Boolean IsSprayOperator { get; set; }
        Boolean IsVariableRateOperator { get; set; }
        Boolean Obsolete { get; set; }
        Boolean WholeFarmPermission { get; set; }
        /// <summary>
        /// Unlike most entities here, this one has a single Delete with no AddRevision overload,
        /// and it has no RowID.
        /// </summary>
        void Delete();

        bool Load(Guid FarmContactIDToLoad);

        bool Reload();
        void Save();
    }
}
