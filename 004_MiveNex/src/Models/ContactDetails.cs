/*
 * Wraps a contact-details record received from the hub so callers read and edit it through
 * properties that never return null, and adds picture upload and download as extension methods.
 * Getters fall back to an empty string, Guid.Empty or 0 when no record is wrapped, and setters do
 * nothing in that case. Edits only change the wrapped record in memory until Save sends it through
 * the owning user's hub and, on a non-null reply, swaps in the returned version. The extension
 * methods reach that same hub through the internal cropRecordsUser field, so each wrapper must be
 * built with the user whose connection it should use.
 */
using MiveNex.SignalR;
using System;
using System.IO;
using System.Threading.Tasks;

namespace MiveNex.Models
{
    public class ContactDetails
    {
        /// <summary>
        /// The record that all properties read and write; Save replaces it wholesale when the hub
        /// answers, so references to the old record stop tracking this object.
        /// </summary>
        internal CRContactDetails_V1 contactDetails_V1;
        /// <summary>
        /// Supplies the hub connection for Save and for every extension method in
        /// ContactDetails_Manager.
        /// </summary>
        internal CropRecordsUser cropRecordsUser;
        /// <summary>
        /// Internal, so only library code builds wrappers; a null record is accepted and makes
        /// every getter return its default value.
        /// </summary>
        internal ContactDetails(CropRecordsUser cropRecordsUser, CRContactDetails_V1 contactDetails_V1)
        {
            this.cropRecordsUser = cropRecordsUser;
            this.contactDetails_V1 = contactDetails_V1;
        }

        public Guid UserID
        {
            get { return contactDetails_V1?.UserID ?? System.Guid.Empty; }
        }

        public string FirstName
        {
            get { return contactDetails_V1?.FirstName ?? ""; }
            set { if (contactDetails_V1 != null) { contactDetails_V1.FirstName = value; } }
        }

        public string LastName
        {
            get { return contactDetails_V1?.LastName ?? ""; }
            set { if (contactDetails_V1 != null) { contactDetails_V1.LastName = value; } }
        }

        public string AddressLine1
        {
            get { return contactDetails_V1?.AddressLine1 ?? ""; }
            set { if (contactDetails_V1 != null) { contactDetails_V1.AddressLine1 = value; } }
        }

        public string AddressLine2
        {
            get { return contactDetails_V1?.AddressLine2 ?? ""; }
            set { if (contactDetails_V1 != null) { contactDetails_V1.AddressLine2 = value; } }
        }

        public string City
        {
            get { return contactDetails_V1?.City ?? ""; }
            set { if (contactDetails_V1 != null) { contactDetails_V1.City = value; } }
        }

        public string Province
        {
            get { return contactDetails_V1?.Province ?? ""; }
            set { if (contactDetails_V1 != null) { contactDetails_V1.Province = value; } }
        }

        public string PostalCode
        {
            get { return contactDetails_V1?.PostalCode ?? ""; }
            set { if (contactDetails_V1 != null) { contactDetails_V1.PostalCode = value; } }
        }

        public string Email1
        {
            get { return contactDetails_V1?.Email1 ?? ""; }
            set { if (contactDetails_V1 != null) { contactDetails_V1.Email1 = value; } }
        }

        public string Email2
        {
            get { return contactDetails_V1?.Email2 ?? ""; }
            set { if (contactDetails_V1 != null) { contactDetails_V1.Email2 = value; } }
        }

        public string HomePhone
        {
            get { return contactDetails_V1?.HomePhone ?? ""; }
            set { if (contactDetails_V1 != null) { contactDetails_V1.HomePhone = value; } }
        }

        public string BusinessPhone
        {
            get { return contactDetails_V1?.BusinessPhone ?? ""; }
            set { if (contactDetails_V1 != null) { contactDetails_V1.BusinessPhone = value; } }
        }

        public string Cellular
        {
            get { return contactDetails_V1?.Cellular ?? ""; }
            set { if (contactDetails_V1 != null) { contactDetails_V1.Cellular = value; } }
        }

        public string Fax
        {
            get { return contactDetails_V1?.Fax ?? ""; }
            set { if (contactDetails_V1 != null) { contactDetails_V1.Fax = value; } }
        }

        /// <summary>
        /// The picture fields have no setters here; SetProfilePicture uploads a file but does not
        /// refresh these values on this object.
        /// </summary>
        public string ProfilePicture_Key
        {
            get { return contactDetails_V1?.ProfilePicture_Key ?? ""; }
        }

        public long ProfilePicture_Size
        {
            get { return contactDetails_V1?.ProfilePicture_Size ?? 0; }
        }

        public string ProfilePicture_Extension
        {
            get { return contactDetails_V1?.ProfilePicture_Extension ?? ""; }
        }

        public string ProfilePictureThumbnail_Key
        {
            get { return contactDetails_V1?.ProfilePictureThumbnail_Key ?? ""; }
        }

        public long ProfilePictureThumbnail_Size
        {
            get { return contactDetails_V1?.ProfilePictureThumbnail_Size ?? 0; }
        }

        public string ProfilePictureThumbnail_Extension
        {
            get { return contactDetails_V1?.ProfilePictureThumbnail_Extension ?? ""; }
        }

        public Guid CompanyID
        {
            get { return contactDetails_V1?.CompanyID ?? System.Guid.Empty; }
        }

        /// <summary>
        /// Sends the current record, unsaved property edits included; when the hub returns null the
        /// local record is kept, so a failed save leaves the edits in place rather than reverting
        /// them.
        /// </summary>
        public async Task Save()
        {
            CRContactDetails_V1 new_cRContactDetails_V1 = await cropRecordsUser.Hub.SaveContactDetails(contactDetails_V1);
            if (new_cRContactDetails_V1 != null)
            {
                contactDetails_V1 = new_cRContactDetails_V1;
            }
        }
    }

    public static class ContactDetails_Manager
    {
        public static async Task<bool> SetProfilePicture(this ContactDetails contactDetails, string filePath)
        {
            bool retval = false;
            FileInfo fi = new FileInfo(filePath);
            // A missing file returns false without contacting the hub; an existing one returns
            // whatever the hub's upload call reports.
            if (fi.Exists)
            {
                retval = await contactDetails.cropRecordsUser.Hub.UploadProfilePicture_CRAPI(filePath);
            }
            return retval;
        }

        public static async Task<bool> GetProfilePicture(this ContactDetails contactDetails, string destinationFilePath)
        {
            bool retval = false;
            // An empty key or a zero size means no picture is on record, so this returns false
            // without any network call; otherwise key and size together identify the file to the
            // hub.
            if (contactDetails.ProfilePicture_Key != "" && contactDetails.ProfilePicture_Size != 0)
            {
                string requestURI = await contactDetails.cropRecordsUser.Hub.GetFileSyncFileDownloadPath(contactDetails.ProfilePicture_Key, contactDetails.ProfilePicture_Size);
                // An empty path from the hub also yields false; otherwise the result is
                // DownloadFile's own success flag for writing to destinationFilePath.
                if (requestURI != "")
                {
                    retval = MiveNex.Helper.WebHelper.DownloadFile(requestURI, destinationFilePath);
                }
            }
            return retval;
        }

        public static async Task<bool> GetProfilePictureThumbnail(this ContactDetails contactDetails, string destinationFilePath)
        {
            bool retval = false;
            // Same steps as GetProfilePicture, but keyed on the thumbnail's key and size.
            if (contactDetails.ProfilePictureThumbnail_Key != "" && contactDetails.ProfilePictureThumbnail_Size != 0)
            {
                string requestURI = await contactDetails.cropRecordsUser.Hub.GetFileSyncFileDownloadPath(contactDetails.ProfilePictureThumbnail_Key, contactDetails.ProfilePictureThumbnail_Size);
                if (requestURI != "")
                {
                    retval = MiveNex.Helper.WebHelper.DownloadFile(requestURI, destinationFilePath);
                }
            }
            return retval;
        }
    }
}
