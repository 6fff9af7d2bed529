/*
 * Defines the bug list request and reply and the bug record that other bug calls also send and
 * receive. The request has one option that the constructor turns on, and the reply holds a list
 * that starts empty. A bug record keeps most fields in private values preset to a sentinel:
 * getters show the sentinel as an empty string, zero or false, and Json.NET's ShouldSerialize
 * methods leave a field out of JSON until something assigns it. Bugs nest through parent and child
 * lists of this same type, each paired with a count and an included flag.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetBugsList_Request_V1
    {
        [JsonProperty]
        public bool IncludeAdmin { get; set; }


        /// <summary>
        /// IncludeAdmin is true for any request built here; Json.NET also runs this constructor, so
        /// a JSON request lacking the key reads as true.
        /// </summary>
        public ServerSync_GetBugsList_Request_V1()
        {
            IncludeAdmin = true;
        }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetBugsList_Result_V1
    {
        [JsonProperty]
        public List<ServerSync_GetBugsList_Bug_Result_V1> Bugs { get; set; }


        /// <summary>
        /// Creating the list here means a reply without a Bugs key still gives an empty list rather
        /// than null.
        /// </summary>
        public ServerSync_GetBugsList_Result_V1()
        {
            Bugs = new List<ServerSync_GetBugsList_Bug_Result_V1>();
        }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetBugsList_Bug_Result_V1
    {
        /// <summary>
        /// Sentinels for unset fields; public static and writable, so reassigning one changes the
        /// test for every instance and leaves fields holding the old value looking set.
        /// </summary>
        public static String stringplaceholder = "AAAAAAAAA";
        public static long longPlaceholder = 9223372036854775805;

        /// <summary>
        /// Plain property with no sentinel: always serialized, and set to 0 by the constructor.
        /// </summary>
        [JsonProperty]
        public long CRBugID { get; set; }

        /// <summary>
        /// The pattern for each string field: the private value holds the sentinel until assigned,
        /// the getter reports it as an empty string, and the matching ShouldSerialize method keeps
        /// it out of JSON. For example, CreatedBy = "" is written as an empty string, while an
        /// untouched CreatedBy is omitted, though both read back as "".
        /// </summary>
        private String createdBy = stringplaceholder;
        [JsonProperty]
        public String CreatedBy
        {
            get
            {
                if (createdBy == stringplaceholder)
                {
                    return "";
                }

                return createdBy;
            }
            set { createdBy = value; }
        }
        /// <summary>
        /// Json.NET finds this through the ShouldSerialize plus property-name convention; renaming
        /// the property without renaming this method makes the property serialize unconditionally.
        /// </summary>
        public bool ShouldSerializeCreatedBy()
        {
            if (createdBy != stringplaceholder)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private String title = stringplaceholder;
        [JsonProperty]
        public String Title
        {
            get
            {
                if (title == stringplaceholder)
                {
                    return "";
                }

                return title;
            }
            set { title = value; }
        }
        public bool ShouldSerializeTitle()
        {
            if (title != stringplaceholder)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        private String description = stringplaceholder;

        [JsonProperty]
        public String Description
        {
            get
            {
                if (description == stringplaceholder)
                {
                    return "";
                }

                return description;
            }
            set { description = value; }
        }
        public bool ShouldSerializeDescription()
        {
            if (description != stringplaceholder)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Int64 is the same type as long, so priority uses the long sentinel and the getter
        /// returns 0 while unset.
        /// </summary>
        private Int64 priority = longPlaceholder;

        [JsonProperty]
        public Int64 Priority
        {
            get
            {
                if (priority == longPlaceholder)
                {
                    return 0;
                }

                return priority;
            }
            set { priority = value; }
        }
        /// <summary>
        /// An explicit Priority of 0 is sent, and only this method tells it apart from an unset
        /// one, since both read back as 0.
        /// </summary>
        public bool ShouldSerializePriority()
        {
            if (priority != longPlaceholder)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private String status = stringplaceholder;
        [JsonProperty]
        public String Status
        {
            get
            {
                if (status == stringplaceholder)
                {
                    return "";
                }

                return status;
            }
            set { status = value; }
        }
        public bool ShouldSerializeStatus()
        {
            if (status != stringplaceholder)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The tick fields follow the long pattern: 0 from the getter can mean unset or an explicit
        /// 0, and only the ShouldSerialize method tells the two apart.
        /// </summary>
        private long createdTicks = longPlaceholder;
        [JsonProperty]
        public long CreatedTicks
        {
            get
            {
                if (createdTicks == longPlaceholder)
                {
                    return 0;
                }

                return createdTicks;
            }
            set { createdTicks = value; }
        }
        public bool ShouldSerializeCreatedTicks()
        {
            if (createdTicks != longPlaceholder)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        private long completedTicks = longPlaceholder;

        [JsonProperty]
        public long CompletedTicks
        {
            get
            {
                if (completedTicks == longPlaceholder)
                {
                    return 0;
                }

                return completedTicks;
            }
            set { completedTicks = value; }
        }
        public bool ShouldSerializeCompletedTicks()
        {
            if (completedTicks != longPlaceholder)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Same long pattern as CreatedTicks; while DueDateTicks is unassigned it is left out of
        /// JSON.
        /// </summary>
        private long dueDateTicks = longPlaceholder;
        [JsonProperty]
        public long DueDateTicks
        {
            get
            {
                if (dueDateTicks == longPlaceholder)
                {
                    return 0;
                }

                return dueDateTicks;
            }
            set { dueDateTicks = value; }
        }
        public bool ShouldSerializeDueDateTicks()
        {
            if (dueDateTicks != longPlaceholder)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Locked is held as "true", "false" or the sentinel, so a bool property can still be
        /// omitted when never set; the getter reads anything but "true" as false.
        /// </summary>
        private String locked = stringplaceholder;
        [JsonProperty]
        public bool Locked
        {
            get
            {
                if (locked == stringplaceholder)
                {
                    return false;
                }

                if (locked == "true")
                {
                    return true;
                }

                return false;
            }
            // Either branch replaces the sentinel, so assigning false also makes Locked
            // serialized.
            set
            {
                if (value == true)
                {
                    locked = "true";
                }
                else
                {
                    locked = "false";
                }
            }
        }
        public bool ShouldSerializeLocked()
        {
            if (locked != stringplaceholder)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private String os = stringplaceholder;
        [JsonProperty]
        public String OS
        {
            get
            {
                if (os == stringplaceholder)
                {
                    return "";
                }

                return os;
            }
            set { os = value; }
        }
        public bool ShouldSerializeOS()
        {
            if (os != stringplaceholder)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        private String osVersion = stringplaceholder;

        [JsonProperty]
        public String OSVersion
        {
            get
            {
                if (osVersion == stringplaceholder)
                {
                    return "";
                }

                return osVersion;
            }
            set { osVersion = value; }
        }
        public bool ShouldSerializeOSVersion()
        {
            if (osVersion != stringplaceholder)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private String programVersion = stringplaceholder;
        [JsonProperty]
        public String ProgramVersion
        {
            get
            {
                if (programVersion == stringplaceholder)
                {
                    return "";
                }

                return programVersion;
            }
            set { programVersion = value; }
        }
        public bool ShouldSerializeProgramVersion()
        {
            if (programVersion != stringplaceholder)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The three category strings follow the same string pattern; each has its own
        /// ShouldSerialize method, so they are written or left out one by one.
        /// </summary>
        private String category1 = stringplaceholder;
        [JsonProperty]
        public String Category1
        {
            get
            {
                if (category1 == stringplaceholder)
                {
                    return "";
                }

                return category1;
            }
            set { category1 = value; }
        }
        public bool ShouldSerializeCategory1()
        {
            if (category1 != stringplaceholder)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private String category2 = stringplaceholder;
        [JsonProperty]
        public String Category2
        {
            get
            {
                if (category2 == stringplaceholder)
                {
                    return "";
                }

                return category2;
            }
            set { category2 = value; }
        }
        public bool ShouldSerializeCategory2()
        {
            if (category2 != stringplaceholder)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private String category3 = stringplaceholder;
        [JsonProperty]
        public String Category3
        {
            get
            {
                if (category3 == stringplaceholder)
                {
                    return "";
                }

                return category3;
            }
            set { category3 = value; }
        }
        public bool ShouldSerializeCategory3()
        {
            if (category3 != stringplaceholder)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Same three-state string as Locked: only "true" reads as true, and the sentinel keeps
        /// Deleted out of JSON.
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
        /// <summary>
        /// CRViewed uses the same three-state text as Locked and Deleted; the JSON still carries a
        /// plain boolean because the public property is bool.
        /// </summary>
        private String crViewed = stringplaceholder;

        [JsonProperty]
        public bool CRViewed
        {
            get
            {
                if (crViewed == stringplaceholder)
                {
                    return false;
                }

                if (crViewed == "true")
                {
                    return true;
                }

                return false;
            }
            set
            {
                if (value == true)
                {
                    crViewed = "true";
                }
                else
                {
                    crViewed = "false";
                }
            }
        }
        public bool ShouldSerializeCRViewed()
        {
            if (crViewed != stringplaceholder)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Parent bugs nest as full records of this same type, so a reply can carry a tree; the
        /// list starts empty rather than null.
        /// </summary>
        [JsonProperty]
        public List<ServerSync_GetBugsList_Bug_Result_V1> ParentBugs
        { get; set; } = new List<ServerSync_GetBugsList_Bug_Result_V1>();
        /// <summary>
        /// Starts at -1 rather than 0 and has no ShouldSerialize method, so it is always written,
        /// as -1 until assigned.
        /// </summary>
        [JsonProperty]
        public long ParentBugsCount
        { get; set; } = -1;
        /// <summary>
        /// An independent flag, false by default; the list, its count and this flag are each set on
        /// their own.
        /// </summary>
        [JsonProperty]
        public bool ParentBugsIncluded { get; set; }

        /// <summary>
        /// Child bugs mirror the parent members: same type, an empty starting list, a count of -1
        /// and a separate included flag.
        /// </summary>
        [JsonProperty]
        public List<ServerSync_GetBugsList_Bug_Result_V1> ChildBugs
        { get; set; } = new List<ServerSync_GetBugsList_Bug_Result_V1>();
        [JsonProperty]
        public long ChildBugsCount
        { get; set; } = -1;
        [JsonProperty]
        public bool ChildBugsIncluded { get; set; }


        /// <summary>
        /// Runs after the field initializers, so the sentinel assignments repeat what the
        /// initializers already did; together they leave a new bug with every sentinel-backed field
        /// unset and CRBugID at 0.
        /// </summary>
        public ServerSync_GetBugsList_Bug_Result_V1()
        {
            CRBugID = 0;
            // Goes through the CreatedBy setter, which stores the value without checking, so the
            // private field ends up holding the sentinel just as the direct assignments do.
            CreatedBy = stringplaceholder;
            title = stringplaceholder;
            description = stringplaceholder;
            priority = longPlaceholder;
            status = stringplaceholder;
            createdTicks = longPlaceholder;
            completedTicks = longPlaceholder;
            dueDateTicks = longPlaceholder;
            locked = stringplaceholder;
            os = stringplaceholder;
            osVersion = stringplaceholder;
            programVersion = stringplaceholder;
            category1 = stringplaceholder;
            category2 = stringplaceholder;
            category3 = stringplaceholder;
            locked = stringplaceholder;
            crViewed = stringplaceholder;
        }
    }
}
