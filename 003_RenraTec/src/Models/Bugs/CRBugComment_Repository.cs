/*
 * Caches bug comments by ID through weak references, so the cache alone never keeps a comment
 * alive. An entry whose comment has been collected is dropped the next time that ID is looked up
 * or added. Nothing is fetched from the server: both lookups return only a comment still cached,
 * and null otherwise.
 */
using RenraTec.Sync;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenraTec.Models.Bugs
{
    public class CRBugComment_Repository : ICRBugCommentRepository
    {
        private CropRecordsServer cropRecordsServer;
        private IClientDeviceUser clientDeviceUser;
        private Dictionary<Guid, WeakReference<ICRBugComment>> cachedCRBugComments = new Dictionary<Guid, WeakReference<ICRBugComment>>();

        public CRBugComment_Repository(CropRecordsServer cropRecordsServer, IClientDeviceUser clientDeviceUser)
        {
            this.cropRecordsServer = cropRecordsServer;
            this.clientDeviceUser = clientDeviceUser;
        }

        public override async Task<ICRBugComment> GetByID(Guid crBugCommentID)
        {
            WeakReference<ICRBugComment> match = null;
            if (cachedCRBugComments.TryGetValue(crBugCommentID, out match))
            {
                ICRBugComment result = null;
                if (match.TryGetTarget(out result))
                {
                    return result;
                }
                else
                {
                    cachedCRBugComments.Remove(crBugCommentID);
                }
            }

            return null;
        }

        /// <summary>
        /// A dead entry under the same ID is removed first so that the key can be reused. If a live
        /// comment is already cached under that ID, Dictionary.Add throws an ArgumentException.
        /// </summary>
        public bool AddToCache(ICRBugComment crBugComment)
        {
            WeakReference<ICRBugComment> match = null;
            if (cachedCRBugComments.TryGetValue(crBugComment.CRBugCommentID, out match))
            {
                ICRBugComment result = null;
                if (!match.TryGetTarget(out result))
                {
                    cachedCRBugComments.Remove(crBugComment.CRBugCommentID);
                }
            }
            cachedCRBugComments.Add(crBugComment.CRBugCommentID, new WeakReference<ICRBugComment>(crBugComment));
            return true;
        }

        /// <summary>
        /// Gives the same result as GetByID, with no server request.
        /// </summary>
        public override async Task<ICRBugComment> LoadByID(Guid crBugCommentID)
        {
            return await GetByID(crBugCommentID);
        }
    }
}
