/*
 * Creates Company objects on the repository's data context. GetByID loads a company by its ID,
 * falling back to a blank row carrying that ID when nothing matches. CreateNew returns a blank
 * company that is not yet in the database.
 */
using System;
using static RenraTec.Models.ICompany;

namespace BelroVan
{
    public class CompanyRepository : global::RenraTec.Models.ICompanyRepository
    {
        private CRDataContext dataContext;

        public CompanyRepository(CRDataContext dataContext)
        {
            this.dataContext = dataContext;
        }

        public global::RenraTec.Models.ICompany GetByID(System.Guid id)
        {
            return new Company(dataContext, id);
        }

        public global::RenraTec.Models.ICompany CreateNew()
        {
            return new Company(dataContext);
        }
    }
}
