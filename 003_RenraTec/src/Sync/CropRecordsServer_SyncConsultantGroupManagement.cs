/*
 * Builds and posts consultant group management requests: creating a group, adding a consultant to
 * a company, and editing or deleting a group address. Each method URL-encodes the user ID and
 * device version, appends them with the password value and device ID to BaseURL under
 * /api1/ConsultantGroupManagement, copies its arguments into a versioned request and posts it
 * synchronously through dataContext. Error state is taken from the post result rather than from
 * the reply body, and the reply is returned whole in Result. Exceptions inside the try are caught,
 * logged and returned as ErrorMessage with Errors set.
 */
using System;

using Newtonsoft.Json;

using RenraTec.Http;

namespace RenraTec.Sync
{
	public partial class CropRecordsServer
	{
        /// <summary>
        /// Creates a consultant group from the company details; testFarmName travels in the same
        /// request as the addTestFarm flag.
        /// </summary>
        public ConsultantGroupManagement_AddConsultantGroup_Result ConsultantGroupManagement_AddConsultantGroup(
					Guid userID,
					string password,
					string clientDeviceID,
					string clientDeviceVersion,
					string companyName,
					string companyDescription,
					string companyWebsite,
					string country,
					string province,
					string city,
					bool addTestFarm,
					string testFarmName)
        {
            var retval = new ConsultantGroupManagement_AddConsultantGroup_Result();
			var UserID = dataContext.ICRHttp.UrlEncode(userID.ToString());
			var ClientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
			// The URL is built before the try, so a null clientDeviceID, whose ToString call
			// throws, reaches the caller instead of the catch.
			var CallingURL = BaseURL + String.Format(
					"/api1/ConsultantGroupManagement/ConsultantGroupManagementAddConsultantGroup?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}",
					UserID, password, clientDeviceID.ToString(), ClientDeviceVersion);

			try
			{
				var serverSync_ConsultantGroupManagement_AddConsultantGroup_Request_V1 = new ServerSync_ConsultantGroupManagement_AddConsultantGroup_Request_V1();
				serverSync_ConsultantGroupManagement_AddConsultantGroup_Request_V1.CompanyName = companyName;
				serverSync_ConsultantGroupManagement_AddConsultantGroup_Request_V1.CompanyDescription = companyDescription;
				serverSync_ConsultantGroupManagement_AddConsultantGroup_Request_V1.CompanyWebsite = companyWebsite;
				serverSync_ConsultantGroupManagement_AddConsultantGroup_Request_V1.Country = country;
				serverSync_ConsultantGroupManagement_AddConsultantGroup_Request_V1.Province = province;
				serverSync_ConsultantGroupManagement_AddConsultantGroup_Request_V1.City = city;
				serverSync_ConsultantGroupManagement_AddConsultantGroup_Request_V1.AddTestFarm = addTestFarm;
				serverSync_ConsultantGroupManagement_AddConsultantGroup_Request_V1.TestFarmName = testFarmName;

				// PostRequest is synchronous, so this method returns only after the server has
				// answered or the call has failed.
				var postRequestResult = dataContext.PostRequest<ServerSync_ConsultantGroupManagement_AddConsultantGroup_Result_V1>(CallingURL, serverSync_ConsultantGroupManagement_AddConsultantGroup_Request_V1, false, false, false);
				var result = (ServerSync_ConsultantGroupManagement_AddConsultantGroup_Result_V1)postRequestResult.Result;
				// Errors reflects the post itself; a null reply leaves Result null without
				// throwing, since no member of it is read.
				retval.Errors = postRequestResult.Errors;
				retval.ErrorMessage = postRequestResult.ErrorMessage;
				retval.Result = result;
			}
			catch (Exception e)
			{
				retval.Errors = true;
				retval.ErrorMessage = e.ToString();
                dataContext.Logger.Error("CropRecordsServer-ConsultantGroupManagement_AddConsultantGroup Error:" + e.ToString());
			}
			return retval;
		}

        /// <summary>
        /// Adds a consultant to companyID. The caller's own password value goes in the URL, while
        /// the new consultant's newPassword and passwordHash are both placed in the request body as
        /// given.
        /// </summary>
        public ConsultantGroupManagement_AddConsultant_Result ConsultantGroupManagement_AddConsultant(
					Guid userID,
					string password,
					string clientDeviceID,
					string clientDeviceVersion,
					Guid companyID,
					string email,
					string firstName,
					string lastName,
					string newPassword,
					string passwordHash,
					string timezone,
					bool autoEmail,
					bool showInDirectory)
		{
			var retval = new ConsultantGroupManagement_AddConsultant_Result();
			var UserID = dataContext.ICRHttp.UrlEncode(userID.ToString());
			var ClientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
			var CallingURL = BaseURL + String.Format(
					"/api1/ConsultantGroupManagement/ConsultantGroupManagementAddConsultant?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}",
					UserID, password, clientDeviceID.ToString(), ClientDeviceVersion);

			try
			{
				var serverSync_ConsultantGroupManagement_AddConsultant_Request_V1 = new ServerSync_ConsultantGroupManagement_AddConsultant_Request_V1();
				serverSync_ConsultantGroupManagement_AddConsultant_Request_V1.CompanyID = companyID;
				serverSync_ConsultantGroupManagement_AddConsultant_Request_V1.Email = email;
				serverSync_ConsultantGroupManagement_AddConsultant_Request_V1.FirstName = firstName;
				serverSync_ConsultantGroupManagement_AddConsultant_Request_V1.LastName = lastName;
				serverSync_ConsultantGroupManagement_AddConsultant_Request_V1.Password = newPassword;
				serverSync_ConsultantGroupManagement_AddConsultant_Request_V1.PasswordHash = passwordHash;
				serverSync_ConsultantGroupManagement_AddConsultant_Request_V1.TimeZone = timezone;
				serverSync_ConsultantGroupManagement_AddConsultant_Request_V1.AutoEmail = autoEmail;
				serverSync_ConsultantGroupManagement_AddConsultant_Request_V1.ShowInDirectory = showInDirectory;

				var postRequestResult = dataContext.PostRequest<ServerSync_ConsultantGroupManagement_AddConsultant_Result_V1>(CallingURL, serverSync_ConsultantGroupManagement_AddConsultant_Request_V1, false, false, false);
				var result = (ServerSync_ConsultantGroupManagement_AddConsultant_Result_V1)postRequestResult.Result;
				retval.Errors = postRequestResult.Errors;
				retval.ErrorMessage = postRequestResult.ErrorMessage;
				retval.Result = result;
			}
			catch (Exception e)
			{
				retval.Errors = true;
				retval.ErrorMessage = e.ToString();
                dataContext.Logger.Error("CropRecordsServer-ConsultantGroupManagement_AddConsultant Error:" + e.ToString());
			}
			return retval;
		}

        /// <summary>
        /// Edits the address of companyID, or with delete set asks for it to be removed; the
        /// address object is attached to the request as given in both cases.
        /// </summary>
        public ConsultantGroupManagement_EditConsultantGroupAddress_Result ConsultantGroupManagement_EditConsultantGroupAddress(
					Guid userID,
					string Password,
					string ClientDeviceID,
					string ClientDeviceVersion,
					Guid companyID,
					bool delete,
					ServerSync_ConsultantGroupManagement_GetConsultantGroup_CompanyAddress_V1 companyAddressV1)
		{
			var retval = new ConsultantGroupManagement_EditConsultantGroupAddress_Result();
			// Parameter names are capitalised here, so the locals swap case: ClientDeviceVersion
			// is the raw argument and clientDeviceVersion the encoded value used in the URL.
			var UserID = dataContext.ICRHttp.UrlEncode(userID.ToString());
			var clientDeviceVersion = dataContext.ICRHttp.UrlEncode(ClientDeviceVersion);
			var CallingURL = BaseURL + String.Format(
					"/api1/ConsultantGroupManagement/ConsultantGroupManagementEditConsultantGroupAddress?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}",
					UserID, Password, ClientDeviceID.ToString(), clientDeviceVersion);

			try
			{
				var serverSync_ConsultantGroupManagement_EditConsultantGroupAddress_Request_V1 = new ServerSync_ConsultantGroupManagement_EditConsultantGroupAddress_Request_V1();
				serverSync_ConsultantGroupManagement_EditConsultantGroupAddress_Request_V1.CompanyID = companyID;
				serverSync_ConsultantGroupManagement_EditConsultantGroupAddress_Request_V1.CompanyAddress = companyAddressV1;
				serverSync_ConsultantGroupManagement_EditConsultantGroupAddress_Request_V1.Delete = delete;

				var postRequestResult = dataContext.PostRequest<ServerSync_ConsultantGroupManagement_EditConsultantGroupAddress_Result_V1>(CallingURL, serverSync_ConsultantGroupManagement_EditConsultantGroupAddress_Request_V1, false, false, false);
				var result = (ServerSync_ConsultantGroupManagement_EditConsultantGroupAddress_Result_V1)postRequestResult.Result;
				retval.Errors = postRequestResult.Errors;
				retval.ErrorMessage = postRequestResult.ErrorMessage;
				retval.Result = result;
			}
			catch (Exception e)
			{
				// As in the other methods, the exception text goes both into ErrorMessage and to
				// the logger, and nothing is rethrown.
				retval.Errors = true;
				retval.ErrorMessage = e.ToString();
				dataContext.Logger.Error("CropRecordsServer-ConsultantGroupManagement_EditConsultantGroupAddress Error:" + e.ToString());
			}
			return retval;
		}
	}
}
