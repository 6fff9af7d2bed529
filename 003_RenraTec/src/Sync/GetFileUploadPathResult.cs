using System;

namespace RenraTec.Sync
{
    /// <summary>
    /// Boilerplate class for PCL-BSD Synchronous Methods
    /// </summary>
    public class GetFileUploadPathResult
    {
        public bool Errors;
        public string FileUploadPath = "";
        public string ErrorMessage = "";
        /// <summary>
        /// Server instance ID for the upload; empty until one is given.
        /// </summary>
        public Guid ServerFileInstanceID = Guid.Empty;
    }
}
