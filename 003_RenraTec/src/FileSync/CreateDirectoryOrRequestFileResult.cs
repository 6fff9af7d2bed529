using RenraTec.Models;
using System.Collections.Generic;

namespace RenraTec.FileSync
{
    public class CreateDirectoryOrRequestFileResult
    {
        public bool Success;
        /// <summary>
        /// true if the file had to be copied.
        /// </summary>
        public bool CopiedFileToTheDirectory;
        /// <summary>
        /// Starts as an empty list, never null, so callers can add updates without a null check.
        /// </summary>
        public List<IBaseRow_FastUpdate3> FastUpdates = new List<IBaseRow_FastUpdate3>();
    }
}
