/*
 * Bit flags for kinds of server change, combined with OR; for example, AddDirectory | DeleteFile
 * gives 9. AllChanges is 0, so it sets no bit.
 */
using System;
using System.Threading.Tasks.Dataflow;

namespace RenraTec.FileSync
{
    [Flags]
    public enum FileSync_ProcessServerChanges_Pipeline_ChangeTypes
    {
        AllChanges = 0,
        AddDirectory = 1,
        DeleteDirectory = 2,
        AddEditFile = 4,
        DeleteFile = 8,
        ExcludeDirectory = 16,
        IncludeDirectory = 32
    }
}
