/*
 * Fetches a company by its Guid or creates a new instance.
 */
using System;

namespace RenraTec.Models
{
    public interface ICompanyRepository
    {
        ICompany GetByID(System.Guid id);
        ICompany CreateNew();

    }
}
