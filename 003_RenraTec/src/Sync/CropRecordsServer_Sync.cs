/*
 * Posts a list of upload confirmation strings to the server's sync endpoint under BaseURL and
 * /api1, and returns the list the server sends back together with the transport-level error state.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using RenraTec.Http;

using Newtonsoft.Json;

namespace RenraTec.Sync
{
    public partial class CropRecordsServer
	{
		#region Sync

		public ConfirmUploadsResult ConfirmUploads(
			Guid userID,
			string password,
			string clientDeviceID,
			string clientDeviceVersion,
			List<string> UploadConfirmations)
		{
            var retval = new ConfirmUploadsResult();
            var UserID = dataContext.ICRHttp.UrlEncode(userID.ToString());
			var ClientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
			var CallingURL = BaseURL + String.Format(
					"/api1/Sync/ConfirmUploads?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}",
					UserID, password, clientDeviceID, ClientDeviceVersion);
			string json;
            try
			{
                json = JsonConvert.SerializeObject(UploadConfirmations);
                // The list itself is the request body, and the reply is read back as another
                // List<string>.
                var postRequestResult = dataContext.PostRequest<List<string>>(CallingURL, UploadConfirmations, false, false, false);
				var Confirmations = (List<string>)postRequestResult.Result;
                retval.UploadConfirmationResults = Confirmations;
                // Errors and ErrorMessage come from the post result itself, not from the reply
                // body. If the reply has no result object, UploadConfirmationResults is simply
                // null and nothing throws, because no member of it is read.
                retval.Errors = postRequestResult.Errors;
                retval.ErrorMessage = postRequestResult.ErrorMessage;
			}
			catch (Exception e)
            {
                retval.Errors = true;
                retval.ErrorMessage = e.ToString();
                dataContext.Logger.Error("CropRecordsServer-ConfirmUploads Error:" + e.ToString());
            }
			return retval;
        }

		#endregion Sync


    }
}
