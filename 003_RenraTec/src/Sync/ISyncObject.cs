/*
 * Requires only a settable Guid RowID on any implementing type.
 */
using System;

namespace RenraTec.Sync
{
    public interface ISyncObject
    {
        Guid RowID { get; set; }
    }
}
