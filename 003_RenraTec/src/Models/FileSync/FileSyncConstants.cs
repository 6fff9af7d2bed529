/*
 * Holds one shared, fixed Guid value as a public static field.
 */
using System;

namespace RenraTec.Models.FileSync
{
    public static class FileSyncConstants
    {
        public static Guid MatchAnyGuid = new Guid("10000000-0000-0000-0000-000000000000");
    }
}
