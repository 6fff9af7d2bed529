/*
 * Wraps a support call group record and its member records, so callers read and edit them through
 * null-safe properties. It also adds extension methods that send join, leave, pause or resume
 * requests for the group to the owning user's Hub. The group constructor wraps each record in the
 * group's GroupUsers list in a SupportCallGroupUser that shares the same owning user. Every setter
 * writes into the held record and is ignored when none is held; getters then return Guid.Empty, an
 * empty string, false or zero.
 */
using MiveNex.SignalR;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiveNex.Models
{
    public class SupportCallGroup
    {
        internal SupportCallGroup_V1 supportCallGroup_V1;
        internal CropRecordsUser cropRecordsUser;
        /// <summary>
        /// The list is built once in the constructor and never refreshed, so records added to the
        /// held GroupUsers list later do not appear here. Edits made through a wrapper do reach the
        /// record it wraps. The private setter stops replacement of the list, but not Add or Remove
        /// on it.
        /// </summary>
        public List<SupportCallGroupUser> SupportCallGroupUsers { get; private set; } = new List<SupportCallGroupUser>();
        internal SupportCallGroup(CropRecordsUser cropRecordsUser, SupportCallGroup_V1 supportCallGroup_V1)
        {
            this.cropRecordsUser = cropRecordsUser;
            this.supportCallGroup_V1 = supportCallGroup_V1;
            // Unlike the properties, this loop reads GroupUsers without a null check, so a null
            // record or a null list throws here; an empty list gives an empty
            // SupportCallGroupUsers.
            foreach(SupportCallGroupUser_V1 supportCallGroupUser_V1 in supportCallGroup_V1.GroupUsers)
            {
                SupportCallGroupUsers.Add(new SupportCallGroupUser(cropRecordsUser, supportCallGroupUser_V1));
            }
        }
        public Guid SupportCallGroupID
        {
            get
            {
                return supportCallGroup_V1?.SupportCallGroupID ?? Guid.Empty;
            }
            // Changing the ID here changes which group the manager's calls target, since they read
            // this property.
            set
            {
                if (supportCallGroup_V1 != null)
                {
                    supportCallGroup_V1.SupportCallGroupID = value;
                }
            }
        }
        public string CompanyName
        {
            get { return supportCallGroup_V1?.CompanyName ?? ""; }
            set
            {
                if (supportCallGroup_V1 != null)
                {
                    supportCallGroup_V1.CompanyName = value;
                }
            }
        }
        public string Description
        {
            get { return supportCallGroup_V1?.Description ?? ""; }
            set
            {
                if (supportCallGroup_V1 != null)
                {
                    supportCallGroup_V1.Description = value;
                }
            }
        }
        public bool PublicGroup
        {
            get { return supportCallGroup_V1?.PublicGroup ?? false; }
            set
            {
                if (supportCallGroup_V1 != null)
                {
                    supportCallGroup_V1.PublicGroup = value;
                }
            }
        }
        public string Category
        {
            get { return supportCallGroup_V1?.Category ?? ""; }
            set
            {
                if (supportCallGroup_V1 != null)
                {
                    supportCallGroup_V1.Category = value;
                }
            }
        }

    }
    public class SupportCallGroupUser
    {
        internal SupportCallGroupUser_V1 supportCallGroupUser_V1;
        internal CropRecordsUser cropRecordsUser;
        internal SupportCallGroupUser(CropRecordsUser cropRecordsUser, SupportCallGroupUser_V1 supportCallGroupUser_V1)
        {
            this.cropRecordsUser = cropRecordsUser;
            this.supportCallGroupUser_V1 = supportCallGroupUser_V1;
        }
        /// <summary>
        /// The member's group ID is kept separately from the parent group's ID, and nothing here
        /// keeps the two equal, so setting one leaves the other unchanged.
        /// </summary>
        public Guid SupportCallGroupID
        {
            get
            {
                return supportCallGroupUser_V1?.SupportCallGroupID ?? Guid.Empty;
            }
            set
            {
                if (supportCallGroupUser_V1 != null)
                {
                    supportCallGroupUser_V1.SupportCallGroupID = value;
                }
            }
        }
        public Guid UserID
        {
            get
            {
                return supportCallGroupUser_V1?.UserID ?? Guid.Empty;
            }
            set
            {
                if (supportCallGroupUser_V1 != null)
                {
                    supportCallGroupUser_V1.UserID = value;
                }
            }
        }
        public string ContactName
        {
            get
            {
                return supportCallGroupUser_V1?.ContactName ?? "";
            }
            set
            {
                if (supportCallGroupUser_V1 != null)
                {
                    supportCallGroupUser_V1.ContactName = value;
                }
            }
        }
        /// <summary>
        /// Stars is a double and NumberOfReviews a long; both pass through unchanged with no range
        /// check, so 4.5 stars from 12 reviews is kept exactly as set.
        /// </summary>
        public double Stars
        {
            get
            {
                return supportCallGroupUser_V1?.Stars ?? 0.0;
            }
            set
            {
                if (supportCallGroupUser_V1 != null)
                {
                    supportCallGroupUser_V1.Stars = value;
                }
            }
        }
        public long NumberOfReviews
        {
            get
            {
                return supportCallGroupUser_V1?.NumberOfReviews ?? 0;
            }
            set
            {
                if (supportCallGroupUser_V1 != null)
                {
                    supportCallGroupUser_V1.NumberOfReviews = value;
                }
            }
        }
    }
    /// <summary>
    /// Each method sends the group's current SupportCallGroupID and a fixed action word in one Hub
    /// call and returns that call's bool unchanged. No local state is updated afterwards:
    /// SupportCallGroupUsers and PublicGroup stay as they were after a join or leave.
    /// </summary>
    public static class SupportCallGroup_Manager
    {
        public static async Task<bool> JoinSupportCallGroup(this SupportCallGroup supportCallGroup)
        {
            // This one sends "Join"; the other three differ only in the word sent: "Leave",
            // "Pause" and "Resume".
            bool success = await supportCallGroup.cropRecordsUser.Hub.JoinOrLeaveSupportCallGroup(supportCallGroup.SupportCallGroupID, "Join");
            return success;
        }
        public static async Task<bool> LeaveSupportCallGroup(this SupportCallGroup supportCallGroup)
        {
            bool success = await supportCallGroup.cropRecordsUser.Hub.JoinOrLeaveSupportCallGroup(supportCallGroup.SupportCallGroupID, "Leave");
            return success;
        }
        public static async Task<bool> PauseSupportCallGroup(this SupportCallGroup supportCallGroup)
        {
            bool success = await supportCallGroup.cropRecordsUser.Hub.JoinOrLeaveSupportCallGroup(supportCallGroup.SupportCallGroupID, "Pause");
            return success;
        }
        public static async Task<bool> ResumeSupportCallGroup(this SupportCallGroup supportCallGroup)
        {
            bool success = await supportCallGroup.cropRecordsUser.Hub.JoinOrLeaveSupportCallGroup(supportCallGroup.SupportCallGroupID, "Resume");
            return success;
        }
    }
}
