/*
 * Defines a request for one bug's time entries by numeric bug ID, a reply holding a list of
 * entries, and the entry type that the user time-entry reply also uses. Most entry fields are
 * backed by private values that start at a sentinel; getters turn the sentinel into an empty
 * string, zero, false or Guid.Empty, and Json.NET's ShouldSerialize methods drop a property from
 * output while its sentinel is still in place. A field set even to an empty value is therefore
 * written, while one never set is left out.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    /// <summary>
    /// NoInternetAccess is a flag separate from Errors; Result stays null until assigned.
    /// </summary>
    public class GetBugTimeEntries_Result
    {
        public bool Errors = false;
        public string ErrorMessage = "";
        public bool NoInternetAccess = false;
        public ServerSync_GetBugTimeEntries_Result_V1 Result;
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetBugTimeEntries_Request_V1
    {
        [JsonProperty]
        public long CRBugID { get; set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetBugTimeEntries_Result_V1
    {
        [JsonProperty]
        public List<ServerSync_TimeEntry_Result_V1> TimeEntries { get; set; } = new List<ServerSync_TimeEntry_Result_V1>();
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_TimeEntry_Result_V1
    {
        /// <summary>
        /// Sentinels compared by value in the getters and ShouldSerialize methods; since they are
        /// public static and not readonly, reassigning one changes what every instance treats as
        /// unset, and fields already holding the old value then count as set.
        /// </summary>
        public static String stringplaceholder = "AAAAAAAAA";
        public static long longPlaceholder = 9223372036854775805;
        public static double doublePlaceholder = 1.7976931348623157E+308;
        public static String guidPlaceholder = "36325DDA-917C-4E5C-8439-084F9369A43A";

        /// <summary>
        /// Kept as a string so the sentinel can mark the ID as unset; the getter parses it back
        /// with new Guid and returns Guid.Empty while unset.
        /// </summary>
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

                return new Guid(contactID);
            }
            // Stores the Guid's ToString form, so any assignment, Guid.Empty included, replaces
            // the sentinel and makes ContactID serialized.
            set { contactID = value.ToString(); }
        }
        /// <summary>
        /// Json.NET calls this by its name convention before writing ContactID; it returns false
        /// while the sentinel remains.
        /// </summary>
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
            // A null assignment is stored as is: it no longer equals the sentinel, so it is
            // serialized and the getter returns null.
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
        private double hours = doublePlaceholder;

        [JsonProperty]
        public double Hours
        {
            get
            {
                // Exact comparison: Hours = 0 reads back as 0 and is serialized, while an
                // untouched entry also reads 0 but is omitted.
                if (hours == doublePlaceholder)
                {
                    return 0;
                }

                return hours;
            }
            set { hours = value; }
        }
        public bool ShouldSerializeHours()
        {
            if (hours != doublePlaceholder)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        private String timeEntryYMD = stringplaceholder;

        [JsonProperty]
        public String TimeEntryYMD
        {
            get
            {
                if (timeEntryYMD == stringplaceholder)
                {
                    return "";
                }

                return timeEntryYMD;
            }
            set { timeEntryYMD = value; }
        }
        public bool ShouldSerializeTimeEntryYMD()
        {
            if (timeEntryYMD != stringplaceholder)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private String sredCode = stringplaceholder;
        [JsonProperty]
        public String SREDCode
        {
            get
            {
                if (sredCode == stringplaceholder)
                {
                    return "";
                }

                return sredCode;
            }
            set { sredCode = value; }
        }
        public bool ShouldSerializeSREDCode()
        {
            if (sredCode != stringplaceholder)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private String timeCode = stringplaceholder;
        [JsonProperty]
        public String TimeCode
        {
            get
            {
                if (timeCode == stringplaceholder)
                {
                    return "";
                }

                return timeCode;
            }
            set { timeCode = value; }
        }
        public bool ShouldSerializeTimeCode()
        {
            if (timeCode != stringplaceholder)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Deleted is kept as the text "true", "false" or the sentinel, giving a third, unset state
        /// that a plain bool field cannot hold.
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
            // Setting false still stores "false", so an explicit false is serialized while an
            // untouched one is not.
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

        /// <summary>
        /// No ShouldSerialize method, so TimeEntryID is always written, as Guid.Empty when unset.
        /// </summary>
        [JsonProperty]
        public Guid TimeEntryID { get; set; } = Guid.Empty;

        /// <summary>
        /// Starts at the long sentinel with no mapping or ShouldSerialize method, so an entry whose
        /// bug ID was never assigned is written with the sentinel number itself.
        /// </summary>
        [JsonProperty]
        public long CRBugID { get; set; } = longPlaceholder;
    }
}
