/*
 * Wraps the sync server's HTTP API for the client. Each public method builds a URL from BaseURL,
 * an endpoint path and query parameters carrying the caller's identity and credentials. It then
 * sends that URL through dataContext as a GET, as a POST with a typed request payload, or as a
 * file download, and copies the outcome into a new result object that it returns. Exceptions
 * raised inside each method's try block are caught and logged through dataContext.Logger with a
 * prefix naming the method; every method except GetUserContacts also reports them through Errors
 * and ErrorMessage. Within this code no method calls another, and the only state they share is
 * BaseURL and dataContext.
 */
#nullable disable

using System;
using System.Collections.Generic;
using RenraTec;
using RenraTec.Http;
using RenraTec.Models;
using System.Threading.Tasks;

namespace RenraTec.Sync
{
	public partial class CropRecordsServer
	{
		/// <summary>
		/// Asks the server where to upload the file identified by fileReferenceID, and returns the
		/// upload URL and the server's instance ID for it. Errors and ErrorMessage come straight
		/// from the GET result. The path fields are set only when the request succeeded and the
		/// server sent both values, so a result with Errors false can still carry no path.
		/// </summary>
		public GetFileUploadPathResult GetFileUploadPath(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, Guid fileReferenceID)
		{
			GetFileUploadPathResult retval = new GetFileUploadPathResult();
			// The user's GUID is sent as the username parameter. It and the client version go
			// through UrlEncode, while the password and device ID are inserted as given.
			string encodedUserName = dataContext.ICRHttp.UrlEncode(userID.ToString());
			string encodedClientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
			// clientDeviceID.ToString() runs before the try block, so a null device ID throws
			// NullReferenceException to the caller instead of being reported through Errors.
			string url = BaseURL + string.Format(@"/api1/Sync/GetFileUploadPath?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}&filereferenceid={4}"
			                                     , encodedUserName, password, clientDeviceID.ToString(), encodedClientDeviceVersion, fileReferenceID.ToString());
			try
			{
				// The cast a few lines below assumes Result holds a GetFileUploadURLResult, the
				// same type named here. A mismatch would throw InvalidCastException, which the
				// catch reports.
				GetRequestResult getRequestResult = dataContext.GetRequest<GetFileUploadURLResult>(url, false, 0);
				retval.Errors = getRequestResult.Errors;
				retval.ErrorMessage = getRequestResult.ErrorMessage;
				// Result is read only after a successful request. On failure, retval keeps the
				// transport's error flag and message and gets no path.
				if (getRequestResult.Errors == false)
				{
					GetFileUploadURLResult urlResult = (GetFileUploadURLResult)(getRequestResult.Result);
					// Both values must be present. For example, a reply with a URL but
					// FileInstanceID equal to Guid.Empty leaves FileUploadPath and
					// ServerFileInstanceID at their defaults while Errors stays false.
					if (urlResult.FileUploadURL != string.Empty && urlResult.FileInstanceID != Guid.Empty)
					{
						retval.FileUploadPath = urlResult.FileUploadURL;
						retval.ServerFileInstanceID = urlResult.FileInstanceID;
					}
				}
			}
			catch (Exception ex)
			{
				// An exception from the request or the cast becomes an error result whose message
				// is the full exception text, and it is logged under the method's name.
				retval.Errors = true;
				retval.ErrorMessage = ex.ToString();
				dataContext.Logger.Error("CropRecordsServer-GetFileUploadPath Error:" + ex.ToString());
			}

			return retval;
		}

		/// <summary>
		/// Fetches the pending upload requests for this user and device as a list of strings. Here
		/// clientDeviceID goes to string.Format without ToString, so a null device ID becomes an
		/// empty parameter instead of throwing.
		/// </summary>
		public GetFileUploadRequestsResult GetFileUploadRequests(Guid userID, string password, string clientDeviceID, string clientDeviceVersion)
		{
			GetFileUploadRequestsResult retval = new GetFileUploadRequestsResult();
			string encodedUserName = dataContext.ICRHttp.UrlEncode(userID.ToString());
			string encodedClientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
			string url = BaseURL +
				string.Format(@"/api1/Sync/GetFileUploadRequests?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}"
				              , encodedUserName, password, clientDeviceID, encodedClientDeviceVersion);
			try
			{
				// UploadRequests is assigned only when the GET reports no errors. On failure it
				// keeps whatever default GetFileUploadRequestsResult gives it.
				GetRequestResult getRequestResult = dataContext.GetRequest<List<string>>(url, false, 0);
				retval.Errors = getRequestResult.Errors;
				retval.ErrorMessage = getRequestResult.ErrorMessage;
				if (getRequestResult.Errors == false)
				{
					List<string> uploadRequests = (List<string>)(getRequestResult.Result);
					retval.UploadRequests = uploadRequests;
				}
			}
			catch (Exception ex)
			{
				retval.Errors = true;
				retval.ErrorMessage = ex.ToString();
				dataContext.Logger.Error("CropRecordsServer-GetFileUploadRequests Error:" + ex.ToString());
			}

			return retval;
		}

		/// <summary>
		/// Requests the soil survey polygons inside a latitude/longitude box. The box travels in
		/// the POST body while identity and credentials stay in the query string. The four bounds
		/// are passed on unchecked, so a minimum larger than its maximum reaches the server as
		/// given.
		/// </summary>
		public GetSoilSurveyPolygonsResult GetSoilSurveyPolygons(Guid userID, string password, string clientDeviceID, string clientDeviceVersion
		                                                         , double minLatitude, double maxLatitude, double minLongitude, double maxLongitude)
		{
			GetSoilSurveyPolygonsResult retval = new GetSoilSurveyPolygonsResult();
			string encodedUserName = dataContext.ICRHttp.UrlEncode(userID.ToString());
			string encodedClientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
			string url = BaseURL +
				string.Format(@"/api1/SoilSurvey/GetSoilSurveyPolygons?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}"
				              , encodedUserName, password, clientDeviceID.ToString(), encodedClientDeviceVersion);
			try
			{
				ServerSync_GetSoilSurveyPolygons_Request_V1 payload = new ServerSync_GetSoilSurveyPolygons_Request_V1();
				payload.MinLatitude = minLatitude;
				payload.MaxLatitude = maxLatitude;
				payload.MinLongitude = minLongitude;
				payload.MaxLongitude = maxLongitude;

				// Errors and ErrorMessage are copied from the transport result. Success and
				// Polygons are read from the reply object whether or not Errors is set, and any
				// exception while reading them is reported by the catch below.
				PostRequestResult result = dataContext.PostRequest<ServerSync_GetSoilSurveyPolygons_Result_V1>(url, payload, false, false, false);
				ServerSync_GetSoilSurveyPolygons_Result_V1 serverResult = (ServerSync_GetSoilSurveyPolygons_Result_V1)result.Result;

				retval.Errors = result.Errors;
				retval.ErrorMessage = result.ErrorMessage;
				retval.Success = serverResult.Success;
				retval.Polygons = serverResult.Polygons;
			}
			catch (Exception ex)
			{
				retval.Errors = true;
				retval.ErrorMessage = ex.ToString();
				dataContext.Logger.Error("CropRecordsServer-GetSoilSurveyPolygons Error:" + ex.ToString());
			}

			return retval;
		}

		/// <summary>
		/// Fetches soil survey data for one point and polygon ID; latitude, longitude and PolyID go
		/// in the POST body. PolyID and Polygons in the result are the values from the server's
		/// reply, not the arguments.
		/// </summary>
		public GetSoilSurveyResult GetSoilSurvey(Guid userID, string password, string clientDeviceID, string clientDeviceVersion
		                                         , double latitude, double longitude, int polyID)
		{
			GetSoilSurveyResult retval = new GetSoilSurveyResult();
			string encodedUserName = dataContext.ICRHttp.UrlEncode(userID.ToString());
			string encodedClientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
			string url = BaseURL +
				string.Format(@"/api1/SoilSurvey/GetSoilSurvey?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}"
				              , encodedUserName, password, clientDeviceID.ToString(), encodedClientDeviceVersion);
			try
			{
				ServerSync_GetSoilSurvey_Request_V1 payload = new ServerSync_GetSoilSurvey_Request_V1();
				payload.Latitude = latitude;
				payload.Longitude = longitude;
				payload.PolyID = polyID;

				// Passes true as the second PostRequest flag, where GetSoilSurveyPolygons passes
				// false. That flag's effect lives in PostRequest, so keep each method's flags as
				// they are when copying this pattern.
				PostRequestResult result = dataContext.PostRequest<ServerSync_GetSoilSurvey_Result_V1>(url, payload, false, true, false);
				ServerSync_GetSoilSurvey_Result_V1 serverResult = (ServerSync_GetSoilSurvey_Result_V1)result.Result;

				retval.Errors = result.Errors;
				retval.ErrorMessage = result.ErrorMessage;
				retval.Success = serverResult.Success;
				retval.PolyID = serverResult.PolyID;
				retval.Polygons = serverResult.Polygons;
			}
			catch (Exception ex)
			{
				retval.Errors = true;
				retval.ErrorMessage = ex.ToString();
				dataContext.Logger.Error("CropRecordsServer-GetSoilSurvey Error:" + ex.ToString());
			}

			return retval;
		}

		/// <summary>
		/// Lists soil test sample names across all farms of one company, sending companyID in the
		/// POST body. The whole server reply object is handed back in Result instead of being
		/// unpacked into fields.
		/// </summary>
		public GetSoilTestSampleNamesForAllFarmsResult GetSoilTestSampleNamesForAllFarms(Guid userID, string password, string clientDeviceID
		                                                                                 , string ClientDeviceVersion, Guid companyID)
		{
			GetSoilTestSampleNamesForAllFarmsResult retval = new GetSoilTestSampleNamesForAllFarmsResult();
			string encodedUserName = dataContext.ICRHttp.UrlEncode(userID.ToString());
			string encodedClientDeviceVersion = dataContext.ICRHttp.UrlEncode(ClientDeviceVersion);
			string url = BaseURL + string.Format(@"/api1/Company/GetSoilTestSampleNamesForAllFarms?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}"
			                                     , encodedUserName, password, clientDeviceID.ToString(), encodedClientDeviceVersion);
			try
			{
				ServerSync_GetSoilTestSampleNamesForAllFarmsRequest_V1 payload = new ServerSync_GetSoilTestSampleNamesForAllFarmsRequest_V1();
				payload.CompanyID = companyID;

				PostRequestResult result = dataContext.PostRequest<ServerSync_GetSoilTestSampleNamesForAllFarmsResult_V1>(url, payload, false, true, false);
				ServerSync_GetSoilTestSampleNamesForAllFarmsResult_V1 serverResult = (ServerSync_GetSoilTestSampleNamesForAllFarmsResult_V1)result.Result;

				retval.Errors = result.Errors;
				retval.ErrorMessage = result.ErrorMessage;
				retval.Result = serverResult;
			}
			catch (Exception ex)
			{
				retval.Errors = true;
				retval.ErrorMessage = ex.ToString();
				dataContext.Logger.Error("CropRecordsServer-GetSoilTestSampleNamesForAllFarms Error:" + ex.ToString());
			}

			return retval;
		}

		/// <summary>
		/// Fetches WelsaRex generation histories filtered by the creating company. This endpoint
		/// takes the device ID as a Guid and sends no clientdeviceversion parameter;
		/// createdByCompanyID travels in the POST body.
		/// </summary>
		public GetWelsaRexGenerationHistoriesResult GetWelsaRexGenerationHistories(Guid userID, string password, Guid clientDeviceID, Guid createdByCompanyID)
		{
			GetWelsaRexGenerationHistoriesResult retval = new GetWelsaRexGenerationHistoriesResult();
			string encodedUserName = dataContext.ICRHttp.UrlEncode(userID.ToString());
			string url = BaseURL + string.Format(@"/api1/WelsaRexGeneration/GetHistories?username={0}&passwordhash={1}&clientdeviceid={2}",
				encodedUserName, password, clientDeviceID.ToString());
			try
			{
				var payload = new ServerSync_GetWelsaRexGenerationHistoriesRequest_V1();
				payload.CreatedByCompanyID = createdByCompanyID;

				PostRequestResult result = dataContext.PostRequest<ServerSync_GetWelsaRexGenerationHistoriesResult_V1>(url, payload, false, false, false);
				ServerSync_GetWelsaRexGenerationHistoriesResult_V1 serverResult = (ServerSync_GetWelsaRexGenerationHistoriesResult_V1)result.Result;

				retval.Errors = result.Errors;
				retval.ErrorMessage = result.ErrorMessage;
				retval.Result = serverResult;
			}
			catch (Exception ex)
			{
				retval.Errors = true;
				retval.ErrorMessage = ex.ToString();

				dataContext.Logger.Error("CropRecordsServer-GetWelsaRexGenerationHistories Error:" + ex.ToString());
			}

			return retval;
		}


		/// <summary>
		/// Fetches the user's contacts, identified by user name instead of user ID. Unlike the
		/// other methods here it never sets Errors or ErrorMessage, so a caller can only judge the
		/// outcome from Success and from whether result was filled.
		/// </summary>
		public GetUserContactsResult GetUserContacts(string userName, string password, string clientDeviceVersion)
		{
			GetUserContactsResult retval = new GetUserContactsResult();
			string encodeduserName = dataContext.ICRHttp.UrlEncode(userName);
			string encodedClientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
			// The payload is sent with no fields set; the user is identified only through the
			// query string.
			ServerSync_GetUserContacts_Request_V1 payload = new ServerSync_GetUserContacts_Request_V1();
			// Built by concatenation instead of string.Format, and with no clientdeviceid
			// parameter, unlike the other Sync endpoints in this class.
			string url = BaseURL + @"/api1/Sync/GetUserContacts?username=" + encodeduserName + @"&passwordhash=" + password + @"&clientdeviceversion=" + encodedClientDeviceVersion;
			try
			{
				PostRequestResult result = dataContext.PostRequest<ServerSync_GetUserContacts_Result_V1>(url, payload, false, false, false);
				// This is the only method here that checks for a missing reply object. When Result
				// is null, Success and result stay at their defaults.
				if (result.Result != null)
				{
					ServerSync_GetUserContacts_Result_V1 serverResult = (ServerSync_GetUserContacts_Result_V1)result.Result;
					retval.Success = serverResult.Success;
					retval.result = serverResult;
				}
			}
			catch (Exception ex)
			{
				// The exception is only logged, so the caller receives the default result with no
				// message.
				dataContext.Logger.Error("CropRecordsServer-GetUserContacts Error:" + ex.ToString());
			}

			return retval;
		}

		/// <summary>
		/// Lists the users attached to one farm. farmID goes in the POST body, the full server
		/// reply is returned in Result, and Errors and ErrorMessage come from the transport result.
		/// </summary>
		public GetUsersForFarmResult GetUsersForFarm(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, Guid farmID)
		{
			GetUsersForFarmResult retval = new GetUsersForFarmResult();
			string encodedUserName = dataContext.ICRHttp.UrlEncode(userID.ToString());
			string encodedClientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
			string url = BaseURL + string.Format(@"/api1/Farm/GetUsersForFarm?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}",
				encodedUserName, password, clientDeviceID.ToString(), encodedClientDeviceVersion);
			try
			{
				ServerSync_GetUsersForFarmRequest_V1 payload = new ServerSync_GetUsersForFarmRequest_V1();
				payload.FarmID = farmID;

				PostRequestResult result = dataContext.PostRequest<ServerSync_GetUsersForFarmResult_V1>(url, payload, false, true, false);
				ServerSync_GetUsersForFarmResult_V1 serverResult = (ServerSync_GetUsersForFarmResult_V1)result.Result;

				retval.Errors = result.Errors;
				retval.ErrorMessage = result.ErrorMessage;
				retval.Result = serverResult;
			}
			catch (Exception ex)
			{
				retval.Errors = true;
				retval.ErrorMessage = ex.ToString();
				dataContext.Logger.Error("CropRecordsServer-GetUsersForFarm Error:" + ex.ToString());
			}

			return retval;
		}

		/// <summary>
		/// Requests a VR license for the given computer ID and returns the License and Signature
		/// copied from the server reply. computerID is the only body field; identity stays in the
		/// query string.
		/// </summary>
		public GetVRLicenseResult GetVRLicense(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, string computerID)
		{
			GetVRLicenseResult retval = new GetVRLicenseResult();
			string encodedUserName = dataContext.ICRHttp.UrlEncode(userID.ToString());
			string encodedClientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
			string url = BaseURL + string.Format(@"/api1/Login/GetVRLicense?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}",
				encodedUserName, password, clientDeviceID.ToString(), encodedClientDeviceVersion);
			try
			{
				ServerSync_GetVRLicenseRequest_V1 payload = new ServerSync_GetVRLicenseRequest_V1();
				payload.ComputerID = computerID;

				PostRequestResult result = dataContext.PostRequest<ServerSync_GetVRLicenseResult_V1>(url, payload, false, true, false);
				ServerSync_GetVRLicenseResult_V1 serverResult = (ServerSync_GetVRLicenseResult_V1)result.Result;

				retval.Errors = result.Errors;
				retval.ErrorMessage = result.ErrorMessage;
				// License and Signature are read from the reply object whether or not the
				// transport reported Errors.
				retval.License = serverResult.License;
				retval.Signature = serverResult.Signature;
			}
			catch (Exception ex)
			{
				retval.Errors = true;
				retval.ErrorMessage = ex.ToString();
				dataContext.Logger.Error("CropRecordsServer-GetVRLicense Error:" + ex.ToString());
			}
			return retval;
		}

		/// <summary>
		/// Reads the JD configuration for a company, sending companyID and refreshData in the body.
		/// The method is declared async but contains no await, so the request runs to completion
		/// synchronously before the finished task is returned.
		/// </summary>
		public async Task<JohnDeere_GetConfiguration_Result> JohnDeereGetConfiguration(string UserName, string Password, Guid companyID, bool refreshData)
		{
			JohnDeere_GetConfiguration_Result retval = new JohnDeere_GetConfiguration_Result();
			string encodedUserName = dataContext.ICRHttp.UrlEncode(UserName);
			// Only username and passwordhash are in the query. None of the Get_JD_ endpoints here
			// receive a device ID or client version.
			string url = BaseURL + string.Format(@"/api1/JohnDeere/Get_JD_Configuration?username={0}&passwordhash={1}", encodedUserName, Password);
			try
			{
				ServerSync_JohnDeere_GetConfiguration_Request_V1 payload = new ServerSync_JohnDeere_GetConfiguration_Request_V1();
				payload.CompanyID = companyID;
				payload.RefreshData = refreshData;

				PostRequestResult result = dataContext.PostRequest<ServerSync_JohnDeere_GetConfiguration_Result_V1>(url, payload, false, false, false);
				ServerSync_JohnDeere_GetConfiguration_Result_V1 serverResult = (ServerSync_JohnDeere_GetConfiguration_Result_V1)result.Result;

				// result.Errors and result.ErrorMessage are not consulted. Success false gives
				// Errors true with the server's ErrorMessage, and Success true gives Errors false.
				retval.Errors = !serverResult.Success;
				retval.ErrorMessage = serverResult.ErrorMessage;
				retval.Result = serverResult;
			}
			catch (Exception ex)
			{
				retval.Errors = true;
				retval.ErrorMessage = ex.ToString();
				dataContext.Logger.Error("CropRecordsServer-JohnDeereGetConfiguration Error:" + ex.ToString());
			}

			return retval;
		}

		/// <summary>
		/// Lists the JD farms for one organization. orgID is sent as JDOrgID in the body alongside
		/// companyID, and Errors follows the reply's Success flag.
		/// </summary>
		public async Task<JohnDeere_GetFarms_Result> JohnDeereGetFarms(string UserName, string Password, Guid companyID, string orgID)
		{
			JohnDeere_GetFarms_Result retval = new JohnDeere_GetFarms_Result();
			string encodedUserName = dataContext.ICRHttp.UrlEncode(UserName);
			string url = BaseURL + string.Format(@"/api1/JohnDeere/Get_JD_Farms?username={0}&passwordhash={1}",
				encodedUserName, Password);
			try
			{
				ServerSync_JohnDeere_GetFarms_Request_V1 payload = new ServerSync_JohnDeere_GetFarms_Request_V1();
				payload.CompanyID = companyID;
				payload.JDOrgID = orgID;

				PostRequestResult result = dataContext.PostRequest<ServerSync_JohnDeere_GetFarms_Result_V1>(url, payload, false, false, false);
				ServerSync_JohnDeere_GetFarms_Result_V1 serverResult = (ServerSync_JohnDeere_GetFarms_Result_V1)result.Result;

				retval.Errors = !serverResult.Success;
				retval.ErrorMessage = serverResult.ErrorMessage;
				retval.Result = serverResult;
			}
			catch (Exception ex)
			{
				retval.Errors = true;
				retval.ErrorMessage = ex.ToString();
				dataContext.Logger.Error("CropRecordsServer-JohnDeereGetFarms Error:" + ex.ToString());
			}

			return retval;
		}

		/// <summary>
		/// Fetches field boundary records for one field of an organization; companyID, orgID and
		/// fieldID all travel in the POST body.
		/// </summary>
		public async Task<JohnDeere_GetFieldBoundaries_Result> JohnDeereGetFieldBoundaries(string UserName, string Password, Guid companyID
		                                                                                   , string orgID, string fieldID)
		{
			JohnDeere_GetFieldBoundaries_Result retval = new JohnDeere_GetFieldBoundaries_Result();
			string encodedUserName = dataContext.ICRHttp.UrlEncode(UserName);
			string url = BaseURL + string.Format(@"/api1/JohnDeere/Get_JD_FieldBoundaries?username={0}&passwordhash={1}",
				encodedUserName, Password);
			try
			{
				ServerSync_JohnDeere_GetFieldBoundaries_Request_V1 payload = new ServerSync_JohnDeere_GetFieldBoundaries_Request_V1();
				payload.CompanyID = companyID;
				payload.OrgID = orgID;
				payload.FieldID = fieldID;

				PostRequestResult result = dataContext.PostRequest<ServerSync_JohnDeere_GetFieldBoundaries_Result_V1>(url, payload, false, false, false);
				ServerSync_JohnDeere_GetFieldBoundaries_Result_V1 serverResult = (ServerSync_JohnDeere_GetFieldBoundaries_Result_V1)result.Result;

				retval.Errors = !serverResult.Success;
				retval.ErrorMessage = serverResult.ErrorMessage;
				retval.Result = serverResult;
			}
			catch (Exception ex)
			{
				retval.Errors = true;
				retval.ErrorMessage = ex.ToString();
				dataContext.Logger.Error("CropRecordsServer-JohnDeereGetFieldBoundaries Error:" + ex.ToString());
			}

			return retval;
		}

		/// <summary>
		/// Downloads a zipped shapefile for one boundary straight to destinationFilePath. No body
		/// is posted, so both identifiers ride in the query string.
		/// </summary>
		public async Task<JohnDeere_GetFieldBoundaryShpZip_Result> JohnDeereGetFieldBoundaryShpZip(string UserName, string Password, Guid companyID
		                                                                                            , string boundaryID, FilePathApp destinationFilePath)
		{
			JohnDeere_GetFieldBoundaryShpZip_Result retval = new JohnDeere_GetFieldBoundaryShpZip_Result();
			string encodedUserName = dataContext.ICRHttp.UrlEncode(UserName);
			string url = BaseURL + string.Format(@"/api1/JohnDeere/Get_JD_FieldBoundaryShpZip?username={0}&passwordhash={1}&companyid={2}&fieldoperationid={3}"
			                                     , encodedUserName, Password, companyID.ToString(), boundaryID);
			try
			{
				// Errors is the negation of DownloadFile's result. A false return sets Errors true
				// but leaves ErrorMessage unset; only an exception fills in a message.
				retval.Errors = !dataContext.DownloadFile(url, destinationFilePath);
			}
			catch (Exception ex)
			{
				retval.Errors = true;
				retval.ErrorMessage = ex.ToString();
				dataContext.Logger.Error("CropRecordsServer-JohnDeereGetFieldBoundaryShpZip Error:" + ex.ToString());
			}

			return retval;
		}

		/// <summary>
		/// Fetches the measurement types available for one field operation, with companyID, orgID
		/// and operationID in the body.
		/// </summary>
		public async Task<JohnDeere_GetFieldOperationMeasurementTypes_Result> JohnDeereGetFieldOperationMeasurementTypes(string UserName, string Password, Guid companyID
		                                                                                                                  , string orgID, string operationID)
		{
			JohnDeere_GetFieldOperationMeasurementTypes_Result retval = new JohnDeere_GetFieldOperationMeasurementTypes_Result();
			string encodedUserName = dataContext.ICRHttp.UrlEncode(UserName);
			string url = BaseURL + string.Format(@"/api1/JohnDeere/Get_JD_FieldOperationMeasurementTypes?username={0}&passwordhash={1}",
				encodedUserName, Password);
			try
			{
				ServerSync_JohnDeere_GetFieldOperationMeasurementTypes_Request_V1 payload
					= new ServerSync_JohnDeere_GetFieldOperationMeasurementTypes_Request_V1();
				payload.CompanyID = companyID;
				payload.OrgID = orgID;
				payload.OperationID = operationID;

				PostRequestResult result = dataContext.PostRequest<ServerSync_JohnDeere_GetFieldOperationMeasurementTypes_Result_V1>(url, payload, false, false, false);
				ServerSync_JohnDeere_GetFieldOperationMeasurementTypes_Result_V1 serverResult = (ServerSync_JohnDeere_GetFieldOperationMeasurementTypes_Result_V1)result.Result;

				retval.Errors = !serverResult.Success;
				retval.ErrorMessage = serverResult.ErrorMessage;
				retval.Result = serverResult;
			}
			catch (Exception ex)
			{
				retval.Errors = true;
				retval.ErrorMessage = ex.ToString();
				dataContext.Logger.Error("CropRecordsServer-JohnDeereGetFieldOperationMeasurementTypes Error:" + ex.ToString());
			}

			return retval;
		}

		/// <summary>
		/// Downloads a field operation's zipped shapefile to destinationFilePath, with company and
		/// operation IDs in the query string. A false return from DownloadFile sets Errors without
		/// a message, as in the boundary download.
		/// </summary>
		public async Task<JohnDeere_GetFieldOperationShpZip_Result> JohnDeereGetFieldOperationShpZip(string UserName, string Password, Guid companyID
		                                                                                             , string fieldOperationID, FilePathApp destinationFilePath)
		{
			JohnDeere_GetFieldOperationShpZip_Result retval = new JohnDeere_GetFieldOperationShpZip_Result();
			string encodedUserName = dataContext.ICRHttp.UrlEncode(UserName);
			string url = BaseURL + string.Format(@"/api1/JohnDeere/Get_JD_FieldOperationShpZip?username={0}&passwordhash={1}&companyid={2}&fieldoperationid={3}"
			                                     , encodedUserName, Password, companyID.ToString(), fieldOperationID);
			try
			{
				retval.Errors = !dataContext.DownloadFile(url, destinationFilePath);
			}
			catch (Exception ex)
			{
				retval.Errors = true;
				retval.ErrorMessage = ex.ToString();
				dataContext.Logger.Error("CropRecordsServer-JohnDeereGetFieldOperationShpZip Error:" + ex.ToString());
			}

			return retval;
		}

		/// <summary>
		/// Lists the field operations for one field of an organization and returns the whole server
		/// reply in Result.
		/// </summary>
		public async Task<JohnDeere_GetFieldOperations_Result> JohnDeereGetFieldOperations(string UserName, string Password, Guid companyID, string orgID, string fieldID)
		{
			JohnDeere_GetFieldOperations_Result retval = new JohnDeere_GetFieldOperations_Result();
			string encodedUserName = dataContext.ICRHttp.UrlEncode(UserName);
			string url = BaseURL + string.Format(@"/api1/JohnDeere/Get_JD_FieldOperations?username={0}&passwordhash={1}",
				encodedUserName, Password);
			try
			{
				ServerSync_JohnDeere_GetFieldOperations_Request_V1 payload = new ServerSync_JohnDeere_GetFieldOperations_Request_V1();
				payload.CompanyID = companyID;
				payload.OrgID = orgID;
				payload.FieldID = fieldID;

				PostRequestResult result = dataContext.PostRequest<ServerSync_JohnDeere_GetFieldOperations_Result_V1>(url, payload, false, false, false);
				ServerSync_JohnDeere_GetFieldOperations_Result_V1 serverResult = (ServerSync_JohnDeere_GetFieldOperations_Result_V1)result.Result;

				retval.Errors = !serverResult.Success;
				retval.ErrorMessage = serverResult.ErrorMessage;
				retval.Result = serverResult;
			}
			catch (Exception ex)
			{
				retval.Errors = true;
				retval.ErrorMessage = ex.ToString();
				dataContext.Logger.Error("CropRecordsServer-JohnDeereGetFieldOperations Error:" + ex.ToString());
			}

			return retval;
		}

		/// <summary>
		/// Lists the fields under one JD farm. jdOrgID and jdFarmID are sent in the body as JDOrgID
		/// and JDFarmID.
		/// </summary>
		public async Task<JohnDeere_GetFields_Result> JohnDeereGetFields(string UserName, string Password, Guid companyID, string jdOrgID, string jdFarmID)
		{
			JohnDeere_GetFields_Result retval = new JohnDeere_GetFields_Result();
			string encodedUserName = dataContext.ICRHttp.UrlEncode(UserName);
			string url = BaseURL + string.Format(@"/api1/JohnDeere/Get_JD_Fields?username={0}&passwordhash={1}",
				encodedUserName, Password);
			try
			{
				ServerSync_JohnDeere_GetFields_Request_V1 payload = new ServerSync_JohnDeere_GetFields_Request_V1();
				payload.CompanyID = companyID;
				payload.JDOrgID = jdOrgID;
				payload.JDFarmID = jdFarmID;

				PostRequestResult result = dataContext.PostRequest<ServerSync_JohnDeere_GetFields_Result_V1>(url, payload, false, false, false);
				ServerSync_JohnDeere_GetFields_Result_V1 serverResult = (ServerSync_JohnDeere_GetFields_Result_V1)result.Result;

				retval.Errors = !serverResult.Success;
				retval.ErrorMessage = serverResult.ErrorMessage;
				retval.Result = serverResult;
			}
			catch (Exception ex)
			{
				retval.Errors = true;
				retval.ErrorMessage = ex.ToString();
				dataContext.Logger.Error("CropRecordsServer-JohnDeereGetFields Error:" + ex.ToString());
			}

			return retval;
		}

		/// <summary>
		/// Fetches the login URL for the company. It is the only method here that awaits, using
		/// PostRequestAsync with ConfigureAwait(false), so the code after the await may continue on
		/// a thread-pool thread instead of the caller's context.
		/// </summary>
		public async Task<JohnDeere_GetLoginURL_Result> JohnDeereGetLoginURL(string UserName, string Password, Guid companyID)
		{
			JohnDeere_GetLoginURL_Result retval = new JohnDeere_GetLoginURL_Result();
			string encodedUserName = dataContext.ICRHttp.UrlEncode(UserName);
			string url = BaseURL + string.Format(@"/api1/JohnDeere/Get_JD_LoginURL?username={0}&passwordhash={1}", encodedUserName, Password);
			try
			{
				ServerSync_JohnDeere_GetLoginURL_Request_V1 payload = new ServerSync_JohnDeere_GetLoginURL_Request_V1();
				payload.CompanyID = companyID;

				PostRequestResult result = await dataContext.PostRequestAsync<ServerSync_JohnDeere_GetLoginURL_Result_V1>(url, payload, false, false, false).ConfigureAwait(false);
				ServerSync_JohnDeere_GetLoginURL_Result_V1 serverResult = (ServerSync_JohnDeere_GetLoginURL_Result_V1)result.Result;

				// Failure is judged from the message, not from a Success flag. An empty string
				// gives Errors false, while any other text, or a null ErrorMessage, gives Errors
				// true, because null != "" is true in C#.
				retval.Errors = serverResult.ErrorMessage != "";
				retval.ErrorMessage = serverResult.ErrorMessage;
				retval.LoginURL = serverResult.LoginURL;
			}
			catch (Exception ex)
			{
				retval.Errors = true;
				retval.ErrorMessage = ex.ToString();
				dataContext.Logger.Error("CropRecordsServer-JohnDeereGetLoginURL Error:" + ex.ToString());
			}

			return retval;
		}

		/// <summary>
		/// Lists the machines of one organization; orgID travels as JDOrgID in the body next to
		/// companyID.
		/// </summary>
		public async Task<JohnDeere_GetMachines_Result> JohnDeereGetMachines(string UserName, string Password, Guid companyID, string orgID)
		{
			JohnDeere_GetMachines_Result retval = new JohnDeere_GetMachines_Result();
			string encodedUserName = dataContext.ICRHttp.UrlEncode(UserName);
			string url = BaseURL + string.Format(@"/api1/JohnDeere/Get_JD_Machines?username={0}&passwordhash={1}",
				encodedUserName, Password);
			try
			{
				ServerSync_JohnDeere_GetMachines_Request_V1 payload = new ServerSync_JohnDeere_GetMachines_Request_V1();
				payload.CompanyID = companyID;
				payload.JDOrgID = orgID;

				PostRequestResult result = dataContext.PostRequest<ServerSync_JohnDeere_GetMachines_Result_V1>(url, payload, false, false, false);
				ServerSync_JohnDeere_GetMachines_Result_V1 serverResult = (ServerSync_JohnDeere_GetMachines_Result_V1)result.Result;

				retval.Errors = !serverResult.Success;
				retval.ErrorMessage = serverResult.ErrorMessage;
				retval.Result = serverResult;
			}
			catch (Exception ex)
			{
				retval.Errors = true;
				retval.ErrorMessage = ex.ToString();
				dataContext.Logger.Error("CropRecordsServer-JohnDeereGetMachines Error:" + ex.ToString());
			}

			return retval;
		}

		/// <summary>
		/// Downloads a map layer image to destinationFilePath. The company and map layer IDs are
		/// query parameters, and the download's boolean outcome sets Errors.
		/// </summary>
		public async Task<JohnDeere_GetMapLayerImage_Result> JohnDeereGetMapLayerImage(string UserName, string Password, Guid companyID
		                                                                               , string mapLayerID, FilePathApp destinationFilePath)
		{
			JohnDeere_GetMapLayerImage_Result retval = new JohnDeere_GetMapLayerImage_Result();
			string encodedUserName = dataContext.ICRHttp.UrlEncode(UserName);
			string url = BaseURL + string.Format(@"/api1/JohnDeere/Get_JD_MapLayerImage?username={0}&passwordhash={1}&companyid={2}&maplayerid={3}"
			                                     , encodedUserName, Password, companyID.ToString(), mapLayerID);
			try
			{
				// As in the other downloads, a false return sets Errors true with no ErrorMessage.
				retval.Errors = !dataContext.DownloadFile(url, destinationFilePath);
			}
			catch (Exception ex)
			{
				retval.Errors = true;
				retval.ErrorMessage = ex.ToString();
				dataContext.Logger.Error("CropRecordsServer-JohnDeereGetMapLayerImage Error:" + ex.ToString());
			}

			return retval;
		}

		/// <summary>
		/// Downloads a map layer as KMZ to destinationFilePath. It is built and reported the same
		/// way as the image download, but targets the Get_JD_MapLayerKMZ endpoint.
		/// </summary>
		public async Task<JohnDeere_GetMapLayerKMZ_Result> JohnDeereGetMapLayerKMZ(string UserName, string Password, Guid companyID
		                                                                            , string mapLayerID, FilePathApp destinationFilePath)
		{
			JohnDeere_GetMapLayerKMZ_Result retval = new JohnDeere_GetMapLayerKMZ_Result();
			string encodedUserName = dataContext.ICRHttp.UrlEncode(UserName);
			string url = BaseURL + string.Format(@"/api1/JohnDeere/Get_JD_MapLayerKMZ?username={0}&passwordhash={1}&companyid={2}&maplayerid={3}"
			                                     , encodedUserName, Password, companyID.ToString(), mapLayerID);
			try
			{
				retval.Errors = !dataContext.DownloadFile(url, destinationFilePath);
			}
			catch (Exception ex)
			{
				retval.Errors = true;
				retval.ErrorMessage = ex.ToString();
				dataContext.Logger.Error("CropRecordsServer-JohnDeereGetMapLayerKMZ Error:" + ex.ToString());
			}

			return retval;
		}

		/// <summary>
		/// Lists map layer summaries for one field of an organization, sending companyID, orgID and
		/// fieldID in the body and returning the server reply in Result.
		/// </summary>
		public async Task<JohnDeere_GetMapLayerSummaries_Result> JohnDeereGetMapLayerSummaries(string UserName, string Password, Guid companyID
		                                                                                        , string orgID, string fieldID)
		{
			JohnDeere_GetMapLayerSummaries_Result retval = new JohnDeere_GetMapLayerSummaries_Result();
			string encodedUserName = dataContext.ICRHttp.UrlEncode(UserName);
			string url = BaseURL + string.Format(@"/api1/JohnDeere/Get_JD_MapLayerSummaries?username={0}&passwordhash={1}",
				encodedUserName, Password);
			try
			{
				ServerSync_JohnDeere_GetMapLayerSummaries_Request_V1 payload = new ServerSync_JohnDeere_GetMapLayerSummaries_Request_V1();
				payload.CompanyID = companyID;
				payload.OrgID = orgID;
				payload.FieldID = fieldID;

				PostRequestResult result = dataContext.PostRequest<ServerSync_JohnDeere_GetMapLayerSummaries_Result_V1>(url, payload, false, false, false);
				ServerSync_JohnDeere_GetMapLayerSummaries_Result_V1 serverResult = (ServerSync_JohnDeere_GetMapLayerSummaries_Result_V1)result.Result;

				retval.Errors = !serverResult.Success;
				retval.ErrorMessage = serverResult.ErrorMessage;
				retval.Result = serverResult;
			}
			catch (Exception ex)
			{
				retval.Errors = true;
				retval.ErrorMessage = ex.ToString();
				dataContext.Logger.Error("CropRecordsServer-JohnDeereGetMapLayerSummaries Error:" + ex.ToString());
			}

			return retval;
		}

		/// <summary>
		/// Lists the map layers under one map layer summary. The summary ID, org ID and company ID
		/// go in the body, and Errors follows the reply's Success flag.
		/// </summary>
		public async Task<JohnDeere_GetMapLayers_Result> JohnDeereGetMapLayers(string UserName, string Password, Guid companyID, string orgID, string mapLayerSummaryID)
		{
			JohnDeere_GetMapLayers_Result retval = new JohnDeere_GetMapLayers_Result();
			string encodedUserName = dataContext.ICRHttp.UrlEncode(UserName);
			string url = BaseURL + string.Format(@"/api1/JohnDeere/Get_JD_MapLayers?username={0}&passwordhash={1}", encodedUserName, Password);
			try
			{
				ServerSync_JohnDeere_GetMapLayers_Request_V1 payload = new ServerSync_JohnDeere_GetMapLayers_Request_V1();
				payload.CompanyID = companyID;
				payload.MapLayerSummaryID = mapLayerSummaryID;
				payload.OrgID = orgID;

				PostRequestResult result = dataContext.PostRequest<ServerSync_JohnDeere_GetMapLayers_Result_V1>(url, payload, false, false, false);
				ServerSync_JohnDeere_GetMapLayers_Result_V1 serverResult = (ServerSync_JohnDeere_GetMapLayers_Result_V1)result.Result;

				retval.Errors = !serverResult.Success;
				retval.ErrorMessage = serverResult.ErrorMessage;
				retval.Result = serverResult;
			}
			catch (Exception ex)
			{
				retval.Errors = true;
				retval.ErrorMessage = ex.ToString();
				dataContext.Logger.Error("CropRecordsServer-JohnDeereGetMapLayers Error:" + ex.ToString());
			}

			return retval;
		}
	}
}
