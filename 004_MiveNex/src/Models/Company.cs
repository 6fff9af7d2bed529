/*
 * Read-only wrappers for the user's company and for one company invitation, each keeping the hub
 * record it was built from. Every property reads that record and gives Guid.Empty or an empty
 * string when the record is null.
 */
using MiveNex.SignalR;
using System;

namespace MiveNex.Models
{
    /// <summary>
    /// The company the user belongs to, read through from the hub's record.
    /// </summary>
    public class Company
    {
        internal Company_V1 company_V1;
        internal CropRecordsUser cropRecordsUser;
        /// <summary>
        /// The constructor is internal, so only code in this assembly that already holds a
        /// Company_V1 can create one.
        /// </summary>
        internal Company(CropRecordsUser cropRecordsUser, Company_V1 company_V1)
        {
            this.cropRecordsUser = cropRecordsUser;
            this.company_V1 = company_V1;
        }
        public Guid CompanyID { get { return company_V1?.companyid ?? Guid.Empty; } }
        public string CompanyName { get { return company_V1?.companyname ?? ""; } }
        public string Description { get { return company_V1?.description ?? ""; } }
    }

    /// <summary>
    /// An invitation for the user to join a company.
    /// </summary>
    public class CompanyInvitation
    {
        internal CompanyInvitation_V1 companyInvitation_V1;
        internal CropRecordsUser cropRecordsUser;
        internal CompanyInvitation(CropRecordsUser cropRecordsUser, CompanyInvitation_V1 companyInvitation_V1)
        {
            this.cropRecordsUser = cropRecordsUser;
            this.companyInvitation_V1 = companyInvitation_V1;
        }
        public Guid CompanyInvitationID { get { return companyInvitation_V1?.companyinvitationid ?? Guid.Empty; } }
        /// <summary>
        /// This is the company being offered, not the invitation; CompanyInvitationID above
        /// identifies the invitation itself.
        /// </summary>
        public Guid CompanyID { get { return companyInvitation_V1?.companyid ?? Guid.Empty; } }
        public string CompanyName { get { return companyInvitation_V1?.companyname ?? ""; } }
        public string InvitedBy { get { return companyInvitation_V1?.invitedby ?? ""; } }
    }
}
