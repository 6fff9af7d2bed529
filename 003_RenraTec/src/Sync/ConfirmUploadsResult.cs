/*
 * Collects one string per upload confirmation alongside an overall error flag and message; the
 * list starts empty, not null.
 */
using System.Collections.Generic;

namespace RenraTec.Sync
{
    public class ConfirmUploadsResult
    {
        public bool Errors = false;
        public string ErrorMessage = "";
        public List<string> UploadConfirmationResults = new List<string>();
    }
}
