/*
 * Reads and writes ContactDB rows on the connection of the current user's database held in
 * Global.navigationState; GetFromUserID is the exception and takes its database as an argument.
 * Save compares an incoming contact with the stored row that has the same contactID. Before each
 * insert or update it stamps dateChanged with UTC ticks, and it queues a JSON copy for upload;
 * accept just forwards to Save. Clone, DataIsTheSameAs and FullName work only on objects in
 * memory. The lookups return null unless exactly one row matches.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace BelroVan
{
    /// <summary>
    /// This class handles ContactDB database operations.
    /// </summary>
    public static class ContactDB_Manager
    {
        /// <summary>
        /// Fetches the contact information on a specified contact id.
        /// </summary>
        /// <param name="contactID"></param>
        /// <returns>ContactDB</returns>
        public static ContactDB getContact(string contactID)
        {
            
            // Global.navigationState and its userDatabase must already be set; the ! operators
            // only silence null warnings, so a missing one throws NullReferenceException here.
            List<ContactDB> contactsList = Global.navigationState!.userDatabase!.getCon().Query<ContactDB>("select * from ContactDB where contactID=?", contactID!);
            // No match and more than one match both give null, so callers cannot tell the two
            // cases apart.
            if (contactsList.Count == 1)
                return contactsList[0];
            else
                return null!;
        }

        /// <summary>
        /// This method saves updated contact information to the database
        /// </summary>
        /// <param name="contactDB"></param>
        /// <returns>a boolean indicating if the database had to be updated.</returns>
        public static bool Save(this ContactDB contactDB)
        {
            bool wasChanged = false;
            UserDatabase userDatabase = Global.navigationState!.userDatabase!;
            var db = userDatabase.getCon();

            ContactDB existingContact = null!;
            List<ContactDB> contactList = db.Query<ContactDB>("select * from ContactDB where contactID=?", contactDB.contactID!);
            // Only the first row with this contactID is taken as the stored copy.
            if ((contactList!=null)&&(contactList.Count>0))
                existingContact = (ContactDB)contactList[0];
            if (existingContact != null)
            {
                // dateChanged is not one of the compared fields, so saving an unchanged contact
                // keeps its old timestamp and queues nothing.
                if (!DataIsTheSameAs(contactDB, existingContact))
                {
                    // The timestamp is set before Update, so the stored row and the queued JSON
                    // carry the same value; the invariant culture keeps the ticks as plain digits
                    // in every locale.
                    contactDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                    db.Update(contactDB);
                    userDatabase.addUploadString(ContactDB_Sync.toJsonObject(contactDB, false), contactDB.contactID!, typeof(ContactDB).ToString());
                    wasChanged = true;
                }
            }
            else
            {
                // A new contact gets its first dateChanged here, and this branch always returns
                // true.
                contactDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                db.Insert(contactDB);
                userDatabase.addUploadString(ContactDB_Sync.toJsonObject(contactDB,false), contactDB.contactID!, typeof(ContactDB).ToString());
                wasChanged = true;
            }
            return wasChanged;  
        }

        /// <summary>
        /// Copies the sixteen fields that DataIsTheSameAs compares, so a fresh clone compares as
        /// the same as its source; dateChanged and any field not listed stay as a new ContactDB
        /// sets them.
        /// </summary>
        public static ContactDB Clone(this ContactDB source)
        {
            var result = new ContactDB

            {
                firstName = source.firstName,
                lastName = source.lastName,

                homePhone = source.homePhone,
                businessPhone = source.businessPhone,
                cellular = source.cellular,
                fax = source.fax,
                email = source.email,
                email2 = source.email2,

                addressLine1 = source.addressLine1,
                addressLine2 = source.addressLine2,
                city = source.city,
                province = source.province,
                postalCode = source.postalCode,

                contactID = source.contactID,

                userID = source.userID,
                companyID = source.companyID,
            };
            return result;
        }

        /// <summary>
        /// Checks the same sixteen fields that Clone copies and returns false at the first
        /// difference.
        /// </summary>
        public static bool DataIsTheSameAs(this ContactDB contact1, ContactDB contact2)
        {
            if (contact1.contactID != contact2.contactID)
                return false;
            if (contact1.firstName != contact2.firstName)
                return false;

            if (contact1.lastName != contact2.lastName)
                return false;
            if (contact1.homePhone != contact2.homePhone)
                return false;
            if (contact1.businessPhone != contact2.businessPhone)
                return false;
            if (contact1.cellular != contact2.cellular)
                return false;
            if (contact1.fax != contact2.fax)
                return false;
            if (contact1.addressLine1 != contact2.addressLine1)
                return false;
            if (contact1.addressLine2 != contact2.addressLine2)
                return false;
            if (contact1.city != contact2.city)
                return false;
            if (contact1.province != contact2.province)
                return false;
            if (contact1.postalCode != contact2.postalCode)
                return false;
            if (contact1.email != contact2.email)
                return false;
            if (contact1.email2 != contact2.email2)
                return false;
            if (contact1.userID != contact2.userID)
                return false;
            if (contact1.companyID != contact2.companyID)
                return false;
            return true;
        }

        /// <summary>
        /// Returns Save's result unchanged: true when the contact was inserted or updated.
        /// </summary>
        public static bool accept(ContactDB contact)
        {
            bool wasChanged = Save(contact);
            return wasChanged;
        }

        public static string FullName(this ContactDB contactDB)
        {
            // For example, firstName "Ann" and lastName "Lee" give "Ann Lee"; a null part counts
            // as empty in string concatenation, so a missing last name leaves a trailing space.
            string result = contactDB.firstName + " " + contactDB.lastName;
            return result;
        }

        /// <summary>
        /// Fetches a valid contactDB based on a userID
        /// </summary>
        /// <param name="dbconn">this is a UserDatabase object</param>
        /// <param name="userID">this is a GUID for a user</param>
        /// <returns>ContactDB, or null if not found</returns>
        public static ContactDB GetFromUserID(UserDatabase dbconn, Guid userID)
        {
            ContactDB result = null!;

            // The Guid is matched in its default hyphenated text form, so a row is found only if
            // userID is stored the same way; zero or several matches give null.
            var userContacts = dbconn.getCon().Query<ContactDB>("select * from ContactDB where userID=?", userID.ToString());
            if (userContacts.Count == 1)
                result = userContacts[0];

            return result;
        }


    }
}
