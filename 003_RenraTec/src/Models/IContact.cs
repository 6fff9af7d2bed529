/*
 * Describes a person's contact record: name, phones, two emails, a postal address, and the owning
 * company as both CompanyID and an ICompany reference. It implements IComparable<IContact> so
 * contacts can be sorted.
 */
using System;
using System.Data.Common;

namespace RenraTec.Models
{
    /// <summary>
    /// Interface for Contact
    /// Generated 5/8/2017 1:36:10 PM by Database Model Generator
    /// </summary>
    public interface IContact : IComparable<IContact>
    {
        string AddressLine1 { get; set; }

        string AddressLine2 { get; set; }

        string BusinessPhone { get; set; }

        string Cellular { get; set; }

        string City { get; set; }

        Guid CompanyID { get; set; }

        Guid ContactID { get; set; }

        string Email { get; set; }

        string Email2 { get; set; }

        string Fax { get; set; }

        string FirstName { get; set; }

        string FullName { get; }

        string HomePhone { get; set; }

        string LastName { get; set; }

        string PostalCode { get; set; }

        string Province { get; set; }

        ICompany ICompany { get; set; }

        /// <summary>
        /// This is a method rather than a property, and it returns the logo file reference for this
        /// contact.
        /// </summary>
        IFileReference ILogoFileReference();
    }
}
