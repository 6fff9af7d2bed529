/*
 * Holds one bug comment received from the server. The constructor copies every field of a server
 * record, including the IDs. Reload overwrites only the content fields and raises a change
 * notification for each of its five fields, whether or not the value differed. The comment, bug
 * and contact IDs are left as they are. The constructor does not add the object to the comment
 * cache; RefreshBugComments does that for comments it builds.
 */
using RenraTec.Sync;

namespace RenraTec.Models.Bugs
{
    public class CRBugComment : ICRBugComment
    {
        private CropRecordsServer cropRecordsServer;
        private IClientDeviceUser clientDeviceUser;
        private ICRDataContext dataContext;
        private ICRBugCommentRepository cRBugCommentRepository;

        public CRBugComment(CropRecordsServer cropRecordsServer, IClientDeviceUser clientDeviceUser, ServerSync_GetBugCommentsList_Comment_Result_V1 commentV1)
        {
            this.cropRecordsServer = cropRecordsServer;
            this.clientDeviceUser = clientDeviceUser;
            this.dataContext = clientDeviceUser.DataContext();
            this.cRBugCommentRepository = this.dataContext.GetCRBugCommentRepository();
            this.crBugCommentID = commentV1.CRBugCommentID;
            this.crBugID = commentV1.CRBugID;
            this.contactID = commentV1.ContactID;
            this.createdBy = commentV1.CreatedBy;
            this.commentText = commentV1.CommentText;
            this.createdTimeStamp = commentV1.CreatedTicks;
            this.adminOnly = commentV1.AdminOnly;
            this.deleted = commentV1.Deleted;
        }

        public void Reload(ServerSync_GetBugCommentsList_Comment_Result_V1 commentV1)
        {
            this.createdBy = commentV1.CreatedBy;
            RaisePropertyChanged("CreatedBy");
            this.commentText = commentV1.CommentText;
            RaisePropertyChanged("CommentText");
            this.createdTimeStamp = commentV1.CreatedTicks;
            RaisePropertyChanged("CreatedTimeStamp");
            this.adminOnly = commentV1.AdminOnly;
            RaisePropertyChanged("AdminOnly");
            this.deleted = commentV1.Deleted;
            RaisePropertyChanged("Deleted");
        }
    }
}
