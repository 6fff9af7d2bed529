/*
 * Hands out cached file-cache read credentials, asking the server for new ones only when none are
 * held or they expire within two hours. A one-slot semaphore makes concurrent callers wait their
 * turn, so they reuse one renewal instead of each calling the server.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace RenraTec.FileSync
{
    public class CredentialsManager
    {
        FileSyncServer fileSyncServer;
        ICRSessionCredentials crSessionCredentials;
        SemaphoreSlim semaphoreSlim = new SemaphoreSlim(1, 1);

        public CredentialsManager(FileSyncServer fileSyncServer)
        {
            this.fileSyncServer = fileSyncServer;
        }

        public async Task<ICRSessionCredentials> GetFileCacheReadCredentials()
        {
            ICRSessionCredentials result = null;
            await semaphoreSlim.WaitAsync();
            try
            {
                if (CredentialsNeedRenewed())
                {
                    crSessionCredentials = await fileSyncServer.GetCRSessionCredentials_FileCache();
                }
                result = crSessionCredentials;
            }
            finally
            {
                // Released in finally so a failing server call cannot block later callers; the
                // exception still reaches the caller.
                semaphoreSlim.Release();
            }
            return result;
        }

        private bool CredentialsNeedRenewed()
        {
            if (crSessionCredentials == null) return true;

            // Generate a new credential if it is soon to expire.
            if (crSessionCredentials.Expiration < DateTime.Now.AddHours(2)) return true;

            return false;
        }
    }
}
