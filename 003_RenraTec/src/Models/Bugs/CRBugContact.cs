/*
 * Represents one contact's link to a bug, with a role and a notify flag, filled from a server
 * record. The constructor stores the record and runs Reload to copy its fields. Only then does it
 * add itself to the contact cache, whose key is built from CRBugID and ContactID, which Reload
 * sets.
 */
using RenraTec.Sync;

namespace RenraTec.Models.Bugs
{
    public class CRBugContact : ICRBugContact
    {
        private CropRecordsServer cropRecordsServer;
        private IClientDeviceUser clientDeviceUser;
        private ICRDataContext dataContext;
        private ServerSync_BugContact_Result_V1 timeEntryV1;
        private ICRBugContact_Repository bugContactRepository;

        /// <summary>
        /// Only fields that differ are assigned and announced. Example: a record that matches
        /// except Notify true raises just "Notify". Deleted is set through its property, whose
        /// setter already raises "Deleted", so a change there raises it twice.
        /// </summary>
        public void Reload(ServerSync_BugContact_Result_V1 bugContactV1)
        {
            if (this.CRBugID != bugContactV1.CRBugID)
            {
                this.crBugID = bugContactV1.CRBugID;
                RaisePropertyChanged("CRBugID");
            }

            if (this.contactID != bugContactV1.ContactID)
            {
                this.contactID = bugContactV1.ContactID;
                RaisePropertyChanged("ContactID");
            }
            if (this.role != bugContactV1.Role)
            {
                this.role = bugContactV1.Role;
                RaisePropertyChanged("Role");
            }
            if (this.notify != bugContactV1.Notify)
            {
                this.notify = bugContactV1.Notify;
                RaisePropertyChanged("Notify");
            }
            if (this.Deleted != bugContactV1.Deleted)
            {
                this.Deleted = bugContactV1.Deleted;
                RaisePropertyChanged("Deleted");
            }
        }

        public CRBugContact(CropRecordsServer cropRecordsServer, IClientDeviceUser clientDeviceUser, ServerSync_BugContact_Result_V1 bugContactV1)
        {
            this.cropRecordsServer = cropRecordsServer;
            this.clientDeviceUser = clientDeviceUser;
            this.dataContext = clientDeviceUser.DataContext();
            // timeEntryV1 keeps the record passed to the constructor; Reload does not replace it.
            this.timeEntryV1 = bugContactV1;
            this.bugContactRepository = this.dataContext.GetCRBugContact_Repository();
            Reload(bugContactV1);
            (this.bugContactRepository as CRBugContact_Repository).AddToCache(this);
        }

    }
}
