/*
 * Pairs one file instance ID with a success flag, starting at Guid.Empty and false.
 */
using System;

namespace RenraTec.Sync
{
    public class ConfirmFileSyncUploadsResult
    {
        public Guid FileSyncFileInstanceID = Guid.Empty;
        public bool Success = false;
    }
}
