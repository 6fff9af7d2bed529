/*
 * Describes a company invoice for a grower and season, with its content held as InvoiceJson and
 * its date stored as a long tick count. ICompanyInvoiceRepository fetches one by ID or creates a
 * new one.
 */
using BitFaster.Caching;
using System;
using System.Dynamic;

namespace RenraTec.Models
{
    public interface ICompanyInvoice
    {
        Guid CompanyInvoiceID { get; set; }

        Guid CompanyID { get; set; }

        Guid GrowerID { get; set; }

        string InvoiceJson { get; set; }

        long InvoiceDateTicks { get; set; }

        string InvoiceDescription { get; }

        bool Released { get; set; }

        string InvoiceType { get; set; }

        string Season { get; set; }

        bool ExistsInDatabase { get; set; }


    }

    public interface ICompanyInvoiceRepository
    {
        ICompanyInvoice GetByID(System.Guid id);

        ICompanyInvoice CreateNew();
    }




}
