/*
 * Outcome of one file download: success or error flags, message, byte count.
 */
namespace BelroVan
{
    public class DownloadFileResult
    {
        public bool Success = false;
        public bool Errors = false;
        public int BytesDownloaded = 0;
        public string ErrorMessage = "";
    }
}
