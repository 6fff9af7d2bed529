/*
 * Client calls for the server's user-management endpoints. Each method takes the same path. It
 * URL-encodes the caller's ID and client version, then appends them to BaseURL as query values
 * together with the password hash and device ID. It builds a request body, hands it to
 * dataContext.PostRequest with the expected reply type, and copies that call's error flag, message
 * and payload into a result object of its own. Exceptions raised inside the try are not rethrown:
 * they set Errors, keep the full exception text and are logged through dataContext.Logger. The
 * methods share only dataContext and BaseURL of this partial class.
 */
using System;
using RenraTec.Http;
using Newtonsoft.Json;


namespace RenraTec.Sync
{
    public partial class CropRecordsServer
    {
        #region GetUserData

        /// <summary>
        /// Looks up one user by name. userID, password, clientDeviceID and clientDeviceVersion
        /// identify the caller in the query string, while userNameToFind travels in the body as
        /// UserName, a separate value from the username query parameter. A result object is always
        /// returned, so callers check Errors before reading Result.
        /// </summary>
        public UserManagement_GetUserData_Result UserManagement_GetUserData(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, string userNameToFind)
		{
			UserManagement_GetUserData_Result result = new UserManagement_GetUserData_Result();
			// Only the ID and the version are URL-encoded here; password and clientDeviceID are
			// inserted into the query exactly as passed, so any reserved characters in them must
			// already be safe for a URL.
			string userID2 = this.dataContext.ICRHttp.UrlEncode(userID.ToString());
			string clientDeviceVersion2 = this.dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
			// The caller's Guid, in its hyphenated text form, fills the username query value. The
			// URL is built before the try, so an exception here, such as ToString on a null
			// clientDeviceID, reaches the caller instead of becoming Errors.
			string url = this.BaseURL + string.Format("/api1/UserManagement/GetUserData?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", (object)userID2, (object)password, (object)clientDeviceID.ToString(), (object)clientDeviceVersion2);
			try
			{
                ServerSync_UserManagement_GetUserData_Request_V1 requestBody = new ServerSync_UserManagement_GetUserData_Request_V1();
                requestBody.UserName = userNameToFind;
                // The type argument names the reply type expected. The cast on the next line
                // assumes Result holds that type, and a mismatch throws InvalidCastException,
                // which the catch below turns into Errors.
                PostRequestResult PostRequestResult = this.dataContext.PostRequest<ServerSync_UserManagement_GetUserData_Result_V1>(url, requestBody);
                ServerSync_UserManagement_GetUserData_Result_V1 requestResult = (ServerSync_UserManagement_GetUserData_Result_V1)PostRequestResult.Result;
                // Errors and ErrorMessage are copied as PostRequest reported them, and Result is
                // stored even when Errors is true, so callers must test Errors rather than rely on
                // Result alone.
                result.Errors = PostRequestResult.Errors;
                result.ErrorMessage = PostRequestResult.ErrorMessage;
                result.Result = requestResult;
			}
			catch (Exception ex)
			{
				// The failure becomes data in the returned object. ex.ToString keeps the exception
				// type, message and stack trace, both in ErrorMessage and in the log line.
				result.Errors = true;
				result.ErrorMessage = ex.ToString();
                this.dataContext.Logger.Error("CropRecordsServer-UserManagement_GetUserData Error:" + ex.ToString());
			}
			return result;
		}

        #endregion

        #region GetUsersCSV

        /// <summary>
        /// Calls the GetUsersCSV endpoint. The caller's identity goes only in the query string, and
        /// the body carries no values set by this method.
        /// </summary>
        public UserManagement_GetUsersCSV_Result UserManagement_GetUsersCSV(Guid userID, string password, string clientDeviceID, string clientDeviceVersion)
		{
			UserManagement_GetUsersCSV_Result result = new UserManagement_GetUsersCSV_Result();
			string userID2 = this.dataContext.ICRHttp.UrlEncode(userID.ToString());
			string clientDeviceVersion2 = this.dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
			string url = this.BaseURL + string.Format("/api1/UserManagement/GetUsersCSV?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", (object)userID2, (object)password, (object)clientDeviceID.ToString(), (object)clientDeviceVersion2);
			try
			{
                // The body is posted exactly as constructed; no field is assigned here.
                ServerSync_UserManagement_GetUsersCSV_Request_V1 requestBody = new ServerSync_UserManagement_GetUsersCSV_Request_V1();
                PostRequestResult PostRequestResult = this.dataContext.PostRequest<ServerSync_UserManagement_GetUsersCSV_Result_V1>(url, requestBody);
                ServerSync_UserManagement_GetUsersCSV_Result_V1 requestResult = (ServerSync_UserManagement_GetUsersCSV_Result_V1)PostRequestResult.Result;
                result.Errors = PostRequestResult.Errors;
                result.ErrorMessage = PostRequestResult.ErrorMessage;
                result.Result = requestResult;
			}
			catch (Exception ex)
			{
				result.Errors = true;
				result.ErrorMessage = ex.ToString();
                this.dataContext.Logger.Error("CropRecordsServer-UserManagement_GetUsersCSV Error:" + ex.ToString());
			}
			return result;
		}

        #endregion

        #region GetUsers

        /// <summary>
        /// Searches users. searchString is placed in the body's SearchString without any check, so
        /// a null or empty string is passed through as is and its meaning is decided by the server.
        /// </summary>
        public UserManagement_GetUsers_Result UserManagement_GetUsers(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, string searchString)
		{
			UserManagement_GetUsers_Result result = new UserManagement_GetUsers_Result();
			string userID2 = this.dataContext.ICRHttp.UrlEncode(userID.ToString());
			string clientDeviceVersion2 = this.dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
			string url = this.BaseURL + string.Format("/api1/UserManagement/GetUsers?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", (object)userID2, (object)password, (object)clientDeviceID.ToString(), (object)clientDeviceVersion2);
			try
			{
				ServerSync_UserManagement_GetUsers_Request_V1 requestBody = new ServerSync_UserManagement_GetUsers_Request_V1();
				requestBody.SearchString = searchString;
				PostRequestResult PostRequestResult = this.dataContext.PostRequest<ServerSync_UserManagement_GetUsers_Result_V1>(url, requestBody);
				ServerSync_UserManagement_GetUsers_Result_V1 requestResult = (ServerSync_UserManagement_GetUsers_Result_V1)PostRequestResult.Result;
                result.Errors = PostRequestResult.Errors;
                result.ErrorMessage = PostRequestResult.ErrorMessage;
                result.Result = requestResult;
			}
			catch (Exception ex)
			{
				result.Errors = true;
				result.ErrorMessage = ex.ToString();
                this.dataContext.Logger.Error("CropRecordsServer-UserManagement_GetUsers Error:" + ex.ToString());
			}
			return result;
		}

        #endregion

        #region SaveUserData

        /// <summary>
        /// thisUserID, Password, ClientDeviceID and ClientDeviceVersion identify the caller in the
        /// query string, while userID selects the user whose record is saved. Every later parameter
        /// is optional and defaults to null, meaning that field is left unset in the request.
        /// </summary>
        public UserManagement_SaveUserData_Result UserManagement_SaveUserData(Guid thisUserID,
                                                                              string Password,
                                                                              string ClientDeviceID,
                                                                              string ClientDeviceVersion,
                                                                              Guid userID,
                                                                              bool? accountDisabled = null,
                                                                              string userTimeZone = null,
                                                                              string firstName = null,
                                                                              string lastName = null,
                                                                              string homePhone = null,
                                                                              string businessPhone = null,
                                                                              string cellular = null,
                                                                              string fax = null,
                                                                              string addressLine1 = null,
                                                                              string addressLine2 = null,
                                                                              string city = null,
                                                                              string province = null,
                                                                              string postalCode = null,
                                                                              string email = null,
                                                                              string email2 = null,
                                                                              bool? isAdministrator = null,
                                                                              string adminCropPermissions = null,
                                                                              string adminWeedPermissions = null,
                                                                              string adminHerbicidePermissions = null,
                                                                              bool? isSybebexMapGenerationEnabled = null,
                                                                              bool? isQualeVexEnabled = null)
        {
            UserManagement_SaveUserData_Result result = new UserManagement_SaveUserData_Result();
            string userID2 = this.dataContext.ICRHttp.UrlEncode(thisUserID.ToString());
            string clientDeviceVersion2 = this.dataContext.ICRHttp.UrlEncode(ClientDeviceVersion);
            string url = this.BaseURL + string.Format("/api1/UserManagement/SaveUserData?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", (object)userID2, (object)Password, (object)ClientDeviceID.ToString(), (object)clientDeviceVersion2);
            try
            {
                UserManagement_SaveUserData_Request_V1 requestBody = new UserManagement_SaveUserData_Request_V1();
                // UserID is always set; each optional value below is copied only when supplied. A
                // null string or a bool? without a value leaves the request field at its
                // constructed default, while an empty string is assigned, so "" and null mean
                // different things. Example: passing only userID and firstName "Ann" sets UserID
                // and FirstName and nothing else; passing isAdministrator false still sets
                // IsAdministrator, because HasValue is true.
                requestBody.UserID = userID;
                if (accountDisabled.HasValue)
                    requestBody.AccountDisabled = accountDisabled.Value;
                if (userTimeZone != null)
                    requestBody.UserTimeZone = userTimeZone;
                if (firstName != null)
                    requestBody.FirstName = firstName;
                if (lastName != null)
                    requestBody.LastName = lastName;
                if (homePhone != null)
                    requestBody.HomePhone = homePhone;
                if (businessPhone != null)
                    requestBody.BusinessPhone = businessPhone;
                if (cellular != null)
                    requestBody.Cellular = cellular;
                if (fax != null)
                    requestBody.Fax = fax;
                if (addressLine1 != null)
                    requestBody.AddressLine1 = addressLine1;
                if (addressLine2 != null)
                    requestBody.AddressLine2 = addressLine2;
                if (city != null)
                    requestBody.City = city;
                if (province != null)
                    requestBody.Province = province;
                if (postalCode != null)
                    requestBody.PostalCode = postalCode;
                if (email != null)
                    requestBody.Email = email;
                if (email2 != null)
                    requestBody.Email2 = email2;
                if (isAdministrator.HasValue)
                    requestBody.IsAdministrator = isAdministrator.Value;
                if (adminCropPermissions != null)
                    requestBody.AdminCropPermissions = adminCropPermissions;
                if (adminWeedPermissions != null)
                    requestBody.AdminWeedPermissions = adminWeedPermissions;
                if (adminHerbicidePermissions != null)
                    requestBody.AdminHerbicidePermissions = adminHerbicidePermissions;
                if (isSybebexMapGenerationEnabled.HasValue)
                    requestBody.IsSybebexMapGenerationEnabled = isSybebexMapGenerationEnabled.Value;
                if (isQualeVexEnabled.HasValue)
                    requestBody.IsQualeVexEnabled = isQualeVexEnabled.Value;

                // The request and reply types of this method carry no ServerSync_ prefix, unlike
                // those of the other methods here.
                PostRequestResult PostRequestResult = this.dataContext.PostRequest<UserManagement_SaveUserData_Result_V1>(url, requestBody);
                UserManagement_SaveUserData_Result_V1 requestResult = (UserManagement_SaveUserData_Result_V1)PostRequestResult.Result;
                result.Errors = PostRequestResult.Errors;
                result.ErrorMessage = PostRequestResult.ErrorMessage;
                result.Result = requestResult;
            }
            catch (Exception ex)
            {
                result.Errors = true;
                result.ErrorMessage = ex.ToString();
                this.dataContext.Logger.Error("CropRecordsServer-UserManagement_SaveUserData Error:" + ex.ToString());
            }
            return result;
        }

        #endregion
        #region SetPassword


        /// <summary>
        /// The caller's credentials sit in the query string, and the body carries otherUserName and
        /// otherUserPasswordHash as UserName and PasswordHash. Both are sent as given, with no
        /// hashing or encoding in this method.
        /// </summary>
        public UserManagement_SetPassword_Result UserManagement_SetPassword(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, string otherUserName, string otherUserPasswordHash)
        {
            UserManagement_SetPassword_Result result = new UserManagement_SetPassword_Result();
            string userID2 = this.dataContext.ICRHttp.UrlEncode(userID.ToString());
            string clientDeviceVersion2 = this.dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
            string url = this.BaseURL + string.Format("/api1/UserManagement/SetPassword?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", (object)userID2, (object)password, (object)clientDeviceID.ToString(), (object)clientDeviceVersion2);
            try
            {
                ServerSync_UserManagement_SetPassword_Request_V1 requestBody = new ServerSync_UserManagement_SetPassword_Request_V1();
                requestBody.UserName = otherUserName;
                requestBody.PasswordHash = otherUserPasswordHash;
                PostRequestResult PostRequestResult = this.dataContext.PostRequest<ServerSync_UserManagement_SetPassword_Result_V1>(url, requestBody);
                ServerSync_UserManagement_SetPassword_Result_V1 requestResult = (ServerSync_UserManagement_SetPassword_Result_V1)PostRequestResult.Result;
                result.Errors = PostRequestResult.Errors;
                result.ErrorMessage = PostRequestResult.ErrorMessage;
                result.Result = requestResult;
            }
            catch (Exception ex)
            {
                // As in the other methods, the exception text is kept and logged instead of being
                // rethrown.
                result.Errors = true;
                result.ErrorMessage = ex.ToString();
                this.dataContext.Logger.Error("CropRecordsServer-UserManagement_SetPassword Error:" + ex.ToString());
            }
            return result;
        }

        #endregion
    }
}
