/*
 * Outcome of copying a file into place: success, the copy's last-write time when it is read back,
 * and error text, defaulting to failure, DateTime.MinValue and empty.
 */
using System;

namespace RenraTec.Models.FileSync
{
    public class CopyFromSourceFilePathResult
    {
        public bool Success
        {
            get;
            set;
        }
        
        public DateTime FileDateChanged
        {
            get;
            set;
        }
        
        public string ErrorMessage
        {
            get;
            set;
        }


        public CopyFromSourceFilePathResult()
        {
            Success = false;
            FileDateChanged = DateTime.MinValue;
            ErrorMessage = "";
        }
        
    }
}
