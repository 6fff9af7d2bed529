/*
 * Reports a lock check: whether locks exist, which files and directories were affected, and an
 * error code that defaults to DirectoryNotFound.
 */
using System.Collections.Generic;

namespace RenraTec.Models
{
    public class CheckForLocksResult
    {
        public bool LocksExist = false;
        public List<string> LockedFiles = new List<string>();
        public List<string> UnAuthorizedDirectories = new List<string>();
        public CheckForLocksError ErrorCode = CheckForLocksError.DirectoryNotFound;
    }
}
