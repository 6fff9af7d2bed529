/*
 * Sends the server a status for one uploaded file-sync instance and reports whether it was
 * accepted. The URL is built from BaseURL with the /api1 prefix, using the user ID string as
 * username together with the client device ID and the URL-encoded device version.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using RenraTec.Http;

namespace RenraTec.Sync
{
    public partial class CropRecordsServer
    {
        public ConfirmFileSyncUploadsResult ConfirmFileSyncUploads(
                    Guid userID,
                    string password,
                    string clientDeviceID,
                    string clientDeviceVersion,
                    Guid fileSyncFileInstanceID,
                    string status)
        {
            var retval = new ConfirmFileSyncUploadsResult();
            var UserID = dataContext.ICRHttp.UrlEncode(userID.ToString());
            var ClientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
            // clientDeviceID.ToString() runs before the try, so a null device ID throws to the
            // caller rather than being logged.
            var CallingURL = BaseURL + String.Format(
                    "/api1/FileSync/ConfirmFileSyncUploads?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}",
                UserID, password, clientDeviceID.ToString(), ClientDeviceVersion);

            try
            {
                var fileSyncServerFileUploadConfirmation = new FileSyncServerFileUploadConfirmation_V1();
                fileSyncServerFileUploadConfirmation.FileSyncServerFileInstanceID = fileSyncFileInstanceID;
                fileSyncServerFileUploadConfirmation.Status = status;

                var postRequestResult = dataContext.PostRequest<FileSyncServerFileUploadConfirmationResult_V1>(CallingURL, fileSyncServerFileUploadConfirmation, false, true, false);

                // When the reply has no result object, retval is returned with the values its
                // constructor gave and nothing is logged.
                if (postRequestResult.Result != null)
                {
                    var result = (FileSyncServerFileUploadConfirmationResult_V1)postRequestResult.Result;
                    retval.FileSyncFileInstanceID = result.FileSyncServerFileInstanceID;
                    retval.Success = result.Success;
                }
            }
            catch (Exception e)
            {
                // The catch sets only Success; no message is carried back, so the exception text
                // exists only in the log.
                retval.Success = false;
                dataContext.Logger.Error("CropRecordsServer-ConfirmFileSyncUploads Error:" + e.ToString());
            }
            return retval;
        }
    }
}
