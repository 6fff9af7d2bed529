/*
 * Defines a request for a contact's bug links by contact ID, the reply listing them, and the
 * per-bug contact record. The record reuses the sentinel scheme of the bug and time-entry types:
 * private values start at a sentinel, getters show it as Guid.Empty, an empty string or false, and
 * ShouldSerialize methods named after a property drop it from JSON while unset. CRBugID and Notify
 * have no sentinel check and are written whatever their value.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    /// <summary>
    /// Result stays null until assigned; NoInternetAccess is a flag separate from Errors.
    /// </summary>
    public class GetUserBugContacts_Result
    {
        public bool Errors = false;
        public string ErrorMessage = "";
        public bool NoInternetAccess = false;
        public ServerSync_GetUserBugContacts_Result_V1 Result;
    }

    /// <summary>
    /// ContactID starts as Guid.Empty, which is sent as is when left unset.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetUserBugContacts_Request_V1
    {
        [JsonProperty]
        public Guid ContactID { get; set; } = Guid.Empty;
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetUserBugContacts_Result_V1
    {
        [JsonProperty]
        public List<ServerSync_BugContact_Result_V1> BugContacts { get; set; } = new List<ServerSync_BugContact_Result_V1>();
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_BugContact_Result_V1
    {
        /// <summary>
        /// This class's own copies of the sentinels, public static and writable; changing one here
        /// affects only this class's checks.
        /// </summary>
        public static String stringplaceholder = "AAAAAAAAA";
        public static long longPlaceholder = 9223372036854775805;
        public static double doublePlaceholder = 1.7976931348623157E+308;
        public static String guidPlaceholder = "36325DDA-917C-4E5C-8439-084F9369A43A";

        /// <summary>
        /// Starts at the long sentinel and is never mapped or hidden, so an unassigned CRBugID goes
        /// into JSON as that number.
        /// </summary>
        [JsonProperty]
        public long CRBugID { get; set; } = longPlaceholder;

        private String contactID = guidPlaceholder;
        [JsonProperty]
        public Guid ContactID
        {
            get
            {
                if (contactID == guidPlaceholder)
                {
                    return Guid.Empty;
                }

                // Parses the stored text; the setter stores Guid.ToString output, so a value
                // assigned through it parses back to the same Guid.
                return new Guid(contactID);
            }
            set { contactID = value.ToString(); }
        }
        public bool ShouldSerializeContactID()
        {
            if (contactID.ToString() != guidPlaceholder)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        private String contactName = stringplaceholder;

        [JsonProperty]
        public String ContactName
        {
            get
            {
                if (contactName == stringplaceholder)
                {
                    return "";
                }

                return contactName;
            }
            set { contactName = value; }
        }
        public bool ShouldSerializeContactName()
        {
            if (contactName != stringplaceholder)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Role reads as an empty string while the sentinel is in place.
        /// </summary>
        private String role = stringplaceholder;

        [JsonProperty]
        public String Role
        {
            get
            {
                if (role == stringplaceholder)
                {
                    return "";
                }

                return role;
            }
            set { role = value; }
        }
        public bool ShouldSerializeyRole()
        {
            if (role != stringplaceholder)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// A plain bool with no sentinel, so Notify is always written and reads false until set.
        /// </summary>
        private bool notify = false;
        [JsonProperty]
        public bool Notify
        {
            get
            {
                return notify;
            }
            set { notify = value; }
        }

        /// <summary>
        /// Same three-state text as the other Deleted fields: "true", "false" or the sentinel, with
        /// only "true" reading as true.
        /// </summary>
        private String deleted = stringplaceholder;
        [JsonProperty]
        public bool Deleted
        {
            get
            {
                if (deleted == stringplaceholder)
                {
                    return false;
                }

                if (deleted == "true")
                {
                    return true;
                }

                return false;
            }
            set
            {
                if (value == true)
                {
                    deleted = "true";
                }
                else
                {
                    deleted = "false";
                }
            }
        }
        public bool ShouldSerializeDeleted()
        {
            if (deleted != stringplaceholder)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
