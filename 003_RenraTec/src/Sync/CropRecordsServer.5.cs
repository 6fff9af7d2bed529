/*
 * Wraps calls to the remote sync and company web API for the client. Each method except
 * GenerateSetupFileDownloadPath builds a URL whose query string carries the encoded user, the
 * password hash, the client device ID and, in most methods, the client version. It then sends the
 * request through the shared dataContext as a GET, or as a POST with a typed request body. It
 * copies the transport response's Errors, ErrorMessage and typed Result onto its own result
 * object, so callers check the Errors flag instead of catching exceptions. Exceptions thrown
 * inside each try block become Errors = true with the exception text and are logged through
 * dataContext.Logger. Argument encoding and URL formatting happen before the try, are not guarded,
 * and can still throw to the caller. The methods only read dataContext and the base URL members,
 * so no call order is needed among them.
 */
using RenraTec.Models;
using NLog;
using System;
using System.Collections.Generic;
using System.Web;
using System.Threading.Tasks;
using RenraTec;
using System.Globalization;
using RenraTec.Http;

namespace RenraTec.Sync
{
    public partial class CropRecordsServer
    {

        /// <summary>
        /// Asks the API for one farm company by its ID. The URL is built on ApiURL with a path that
        /// has no /api1 segment, while most other calls here use BaseURL plus an explicit /api1. A
        /// change to either base member therefore affects different groups of methods.
        /// </summary>
        public FarmManagement_GetFarmCompany_Result FarmManagement_GetFarmCompany(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, Guid companyID)
        {
            var retval = new FarmManagement_GetFarmCompany_Result();

            // The user GUID and the client version are URL-encoded before they go into the query
            // string, so characters such as '&' or spaces in the version text cannot break the
            // parameter list.
            var username = dataContext.ICRHttp.UrlEncode(userID.ToString());
            var cdv = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);

            // clientDeviceID.ToString() runs outside the try block. A null device ID therefore
            // throws NullReferenceException straight to the caller instead of producing an error
            // result.
            var url = ApiURL + string.Format("/FarmManagement/FarmManagementGetFarmCompany?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", username, password, clientDeviceID.ToString(), cdv);

            try
            {
                var call = new ServerSync_FarmManagement_GetFarmCompany_Request_V1();
                call.CompanyID = companyID;

                // The generic argument selects the type the reply is read as. Result is then cast
                // back to that type, and a reply of any other type makes the cast throw into the
                // catch block below.
                var response = dataContext.PostRequest<ServerSync_FarmManagement_GetFarmCompany_Result_V1>(url, call);

                var result = (ServerSync_FarmManagement_GetFarmCompany_Result_V1)response.Result;
                // Errors and ErrorMessage are copied even when Result holds a value, so a caller
                // must check Errors before trusting Result.
                retval.Errors = response.Errors;
                retval.ErrorMessage = response.ErrorMessage;
                retval.Result = result;
            }
            catch (Exception ex)
            {
                // Any failure inside the try, including a failed cast, becomes Errors = true with
                // the full exception text from ToString (type, message and stack trace). The
                // failure is also logged, and the method does not rethrow.
                retval.Errors = true;
                retval.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-FarmManagement_GetFarmCompany Error:" + ex.ToString());
            }

            return retval;

        }


        /// <summary>
        /// Sends a farm ID and a company ID together in one POST to the consultant-group access
        /// endpoint. This endpoint is reached through BaseURL with an explicit /api1 segment rather
        /// than through ApiURL.
        /// </summary>
        public FarmManagement_GrantAccessToConsultantGroup_Result FarmManagement_GrantAccessToConsultantGroup(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, Guid farmID, Guid companyID)
        {
            var retval = new FarmManagement_GrantAccessToConsultantGroup_Result();

            var username = dataContext.ICRHttp.UrlEncode(userID.ToString());
            var cdv = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);

            var url = BaseURL + string.Format("/api1/FarmManagement/FarmManagementGrantAccessToConsultantGroup?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", username, password, clientDeviceID.ToString(), cdv);

            try
            {
                var call = new ServerSync_FarmManagement_GrantAccessToConsultantGroup_Request_V1();
                // Both IDs travel in the request body, not in the query string. The URL therefore
                // varies only in its credential and device fields.
                call.FarmID = farmID;
                call.CompanyID = companyID;

                // Like the other FarmManagement call, this POST passes only the URL and the body.
                // It takes PostRequest's defaults rather than the named log and compress options
                // used further down.
                var response = dataContext.PostRequest<ServerSync_FarmManagement_GrantAccessToConsultantGroup_Result_V1>(url, call);

                var result = (ServerSync_FarmManagement_GrantAccessToConsultantGroup_Result_V1)response.Result;
                retval.Errors = response.Errors;
                retval.ErrorMessage = response.ErrorMessage;
                retval.Result = result;
            }
            catch (Exception ex)
            {
                retval.Errors = true;
                retval.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-FarmManagement_GrantAccessToConsultantGroup Error:" + ex.ToString());
            }

            return retval;
        }

        /// <summary>
        /// Asks the server, by a GET with no body, whether farm subscriptions are complete, and
        /// reads the reply as a string.
        /// </summary>
        public FarmSubscriptionCompletionResult FarmSubscriptionsComplete(Guid userID, string password, string clientDeviceID, string clientDeviceVersion)
        {
            var retval = new FarmSubscriptionCompletionResult();

            var username = dataContext.ICRHttp.UrlEncode(userID.ToString());
            var cdv = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
            // clientDeviceID goes to string.Format directly. A null value formats as an empty
            // string here rather than throwing, unlike the methods that call ToString() on it.
            var url = BaseURL + string.Format("/api1/Sync/FarmSubscriptionsComplete?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", username, password, clientDeviceID, cdv);

            try
            {

                var response = dataContext.GetRequest<string>(url);

                // This is an exact, case-sensitive string comparison. A reply of "true" sets
                // Complete, while "True", " true" or a null Result leave Complete as the new
                // result object holds it. Casting a null object to string does not throw.
                if ((string)response.Result == "true")
                {
                    retval.Complete = true;
                }

                // Complete and Errors are set independently of each other, so callers should read
                // both fields.
                retval.Errors = response.Errors;
                retval.ErrorMessage = response.ErrorMessage;

            }
            catch (Exception ex)
            {
                retval.Errors = true;
                retval.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-FarmSubscriptionsComplete Error:" + ex.ToString());
            }

            return retval;
        }

        /// <summary>
        /// Uploads a batch of topic archive change requests in one POST and returns the server's
        /// result for the batch. The caller's list object is placed into the request by reference,
        /// and this method neither copies nor checks it.
        /// </summary>
        public FileSyncSubmitTopicArchiveChangesResult FileSyncSubmitTopicArchiveChanges(Guid userID, string PasswordHash, string ClientDeviceID, string ClientDeviceVersion, List<FileSyncTopicArchiveChangeRequest_V1> Requests)
        {

            FileSyncSubmitTopicArchiveChangesResult retval = new FileSyncSubmitTopicArchiveChangesResult();

            string username = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string cdv = dataContext.ICRHttp.UrlEncode(ClientDeviceVersion);
            string url = BaseURL + string.Format("/api1/FileSync/FileSyncSubmitTopicArchiveChanges?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}",
                username, PasswordHash, ClientDeviceID, cdv);

            try
            {

                var call = new FileSyncSubmitTopicArchiveChangesRequest_V1();
                call.Requests = Requests;

                // This POST passes two extra positional boolean arguments, false and true, to
                // PostRequest; their effect is defined by dataContext.
                var response = dataContext.PostRequest<FileSyncSubmitTopicArchiveChangesResult_V1>(url, call, false, true);

                retval.ErrorMessage = response.ErrorMessage;
                retval.Errors = response.Errors;

                // Result is assigned last. If this cast throws, Errors and ErrorMessage already
                // hold the response values, and the catch then overwrites them with true and the
                // exception text.
                retval.Result = (FileSyncSubmitTopicArchiveChangesResult_V1)response.Result;

            }
            catch (Exception ex)
            {
                retval.Errors = true;
                retval.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-FileSyncSubmitTopicArchiveChanges Error:" + ex.ToString());
            }

            return retval;

        }

        /// <summary>
        /// Follows the same flow as FileSyncSubmitTopicArchiveChanges but uses its own request,
        /// result and endpoint types. A change to one method's request or error handling usually
        /// needs the same change in the other.
        /// </summary>
        public FileSyncSubmitTopicChangesResult FileSyncSubmitTopicChanges(Guid userID, string PasswordHash, string ClientDeviceID, string ClientDeviceVersion, List<FileSyncTopicChangeRequest_V1> Requests)
        {

            FileSyncSubmitTopicChangesResult retval = new FileSyncSubmitTopicChangesResult();

            string username = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string cdv = dataContext.ICRHttp.UrlEncode(ClientDeviceVersion);
            string url = BaseURL + string.Format("/api1/FileSync/FileSyncSubmitTopicChanges?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}",
                username, PasswordHash, ClientDeviceID, cdv);

            try
            {

                var call = new FileSyncSubmitTopicChangesRequest_V1();
                call.Requests = Requests;

                var response = dataContext.PostRequest<FileSyncSubmitTopicChangesResult_V1>(url, call, false, true);

                retval.ErrorMessage = response.ErrorMessage;
                retval.Errors = response.Errors;

                retval.Result = (FileSyncSubmitTopicChangesResult_V1)response.Result;

            }
            catch (Exception ex)
            {
                retval.Errors = true;
                retval.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-FileSyncSubmitTopicChanges Error:" + ex.ToString());
            }

            return retval;

        }

        /// <summary>
        /// Builds a download URL for a Windows setup file without contacting the server. It reads
        /// the field _BaseURL directly rather than the BaseURL member the other methods use.
        /// Example: with _BaseURL B and file name Setup.exe, the result is B followed by
        /// /Updates/Windows/Setup.exe.
        /// </summary>
        public string GenerateSetupFileDownloadPath(Guid userID, string Password, string SetupFileName)
        {

            var username = dataContext.ICRHttp.UrlEncode(userID.ToString());
            var token = dataContext.ICRHttp.UrlEncode(SetupFileName);

            var retval = _BaseURL + string.Format("/Updates/Windows/{0}", SetupFileName);
            return retval;

            
        }

        /// <summary>
        /// Posts a request carrying a fixed access code literal and returns the admin e-mail data
        /// from the reply. The method's own parameters shape only the URL, not the request body.
        /// </summary>
        public GetAdminEmailResult GetAdminEmails(Guid userID, string password, string clientDeviceID, string clientDeviceVersion)
        {

            var retval = new GetAdminEmailResult();

            var username = dataContext.ICRHttp.UrlEncode(userID.ToString());
            var cdv = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);

            var url = BaseURL + string.Format("/api1/Admin/GetAdminEmails?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", username, password, clientDeviceID.ToString(), cdv);

            try
            {
                var request = new ServerSync_GetAdminEmailRequest_V1();
                request.accessCode = "ACCESS_CODE_PLACEHOLDER";

                var response = dataContext.PostRequest<ServerSync_GetAdminEmailResult_V1>(url, request);

                var result = (ServerSync_GetAdminEmailResult_V1)response.Result;
                retval.Errors = response.Errors;
                retval.ErrorMessage = response.ErrorMessage;
                retval.Result = result;
            }
            catch (Exception ex)
            {
                retval.Errors = true;
                retval.ErrorMessage = ex.ToString();
                // The log tag reads GetAdminEmail, in the singular, so a search of the log for
                // this call must use that form.
                dataContext.Logger.Error("CropRecordsServer-GetAdminEmail Error:" + ex.ToString());
            }

            return retval;

        }

        /// <summary>
        /// Requests an overview for a set of companies and one crop year. The URL carries no client
        /// device version. clientDeviceID arrives here as a Guid, so its ToString() cannot throw.
        /// </summary>
        public GetAdminWelsaRexBuilderOverviewResult GetAdminWelsaRexBuilderOverview(Guid userID, string password, Guid clientDeviceID, List<Guid> companyIDs, int cropYear)
        {

            var retval = new GetAdminWelsaRexBuilderOverviewResult();

            string username = dataContext.ICRHttp.UrlEncode(userID.ToString());

            // Guid.ToString() uses the default hyphenated form of 32 hex digits in groups of
            // 8-4-4-4-12, which needs no URL encoding.
            var url = BaseURL + string.Format("/api1/WelsaRexGeneration/GetAdminWelsaRexBuilderOverview?username={0}&passwordhash={1}&clientdeviceid={2}", username, password, clientDeviceID.ToString());

            try
            {

                var call = new ServerSync_GetAdminWelsaRexBuilderOverviewRequest_V1();
                // The company list is attached by reference, and the crop year travels in the body
                // as Year.
                call.CompanyIDs = companyIDs;
                call.Year = cropYear;

                var response = dataContext.PostRequest<ServerSync_GetAdminWelsaRexBuilderOverviewResult_V1>(url, call);

                var result = (ServerSync_GetAdminWelsaRexBuilderOverviewResult_V1)response.Result;
                retval.Errors = response.Errors;
                retval.ErrorMessage = response.ErrorMessage;
                retval.Result = result;

            }
            catch (Exception ex)
            {
                retval.Errors = true;
                retval.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-GetAdminWelsaRexBuilderOverview Error:" + ex.ToString());
            }

            return retval;
        }

        /// <summary>
        /// Fetches a page of queued changes through GetChanges3, filtered by category. The changes
        /// come back as raw strings for the caller to parse.
        /// </summary>
        public GetChangesByTypeResult GetChangesByType(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, int maxchanges, string queueseq, ChangesType changesType)
        {
            var retval = new GetChangesByTypeResult();

            var username = dataContext.ICRHttp.UrlEncode(userID.ToString());
            var cdv = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);

            // Only two enum values map to a filter. Any other ChangesType value falls through to
            // "both".
            var typechange = "both";
            if (changesType == ChangesType.GeneralInformation)
            {
                typechange = "generalinformation";
            }
            else if (changesType == ChangesType.UserSpecific)
            {
                typechange = "userspecific";
            }

            // maxchanges is formatted with the invariant culture so the number is plain digits in
            // every locale. Example: UserSpecific, 200 and queueseq "0" end the URL with
            // &maxchanges=200&queueseq=0&typeofchange=userspecific.
            var url = BaseURL + string.Format("/api1/Sync/GetChanges3?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}&maxchanges={4}&queueseq={5}&typeofchange={6}", username, password, clientDeviceID, cdv, maxchanges.ToString(CultureInfo.InvariantCulture), queueseq, typechange);

            try
            {
                var response = dataContext.GetRequest<List<string>>(url);
                // If the reply is not a List<string>, the cast throws and the catch reports it. A
                // null Result leaves Changes null, so callers should allow for that.
                retval.Changes = (List<string>)response.Result;
            }
            catch (Exception ex)
            {
                retval.Errors = true;
                retval.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-GetChangesByType Error:" + ex.ToString());
            }

            return retval;
        }

        /// <summary>
        /// Fetches changes for one object type through GetSingleTableChanges2. queueseq,
        /// maxqueueseq and objecttype are placed into the query exactly as passed in.
        /// </summary>
        public GetChangesResult GetChangesForSingleTable(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, int maxchanges, string queueseq, string maxqueueseq, string objecttype)
        {
            var retval = new GetChangesResult();

            var username = dataContext.ICRHttp.UrlEncode(userID.ToString());
            var cdv = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);

            // maxchanges uses the invariant culture here as in GetChangesByType, so a value of
            // 1000 is sent as "1000" and never with a locale group separator.
            var url = BaseURL + string.Format("/api1/Sync/GetSingleTableChanges2?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}&maxchanges={4}&queueseq={5}&maxqueueseq={6}&objecttype={7}", username, password, clientDeviceID, cdv, maxchanges.ToString(CultureInfo.InvariantCulture), queueseq, maxqueueseq, objecttype);
            
            try
            {
                var response = dataContext.GetRequest<List<string>>(url);
                retval.Changes = (List<string>)response.Result;
            }
            catch (Exception ex)
            {
                retval.Errors = true;
                retval.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-GetChangesForSingleTable Error:" + ex.ToString());
            }

            return retval;
        }

        /// <summary>
        /// Fetches changes without a category filter through GetChanges2. It takes the same paging
        /// arguments as GetChangesByType but sends no typeofchange parameter.
        /// </summary>
        public GetChangesResult GetChanges(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, int maxchanges, string queueseq)
        {
            var retval = new GetChangesResult();

            var username = dataContext.ICRHttp.UrlEncode(userID.ToString());
            var cdv = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
            
            var url = BaseURL +string.Format("/api1/Sync/GetChanges2?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}&maxchanges={4}&queueseq={5}", username, password, clientDeviceID, cdv, maxchanges.ToString(CultureInfo.InvariantCulture), queueseq);
            
            try
            {
                // The reply is read as a list of strings, the same shape as the other change
                // fetches, so one parser can serve all three.
                var response = dataContext.GetRequest<List<string>>(url);
                retval.Changes = (List<string>)response.Result;
            }
            catch (Exception ex)
            {
                retval.Errors = true;
                retval.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-GetChanges Error:" + ex.ToString());
            }

            return retval;
        }

        /// <summary>
        /// Sends the device ID twice, once in the query string and once in the request body, to an
        /// endpoint under Login. It returns the server's typed reply for that device.
        /// </summary>
        public GetClientDeviceQueryRequestsResult GetClientDeviceQueries(Guid userID, string password, Guid clientDeviceID, string ClientDeviceVersion)
        {
            var retval = new GetClientDeviceQueryRequestsResult();

            string username = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string cdv = dataContext.ICRHttp.UrlEncode(ClientDeviceVersion);
            string url = BaseURL + string.Format("/api1/Login/GetClientDeviceQueries?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", username, password, clientDeviceID.ToString(), cdv);

            try
            {
                var request = new ServerSync_GetClientDeviceQueries_Request_V1();
                request.ClientDeviceID = clientDeviceID;

                // log: false and compress: true are passed by name. The company and device POSTs
                // here use these options, while the FarmManagement POSTs rely on PostRequest's
                // defaults.
                var response = dataContext.PostRequest<ServerSync_GetClientDeviceQueries_Result_V1>(url, request, log: false, compress: true);

                var result = (ServerSync_GetClientDeviceQueries_Result_V1)response.Result;
                retval.Errors = response.Errors;
                retval.ErrorMessage = response.ErrorMessage;
                retval.Result = result;
            }
            catch (Exception ex)
            {
                retval.Errors = true;
                retval.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-GetClientDeviceQueries Error:" + ex.ToString());
            }

            return retval;

        }

        /// <summary>
        /// Fetches the details of one AandL samples import for a company. Both IDs go in the POST
        /// body, and the endpoint sits under ApiURL.
        /// </summary>
        public GetCompanyAandLImportDetailsResult GetCompanyAandLImportDetails(Guid userID, string password, string clientDeviceID, string ClientDeviceVersion, Guid companyID, Guid companyAandLSamplesImportID)
        {
            var retval = new GetCompanyAandLImportDetailsResult();

            string username = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string cdv = dataContext.ICRHttp.UrlEncode(ClientDeviceVersion);
            string url = ApiURL + string.Format("/Company/GetCompanyAandLImportDetails?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", username, password, clientDeviceID.ToString(), cdv);

            try
            {
                var request = new ServerSync_GetCompanyAandLImportDetailsRequest_V1();
                request.CompanyID = companyID;
                request.CompanyAandLSamplesImportID = companyAandLSamplesImportID;

                var response = dataContext.PostRequest<ServerSync_GetCompanyAandLImportDetailsResult_V1>(url, request, log: false, compress: true);

                var result = (ServerSync_GetCompanyAandLImportDetailsResult_V1)response.Result;
                retval.Errors = response.Errors;
                retval.ErrorMessage = response.ErrorMessage;
                retval.Result = result;
            }
            catch (Exception ex)
            {
                retval.Errors = true;
                retval.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-GetCompanyAandLImportDetails Error:" + ex.ToString());
            }

            return retval;
        }

        /// <summary>
        /// initiateAandLDownload and maxImports are forwarded unchanged. This method applies no
        /// range check, so zero or negative counts reach the server as given.
        /// </summary>
        public GetCompanyAandLImportsResult GetCompanyAandLImports(Guid userID, string password, string clientDeviceID, string ClientDeviceVersion, Guid companyID, bool initiateAandLDownload, int maxImports)
        {
            var retval = new GetCompanyAandLImportsResult();

            string username = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string cdv = dataContext.ICRHttp.UrlEncode(ClientDeviceVersion);
            string url = ApiURL + string.Format("/Company/GetCompanyAandLImports?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", username, password, clientDeviceID.ToString(), cdv);

            try
            {
                var request = new ServerSync_GetCompanyAandLImportsRequest_V1();
                request.CompanyID = companyID;
                request.InitiateAandLDownload = initiateAandLDownload;
                request.MaxImports = maxImports;

                var response = dataContext.PostRequest<ServerSync_GetCompanyAandLImportsResult_V1>(url, request, log: false, compress: true);

                var result = (ServerSync_GetCompanyAandLImportsResult_V1)response.Result;
                retval.Errors = response.Errors;
                retval.ErrorMessage = response.ErrorMessage;
                retval.Result = result;
            }
            catch (Exception ex)
            {
                retval.Errors = true;
                retval.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-GetCompanyAandLImports Error:" + ex.ToString());
            }

            return retval;
        }

        /// <summary>
        /// Fetches a company's AandL settings with only the company ID in the body. The method uses
        /// the same ApiURL base as the other AandL calls.
        /// </summary>
        public GetCompanyAandLSettingsResult GetCompanyAandLSettings(Guid userID, string password, string clientDeviceID, string ClientDeviceVersion, Guid companyID)
        {
            var retval = new GetCompanyAandLSettingsResult();

            string username = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string cdv = dataContext.ICRHttp.UrlEncode(ClientDeviceVersion);
            string url = ApiURL + string.Format("/Company/GetCompanyAandLSettings?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", username, password, clientDeviceID.ToString(), cdv);

            try
            {
                var request = new ServerSync_GetCompanyAandLSettingsRequest_V1();
                request.CompanyID = companyID;

                var response = dataContext.PostRequest<ServerSync_GetCompanyAandLSettingsResult_V1>(url, request, log: false, compress: true);

                var result = (ServerSync_GetCompanyAandLSettingsResult_V1)response.Result;
                retval.Errors = response.Errors;
                retval.ErrorMessage = response.ErrorMessage;
                retval.Result = result;
            }
            catch (Exception ex)
            {
                retval.Errors = true;
                retval.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-GetCompanyAandLSettings Error:" + ex.ToString());
            }

            return retval;
        }

        /// <summary>
        /// Takes no company argument and sends Guid.Empty as the request's CompanyID, so every call
        /// of this method sends the same body.
        /// </summary>
        public GetCompanyAffiliatesResult GetCompanyAffiliates(Guid userID, string password, string clientDeviceID, string clientDeviceVersion)
        {
            var retval = new GetCompanyAffiliatesResult();

            string username = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string cdv = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
            string url = BaseURL + string.Format("/api1/Company/GetCompanyAffiliates?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", username, password, clientDeviceID.ToString(), cdv);

            try
            {
                var request = new ServerSync_GetCompanyAffiliatesRequest_V1();
                request.CompanyID = Guid.Empty;

                var response = dataContext.PostRequest<ServerSync_GetCompanyAffiliatesResult_V1>(url, request, log: false, compress: true);

                var result = (ServerSync_GetCompanyAffiliatesResult_V1)response.Result;
                retval.Errors = response.Errors;
                retval.ErrorMessage = response.ErrorMessage;
                retval.Result = result;
            }
            catch (Exception ex)
            {
                retval.Errors = true;
                retval.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-GetCompanyAffiliates Error:" + ex.ToString());
            }

            return retval;
        }

        /// <summary>
        /// Fetches the details of one Agvise samples export. Unlike the AandL group, the Agvise
        /// calls are built on BaseURL with an explicit /api1 segment.
        /// </summary>
        public GetCompanyAgviseExportDetailsResult GetCompanyAgviseExportDetails(Guid userID, string password, string clientDeviceID, string ClientDeviceVersion, Guid companyID, Guid companyAgviseSamplesExportID)
        {
            var retval = new GetCompanyAgviseExportDetailsResult();

            string username = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string cdv = dataContext.ICRHttp.UrlEncode(ClientDeviceVersion);
            string url = BaseURL + string.Format("/api1/Company/GetCompanyAgviseExportDetails?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", username, password, clientDeviceID.ToString(), cdv);

            try
            {
                var request = new ServerSync_GetCompanyAgviseExportDetailsRequest_V1();
                request.CompanyID = companyID;
                request.CompanyAgviseSamplesExportID = companyAgviseSamplesExportID;

                var response = dataContext.PostRequest<ServerSync_GetCompanyAgviseExportDetailsResult_V1>(url, request, log: false, compress: true);

                var result = (ServerSync_GetCompanyAgviseExportDetailsResult_V1)response.Result;
                retval.Errors = response.Errors;
                retval.ErrorMessage = response.ErrorMessage;
                retval.Result = result;
            }
            catch (Exception ex)
            {
                retval.Errors = true;
                retval.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-GetCompanyAgviseExportDetails Error:" + ex.ToString());
            }

            return retval;
        }

        /// <summary>
        /// maxExports is forwarded unchanged with no range check, the same way
        /// GetCompanyAgviseExports' AandL counterpart handles maxImports.
        /// </summary>
        public GetCompanyAgviseExportsResult GetCompanyAgviseExports(Guid userID, string password, string clientDeviceID, string ClientDeviceVersion, Guid companyID, int maxExports)
        {
            var retval = new GetCompanyAgviseExportsResult();

            string username = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string cdv = dataContext.ICRHttp.UrlEncode(ClientDeviceVersion);
            string url = BaseURL + string.Format("/api1/Company/GetCompanyAgviseExports?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", username, password, clientDeviceID.ToString(), cdv);

            try
            {
                var request = new ServerSync_GetCompanyAgviseExportsRequest_V1();
                request.CompanyID = companyID;
                request.MaxExports = maxExports;

                var response = dataContext.PostRequest<ServerSync_GetCompanyAgviseExportsResult_V1>(url, request, log: false, compress: true);

                var result = (ServerSync_GetCompanyAgviseExportsResult_V1)response.Result;
                retval.Errors = response.Errors;
                retval.ErrorMessage = response.ErrorMessage;
                retval.Result = result;
            }
            catch (Exception ex)
            {
                retval.Errors = true;
                retval.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-GetCompanyAgviseExports Error:" + ex.ToString());
            }

            return retval;
        }

        /// <summary>
        /// Fetches a company's Agvise settings with only the company ID in the body, through the
        /// same BaseURL route as the other Agvise calls.
        /// </summary>
        public GetCompanyAgviseSettingsResult GetCompanyAgviseSettings(Guid userID, string password, string clientDeviceID, string ClientDeviceVersion, Guid companyID)
        {
            var retval = new GetCompanyAgviseSettingsResult();

            string username = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string cdv = dataContext.ICRHttp.UrlEncode(ClientDeviceVersion);
            string url = BaseURL + string.Format("/api1/Company/GetCompanyAgviseSettings?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", username, password, clientDeviceID.ToString(), cdv);

            try
            {
                var request = new ServerSync_GetCompanyAgviseSettingsRequest_V1();
                request.CompanyID = companyID;

                var response = dataContext.PostRequest<ServerSync_GetCompanyAgviseSettingsResult_V1>(url, request, log: false, compress: true);

                var result = (ServerSync_GetCompanyAgviseSettingsResult_V1)response.Result;
                retval.Errors = response.Errors;
                retval.ErrorMessage = response.ErrorMessage;
                retval.Result = result;
            }
            catch (Exception ex)
            {
                retval.Errors = true;
                retval.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-GetCompanyAgviseSettings Error:" + ex.ToString());
            }

            return retval;
        }


        /// <summary>
        /// Unlike the other methods, this one is asynchronous and encodes a user name string rather
        /// than a user GUID. Exceptions thrown before or during the awaited call fault nothing.
        /// Those inside the try become an error result, while those before it fault the returned
        /// task instead of throwing synchronously.
        /// </summary>
        public async Task<GetCompanyCertificationsResult> GetCompanyCertifications(string userName, string password, string clientDeviceID, string ClientDeviceVersion, Guid companyID)
        {
            var retval = new GetCompanyCertificationsResult();

            string username = dataContext.ICRHttp.UrlEncode(userName);
            string cdv = dataContext.ICRHttp.UrlEncode(ClientDeviceVersion);
            string url = ApiURL + string.Format("/Company/GetCompanyCertifications?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", username, password, clientDeviceID.ToString(), cdv);

            try
            {
                var request = new ServerSync_GetCompanyCertificationsRequest_V1();
                // The single companyID is sent in the request's CompanyOrFarmID field.
                request.CompanyOrFarmID = companyID;
                // Awaiting PostRequestAsync means an exception from the transport surfaces at this
                // line and lands in the catch below.
                var response = await dataContext.PostRequestAsync<ServerSync_GetCompanyCertificationsResult_V1>(url, request, log: false, compress: true);
                var result = (ServerSync_GetCompanyCertificationsResult_V1)response.Result;
                retval.Errors = response.Errors;
                retval.ErrorMessage = response.ErrorMessage;
                retval.Result = result;
            }
            catch (Exception ex)
            {
                retval.Errors = true;
                retval.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-GetCompanyCertifications Error:" + ex.ToString());
            }

            return retval;
        }

        /// <summary>
        /// Synchronous batch form of the certification lookup. It uses the same ApiURL route family
        /// as GetCompanyCertifications but sends a set of IDs.
        /// </summary>
        public GetCompaniesAndCertificationsResult GetCompaniesAndCertifications(string userName, string password, string clientDeviceID, string ClientDeviceVersion, HashSet<Guid> companyIDs)
        {
            var retval = new GetCompaniesAndCertificationsResult();

            string username = dataContext.ICRHttp.UrlEncode(userName);
            string cdv = dataContext.ICRHttp.UrlEncode(ClientDeviceVersion);
            string url = ApiURL + string.Format("/Company/GetCompaniesAndCertifications?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", username, password, clientDeviceID.ToString(), cdv);

            try
            {
                var request = new ServerSync_GetCompaniesAndCertificationsRequest_V1();
                // A null companyIDs throws NullReferenceException at this foreach, and the catch
                // turns that into an error result. Because the input is a HashSet, no ID is added
                // twice, and an empty set adds none.
                foreach (var item in companyIDs)
                {
                    request.CompanyOrFarmIDs.Add(item);
                }

                var response = dataContext.PostRequest<ServerSync_GetCompaniesAndCertificationsResult_V1>(url, request, log: false, compress: true);

                var result = (ServerSync_GetCompaniesAndCertificationsResult_V1)response.Result;
                retval.Errors = response.Errors;
                retval.ErrorMessage = response.ErrorMessage;
                retval.Result = result;
            }
            catch (Exception ex)
            {
                retval.Errors = true;
                retval.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-GetCompaniesAndCertifications Error:" + ex.ToString());
            }

            return retval;

        }


    }
}
