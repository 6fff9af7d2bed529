/*
 * Wraps the server's Combyne endpoints in the same way as the other CropRecordsServer partial
 * files: the user name is URL-encoded, the password value is appended unchanged, a versioned
 * request is posted through dataContext and the reply is mapped into a caller-facing result.
 * Methods with a catch log exceptions and report them as Errors and ErrorMessage;
 * CombyneRefreshToken has no catch and returns no result. The token requests carry the company ID
 * in a field named CompanyOrFarmID.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

using RenraTec.Http;

namespace RenraTec.Sync
{
	public partial class CropRecordsServer
	{
		#region Combyne

		/// <summary>
		/// Lists every Combyne configuration; the request carries no company ID. There is no await,
		/// so it completes synchronously before its task is returned.
		/// </summary>
		public async Task<Combyne_GetAllConfigurations_Result> CombyneGetAllConfigurations(
					string UserName,
					string Password)
		{
            var retval = new Combyne_GetAllConfigurations_Result();

			var UserNameEncoded = dataContext.ICRHttp.UrlEncode(UserName);
			var url = ApiURL + String.Format("/Combyne/GetAllConfigurations?username={0}&passwordhash={1}",
					UserNameEncoded, Password);
			try
			{
				var request = new ServerSync_Combyne_GetAllConfigurations_Request_V1();
				var result = (ServerSync_Combyne_GetAllConfigurations_Result_V1)dataContext.PostRequest<ServerSync_Combyne_GetAllConfigurations_Result_V1>(
						url, request, false, false, false).Result;
				retval.Errors = (!result.Success);
				retval.ErrorMessage = result.ErrorMessage;
				retval.Result = result;
			}
			catch (Exception ex)
			{
				retval.Errors = true;
				retval.ErrorMessage = ex.ToString();
				dataContext.Logger.Error("CropRecordsServer-CombyneGetLoginURL Error:" + ex.ToString());
			}
			return retval;
		}


        /// <summary>
        /// Requests a Combyne login URL for companyID, with the same steps as
        /// ClimateFieldViewGetLoginURL.
        /// </summary>
        public async Task<Combyne_GetLoginURL_Result> CombyneGetLoginURL(string UserName, string Password, Guid companyID)
        {
            Combyne_GetLoginURL_Result retval = new Combyne_GetLoginURL_Result();

            string UserNameEncoded = dataContext.ICRHttp.UrlEncode(UserName);
            string url = ApiURL + String.Format("/Combyne/GetLoginURL?username={0}&passwordhash={1}", UserNameEncoded, Password);

            try
            {
                ServerSync_Combyne_GetLoginURL_Request_V1 request = new ServerSync_Combyne_GetLoginURL_Request_V1();
                request.CompanyID = companyID;
                PostRequestResult postRequestResult = await dataContext.PostRequestAsync<ServerSync_Combyne_GetLoginURL_Result_V1>(url, request, false, false, false).ConfigureAwait(false);
                ServerSync_Combyne_GetLoginURL_Result_V1 result = (ServerSync_Combyne_GetLoginURL_Result_V1)postRequestResult.Result;
                // Errors follows ErrorMessage rather than Success: an empty string means success,
                // while null or any text marks an error.
                retval.Errors = (result.ErrorMessage != "");
                retval.ErrorMessage = result.ErrorMessage;
                retval.LoginURL = result.LoginURL;
            }
            catch (Exception ex)
            {
                retval.Errors = true;
                retval.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-CombyneGetLoginURL Error:" + ex.ToString());
            }
            return retval;
        }


		/// <summary>
		/// Copies only token validity and expiry from the reply; a missing reply throws on the
		/// Success read and ends in the catch.
		/// </summary>
		public async Task<Combyne_GetStatus_Result> CombyneGetStatus(
					string UserName,
					string Password,
					Guid companyID)
		{
			var retval = new Combyne_GetStatus_Result();

			var UserNameEncoded = dataContext.ICRHttp.UrlEncode(UserName);
			var url = ApiURL + String.Format("/Combyne/GetStatus?username={0}&passwordhash={1}",
					UserNameEncoded, Password);
			try
			{
				var request = new ServerSync_Combyne_GetStatus_Request_V1();
				request.CompanyID = companyID;
				var result = (ServerSync_Combyne_GetStatus_Result_V1)dataContext.PostRequest<ServerSync_Combyne_GetStatus_Result_V1>(
						url, request, false, false, false).Result;
				retval.Errors = (!result.Success);
				retval.ErrorMessage = result.ErrorMessage;
				retval.ValidToken = result.ValidToken;
				retval.TokenExpiry = result.TokenExpiry;
			}
			catch (Exception ex)
			{
				retval.Errors = true;
				retval.ErrorMessage = ex.ToString();
				dataContext.Logger.Error("CropRecordsServer-CombyneGetLoginURL Error:" + ex.ToString());
			}
			return retval;
		}

		/// <summary>
		/// Asks the server to refresh the Combyne token for companyID, sent as CompanyOrFarmID.
		/// There is no catch and no result, so any exception propagates and the caller sees only
		/// task completion.
		/// </summary>
		public async Task CombyneRefreshToken(
					string userName,
					string password,
					Guid companyID)
		{
			var userNameEncoded = dataContext.ICRHttp.UrlEncode(userName);
			var url = ApiURL + String.Format("/Combyne/RefreshToken?username={0}&passwordhash={1}",
					userNameEncoded, password);
			var request = new ServerSync_Combyne_RefreshToken_Request_V1();
			request.CompanyOrFarmID = companyID;
			var postRequestResult = await dataContext.PostRequestAsync<ServerSync_Combyne_RefreshToken_Result_V1>(
                url, request, false, false, false).ConfigureAwait(false);
		}

        public async Task<Combyne_RemoveToken_Result> CombyneRemoveToken(string userName, string password, Guid companyID)
        {
            Combyne_RemoveToken_Result retval = new Combyne_RemoveToken_Result();

            string userNameEncoded = dataContext.ICRHttp.UrlEncode(userName);
            string url = ApiURL + String.Format("/Combyne/RemoveToken?username={0}&passwordhash={1}", userNameEncoded, password);
            try
            {
                ServerSync_Combyne_RemoveToken_Request_V1 request = new ServerSync_Combyne_RemoveToken_Request_V1();
                request.CompanyOrFarmID = companyID;
                // This await does not call ConfigureAwait(false), so the remainder resumes on the
                // captured synchronization context when one exists.
                PostRequestResult postRequestResult = await dataContext.PostRequestAsync<ServerSync_Combyne_RemoveToken_Result_V1>(url, request, false, false, false);
                ServerSync_Combyne_RemoveToken_Result_V1 result = (ServerSync_Combyne_RemoveToken_Result_V1)postRequestResult.Result;
                // Errors comes from Success and no other data is copied back; a null reply throws
                // here and is handled by the catch below.
                retval.Errors = !result.Success;
                retval.ErrorMessage = result.ErrorMessage;
            }
            catch (Exception ex)
            {
                retval.Errors = true;
                retval.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-CombyneRemoveToken Error:" + ex.ToString());
            }
            return retval;
        }


		#endregion
	}
}
