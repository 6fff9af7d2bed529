/*
 * Bundles the server, company Guid, user ID and password hash sent on every CFV call; the
 * constructor sets them, and they are read-only afterwards.
 */
using RenraTec.Sync;
using System;

namespace RenraTec.ClimateFieldView
{
    public class ClimateFieldViewConnectionInfo
    {
        public CropRecordsServer Server { get; private set; } = null;
        public Guid CompanyID { get; private set; } = Guid.Empty;
        public String UserID { get; private set; } = "";
        public String PasswordHash { get; private set; } = "";

        public ClimateFieldViewConnectionInfo(CropRecordsServer server, Guid companyID, string userID, string passwordHash)
        {
            Server = server;
            CompanyID = companyID;
            UserID = userID;
            PasswordHash = passwordHash;
        }
    }
}
