/*
 * Wraps a single ContactDB row as an IContact, with properties that read and write the row object
 * directly. A contact is created empty, loaded by ID from the user database, or built around a row
 * the caller already holds. The private flag records whether a matching row was found. Guid
 * properties are kept as strings on the row and parsed on every read. Nothing in this class writes
 * changes back to the database.
 */
using System;
using System.Web;
using RenraTec.Models;

namespace BelroVan {
	public class Contact : IContact, IComparable<IContact> {

		private CRDataContext dataContext;
		ContactDB contactDB;

		bool _ExistsInDatabase;

		/// <summary>
		/// An empty row and a false flag mark a contact that has not been stored yet.
		/// </summary>
		public Contact(CRDataContext dataContext) {
			this.dataContext = dataContext;
			_ExistsInDatabase = false;
			contactDB = new ContactDB();
		}
		/// <summary>
		/// Looks the row up with a parameterized query, and only exactly one match counts as found.
		/// With zero or duplicate matches the contact gets a blank row holding just the requested
		/// ID, so ContactID still returns it while every other field stays unset.
		/// </summary>
		public Contact(CRDataContext dataContext, Guid contactID) {
			this.dataContext = dataContext;
			var ContactDBList = dataContext.UserDatabase.getCon().Query<ContactDB>("select * from ContactDB where contactID=?", contactID.ToString());
			if (ContactDBList.Count == 1) {
				contactDB = ContactDBList[0];
				_ExistsInDatabase = true;
			} else {
				contactDB = new ContactDB();
				this.contactDB.contactID = contactID.ToString();
				_ExistsInDatabase = false;
			}
		}
		/// <summary>
		/// A null row sets the flag to false; any non-null row is assumed to be stored.
		/// </summary>
		public Contact(CRDataContext dataContext, ContactDB contactDB) {
			this.dataContext = dataContext;
			this.contactDB = contactDB;
			_ExistsInDatabase = contactDB != null;
		}
		public string AddressLine1 {
			get {
				return contactDB.addressLine1;
			}
			set {
				contactDB.addressLine1 = value;
			}
		}
		public string AddressLine2 {
			get {
				return contactDB.addressLine2;
			}
			set {
				contactDB.addressLine2 = value;
			}
		}
		public string BusinessPhone {
			get {
				return contactDB.businessPhone;
			}
			set {
				contactDB.businessPhone = value;
			}
		}
		public string Cellular {
			get {
				return contactDB.cellular;
			}
			set {
				contactDB.cellular = value;
			}
		}
		public string City {
			get {
				return contactDB.city;
			}
			set {
				contactDB.city = value;
			}
		}
		/// <summary>
		/// Parsed from the row's string on each read, so the getter throws if that string is null
		/// or not in a Guid format.
		/// </summary>
		public Guid CompanyID {
			get {
				return new Guid(contactDB.companyID);
			}
			set {
				contactDB.companyID = value.ToString();
			}
		}
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public ICompany ICompany {
			get {
				return new Company(dataContext, CompanyID);
			}
			set {
				if (value != null) {
					CompanyID = value.CompanyID;
				}
			}
		}
		public string Email {
			get {
				return contactDB.email;
			}
			set {
				contactDB.email = value;
			}
		}
		public string Email2 {
			get {
				return contactDB.email2;
			}
			set {
				contactDB.email2 = value;
			}
		}
		public string Fax {
			get {
				return contactDB.fax;
			}
			set {
				contactDB.fax = value;
			}
		}
		public string FirstName {
			get {
				return contactDB.firstName;
			}
			set {
				contactDB.firstName = value;
			}
		}
		/// <summary>
		/// Joins the names with one space, and a null part becomes empty: first "Ann" with no last
		/// name gives "Ann " with a trailing space.
		/// </summary>
		public string FullName {
			get {
				return contactDB.firstName + " " + contactDB.lastName;
			}
		}
		public string HomePhone {
			get {
				return contactDB.homePhone;
			}
			set {
				contactDB.homePhone = value;
			}
		}
		public string LastName {
			get {
				return contactDB.lastName;
			}
			set {
				contactDB.lastName = value;
			}
		}
		public string PostalCode {
			get {
				return contactDB.postalCode;
			}
			set {
				contactDB.postalCode = value;
			}
		}
		public string Province {
			get {
				return contactDB.province;
			}
			set {
				contactDB.province = value;
			}
		}
		public Guid UserID {
			get {
				return new Guid(contactDB.userID);
			}
			set {
				contactDB.userID = value.ToString();
			}
		}
		public Guid ContactID {
			get {
				return new Guid(contactDB.contactID);
			}
			set {
				contactDB.contactID = value.ToString();
			}
		}

		/// <summary>
		/// Returns null unless CompanyID is non-empty and a company row with that ID is found. The
		/// company is loaded afresh on every call.
		/// </summary>
		public IFileReference ILogoFileReference() {
			IFileReference ilogoFile = null;
			if (CompanyID != Guid.Empty) {
				ICompany company = new Company(dataContext, CompanyID);
				if (company.ExistsInDatabase) {
					ilogoFile = company.ILogoFileReference;
				}
			}

			return ilogoFile;
		}

		/// <summary>
		/// Compares the combined "first last" strings with the default string comparison, so
		/// contacts sort by first name before last name. The call throws if this contact's FullName
		/// is null.
		/// </summary>
		public int CompareTo(IContact other) {
			return FullName.CompareTo(other.FullName);
		}
	}
}
