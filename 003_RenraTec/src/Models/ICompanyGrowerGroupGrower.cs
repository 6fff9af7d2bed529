/*
 * Links one grower to a company grower group by their IDs, with the usual load, reload, save and
 * delete members.
 */
using System;

namespace RenraTec.Models
{
    public interface ICompanyGrowerGroupGrower
    {
        Guid CompanyGrowerGroupGrowerID { get; set; }
        Guid CompanyGrowerGroupID { get; set; }
        Guid GrowerID { get; set; }


        void Delete();
        void Delete(bool AddRevision);
        bool Load(Guid CompanyGrowerGroupGrowerIDToLoad);
        bool Reload();
        Guid RowID();
        void Save();
    }
}
