/*
 * Sends account, company, farm, file-sync, history and hardware-admin requests to a remote HTTP
 * service and wraps each reply in a local result object. Every method follows the same path. It
 * URL-encodes the user identifier and, where present, the client device version, then appends them
 * to a base address with the password hash and device ID in the query string. It then fills a
 * versioned request object, sends it through dataContext (PostRequest, or GetRequest in one case),
 * and copies Errors, ErrorMessage and Result into the returned wrapper. The only shared state is
 * dataContext and the two base addresses, so dataContext must be assigned before any call.
 */
using System;
using System.Collections.Generic;
using RenraTec.Models;
using RenraTec.Http;
using System.Reflection;


namespace RenraTec.Sync
{
	public partial class CropRecordsServer
	{


		/// <summary>
		/// Supplies the URL encoder, the POST/GET helpers and the logger used by every method here.
		/// It is read outside each try block, so a null value throws to the caller instead of being
		/// turned into an error result.
		/// </summary>
		public Models.ICRDataContext dataContext;
		/// <summary>
		/// Starts out null. ApiURL is used in place of BaseURL by the admin certification calls and
		/// by AdminSybebexCamGetSybebexCams.
		/// </summary>
		private string apiURL = null;

        /// <summary>
        /// Sends one link entry per item in linkRequests; the returned wrapper carries the server
        /// result plus the Errors flag and message.
        /// </summary>
        public AcceptFarmFileSyncLinksResult AcceptFarmFileSyncLinks(Guid userID, string Password, string ClientDeviceID, string ClientDeviceVersion, List<AcceptFarmFileSyncLinkRequest> linkRequests)
        {
			var result = new AcceptFarmFileSyncLinksResult();
			
            // Encoding happens before the try block, so any exception from the encoder or from
            // ClientDeviceID.ToString() reaches the caller rather than the catch below.
            string username = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string _clientDeviceVersion = dataContext.ICRHttp.UrlEncode(ClientDeviceVersion);
			// Only the user ID and device version pass through UrlEncode. The password hash and
			// device ID are inserted as given, so they must already be valid in a query string.
			string url = BaseURL + String.Format("/api1/FileSync/AcceptFarmFileSyncLinks?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", username, Password, ClientDeviceID.ToString(), _clientDeviceVersion);
			try
			{

				ServerSync_AcceptFarmFileSyncLinksRequest_V1 request = new ServerSync_AcceptFarmFileSyncLinksRequest_V1();
                // A null linkRequests throws inside the try and comes back as Errors = true. An
                // empty list sends a request with no links, and duplicate entries produce
                // duplicate links.
                foreach (AcceptFarmFileSyncLinkRequest linkRequest in linkRequests)
                {
					ServerSync_AcceptFarmFileSyncLinksRequest_Link_V1 link = new ServerSync_AcceptFarmFileSyncLinksRequest_Link_V1();
					// Only FileSyncTopicLinkID is taken from each caller entry; no other field of
					// AcceptFarmFileSyncLinkRequest reaches the server.
					link.FileSyncTopicLinkID = linkRequest.FileSyncTopicLinkID;
					request.links.Add(link);
                }

				// The Company, Farm and FileSync calls in this class pass true as the fourth
				// argument, while the history and admin calls pass false; the other two flags are
				// false throughout.
				var httpResult = this.dataContext.PostRequest<ServerSync_AcceptFarmFileSyncLinksResult_V1>(url, request, false, true, false);

				ServerSync_AcceptFarmFileSyncLinksResult_V1 serverResult = (ServerSync_AcceptFarmFileSyncLinksResult_V1)httpResult.Result;
				// Errors and ErrorMessage are copied from the HTTP layer even when the call
				// failed, so callers must check Errors before relying on Result.
				result.Errors = httpResult.Errors;
				result.ErrorMessage = httpResult.ErrorMessage;
				result.Result = serverResult;
			}
			catch (Exception ex)
			{
				// Any exception in building the request, sending it or casting the reply ends
				// here. ErrorMessage gets the full exception text including the stack trace, and
				// Result is left as the new wrapper had it.
				result.Errors = true;
				result.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-AcceptFarmFileSyncLinks Error:" + ex.ToString());
			}
			// The method never throws from inside the try; every failure there is reported through
			// the returned wrapper.
			return result;
		}
		/// <summary>
		/// Sends a single identifier code to the Company affiliate endpoint, using the same URL and
		/// error handling as the other Company calls.
		/// </summary>
		public AddCompanyAffiliateResult AddCompanyAffiliate(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, string identifierCode)
        {
			var result = new AddCompanyAffiliateResult();
			
            string username = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string _clientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
			string url = BaseURL + String.Format("/api1/Company/AddCompanyAffiliate?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", username, password, clientDeviceID.ToString(), _clientDeviceVersion);
			try
			{

				ServerSync_AddCompanyAffiliateRequest_V1 request = new ServerSync_AddCompanyAffiliateRequest_V1();
				// identifierCode goes unchecked into the body, so empty or null values are left
				// for the server to judge.
				request.IdentifierCode = identifierCode;

				var httpResult = this.dataContext.PostRequest<ServerSync_AddCompanyAffiliateResult_V1>(url, request, false, true, false);

				ServerSync_AddCompanyAffiliateResult_V1 serverResult = (ServerSync_AddCompanyAffiliateResult_V1)httpResult.Result;
				result.Errors = httpResult.Errors;
				result.ErrorMessage = httpResult.ErrorMessage;
				result.Result = serverResult;
			}
			catch (Exception ex)
			{
				result.Errors = true;
				result.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-AddCompanyAffiliate Error:" + ex.ToString());
			}
			return result;
		}
		/// <summary>
		/// Takes one flag per role plus wholeFarmPermission and maps each to the request field of
		/// the same name. Two fields are fixed rather than taken from the caller.
		/// </summary>
		public AddCompanyFarmPermissionResult AddCompanyFarmPermission(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, Guid farmID, Guid companyID, bool isConsultant, bool isFarmer, bool isSprayOperator, bool isHarvester, bool isVariableRateOperator, bool wholeFarmPermission
																	   , bool isSeederOperator, bool isSoilTestOperator, bool isFieldOperator, bool isFertilizerOperator, bool isFieldScoutingOperator)
        {
			var result = new AddCompanyFarmPermissionResult();
			
            string username = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string _clientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
			string url = BaseURL + String.Format("/api1/Company/AddCompanyFarmPermission?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", username, password, clientDeviceID.ToString(), _clientDeviceVersion);
			try
			{

				ServerSync_AddCompanyFarmPermissionRequest_V1 request = new ServerSync_AddCompanyFarmPermissionRequest_V1();
				request.FarmID = farmID;
				request.CompanyID = companyID;
				request.IsConsultant = isConsultant;
				request.IsFarmer = isFarmer;
				request.IsSprayOperator = isSprayOperator;
				request.IsHarvester = isHarvester;
				request.IsVariableRateOperator = isVariableRateOperator;
				request.WholeFarmPermission = wholeFarmPermission;
				// Active is always sent as true and IsOwner as false, so this method can only
				// create active, non-owner permissions whatever the caller passes.
				request.Active = true;
				request.IsSeederOperator = isSeederOperator;
				request.IsSoilTestOperator = isSoilTestOperator;
				request.IsFieldOperator = isFieldOperator;
				request.IsFertilizerOperator = isFertilizerOperator;
				request.IsFieldScoutingOperator = isFieldScoutingOperator;
				request.IsOwner = false;

				// Uses the same flag pattern as the other Company endpoints; the role flags travel
				// only in the body, not in the URL.
				var httpResult = this.dataContext.PostRequest<ServerSync_AddCompanyFarmPermissionResult_V1>(url, request, false, true, false);

				ServerSync_AddCompanyFarmPermissionResult_V1 serverResult = (ServerSync_AddCompanyFarmPermissionResult_V1)httpResult.Result;
				result.Errors = httpResult.Errors;
				result.ErrorMessage = httpResult.ErrorMessage;
				result.Result = serverResult;
			}
			catch (Exception ex)
			{
				result.Errors = true;
				result.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-AddCompanyFarmPermission Error:" + ex.ToString());
			}
			return result;
		}
		/// <summary>
		/// Same shape as AddCompanyAffiliate but posts to AddCompanyIdentifier with its own request
		/// and result types.
		/// </summary>
		public AddCompanyIdentifierResult AddCompanyIdentifier(Guid userID, string Password, string ClientDeviceID, string ClientDeviceVersion, string identifierCode)
        {
			var result = new AddCompanyIdentifierResult();
			
            string username = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string _clientDeviceVersion = dataContext.ICRHttp.UrlEncode(ClientDeviceVersion);
			string url = BaseURL + String.Format("/api1/Company/AddCompanyIdentifier?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", username, Password, ClientDeviceID.ToString(), _clientDeviceVersion);
			try
			{
				ServerSync_AddCompanyIdentifierRequest_V1 request = new ServerSync_AddCompanyIdentifierRequest_V1();
				request.IdentifierCode = identifierCode;

				var httpResult = this.dataContext.PostRequest<ServerSync_AddCompanyIdentifierResult_V1>(url, request, false, true, false);

				ServerSync_AddCompanyIdentifierResult_V1 serverResult = (ServerSync_AddCompanyIdentifierResult_V1)httpResult.Result;
				result.Errors = httpResult.Errors;
				result.ErrorMessage = httpResult.ErrorMessage;
				result.Result = serverResult;
			}
			catch (Exception ex)
			{
				result.Errors = true;
				result.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-AddCompanyIdentifier Error:" + ex.ToString());
			}
			return result;
		}
		/// <summary>
		/// Links an existing contact to a farm by ID; both GUIDs are sent as given, with no local
		/// check for Guid.Empty.
		/// </summary>
		public AddFarmContactResult AddFarmContact(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, Guid farmID, Guid contactID)
        {
			var result = new AddFarmContactResult();
			
            string username = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string _clientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
			string url = BaseURL + String.Format("/api1/Farm/AddFarmContact?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", username, password, clientDeviceID.ToString(), _clientDeviceVersion);
			try
			{

				ServerSync_AddFarmContactRequest_V1 request = new ServerSync_AddFarmContactRequest_V1();
				// FarmID and ContactID are the whole body; nothing else about the contact is sent.
				request.FarmID = farmID;
				request.ContactID = contactID;

				var httpResult = this.dataContext.PostRequest<ServerSync_AddFarmContactResult_V1>(url, request, false, true, false);

				ServerSync_AddFarmContactResult_V1 serverResult = (ServerSync_AddFarmContactResult_V1)httpResult.Result;
				result.Errors = httpResult.Errors;
				result.ErrorMessage = httpResult.ErrorMessage;
				result.Result = serverResult;
			}
			catch (Exception ex)
			{
				result.Errors = true;
				result.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-AddFarmContact Error:" + ex.ToString());
			}
			return result;
		}
		/// <summary>
		/// Sends one farm ID plus two lists naming the farms and fields involved in the sharing
		/// permission.
		/// </summary>
		public AddFarmFieldSharingPermissionsResult AddFarmFieldSharingPermissions(Guid userID, string Password, string clientDeviceID, string clientDeviceVersion, Guid farmID, List<Guid> farmIDs, List<Guid> fieldIDs)
        {
			var result = new AddFarmFieldSharingPermissionsResult();
			
            string username = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string _clientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
			string url = BaseURL + String.Format("/api1/Farm/AddFarmFieldSharingPermissions?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", username, Password, clientDeviceID.ToString(), _clientDeviceVersion);
			try
			{

				ServerSync_AddFarmFieldSharingPermissionsRequest_V1 request = new ServerSync_AddFarmFieldSharingPermissionsRequest_V1();
				request.FarmID = farmID;
				// The lists are assigned straight onto the request without null or empty checks.
				// What the server does with a null or empty list is decided there.
				request.FarmIDs = farmIDs;
                request.FieldIDs = fieldIDs;
				var httpResult = this.dataContext.PostRequest<ServerSync_AddFarmFieldSharingPermissionsResult_V1>(url, request, false, true, false);

				ServerSync_AddFarmFieldSharingPermissionsResult_V1 serverResult = (ServerSync_AddFarmFieldSharingPermissionsResult_V1)httpResult.Result;
				result.Errors = httpResult.Errors;
				result.ErrorMessage = httpResult.ErrorMessage;
				result.Result = serverResult;
			}
			catch (Exception ex)
			{
				result.Errors = true;
				result.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-AddFarmFieldSharingPermissions Error:" + ex.ToString());
			}
			return result;
		}
		/// <summary>
		/// Unlike the methods above, ClientDeviceID is placed into the URL as a string without
		/// ToString(), and the password parameter is named PasswordHash.
		/// </summary>
		public AddFileSyncTopicsForCompanyResult AddFileSyncTopicsForCompany(Guid userID, string PasswordHash, string ClientDeviceID, string ClientDeviceVersion, Guid CompanyID)
        {
			var result = new AddFileSyncTopicsForCompanyResult();
			
            string username = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string _clientDeviceVersion = dataContext.ICRHttp.UrlEncode(ClientDeviceVersion);
			// A null ClientDeviceID formats as an empty value here rather than throwing, because
			// String.Format treats null arguments as empty.
			string url = BaseURL + String.Format("/api1/FileSync/AddFileSyncTopicsForCompany?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", username, PasswordHash, ClientDeviceID, _clientDeviceVersion);
			try
			{

				FileSyncAddFileSyncTopicsForCompanyRequest_V1 request = new FileSyncAddFileSyncTopicsForCompanyRequest_V1();
				request.CompanyID = CompanyID;

				var httpResult = this.dataContext.PostRequest<FileSyncAddFileSyncTopicsForCompanyResult_V1>(url, request, false, true, false);

				FileSyncAddFileSyncTopicsForCompanyResult_V1 serverResult = (FileSyncAddFileSyncTopicsForCompanyResult_V1)httpResult.Result;

				// Result is assigned before the error fields here, but nothing reads the wrapper
				// in between, so the order has no effect.
				result.Result = serverResult;
				result.Errors = httpResult.Errors;
				result.ErrorMessage = httpResult.ErrorMessage;

			}
			catch (Exception ex)
			{
				result.Errors = true;
				result.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-AddFileSyncTopicsForCompany Error:" + ex.ToString());
			}

			return result;
		}
		/// <summary>
		/// Sends configVersion along with the farm ID; the integer is passed through unchanged, so
		/// any range rule lives on the server.
		/// </summary>
		public AddFileSyncTopicsForFarmResult AddFileSyncTopicsForFarm(Guid userID, string passwordHash, string clientDeviceID, string clientDeviceVersion, Guid farmID, int configVersion)
        {
			var result = new AddFileSyncTopicsForFarmResult();
			
            string username = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string _clientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
			// As in AddFileSyncTopicsForCompany, the device ID string goes into the URL directly
			// without ToString().
			string url = BaseURL + String.Format("/api1/FileSync/AddFileSyncTopicsForFarm?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", username, passwordHash, clientDeviceID, _clientDeviceVersion);
			try
			{

				FileSyncAddFileSyncTopicsForFarmRequest_V1 request = new FileSyncAddFileSyncTopicsForFarmRequest_V1();
				request.FarmID = farmID;
                request.ConfigVersion = configVersion;
				var httpResult = this.dataContext.PostRequest<FileSyncAddFileSyncTopicsForFarmResult_V1>(url, request, false, true, false);

				FileSyncAddFileSyncTopicsForFarmResult_V1 serverResult = (FileSyncAddFileSyncTopicsForFarmResult_V1)httpResult.Result;

				result.Result = serverResult;
				result.Errors = httpResult.Errors;
				result.ErrorMessage = httpResult.ErrorMessage;

			}
			catch (Exception ex)
			{
				result.Errors = true;
				result.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-AddFileSyncTopicsForFarm Error:" + ex.ToString());
			}

			return result;
		}
        /// <summary>
        /// The device ID is a Guid here, so the URL carries no clientdeviceversion parameter, and
        /// ToString() on a Guid cannot fail.
        /// </summary>
        public AddOperationsPerformanceRecordResult AddOperationsPerformanceRecord(Guid userID, string password, Guid clientDeviceID, Guid OperationsPerformanceRecordID, Guid createdByCompanyID, Guid companyID, Guid farmID, Guid fieldID, Int64 createdTimeStampTicks, string detailsJson, string operation, double elapsedSeconds)
        {
			var result = new AddOperationsPerformanceRecordResult();


			string username = dataContext.ICRHttp.UrlEncode(userID.ToString());
			// A Guid's default ToString() gives 32 hex digits with hyphens, which needs no URL
			// encoding.
			string url = BaseURL + String.Format("/api1/OperationsPerformance/AddHistory?username={0}&passwordhash={1}&clientdeviceid={2}", username, password, clientDeviceID.ToString());
			try
			{
				ServerSync_AddOperationsPerformanceRecordRequest_V1 request = new ServerSync_AddOperationsPerformanceRecordRequest_V1();
				request.OperationsPerformanceRecordID = OperationsPerformanceRecordID;
				// The creating user and device are taken from the call's own credentials rather
				// than from separate arguments, so a record is always attributed to the caller.
				request.CreatedByUserID = userID;
				request.CreatedByClientDeviceID = clientDeviceID;
				request.CreatedByCompanyID = createdByCompanyID;
				request.CompanyID = companyID;
                request.FarmID = farmID;
                request.FieldID = fieldID;
                // The timestamp is sent as raw ticks. For example, a DateTime's Ticks value is
                // passed through with no conversion to seconds or a date string.
                request.CreatedTimeStamp = createdTimeStampTicks;
				// elapsedSeconds is copied as a double into ElapsedTime without rounding.
				request.ElapsedTime = elapsedSeconds;
                request.DetailsJson = detailsJson;
				request.Operation = operation;

				// All three flags are false, unlike the Company and Farm calls above.
				var httpResult = this.dataContext.PostRequest<ServerSync_AddOperationsPerformanceResult_V1>(url, request, false, false, false);

				ServerSync_AddOperationsPerformanceResult_V1 serverResult = (ServerSync_AddOperationsPerformanceResult_V1)httpResult.Result;
				result.Errors = httpResult.Errors;
				result.ErrorMessage = httpResult.ErrorMessage;
				result.Result = serverResult;
			}
			catch (Exception ex)
			{
				result.Errors = true;
				result.ErrorMessage = ex.ToString();
                // The log tag is "AddOperationsPerformance", not the full method name, so log
                // searches must use that shorter text.
                dataContext.Logger.Error("CropRecordsServer-AddOperationsPerformance Error:" + ex.ToString());
			}
			return result;
		}
		/// <summary>
		/// Follows the same pattern as AddOperationsPerformanceRecord but adds a description and
		/// two area figures. Like that method, it takes a Guid device ID and sends no client
		/// version.
		/// </summary>
		public AddWelsaRexGenerationHistoryResult AddWelsaRexGenerationHistory(Guid userID, string password, Guid clientDeviceID, Guid welsaRexGenerationHistoryID, Guid createdByCompanyID, Guid companyID, Guid farmID, Guid fieldID, Int64 createdTimeStampTicks, string description, string detailsJson
																			   , double acresGPS, double billingAcres)
        {
			var result = new AddWelsaRexGenerationHistoryResult();


			string username = dataContext.ICRHttp.UrlEncode(userID.ToString());
			string url = BaseURL + String.Format("/api1/WelsaRexGeneration/AddHistory?username={0}&passwordhash={1}&clientdeviceid={2}", username, password, clientDeviceID.ToString());
			try
			{
				ServerSync_AddWelsaRexGenerationHistoryRequest_V1 request = new ServerSync_AddWelsaRexGenerationHistoryRequest_V1();
				request.WelsaRexGenerationHistoryID = welsaRexGenerationHistoryID;
				// As in the operations record, CreatedByUserID and CreatedByClientDeviceID come
				// from the authenticating user and device.
				request.CreatedByUserID = userID;
				request.CreatedByClientDeviceID = clientDeviceID;
				request.CreatedByCompanyID = createdByCompanyID;
				request.CompanyID = companyID;
                request.FarmID = farmID;
                request.FieldID = fieldID;
                request.CreatedTimeStamp = createdTimeStampTicks;
                request.Description = description;
                request.DetailsJson = detailsJson;
                // acresGPS and billingAcres are sent separately and unchanged, so any difference
                // between them is preserved for the server.
                request.AcresGPS = acresGPS;
                request.BillingAcres = billingAcres;
				var httpResult = this.dataContext.PostRequest<ServerSync_AddWelsaRexGenerationHistoryResult_V1>(url, request, false, false, false);

				ServerSync_AddWelsaRexGenerationHistoryResult_V1 serverResult = (ServerSync_AddWelsaRexGenerationHistoryResult_V1)httpResult.Result;
				result.Errors = httpResult.Errors;
				result.ErrorMessage = httpResult.ErrorMessage;
				result.Result = serverResult;
			}
			catch (Exception ex)
			{
				result.Errors = true;
				result.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-AddWelsaRexGenerationHistory Error:" + ex.ToString());
			}
			return result;
		}
		/// <summary>
		/// Authenticates by a user name string rather than a Guid, and builds its address from
		/// ApiURL without the /api1 prefix.
		/// </summary>
		public Admin_GetCertifications_Result AdminGetCertifications(string userName, string password, string clientDeviceID, string clientDeviceVersion)
        {
			var result = new Admin_GetCertifications_Result();
			
            string username = dataContext.ICRHttp.UrlEncode(userName);
            string _clientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
			string url = ApiURL + String.Format("/Admin/GetCertifications?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", username, password, clientDeviceID.ToString(), _clientDeviceVersion);
			try
			{
				// The request object is sent with no fields set; only the query-string credentials
				// identify the caller.
				ServerSync_Admin_GetCertifications_Request_V1 request = new ServerSync_Admin_GetCertifications_Request_V1();

				var httpResult = this.dataContext.PostRequest<ServerSync_Admin_GetCertifications_Result_V1>(url, request, false, false, false);

				ServerSync_Admin_GetCertifications_Result_V1 serverResult = (ServerSync_Admin_GetCertifications_Result_V1)httpResult.Result;
				result.Errors = httpResult.Errors;
				result.ErrorMessage = httpResult.ErrorMessage;
				result.Result = serverResult;
			}
			catch (Exception ex)
			{
				result.Errors = true;
				result.ErrorMessage = ex.ToString();
				// The log prefix is the method's signature from reflection, followed by "Error:"
				// with no space. If reflection returns null, the ?. yields null and the prefix is
				// empty.
				dataContext.Logger.Error(MethodBase.GetCurrentMethod()?.ToString() + "Error:" + ex.ToString());
			}
			return result;
		}
		/// <summary>
		/// Identical in flow to AdminGetCertifications, but targets GetCertificationTypes with its
		/// own request and result types.
		/// </summary>
		public Admin_GetCertificationTypes_Result AdminGetCertificationTypes(string userName, string password, string clientDeviceID, string clientDeviceVersion)
        {
			var result = new Admin_GetCertificationTypes_Result();
			
            string username = dataContext.ICRHttp.UrlEncode(userName);
            string _clientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
			string url = ApiURL + String.Format("/Admin/GetCertificationTypes?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", username, password, clientDeviceID.ToString(), _clientDeviceVersion);
			try
			{
				ServerSync_Admin_GetCertificationTypes_Request_V1 request = new ServerSync_Admin_GetCertificationTypes_Request_V1();

				var httpResult = this.dataContext.PostRequest<ServerSync_Admin_GetCertificationTypes_Result_V1>(url, request, false, false, false);

				ServerSync_Admin_GetCertificationTypes_Result_V1 serverResult = (ServerSync_Admin_GetCertificationTypes_Result_V1)httpResult.Result;
				result.Errors = httpResult.Errors;
				result.ErrorMessage = httpResult.ErrorMessage;
				result.Result = serverResult;
			}
			catch (Exception ex)
			{
				result.Errors = true;
				result.ErrorMessage = ex.ToString();
				// Uses the same reflection-based log prefix as AdminGetCertifications rather than
				// a fixed tag.
				dataContext.Logger.Error(MethodBase.GetCurrentMethod()?.ToString() + "Error:" + ex.ToString());
			}
			return result;
		}
		/// <summary>
		/// Asks the server to create quantityToAdd new units. The count is not checked locally, so
		/// zero or negative values are sent as given.
		/// </summary>
		public AdminSybebexBox_AddSybebexBoxes_Result AdminSybebexBoxAddSybebexBoxes(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, int quantityToAdd)
        {
			var result = new AdminSybebexBox_AddSybebexBoxes_Result();
			

            string username = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string _clientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
			string url = BaseURL + String.Format("/api1/SybebexBox/AdminAddSybebexBoxes?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", username, password, clientDeviceID.ToString(), _clientDeviceVersion);

			try
			{

				ServerSync_Admin_AddSybebexBoxes_Request_V1 request = new ServerSync_Admin_AddSybebexBoxes_Request_V1();
				// The quantity is the only body field.
				request.QuantityToAdd = quantityToAdd;



				var httpResult = this.dataContext.PostRequest<ServerSync_Admin_AddSybebexBoxes_Result_V1>(url, request, false, false, false);

				ServerSync_Admin_AddSybebexBoxes_Result_V1 serverResult = (ServerSync_Admin_AddSybebexBoxes_Result_V1)httpResult.Result;
				result.Errors = httpResult.Errors;
				result.ErrorMessage = httpResult.ErrorMessage;
				result.Result = serverResult;
			}
			catch (Exception ex)
			{
				result.Errors = true;
				result.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-AdminSybebexBoxAddSybebexBoxes Error:" + ex.ToString());
			}

			return result;
		}
		/// <summary>
		/// Identifies the hardware unit by sybebexBoxName; ownership and notes are sent with the name
		/// in the request body.
		/// </summary>
		public AdminSybebexBox_EditSybebexBox_Result AdminSybebexBoxEditSybebexBox(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, string sybebexBoxName, Guid ownedByCompanyID, string notes)
        {
			var result = new AdminSybebexBox_EditSybebexBox_Result();
			

            // The unit is addressed by name, not by ID, so the name must match the server's record
            // exactly for the edit to apply.
            string username = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string _clientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
			string url = BaseURL + String.Format("/api1/SybebexBox/AdminEditSybebexBox?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", username, password, clientDeviceID.ToString(), _clientDeviceVersion);

			try
			{

				ServerSync_Admin_EditSybebexBox_Request_V1 request = new ServerSync_Admin_EditSybebexBox_Request_V1();
				// Ownership, name and notes are all sent together. The method has no way to change
				// one field without sending the others, so a null notes value is sent as null.
				request.OwnedByCompanyID = ownedByCompanyID;
				request.SybebexBoxName = sybebexBoxName;
				request.Notes = notes;


				var httpResult = this.dataContext.PostRequest<ServerSync_Admin_EditSybebexBox_Result_V1>(url, request, false, false, false);

				ServerSync_Admin_EditSybebexBox_Result_V1 serverResult = (ServerSync_Admin_EditSybebexBox_Result_V1)httpResult.Result;
				result.Errors = httpResult.Errors;
				result.ErrorMessage = httpResult.ErrorMessage;
				result.Result = serverResult;
			}
			catch (Exception ex)
			{
				result.Errors = true;
				result.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-AdminSybebexBoxEditSybebexBox Error:" + ex.ToString());
			}

			return result;
		}
		/// <summary>
		/// The only method here that uses GET. It sends no request body, and all input travels in
		/// the query string.
		/// </summary>
		public AdminSybebexBox_GetSybebexBoxesConnected_Result AdminSybebexBoxGetSybebexBoxesConnected(Guid userID, string password, string clientDeviceID, string clientDeviceVersion)
        {
			var result = new AdminSybebexBox_GetSybebexBoxesConnected_Result();
			

            string username = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string _clientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
			string url = BaseURL + String.Format("/api1/SybebexBox/AdminGetSybebexBoxesConnected?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}",
												 username,
												 password,
												 clientDeviceID.ToString(),
												 _clientDeviceVersion

				);
			try
			{



				// The GET helper takes a boolean and a zero integer instead of a request object.
				// The same false/0 pair is the only form used in this class.
				var httpResult = this.dataContext.GetRequest<ServerSync_Admin_GetSybebexBoxesConnected_Result_V1>(url, false, 0);

				ServerSync_Admin_GetSybebexBoxesConnected_Result_V1 serverResult = (ServerSync_Admin_GetSybebexBoxesConnected_Result_V1)httpResult.Result;
				result.Errors = httpResult.Errors;
				result.ErrorMessage = httpResult.ErrorMessage;
				result.Result = serverResult;
			}
			catch (Exception ex)
			{
				result.Errors = true;
				result.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-AdminSybebexBoxGetSybebexBoxesConnected Error:" + ex.ToString());
			}

			return result;
		}
		/// <summary>
		/// Retrieves the box list with POST and an empty request object, unlike the Connected
		/// variant just above, which uses GET.
		/// </summary>
		public AdminSybebexBox_GetSybebexBoxes_Result AdminSybebexBoxGetSybebexBoxes(Guid userID, string password, string clientDeviceID, string clientDeviceVersion)
        {
			var result = new AdminSybebexBox_GetSybebexBoxes_Result();
			

            string username = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string _clientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
			string url = BaseURL + String.Format("/api1/SybebexBox/AdminGetSybebexBoxes?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}",
												 username,
												 password,
												 clientDeviceID.ToString(),
												 _clientDeviceVersion

				);
			try
			{
				// No filter fields are set, so the server decides the full content of the returned
				// list.
				ServerSync_Admin_GetSybebexBoxes_Request_V1 request = new ServerSync_Admin_GetSybebexBoxes_Request_V1();


				var httpResult = this.dataContext.PostRequest<ServerSync_Admin_GetSybebexBoxes_Result_V1>(url, request, false, false, false);

				ServerSync_Admin_GetSybebexBoxes_Result_V1 serverResult = (ServerSync_Admin_GetSybebexBoxes_Result_V1)httpResult.Result;
				result.Errors = httpResult.Errors;
				result.ErrorMessage = httpResult.ErrorMessage;
				result.Result = serverResult;
			}
			catch (Exception ex)
			{
				result.Errors = true;
				result.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-AdminSybebexBoxGetSybebexBoxes Error:" + ex.ToString());
			}

			return result;
		}
		/// <summary>
		/// Mirrors AdminSybebexBoxAddSybebexBoxes against the SybebexCam endpoint; quantityToAdd is not
		/// checked locally.
		/// </summary>
		public AdminSybebexCam_AddSybebexCams_Result AdminSybebexCamAddSybebexCams(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, int quantityToAdd)
        {
			var result = new AdminSybebexCam_AddSybebexCams_Result();
			

            string username = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string _clientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
			string url = BaseURL + String.Format("/api1/SybebexCam/AdminAddSybebexCams?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}",
												 username,
												 password,
												 clientDeviceID.ToString(),
												 _clientDeviceVersion

				);
			try
			{

				ServerSync_Admin_AddSybebexCams_Request_V1 request = new ServerSync_Admin_AddSybebexCams_Request_V1();
				// As with boxes, the quantity is passed through unchanged and is the only body
				// field.
				request.QuantityToAdd = quantityToAdd;



				var httpResult = this.dataContext.PostRequest<ServerSync_Admin_AddSybebexCams_Result_V1>(url, request, false, false, false);

				ServerSync_Admin_AddSybebexCams_Result_V1 serverResult = (ServerSync_Admin_AddSybebexCams_Result_V1)httpResult.Result;
				result.Errors = httpResult.Errors;
				result.ErrorMessage = httpResult.ErrorMessage;
				result.Result = serverResult;
			}
			catch (Exception ex)
			{
				result.Errors = true;
				result.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-AdminSybebexCamAddSybebexCams Error:" + ex.ToString());
			}

			return result;
		}
		/// <summary>
		/// Mirrors AdminSybebexBoxEditSybebexBox, with the unit identified by sybebexCamName.
		/// </summary>
		public AdminSybebexCam_EditSybebexCam_Result AdminSybebexCamEditSybebexCam(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, string sybebexCamName, Guid ownedByCompanyID, string notes)
        {
			// The camera is matched by sybebexCamName; ownership and notes are sent together with
			// it.
			var result = new AdminSybebexCam_EditSybebexCam_Result();
			

            string username = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string _clientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
			string url = BaseURL + String.Format("/api1/SybebexCam/AdminEditSybebexCam?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}",
												 username,
												 password,
												 clientDeviceID.ToString(),
												 _clientDeviceVersion

				);
			try
			{

				ServerSync_Admin_EditSybebexCam_Request_V1 request = new ServerSync_Admin_EditSybebexCam_Request_V1();
				// Setting OwnedByCompanyID to Guid.Empty is sent like any other value; no local
				// check rejects it.
				request.OwnedByCompanyID = ownedByCompanyID;
				request.SybebexCamName = sybebexCamName;
				request.Notes = notes;


				var httpResult = this.dataContext.PostRequest<ServerSync_Admin_EditSybebexCam_Result_V1>(url, request, false, false, false);

				ServerSync_Admin_EditSybebexCam_Result_V1 serverResult = (ServerSync_Admin_EditSybebexCam_Result_V1)httpResult.Result;
				result.Errors = httpResult.Errors;
				result.ErrorMessage = httpResult.ErrorMessage;
				result.Result = serverResult;
			}
			catch (Exception ex)
			{
				result.Errors = true;
				result.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-AdminSybebexCamEditSybebexCam Error:" + ex.ToString());
			}

			return result;
		}
		/// <summary>
		/// Uses ApiURL without the /api1 prefix, unlike the other SybebexCam admin calls, which use
		/// BaseURL. Changing either base address affects only its own group of endpoints.
		/// </summary>
		public AdminSybebexCam_GetSybebexCams_Result AdminSybebexCamGetSybebexCams(Guid userID, string password, string clientDeviceID, string clientDeviceVersion)
        {
			var result = new AdminSybebexCam_GetSybebexCams_Result();
			

            string username = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string _clientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
			// The path is "/SybebexCam/AdminGetSybebexCams" appended to ApiURL, with no /api1
			// segment.
			string url = ApiURL + String.Format("/SybebexCam/AdminGetSybebexCams?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}",
												 username,
												 password,
												 clientDeviceID.ToString(),
												 _clientDeviceVersion

				);
			try
			{

				// An empty request object is posted; the query-string credentials are the only
				// input the server gets.
				ServerSync_Admin_GetSybebexCams_Request_V1 request = new ServerSync_Admin_GetSybebexCams_Request_V1();
				var httpResult = this.dataContext.PostRequest<ServerSync_Admin_GetSybebexCams_Result_V1>(url, request, false, false, false);

				ServerSync_Admin_GetSybebexCams_Result_V1 serverResult = (ServerSync_Admin_GetSybebexCams_Result_V1)httpResult.Result;
				result.Errors = httpResult.Errors;
				result.ErrorMessage = httpResult.ErrorMessage;
				result.Result = serverResult;
			}
			catch (Exception ex)
			{
				result.Errors = true;
				result.ErrorMessage = ex.ToString();
                // Uses a fixed log tag like the other hardware admin calls, not the
                // reflection-based prefix of the certification calls.
                dataContext.Logger.Error("CropRecordsServer-AdminSybebexCamGetSybebexCams Error:" + ex.ToString());
			}

			// As with every method here, failures inside the try come back in the wrapper rather
			// than as an exception.
			return result;
		}
	}
}
