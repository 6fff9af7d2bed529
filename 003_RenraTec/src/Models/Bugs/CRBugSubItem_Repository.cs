using RenraTec.Sync;

namespace RenraTec.Models.Bugs
{
    /// <summary>
    /// Holds only the server and device user; it adds no cache and no members beyond its base.
    /// </summary>
    public class CRBugSubItem_Repository : ICRBugSubItem_Repository
    {
        private IClientDeviceUser clientDeviceUser;
        private CropRecordsServer cropRecordsServer;

        public CRBugSubItem_Repository(CropRecordsServer cropRecordsServer, IClientDeviceUser clientDeviceUser)
        {
            this.cropRecordsServer = cropRecordsServer;
            this.clientDeviceUser = clientDeviceUser;

        }
    }
}
