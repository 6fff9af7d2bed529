using System;
using System.Threading.Tasks;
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

        /// <summary>
        /// Sub-items are neither cached here nor served, so no ID is found.
        /// </summary>
        public override async Task<ICRBugSubItem> GetByID(Guid crBugSubItemID)
        {
            return null;
        }

        /// <summary>
        /// A new, unsaved sub-item. The bug IDs and sort order are set only inside ICRBugSubItem,
        /// so the item carries just its type and section.
        /// </summary>
        public override async Task<ICRBugSubItem> CreateNew(long crBugID, long childCRBugID, long sortOrder, string subItemType, Guid crBugSection)
        {
            return new CRBugSubItem() { SubItemType = subItemType, CRBugSection = crBugSection };
        }
    }
}
