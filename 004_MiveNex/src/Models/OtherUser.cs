/*
 * Presents another user's profile, held in an OtherUser_V1 record, through properties that never
 * return null: missing data reads as Guid.Empty, an empty string or 0. Names and company name can
 * be edited in the held record, while the ID and picture details are read-only. The extension
 * methods download the full picture or its thumbnail. Each checks the stored key and size, asks
 * the owning user's Hub for a download URI, and passes that URI with the caller's path to
 * WebHelper.DownloadFile.
 */
using MiveNex.Helper;
using MiveNex.SignalR;
using System;
using System.Threading.Tasks;

namespace MiveNex.Models
{
    public class OtherUser
    {
        internal OtherUser_V1 otheruser_V1;
        internal CropRecordsUser cropRecordsUser;
        internal OtherUser(CropRecordsUser cropRecordsUser, OtherUser_V1 otheruser_V1)
        {
            this.cropRecordsUser = cropRecordsUser;
            this.otheruser_V1 = otheruser_V1;
        }
        public Guid UserID
        {
            get
            {
                return otheruser_V1?.userid ?? Guid.Empty;
            }
        }
        public string FirstName
        {
            get { return otheruser_V1?.firstname ?? ""; }
            set
            {
                // With no record held, the new value is dropped silently, and a later read still
                // gives an empty string.
                if (otheruser_V1 != null)
                {
                    otheruser_V1.firstname = value;
                }
            }
        }
        public string LastName
        {
            get { return otheruser_V1?.lastname ?? ""; }
            set
            {
                if (otheruser_V1 != null)
                {
                    otheruser_V1.lastname = value;
                }
            }
        }
        public string CompanyName
        {
            get { return otheruser_V1?.companyname ?? ""; }
            set
            {
                if (otheruser_V1 != null)
                {
                    otheruser_V1.companyname = value;
                }
            }
        }
        public string ProfilePicture_Key
        {
            get
            {
                return otheruser_V1?.profilepicture_key ?? "";
            }
        }
        /// <summary>
        /// Size and key together gate a download, so a picture with a key but a size of 0 counts as
        /// absent.
        /// </summary>
        public long ProfilePicture_Size
        {
            get
            {
                return otheruser_V1?.profilepicture_size ?? 0;
            }
        }
        public string ProfilePicture_Extension
        {
            get
            {
                return otheruser_V1?.profilepicture_extension ?? "";
            }
        }
        public string ProfilePictureThumbnail_Key
        {
            get
            {
                return otheruser_V1?.profilepicturethumbnail_key ?? "";
            }
        }
        public long ProfilePictureThumbnail_Size
        {
            get
            {
                return otheruser_V1?.profilepicturethumbnail_size ?? 0;
            }
        }
        public string ProfilePictureThumbnail_Extension
        {
            get
            {
                return otheruser_V1?.profilepicturethumbnail_extension ?? "";
            }
        }
    }
    public static class OtherUser_Manager
    {
        public static async Task<bool> GetProfilePicture(this OtherUser otherUser, string destinationFilePath)
        {
            bool retval = false;
            // Both checks must pass before the Hub is asked: a key "k1" with size 0, or an empty
            // key with size 2048, returns false with no network call.
            if (otherUser.ProfilePicture_Key != "" && otherUser.ProfilePicture_Size!=0)
            {
                string requestURI = await otherUser.cropRecordsUser.Hub.GetFileSyncFileDownloadPath(otherUser.ProfilePicture_Key, otherUser.ProfilePicture_Size);
                // An empty URI from the Hub means no download; otherwise the result is whatever
                // DownloadFile returns for the given path.
                if (requestURI != "")
                {
                    retval = WebHelper.DownloadFile(requestURI, destinationFilePath);
                }
            }
            return retval;
        }
        public static async Task<bool> GetProfilePictureThumbnail(this OtherUser otherUser, string destinationFilePath)
        {
            bool retval = false;
            // This is the same gate as for the full picture, but on the thumbnail's own key and
            // size, so one download can go ahead while the other is refused.
            if (otherUser.ProfilePictureThumbnail_Key != "" && otherUser.ProfilePictureThumbnail_Size != 0)
            {
                string requestURI = await otherUser.cropRecordsUser.Hub.GetFileSyncFileDownloadPath(otherUser.ProfilePictureThumbnail_Key, otherUser.ProfilePictureThumbnail_Size);
                if (requestURI != "")
                {
                    retval = WebHelper.DownloadFile(requestURI, destinationFilePath);
                }
            }
            return retval;
        }
    }
}
