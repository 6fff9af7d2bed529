/*
 * Caches bug contacts through weak references, keyed by bug ID and contact ID together.
 * GetFromCache drops an entry whose contact has been collected. AddToCache ignores a key that is
 * already present. GetByID, by a single GUID, returns null.
 */
using RenraTec.Sync;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenraTec.Models.Bugs
{
    public class CRBugContact_Repository : ICRBugContact_Repository
    {
        private CropRecordsServer cropRecordsServer;
        private IClientDeviceUser clientDeviceUser;
        private Dictionary<string, WeakReference<ICRBugContact>> cachedCRBugContacts = new Dictionary<string, WeakReference<ICRBugContact>>();

        public CRBugContact_Repository(CropRecordsServer cropRecordsServer, IClientDeviceUser clientDeviceUser)
        {
            this.cropRecordsServer = cropRecordsServer;
            this.clientDeviceUser = clientDeviceUser;
        }

        public override ICRBugContact GetByID(Guid crBugContactID)
        {
            return null;
        }

        public async Task<ICRBugContact> GetFromCache(long crBugID, Guid contactID)
        {
            WeakReference<ICRBugContact> match = null;
            // The key is the bug ID's decimal digits followed directly by the GUID's 36-character
            // hyphenated text; for bug 42 it starts with "42". AddToCache must build the key the
            // same way for lookups to match.
            string compositeKey = crBugID.ToString() + contactID.ToString();
            if (cachedCRBugContacts.TryGetValue(compositeKey, out match))
            {
                ICRBugContact result = null;
                if (match.TryGetTarget(out result))
                {
                    return result;
                }
                else
                {
                    cachedCRBugContacts.Remove(compositeKey);
                }
            }
            return null;
        }

        public void AddToCache(ICRBugContact crBugContact)
        {
            // If the key is present, even with a collected target, the new contact is not stored.
            string compositeKey = crBugContact.CRBugID.ToString() + crBugContact.ContactID.ToString();
            if (!cachedCRBugContacts.ContainsKey(compositeKey))
            {
                cachedCRBugContacts.Add(compositeKey, new WeakReference<ICRBugContact>(crBugContact));
            }
        }
    }
}
