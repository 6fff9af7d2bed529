/*
 * Wraps the server's ClimateFieldView endpoints as methods on CropRecordsServer. Each method
 * URL-encodes the user name, appends it and the password value to ApiURL as query parameters,
 * fills a versioned request object, posts it through dataContext, and copies the server's reply
 * into a result object for the caller. Most methods catch every exception, log it through
 * dataContext.Logger and return its text as ErrorMessage with Errors set, so callers check Errors
 * rather than catching. Two methods have no catch and let exceptions propagate. Four methods await
 * PostRequestAsync; the rest call the synchronous PostRequest inside an async method and so finish
 * before their task is returned.
 */
using System;
using System.Threading.Tasks;

using Newtonsoft.Json;

using RenraTec.Http;

namespace RenraTec.Sync
{
    public partial class CropRecordsServer
    {

		#region ClimateFieldView

        /// <summary>
        /// Asks the server for a ClimateFieldView login URL for companyID. Errors is set from
        /// whether ErrorMessage is exactly the empty string, so a null ErrorMessage in the reply
        /// also counts as an error, and LoginURL is copied whatever the error state.
        /// </summary>
        public async Task<ClimateFieldView_GetLoginURL_Result> ClimateFieldViewGetLoginURL(string UserName, string Password, Guid companyID)
        {
            var retval = new ClimateFieldView_GetLoginURL_Result();

            var UserNameEncoded = dataContext.ICRHttp.UrlEncode(UserName);
            // Only the user name is URL-encoded; Password is inserted into the passwordhash
            // parameter as given, so it must already be a value that reads correctly in a query
            // string.
            var url = ApiURL + String.Format("/ClimateFieldView/Get_CFV_LoginURL?username={0}&passwordhash={1}", UserNameEncoded, Password);

            try
            {
                var request = new ServerSync_ClimateFieldView_GetLoginURL_Request_V1();
                request.CompanyID = companyID;
                // ConfigureAwait(false) lets the rest of the method continue on any thread instead
                // of the caller's synchronization context.
                var postRequestResult = await dataContext.PostRequestAsync<ServerSync_ClimateFieldView_GetLoginURL_Result_V1>(url, request, false, false, false).ConfigureAwait(false);
                // If the reply carries no result object the cast yields null and the next line
                // throws; the catch below turns that into Errors = true with the exception text.
                var result = (ServerSync_ClimateFieldView_GetLoginURL_Result_V1)postRequestResult.Result;
                // For example, a reply with ErrorMessage "" gives Errors = false, while "Token
                // expired" or null gives Errors = true.
                retval.Errors = (result.ErrorMessage != "");
                retval.ErrorMessage = result.ErrorMessage;
                retval.LoginURL = result.LoginURL;
            }
            catch (Exception ex)
            {
                // Exceptions are not rethrown: the full exception text, stack trace included, goes
                // both into ErrorMessage and to the logger.
                retval.Errors = true;
                retval.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-ClimateFieldViewGetLoginURL Error:" + ex.ToString());
            }
            return retval;
        }

        /// <summary>
        /// Builds the same URL and request and follows the same steps as
        /// ClimateFieldViewGetLoginURL, returning the same result shape.
        /// </summary>
        public async Task<ClimateFieldView_GetLoginURL_Result> ClimateFieldViewGetLoginURL2(string UserName, string Password, Guid companyID)
        {
            var retval = new ClimateFieldView_GetLoginURL_Result();

            var UserNameEncoded = dataContext.ICRHttp.UrlEncode(UserName);
            var url = ApiURL + String.Format("/ClimateFieldView/Get_CFV_LoginURL?username={0}&passwordhash={1}", UserNameEncoded, Password);

            try
            {
                var request = new ServerSync_ClimateFieldView_GetLoginURL_Request_V1();
                request.CompanyID = companyID;
                var postRequestResult = await dataContext.PostRequestAsync<ServerSync_ClimateFieldView_GetLoginURL_Result_V1>(url, request, false, false, false).ConfigureAwait(false);
                var result = (ServerSync_ClimateFieldView_GetLoginURL_Result_V1)postRequestResult.Result;
                retval.Errors = (result.ErrorMessage != "");
                retval.ErrorMessage = result.ErrorMessage;
                retval.LoginURL = result.LoginURL;
            }
            catch (Exception ex)
            {
                retval.Errors = true;
                retval.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-ClimateFieldViewGetLoginURL Error:" + ex.ToString());
            }
            return retval;
        }

		/// <summary>
		/// Fetches ClimateFieldView organizations for companyID and hands back the whole server
		/// reply in Result. There is no await, so the body runs synchronously on the caller's
		/// thread and the task is already complete when returned.
		/// </summary>
		public async Task<ClimateFieldView_GetOrganizations_Result> ClimateFieldViewGetOrganizations(
					string UserName,
					string Password,
					Guid companyID)
		{
            var retval = new ClimateFieldView_GetOrganizations_Result();

			var UserNameEncoded = dataContext.ICRHttp.UrlEncode(UserName);
			var url = ApiURL + String.Format("/ClimateFieldView/Get_CFV_Organizations?username={0}&passwordhash={1}",
					UserNameEncoded, Password);
			try
			{
				var request = new ServerSync_ClimateFieldView_GetOrganizations_Request_V1();
				request.CompanyID = companyID;
				var result = (ServerSync_ClimateFieldView_GetOrganizations_Result_V1)dataContext.PostRequest<ServerSync_ClimateFieldView_GetOrganizations_Result_V1>(
						url, request, false, false, false).Result;
				// Here success comes from the reply's Success flag, not from ErrorMessage being
				// empty as in the login URL methods.
				retval.Errors = (!result.Success);
				retval.ErrorMessage = result.ErrorMessage;
				retval.Result = result;
			}
			catch (Exception ex)
			{
				retval.Errors = true;
				retval.ErrorMessage = ex.ToString();
				dataContext.Logger.Error("CropRecordsServer-ClimateFieldViewGetOrganizations Error:" + ex.ToString());
			}
			return retval;
		}

		/// <summary>
		/// Fetches statistics without a company ID. This method has no try/catch, so any exception
		/// from the post, or from reading Success on a null reply after the cast yields null,
		/// reaches the caller instead of being logged.
		/// </summary>
		public async Task<ClimateFieldView_GetStatistics_Result> ClimateFieldViewGetStatistics(
					string UserName,
					string Password)
		{
            var retval = new ClimateFieldView_GetStatistics_Result();

			var UserNameEncoded = dataContext.ICRHttp.UrlEncode(UserName);
			var url = ApiURL + String.Format("/ClimateFieldView/Get_CFV_Statistics?username={0}&passwordhash={1}",
					UserNameEncoded, Password);
            var request = new ServerSync_ClimateFieldView_GetStatistics_Request_V1();
			var postRequestResult = await dataContext.PostRequestAsync<ServerSync_ClimateFieldView_GetStatistics_Result_V1>(
                url, request, false, false, false).ConfigureAwait(false);
			var result = (ServerSync_ClimateFieldView_GetStatistics_Result_V1)postRequestResult.Result;
			retval.Errors = (!result.Success);
			retval.ErrorMessage = result.ErrorMessage;
			retval.Result = result;
			return retval;
		}

		/// <summary>
		/// Reports whether the stored ClimateFieldView token for companyID is valid and when it
		/// expires; only these two values and the error state are copied, not the whole reply.
		/// </summary>
		public async Task<ClimateFieldView_GetStatus_Result> ClimateFieldViewGetStatus(
					string UserName,
					string Password,
					Guid companyID)
		{
            var retval = new ClimateFieldView_GetStatus_Result();

			var UserNameEncoded = dataContext.ICRHttp.UrlEncode(UserName);
			var url = ApiURL + String.Format("/ClimateFieldView/Get_CFV_Status?username={0}&passwordhash={1}",
					UserNameEncoded, Password);
			try
			{
				var request = new ServerSync_ClimateFieldView_GetStatus_Request_V1();
				request.CompanyID = companyID;
				var result = (ServerSync_ClimateFieldView_GetStatus_Result_V1)dataContext.PostRequest<ServerSync_ClimateFieldView_GetStatus_Result_V1>(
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
                dataContext.Logger.Error("CropRecordsServer-ClimateFieldViewGetLoginURL Error:" + ex.ToString());
			}
            return retval;
		}

		/// <summary>
		/// Asks the server to reset the ClimateFieldView linking for companyID. Nothing is returned
		/// and there is no catch, so completion of the task is the only signal and any exception
		/// from the post propagates to the caller.
		/// </summary>
		public async Task ClimateFieldViewResetLinking(
					string UserName,
					string Password,
					Guid companyID)
		{
			var UserNameEncoded = dataContext.ICRHttp.UrlEncode(UserName);
			var url = ApiURL + String.Format("/ClimateFieldView/ResetLinking?username={0}&passwordhash={1}",
					UserNameEncoded, Password);
			var request = new ServerSync_ClimateFieldView_ResetLinking_Request_V1();
			request.CompanyID = companyID;
			var postRequestResult = await dataContext.PostRequestAsync<ServerSync_ClimateFieldView_ResetLinking_Result_V1>(
                url, request, false, false, false).ConfigureAwait(false);
		}

		/// <summary>
		/// Maps a ClimateFieldView org, farm and field onto the local farmID and newFieldID,
		/// passing all six identifiers unchanged in one request; the server reply is returned whole
		/// in Result.
		/// </summary>
		public async Task<ClimateFieldView_SetCFVOrgFarmFieldSettings_Result> ClimateFieldViewSetCFVOrgFarmFieldSettings(
					string UserName,
					string Password,
					Guid companyID,
					Guid farmID,
					string cfvOrgID,
					string cfvFarmID,
					string cfvFieldID,
					Guid newFieldID)
		{
            var retval = new ClimateFieldView_SetCFVOrgFarmFieldSettings_Result();

			var UserNameEncoded = dataContext.ICRHttp.UrlEncode(UserName);
			var url = ApiURL + String.Format("/ClimateFieldView/Set_CFV_OrgFarmFieldSettings?username={0}&passwordhash={1}",
					UserNameEncoded, Password);
			try
			{
				var request = new ServerSync_ClimateFieldView_SetCFVOrgFarmFieldSettings_Request_V1();
				request.CompanyID = companyID;
				request.CFVOrgID = cfvOrgID;
				request.CFVFarmID = cfvFarmID;
				request.CFVFieldID = cfvFieldID;
				request.NewFieldID = newFieldID;
				request.FarmID = farmID;
				var result = (ServerSync_ClimateFieldView_SetCFVOrgFarmFieldSettings_Result_V1)dataContext.PostRequest<ServerSync_ClimateFieldView_SetCFVOrgFarmFieldSettings_Result_V1>(
						url, request, false, false, false).Result;
				retval.Errors = (!result.Success);
				retval.ErrorMessage = result.ErrorMessage;
				retval.Result = result;
			}
			catch (Exception ex)
			{
				retval.Errors = true;
				retval.ErrorMessage = ex.ToString();
				dataContext.Logger.Error("CropRecordsServer-ClimateFieldViewSetCFVOrgFarmFieldSettings Error:" + ex.ToString());
			}
			return retval;
		}

		/// <summary>
		/// Same pattern one level up: links a ClimateFieldView org and farm to newFarmID within
		/// companyID.
		/// </summary>
		public async Task<ClimateFieldView_SetCFVOrgFarmSettings_Result> ClimateFieldViewSetCFVOrgFarmSettings(
					string UserName,
					string Password,
					Guid companyID,
					string cfvOrgID,
					string cfvFarmID,
					Guid newFarmID)
		{
            var retval = new ClimateFieldView_SetCFVOrgFarmSettings_Result();

			var UserNameEncoded = dataContext.ICRHttp.UrlEncode(UserName);
			var url = ApiURL + String.Format("/ClimateFieldView/Set_CFV_OrgFarmSettings?username={0}&passwordhash={1}",
					UserNameEncoded, Password);
			try
			{
				var request = new ServerSync_ClimateFieldView_SetCFVOrgFarmSettings_Request_V1();
				request.CompanyID = companyID;
				request.CFVOrgID = cfvOrgID;
				request.CFVFarmID = cfvFarmID;
				request.NewFarmID = newFarmID;
				var result = (ServerSync_ClimateFieldView_SetCFVOrgFarmSettings_Result_V1)dataContext.PostRequest<ServerSync_ClimateFieldView_SetCFVOrgFarmSettings_Result_V1>(
						url, request, false, false, false).Result;
				retval.Errors = (!result.Success);
				retval.ErrorMessage = result.ErrorMessage;
				retval.Result = result;
			}
			catch (Exception ex)
			{
				retval.Errors = true;
				retval.ErrorMessage = ex.ToString();
				dataContext.Logger.Error("CropRecordsServer-ClimateFieldViewSetCFVOrgFarmSettings Error:" + ex.ToString());
			}
			return retval;
		}

		/// <summary>
		/// Top level of the mapping chain: links a ClimateFieldView org to newCompanyID.
		/// </summary>
		public async Task<ClimateFieldView_SetCFVOrgSettings_Result> ClimateFieldViewSetCFVOrgSettings(
					string UserName,
					string Password,
					Guid companyID,
					string cfvOrgID,
					Guid newCompanyID)
		{
            var retval = new ClimateFieldView_SetCFVOrgSettings_Result();

			var UserNameEncoded = dataContext.ICRHttp.UrlEncode(UserName);
			var url = ApiURL + String.Format("/ClimateFieldView/Set_CFV_OrgSettings?username={0}&passwordhash={1}",
					UserNameEncoded, Password);
			try
			{
				var request = new ServerSync_ClimateFieldView_SetCFVOrgSettings_Request_V1();
				request.CompanyID = companyID;
				request.CFVOrgID = cfvOrgID;
				request.NewCompanyID = newCompanyID;
				var result = (ServerSync_ClimateFieldView_SetCFVOrgSettings_Result_V1)dataContext.PostRequest<ServerSync_ClimateFieldView_SetCFVOrgSettings_Result_V1>(
						url, request, false, false, false).Result;
				retval.Errors = (!result.Success);
				retval.ErrorMessage = result.ErrorMessage;
				retval.Result = result;
			}
			catch (Exception ex)
			{
				retval.Errors = true;
				retval.ErrorMessage = ex.ToString();
				dataContext.Logger.Error("CropRecordsServer-ClimateFieldViewSetCFVOrgSettings Error:" + ex.ToString());
			}
            return retval;
		}

		/// <summary>
		/// Uploads the boundary of a single field. AllFields is set false and exactly one entry
		/// pairing fieldID with cfvFieldID is added, so the request names this field only.
		/// </summary>
		public async Task<ClimateFieldView_UploadFieldBoundary_Result> ClimateFieldViewUploadFieldBoundary(
					string UserName,
					string Password,
					Guid companyID,
					Guid farmID,
					string cfvFarmID,
					string cfvOrgID,
					Guid fieldID,
					string cfvFieldID)
		{
            var retval = new ClimateFieldView_UploadFieldBoundary_Result();

			var UserNameEncoded = dataContext.ICRHttp.UrlEncode(UserName);
			var url = ApiURL + String.Format("/ClimateFieldView/CFV_UploadFieldBoundary?username={0}&passwordhash={1}",
					UserNameEncoded, Password);
			try
			{
				var request = new ServerSync_ClimateFieldView_UploadFieldBoundary_Request_V1();
				request.CompanyID = companyID;
				request.AllFields = false;
				request.FarmID = farmID;
				request.CFVFarmID = cfvFarmID;
				request.CFVOrgID = cfvOrgID;
				var field = new ServerSync_ClimateFieldView_UploadFieldBoundary_Field_Request_V1();
				field.FieldID = fieldID;
				field.CFVFieldID = cfvFieldID;
				// Fields must be non-null on a fresh request; otherwise this Add throws and the
				// error is reported through the catch.
				request.Fields.Add(field);
				var result = (ServerSync_ClimateFieldView_UploadFieldBoundary_Result_V1)dataContext.PostRequest<ServerSync_ClimateFieldView_UploadFieldBoundary_Result_V1>(
						url, request, false, false, false).Result;
				retval.Errors = (!result.Success);
				retval.ErrorMessage = result.ErrorMessage;
				retval.Result = result;
			}
			catch (Exception ex)
			{
				retval.Errors = true;
				retval.ErrorMessage = ex.ToString();
				dataContext.Logger.Error("CropRecordsServer-ClimateFieldViewUploadFieldBoundary Error:" + ex.ToString());
			}
			return retval;
		}

		/// <summary>
		/// Same request shape as ClimateFieldViewUploadFieldBoundary, one field with AllFields
		/// false, posted to the standard maps endpoint instead.
		/// </summary>
		public async Task<ClimateFieldView_UploadStandardMaps_Result> ClimateFieldViewUploadStandardMaps(
					string UserName,
					string Password,
					Guid companyID,
					Guid farmID,
					string cfvFarmID,
					string cfvOrgID,
					Guid fieldID,
					string cfvFieldID)
		{
            var retval = new ClimateFieldView_UploadStandardMaps_Result();

			var UserNameEncoded = dataContext.ICRHttp.UrlEncode(UserName);
			var url = ApiURL + String.Format("/ClimateFieldView/CFV_UploadStandardMaps?username={0}&passwordhash={1}",
					UserNameEncoded, Password);
			try
			{
				var request = new ServerSync_ClimateFieldView_UploadStandardMaps_Request_V1();
				request.CompanyID = companyID;
				request.AllFields = false;
				request.FarmID = farmID;
				request.CFVFarmID = cfvFarmID;
				request.CFVOrgID = cfvOrgID;
				var field = new ServerSync_ClimateFieldView_UploadStandardMaps_Field_Request_V1();
				field.FieldID = fieldID;
				field.CFVFieldID = cfvFieldID;
				request.Fields.Add(field);
				var result = (ServerSync_ClimateFieldView_UploadStandardMaps_Result_V1)dataContext.PostRequest<ServerSync_ClimateFieldView_UploadStandardMaps_Result_V1>(
						url, request, false, false, false).Result;
				retval.Errors = (!result.Success);
				retval.ErrorMessage = result.ErrorMessage;
				retval.Result = result;
			}
			catch (Exception ex)
			{
				retval.Errors = true;
				retval.ErrorMessage = ex.ToString();
				dataContext.Logger.Error("CropRecordsServer-ClimateFieldViewUploadStandardMaps Error:" + ex.ToString());
			}
			return retval;
		}

		#endregion ClimateFieldView


    }
}
