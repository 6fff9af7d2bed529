/*
 * Wraps the crop-records web service for the client app. Each public method turns its arguments
 * into a query string on the server URL, sends a request through the shared data context, and
 * turns the reply into a small result object or a download or upload status. The constructor must
 * run first, because it fixes the base URL and derives the API root that later calls build on.
 * Most calls post a typed request object and copy the transport's Errors and ErrorMessage across,
 * while the Crop Intelligence calls judge success from the reply body instead. Most calls wrap the
 * request in a try block that logs any exception through the context's logger and reports failure
 * instead of throwing. Work done before that block, such as building the URL, can still throw to
 * the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using RenraTec.Http;
using RenraTec.Models;

namespace RenraTec.Sync
{
    public partial class CropRecordsServer
    {
        /// <summary>
        /// Holds an empty string only until the constructor replaces it with the server's base URL.
        /// Every URL in this class starts from this value, either directly or through apiURL.
        /// </summary>
        private string _BaseURL = "";

        /// <summary>
        /// Stores the data context, whose HTTP helper, logger, file helpers and request methods
        /// every later call relies on, and caches the base URL from serverInfo.
        /// </summary>
        public CropRecordsServer(RenraTec.Models.ICRDataContext dataContext, ServerInfo serverInfo)
        {
            this.dataContext = dataContext;
            this._BaseURL = serverInfo.BaseURL;

            // The API root is the base plus '/api' when the base contains 'localhost' in any
            // letter case, because ToLower makes 'LocalHost' match too. Otherwise it is the base
            // plus '/api1', so a base ending in 'server:8080' yields 'server:8080/api1'. Only
            // methods that build on ApiURL follow this switch; methods that append '/api1/...' to
            // BaseURL keep using api1 even against localhost.
            apiURL = _BaseURL + "/";
            //ok so if it's local we're going to call this the 'api' instead so we can test what apps pointed at staging are doing with our 'working' localhost instance
            //this has led to a LOT of confusion in the past where i don't know what version of the server api i'm hitting so this resolves that i believe?
            //i don't know why i never did before actually, this feels like an 'easy' thing to forget in testing and then you go, 'why didn't that work??' and then
            //you realize you were still pointed at staging when you thought you were pointed at local!
            apiURL += _BaseURL.ToLower().Contains("localhost") ? "api" : "api1";
        }

        /// <summary>
        /// Returns the base URL exactly as passed in. The paths appended to it in this class start
        /// with '/'.
        /// </summary>
        public string BaseURL
        {
            get
            {
                return _BaseURL;
            }
        }

        /// <summary>
        /// Returns the root derived in the constructor, which ends in 'api' or 'api1'. Callers
        /// append paths that begin with '/'.
        /// </summary>
        public string ApiURL
        {
            get
            {
                return apiURL;
            }
        }

        /// <summary>
        /// Sends a GET with the credentials and device identity in the query string and blocks the
        /// calling thread on .Result until the reply arrives. Any reply other than the literal text
        /// 'Errors' counts as success, so a null or empty reply also returns true. False comes only
        /// from that text or from an exception, which is logged.
        /// </summary>
        public bool DecommissionClientDevice(Guid userID, string password, string clientDeviceID, string clientDeviceVersion)
        {
            bool retval = false;
            string userNameEncoded = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string clientDeviceVersionEncoded = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
            // The user ID and version are URL-encoded, but the password hash and device ID go into
            // the query as given, so those two must already be URL-safe.
            string url = BaseURL + string.Format(
                "/api1/Sync/DecommissionClientDevice?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}"
                , userNameEncoded
                , password
                , clientDeviceID
                , clientDeviceVersionEncoded);

            try
            {
                string result = (string)dataContext.GetRequest<string>(url, false, 0).Result;

                if (result != "Errors")
                {
                    retval = true;
                }

            }
            catch (Exception e)
            {
                retval = false;
                dataContext.Logger.Error("CropRecordsServer-DecommissionClientDevice Error:" + e.ToString());
            }

            return retval;
        }

        /// <summary>
        /// Asks the server to create a user under the given farm, authenticating with the caller's
        /// credentials plus the fixed accesskey value in the URL. Transport errors are copied from
        /// the post result.
        /// </summary>
        public CreateFarmUserAccountResult CreateFarmUserAccount(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, Guid farmID, string newUserEmail, string newUserPassword, string newUserPasswordHash, bool isFarmer, string firstName, string lastName, bool autoEmail, bool showInDirectory)
        {
            CreateFarmUserAccountResult retval = new CreateFarmUserAccountResult();
            string userNameEncoded = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string clientDeviceVersionEncoded = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
            string url = BaseURL + string.Format(
                "/api1/Farm/CreateFarmUserAccount?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}&accesskey={4}"
                , userNameEncoded
                , password
                , clientDeviceID.ToString()
                , clientDeviceVersionEncoded, "FARM_USER_ACCESS_KEY");

            try
            {
                ServerSync_CreateFarmUserRequest_V1 r = new ServerSync_CreateFarmUserRequest_V1();

                r.FarmID = farmID;
                // Contact fields that this call does not collect are sent as empty strings rather
                // than left unset.
                r.AddressLine1 = "";
                r.AddressLine2 = "";
                r.BusinessPhone = "";
                r.Cellular = "";
                r.City = "";
                r.Email1 = newUserEmail;
                r.Email2 = "";
                r.Fax = "";
                r.FirstName = firstName;
                r.HomePhone = "";
                r.LastName = lastName;
                // The body carries both the new user's plain password and its hash. The new user's
                // email also serves as the user name.
                r.Password = newUserPassword;
                r.PasswordHash = newUserPasswordHash;
                r.PostalCode = "";
                r.Province = "";
                r.UserName = newUserEmail;
                // A false isFarmer produces 'Operator'; no other user type can be sent from here.
                r.UserType = isFarmer ? "Farmer" : "Operator";
                r.AutoEmail = autoEmail;
                r.ShowInDirectory = showInDirectory;

                PostRequestResult pr = dataContext.PostRequest<ServerSync_CreateFarmUserResult_V1>(url, r, false, true, false);
                // The cast expects PostRequest to fill Result with the requested reply type or
                // null. Any other type throws InvalidCastException, which the catch turns into an
                // error result.
                ServerSync_CreateFarmUserResult_V1 result = (ServerSync_CreateFarmUserResult_V1)pr.Result;

                retval.Errors = pr.Errors;
                retval.ErrorMessage = pr.ErrorMessage;
                retval.Result = result;
            }
            catch (Exception e)
            {
                // ErrorMessage receives the full exception text, stack trace included, and the
                // same text is written to the log.
                retval.Errors = true;
                retval.ErrorMessage = e.ToString();
                dataContext.Logger.Error("CropRecordsServer-CreateFarmUserAccount Error:" + e.ToString());
            }

            return retval;
        }

        /// <summary>
        /// Unlike the other authenticated calls, this URL carries no client device ID, only the
        /// user name, hash and encoded version. The farm's name, location, time zone and country
        /// travel in the posted body.
        /// </summary>
        public CreateFarmResult CreateFarm(string userName, string passwordHash, string clientDeviceVersion, string farmName, string location, string timeZone, string country)
        {
            CreateFarmResult retval = new CreateFarmResult();
            // A null userName throws here, outside the try block, so the exception reaches the
            // caller instead of becoming an error result.
            string userNameEncoded = dataContext.ICRHttp.UrlEncode(userName.ToString());
            string clientDeviceVersionEncoded = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
            string url = BaseURL + string.Format(
                "/api1/User/CreateFarm?username={0}&passwordhash={1}&clientdeviceversion={2}"
                , userNameEncoded
                , passwordHash
                , clientDeviceVersionEncoded);

            try
            {
                ServerSync_CreateFarmRequest_V2 r = new ServerSync_CreateFarmRequest_V2();

                r.FarmName = farmName;
                r.Location = location;
                r.TimeZone = timeZone;
                r.Country = country;

                PostRequestResult pr = dataContext.PostRequest<ServerSync_CreateFarmResult_V1>(url, r, false, true, false);
                ServerSync_CreateFarmResult_V1 result = (ServerSync_CreateFarmResult_V1)pr.Result;

                retval.Errors = pr.Errors;
                retval.ErrorMessage = pr.ErrorMessage;
                retval.Result = result;
            }
            catch (Exception e)
            {
                retval.Errors = true;
                retval.ErrorMessage = e.ToString();
                dataContext.Logger.Error("CropRecordsServer-CreateFarm Error:" + e.ToString());
            }

            return retval;
        }

        /// <summary>
        /// Creates an account without existing credentials. The URL holds only the encoded client
        /// version and the fixed accesskey value. The new user's name, password, type and time zone
        /// travel in the body, and userName is also used as Email1.
        /// </summary>
        public CreateUserAccountResult CreateUserAccount(string userName, string password, string clientDeviceVersion, string firstName, string lastName, string timeZone, string userType)
        {
            CreateUserAccountResult retval = new CreateUserAccountResult();
            string clientDeviceVersionEncoded = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
            string url = BaseURL + string.Format(
                "/api1/User/CreateUserAccount?clientdeviceversion={0}&accesskey=NEW_USER_ACCESS_KEY"
                , clientDeviceVersionEncoded);

            try
            {
                ServerSync_CreateUserRequest_V1 r = new ServerSync_CreateUserRequest_V1();

                r.Email1 = userName;
                r.FirstName = firstName;
                r.LastName = lastName;
                r.Password = password;
                r.UserName = userName;
                r.UserType = userType;
                r.TimeZone = timeZone;

                PostRequestResult pr = dataContext.PostRequest<ServerSync_CreateUserResult_V1>(url, r, false, true, false);
                ServerSync_CreateUserResult_V1 result = (ServerSync_CreateUserResult_V1)pr.Result;

                retval.Errors = pr.Errors;
                retval.ErrorMessage = pr.ErrorMessage;
                retval.Result = result;
            }
            catch (Exception e)
            {
                retval.Errors = true;
                retval.ErrorMessage = e.ToString();
                dataContext.Logger.Error("CropRecordsServer-CreateUserAccount Error:" + e.ToString());
            }

            return retval;
        }

        /// <summary>
        /// Posts the company ID, new name and VR expiry value to the farm-management edit endpoint.
        /// vrExpiry is passed through as the given long with no conversion.
        /// </summary>
        public FarmManagement_EditFarmCompany_Result FarmManagement_EditFarmCompany(Guid userID, string Password, string ClientDeviceID, string ClientDeviceVersion, Guid companyID, string companyName, long vrExpiry)
        {
            FarmManagement_EditFarmCompany_Result retval = new FarmManagement_EditFarmCompany_Result();
            string userNameEncoded = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string clientDeviceVersionEncoded = dataContext.ICRHttp.UrlEncode(ClientDeviceVersion);
            string url = BaseURL + string.Format(
                "/api1/FarmManagement/FarmManagementEditFarmCompany?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}"
                , userNameEncoded
                , Password
                , ClientDeviceID.ToString()
                , clientDeviceVersionEncoded);

            try
            {
                ServerSync_FarmManagement_EditFarmCompany_Request_V1 r = new ServerSync_FarmManagement_EditFarmCompany_Request_V1();

                r.CompanyID = companyID;
                r.CompanyName = companyName;
                r.VRExpiry = vrExpiry;

                // The fourth PostRequest argument is false here, as in the other farm-management
                // and Crop Intelligence calls. The account, company and file-sync calls pass true;
                // what the flag changes is decided inside PostRequest.
                PostRequestResult pr = dataContext.PostRequest<ServerSync_FarmManagement_EditFarmCompany_Result_V1>(url, r, false, false, false);
                ServerSync_FarmManagement_EditFarmCompany_Result_V1 result = (ServerSync_FarmManagement_EditFarmCompany_Result_V1)pr.Result;

                retval.Errors = pr.Errors;
                retval.ErrorMessage = pr.ErrorMessage;
                retval.Result = result;
            }
            catch (Exception e)
            {
                retval.Errors = true;
                retval.ErrorMessage = e.ToString();
                dataContext.Logger.Error("CropRecordsServer-FarmManagement_EditFarmCompany Error:" + e.ToString());
            }

            return retval;
        }

        /// <summary>
        /// Looks up consultant groups for one farm. Only the farm ID goes in the body, while the
        /// user and device identify the caller in the URL. The typed reply is stored in Result even
        /// when Errors is set.
        /// </summary>
        public FarmManagement_GetConsultantGroups_Result FarmManagement_GetConsultantGroups(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, Guid farmID)
        {
            FarmManagement_GetConsultantGroups_Result retval = new FarmManagement_GetConsultantGroups_Result();
            string userNameEncoded = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string clientDeviceVersionEncoded = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
            string url = BaseURL + string.Format(
                "/api1/FarmManagement/FarmManagementGetConsultantGroups?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}"
                , userNameEncoded
                , password
                , clientDeviceID.ToString()
                , clientDeviceVersionEncoded);

            try
            {
                ServerSync_FarmManagement_GetConsultantGroups_Request_V1 r = new ServerSync_FarmManagement_GetConsultantGroups_Request_V1();

                r.FarmID = farmID;

                PostRequestResult pr = dataContext.PostRequest<ServerSync_FarmManagement_GetConsultantGroups_Result_V1>(url, r, false, false, false);
                ServerSync_FarmManagement_GetConsultantGroups_Result_V1 result = (ServerSync_FarmManagement_GetConsultantGroups_Result_V1)pr.Result;

                retval.Errors = pr.Errors;
                retval.ErrorMessage = pr.ErrorMessage;
                retval.Result = result;
            }
            catch (Exception e)
            {
                retval.Errors = true;
                retval.ErrorMessage = e.ToString();
                dataContext.Logger.Error("CropRecordsServer-FarmManagement_GetConsultantGroups Error:" + e.ToString());
            }

            return retval;
        }

        /// <summary>
        /// Removes the affiliation named by companyID in the body. The outcome is the server's
        /// typed reply plus the transport's error flag and message.
        /// </summary>
        public DeleteCompanyAffiliateResult DeleteCompanyAffiliate(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, Guid companyID)
        {
            DeleteCompanyAffiliateResult retval = new DeleteCompanyAffiliateResult();
            string userNameEncoded = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string clientDeviceVersionEncoded = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
            string url = BaseURL + string.Format(
                "/api1/Company/DeleteCompanyAffiliate?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}"
                , userNameEncoded
                , password
                , clientDeviceID.ToString()
                , clientDeviceVersionEncoded);

            try
            {
                ServerSync_DeleteCompanyAffiliateRequest_V1 r = new ServerSync_DeleteCompanyAffiliateRequest_V1();

                r.CompanyID = companyID;

                PostRequestResult pr = dataContext.PostRequest<ServerSync_DeleteCompanyAffiliateResult_V1>(url, r, false, true, false);
                ServerSync_DeleteCompanyAffiliateResult_V1 result = (ServerSync_DeleteCompanyAffiliateResult_V1)pr.Result;

                retval.Errors = pr.Errors;
                retval.ErrorMessage = pr.ErrorMessage;
                retval.Result = result;
            }
            catch (Exception e)
            {
                retval.Errors = true;
                retval.ErrorMessage = e.ToString();
                dataContext.Logger.Error("CropRecordsServer-DeleteCompanyAffiliate Error:" + e.ToString());
            }

            return retval;
        }

        /// <summary>
        /// Follows the same flow as the affiliate deletion, but the body carries an identifier code
        /// string instead of a GUID.
        /// </summary>
        public DeleteCompanyIdentifierResult DeleteCompanyIdentifier(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, string identifierCode)
        {
            DeleteCompanyIdentifierResult retval = new DeleteCompanyIdentifierResult();
            string userNameEncoded = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string clientDeviceVersionEncoded = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
            string url = BaseURL + string.Format(
                "/api1/Company/DeleteCompanyIdentifier?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}"
                , userNameEncoded
                , password
                , clientDeviceID.ToString()
                , clientDeviceVersionEncoded);

            try
            {
                ServerSync_DeleteCompanyIdentifierRequest_V1 r = new ServerSync_DeleteCompanyIdentifierRequest_V1();

                r.IdentifierCode = identifierCode;

                PostRequestResult pr = dataContext.PostRequest<ServerSync_DeleteCompanyIdentifierResult_V1>(url, r, false, true, false);
                ServerSync_DeleteCompanyIdentifierResult_V1 result = (ServerSync_DeleteCompanyIdentifierResult_V1)pr.Result;

                retval.Errors = pr.Errors;
                retval.ErrorMessage = pr.ErrorMessage;
                retval.Result = result;
            }
            catch (Exception e)
            {
                retval.Errors = true;
                retval.ErrorMessage = e.ToString();
                dataContext.Logger.Error("CropRecordsServer-DeleteCompanyIdentifier Error:" + e.ToString());
            }

            return retval;
        }

        /// <summary>
        /// Searches farm companies by the given text, which goes in the posted body and so needs no
        /// URL encoding.
        /// </summary>
        public FarmManagement_GetFarmCompanies_Result FarmManagement_GetFarmCompanies(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, string searchString)
        {
            FarmManagement_GetFarmCompanies_Result retval = new FarmManagement_GetFarmCompanies_Result();
            string userNameEncoded = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string clientDeviceVersionEncoded = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
            // Builds on ApiURL rather than BaseURL plus '/api1'. Against a localhost base, this
            // request therefore goes to '/api/FarmManagement/...' while the other farm-management
            // calls still go to '/api1'.
            string url = ApiURL + string.Format(
                "/FarmManagement/FarmManagementGetFarmCompanies?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}"
                , userNameEncoded
                , password
                , clientDeviceID.ToString()
                , clientDeviceVersionEncoded);

            try
            {
                ServerSync_FarmManagement_GetFarmCompanies_Request_V1 r = new ServerSync_FarmManagement_GetFarmCompanies_Request_V1();

                r.SearchString = searchString;

                PostRequestResult pr = dataContext.PostRequest<ServerSync_FarmManagement_GetFarmCompanies_Result_V1>(url, r, false, false, false);
                ServerSync_FarmManagement_GetFarmCompanies_Result_V1 result = (ServerSync_FarmManagement_GetFarmCompanies_Result_V1)pr.Result;

                retval.Errors = pr.Errors;
                retval.ErrorMessage = pr.ErrorMessage;
                retval.Result = result;
            }
            catch (Exception e)
            {
                retval.Errors = true;
                retval.ErrorMessage = e.ToString();
                dataContext.Logger.Error("CropRecordsServer-FarmManagement_GetFarmCompanies Error:" + e.ToString());
            }

            return retval;
        }

        /// <summary>
        /// Authenticates by encoded user name and password hash alone, without device details. It
        /// awaits the post with ConfigureAwait(false), so the rest of the method does not return to
        /// the caller's synchronization context.
        /// </summary>
        public async Task<CropIntelligence_GetLoginURL_Result> CropIntelligenceGetLoginURL(string UserName, string Password, Guid companyID)
        {

            CropIntelligence_GetLoginURL_Result retval = new CropIntelligence_GetLoginURL_Result();
            string userNameEncoded = dataContext.ICRHttp.UrlEncode(UserName);
            string url = ApiURL + string.Format(
                "/CropIntelligence/GetLoginURL?username={0}&passwordhash={1}"
                , userNameEncoded
                , Password);


            try
            {
                ServerSync_CropIntelligence_GetLoginURL_Request_V1 r = new ServerSync_CropIntelligence_GetLoginURL_Request_V1();

                r.CompanyOrFarmID = companyID;

                PostRequestResult pr = await dataContext.PostRequestAsync<ServerSync_CropIntelligence_GetLoginURL_Result_V1>(url, r, false, false, false).ConfigureAwait(false);
                ServerSync_CropIntelligence_GetLoginURL_Result_V1 result = (ServerSync_CropIntelligence_GetLoginURL_Result_V1)pr.Result;

                // Errors is taken from the reply body, not the transport: any message other than
                // the empty string, including null, counts as an error. If the post produced no
                // reply object, reading ErrorMessage throws, and the catch reports that exception
                // text instead.
                retval.Errors = (result.ErrorMessage != "");
                retval.ErrorMessage = result.ErrorMessage;
                retval.LoginURL = result.LoginURL;
            }
            catch (Exception e)
            {
                retval.Errors = true;
                retval.ErrorMessage = e.ToString();
                dataContext.Logger.Error("CropRecordsServer-CropIntelligenceGetLoginURL Error:" + e.ToString());
            }

            return retval;
        }

        /// <summary>
        /// The method is declared async but contains no await. The synchronous PostRequest
        /// therefore runs on the caller's thread, and the returned task is already complete when
        /// the caller receives it.
        /// </summary>
        public async Task<CropIntelligence_GetStatus_Result> CropIntelligenceGetStatus(string UserName, string Password, Guid companyID)
        {

            CropIntelligence_GetStatus_Result retval = new CropIntelligence_GetStatus_Result();
            string userNameEncoded = dataContext.ICRHttp.UrlEncode(UserName);
            string url = ApiURL + string.Format(
                "/CropIntelligence/GetStatus?username={0}&passwordhash={1}"
                , userNameEncoded
                , Password);

            try
            {
                ServerSync_CropIntelligence_GetStatus_Request_V1 r = new ServerSync_CropIntelligence_GetStatus_Request_V1();

                r.CompanyID = companyID;

                PostRequestResult pr = dataContext.PostRequest<ServerSync_CropIntelligence_GetStatus_Result_V1>(url, r, false, false, false);
                ServerSync_CropIntelligence_GetStatus_Result_V1 result = (ServerSync_CropIntelligence_GetStatus_Result_V1)pr.Result;

                // Errors is the inverse of the reply's Success flag. ValidToken and TokenExpiry
                // are copied as the server reports them, and a missing reply surfaces through the
                // catch as an exception message.
                retval.Errors = !result.Success;
                retval.ErrorMessage = result.ErrorMessage;
                retval.ValidToken = result.ValidToken;
                retval.TokenExpiry = result.TokenExpiry;
            }
            catch (Exception e)
            {
                retval.Errors = true;
                retval.ErrorMessage = e.ToString();
                dataContext.Logger.Error("CropRecordsServer-CropIntelligenceGetLoginURL Error:" + e.ToString());
            }

            return retval;
        }

        /// <summary>
        /// Fetches the zones for a company or farm ID. Like the status call, it runs synchronously
        /// inside an async signature, sets Errors from the negated Success flag, and returns the
        /// whole typed reply in Result.
        /// </summary>
        public async Task<CropIntelligence_GetZones_Result> CropIntelligenceGetZones(string UserName, string Password, Guid companyID)
        {
            CropIntelligence_GetZones_Result retval = new CropIntelligence_GetZones_Result();
            string userNameEncoded = dataContext.ICRHttp.UrlEncode(UserName);
            string url = ApiURL + string.Format(
                "/CropIntelligence/GetZones?username={0}&passwordhash={1}"
                , userNameEncoded
                , Password);

            try
            {
                ServerSync_CropIntelligence_GetZones_Request_V1 r = new ServerSync_CropIntelligence_GetZones_Request_V1();

                r.CompanyOrFarmID = companyID;

                PostRequestResult pr = dataContext.PostRequest<ServerSync_CropIntelligence_GetZones_Result_V1>(url, r, false, false, false);
                ServerSync_CropIntelligence_GetZones_Result_V1 result = (ServerSync_CropIntelligence_GetZones_Result_V1)pr.Result;

                retval.Errors = !result.Success;
                retval.ErrorMessage = result.ErrorMessage;
                retval.Result = result;
            }
            catch (Exception e)
            {
                retval.Errors = true;
                retval.ErrorMessage = e.ToString();
                dataContext.Logger.Error("CropRecordsServer-CropIntelligenceGetZones Error:" + e.ToString());
            }

            return retval;
        }

        /// <summary>
        /// Fetches a single zone. The zone ID string goes in the body beside the company or farm
        /// ID, not in the URL.
        /// </summary>
        public async Task<CropIntelligence_GetZone_Result> CropIntelligenceGetZone(string UserName, string Password, Guid companyID, string zoneID)
        {
            CropIntelligence_GetZone_Result retval = new CropIntelligence_GetZone_Result();
            string userNameEncoded = dataContext.ICRHttp.UrlEncode(UserName);
            string url = ApiURL + string.Format(
                "/CropIntelligence/GetZone?username={0}&passwordhash={1}"
                , userNameEncoded
                , Password);

            try
            {
                ServerSync_CropIntelligence_GetZone_Request_V1 r = new ServerSync_CropIntelligence_GetZone_Request_V1();

                r.CompanyOrFarmID = companyID;
                r.ZoneID = zoneID;

                PostRequestResult pr = dataContext.PostRequest<ServerSync_CropIntelligence_GetZone_Result_V1>(url, r, false, false, false);
                ServerSync_CropIntelligence_GetZone_Result_V1 result = (ServerSync_CropIntelligence_GetZone_Result_V1)pr.Result;

                retval.Errors = !result.Success;
                retval.ErrorMessage = result.ErrorMessage;
                retval.Result = result;
            }
            catch (Exception e)
            {
                retval.Errors = true;
                retval.ErrorMessage = e.ToString();
                dataContext.Logger.Error("CropRecordsServer-CropIntelligenceGetZone Error:" + e.ToString());
            }

            return retval;
        }

        /// <summary>
        /// Asks the server to refresh the Crop Intelligence token for the given company or farm,
        /// and completes when the post finishes. There is no try block, so a failure while building
        /// the URL or posting faults the returned task and the caller must handle it.
        /// </summary>
        public async Task CropIntelligenceRefreshToken(string UserName, string Password, Guid companyID)
        {

            string userNameEncoded = dataContext.ICRHttp.UrlEncode(UserName);
            string url = ApiURL + string.Format(
                "/CropIntelligence/RefreshToken?username={0}&passwordhash={1}"
                , userNameEncoded
                , Password);
            ServerSync_CropIntelligence_RefreshToken_Request_V1 r = new ServerSync_CropIntelligence_RefreshToken_Request_V1();

            r.CompanyOrFarmID = companyID;

            PostRequestResult pr = await dataContext.PostRequestAsync<ServerSync_CropIntelligence_RefreshToken_Result_V1>(url, r, false, false, false).ConfigureAwait(false);
        }

        /// <summary>
        /// Starts a download of one box's CSV data between startTicks and endTicks into
        /// destinationFilePath, with processor passed through to DownloadFileAsync. The method
        /// returns whatever status object DownloadFileAsync gives back. Null means an exception was
        /// thrown while starting the download, and that exception is logged.
        /// </summary>
        public CRFileDownloadStatus DownloadSybebexBoxCSV2(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, string sybebexBoxName, long startTicks, long endTicks, string destinationFilePath, CRFileDownloadProcessor processor, string csvColumns)
        {

            CRFileDownloadStatus retval = null;

            string UserNameEncoded = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string ClientDeviceVersionEncoded = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
            string swatboxNameEncoded = dataContext.ICRHttp.UrlEncode(sybebexBoxName);
            // Only the bare file name goes to the server: a destination of 'out/readings.csv'
            // sends 'readings'.
            string destinationFilename = dataContext.ICRHttp.UrlEncode(System.IO.Path.GetFileNameWithoutExtension(destinationFilePath));
            // The tick values are formatted with the invariant culture, so the query holds plain
            // digits and an optional minus sign whatever the device's locale.
            string url = BaseURL + string.Format(
                "/api1/SybebexBox/DownloadCSV?username={0}&passwordhash={1}&swatboxname={2}&startticks={3}&endticks={4}&destinationfilename={5}&csvcolumns={6}"
                , UserNameEncoded
                , password
                , swatboxNameEncoded
                , startTicks.ToString(System.Globalization.CultureInfo.InvariantCulture)
                , endTicks.ToString(System.Globalization.CultureInfo.InvariantCulture)
                , destinationFilename
                , csvColumns);

            try
            {
                retval = dataContext.DownloadFileAsync(url, new FilePathApp(destinationFilePath), processor);
            }
            catch (Exception e)
            {
                retval = null;
                dataContext.Logger.Error("CropRecordsServer-DownloadSybebexBoxCSV Error:" + e.ToString());
            }

            return retval;
        }

        /// <summary>
        /// Downloads the land locations for the encoded company ID into destinationFilePath. The
        /// URL carries the user and hash but no device details. The result is null only when
        /// starting the download throws.
        /// </summary>
        public CRFileDownloadStatus GetAllSybebexBoxLandLocations(Guid userID, string password, string destinationFilePath, CRFileDownloadProcessor processor, string companyID)
        {

            CRFileDownloadStatus retval = null;

            string UserNameEncoded = dataContext.ICRHttp.UrlEncode(userID.ToString());

            string destinationFilename = dataContext.ICRHttp.UrlEncode(System.IO.Path.GetFileNameWithoutExtension(destinationFilePath));
            string companyIDEncoded = dataContext.ICRHttp.UrlEncode(companyID);

            string url = BaseURL + string.Format(
                "/api1/SybebexBox/GetSwatboxLandLocations?username={0}&passwordhash={1}&destinationfilename={2}&companyID={3}"
                , UserNameEncoded
                , password
                , destinationFilename, companyIDEncoded);

            try
            {

                retval = dataContext.DownloadFileAsync(url, new FilePathApp(destinationFilePath), null);

            }
            catch (Exception e)
            {
                retval = null;
                dataContext.Logger.Error("CropRecordsServer-GetAllSybebexBoxLandLocations Error:" + e.ToString());
            }

            return retval;
        }

        /// <summary>
        /// Downloads into destinationFilePath through the same DownloadFileAsync path as the
        /// land-location list. It returns null, after logging, when starting the download throws.
        /// </summary>
        public CRFileDownloadStatus GetAllSybebexBoxPointsForLandLocationID(Guid userID, string password, string landLocationID, string destinationFilePath, CRFileDownloadProcessor processor, string companyID)
        {

            CRFileDownloadStatus retval = null;

            string UserNameEncoded = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string landLocationIDEncoded = dataContext.ICRHttp.UrlEncode(landLocationID);
            string destinationFilename = dataContext.ICRHttp.UrlEncode(System.IO.Path.GetFileNameWithoutExtension(destinationFilePath));
            string companyIDEncoded = dataContext.ICRHttp.UrlEncode(companyID);

            string url = BaseURL + string.Format(
                "/api1/SybebexBox/GetSwatboxLandLocationsForLandLocationID?username={0}&passwordhash={1}&destinationfilename={2}"
                , UserNameEncoded
                , password
                , landLocationIDEncoded, destinationFilename, companyIDEncoded);

            try
            {

                retval = dataContext.DownloadFileAsync(url, new FilePathApp(destinationFilePath), null);

            }
            catch (Exception e)
            {
                retval = null;
                dataContext.Logger.Error("CropRecordsServer-GetAllSybebexBoxPointsForLandLocationID Error:" + e.ToString());
            }

            return retval;
        }

        /// <summary>
        /// Uploads a box CSV with an HTTP PUT, compressing .csv files first and sending any other
        /// file unchanged. The returned status comes from UploadFileAsync, or is null when that
        /// call throws, in which case the exception is logged.
        /// </summary>
        public CRFileUploadStatus UploadSybebexBoxCSV(string UserName, string Password, string ClientDeviceID, string ClientDeviceVersion, string sybebexBoxName, FilePathApp sourceFilePath)
        {

            CRFileUploadStatus retval = null;

            string UserNameEncoded = dataContext.ICRHttp.UrlEncode(UserName);
            string ClientDeviceVersionEncoded = dataContext.ICRHttp.UrlEncode(ClientDeviceVersion);

            FilePathApp sendingSourceFilePath;

            // The extension check ignores case, so 'DATA.CSV' is compressed as well.
            if (System.IO.Path.GetExtension(sourceFilePath.ToString()).ToLower() == ".csv")
            {
                //made all calls to use my new PCL file access extensions
                FilePathApp tempSubDirectory = dataContext.IO.Path.Combine(dataContext.TempDirectory, new FilePathApp(System.Guid.NewGuid().ToString()));

                // Each upload gets its own GUID-named folder under the temp directory, so two
                // uploads of the same file name write separate .gz files.
                dataContext.IO.Directory.CreateDirectory(tempSubDirectory);

                // The compressed name keeps the original extension and adds '.gz', so 'data.csv'
                // becomes 'data.csv.gz'.
                FilePathApp tempFilePath = dataContext.IO.Path.Combine(tempSubDirectory, new FilePathApp(System.IO.Path.GetFileName(sourceFilePath.ToString()) + ".gz"));

                // Folder creation and compression run outside the try block, so their exceptions
                // reach the caller rather than producing a null status.
                dataContext.IO.File.GZip(sourceFilePath, tempFilePath);

                sendingSourceFilePath = tempFilePath;

            }
            else
            {
                sendingSourceFilePath = sourceFilePath;

            }


            string sybebexBoxNameEncoded = dataContext.ICRHttp.UrlEncode(sybebexBoxName);
            // dfn is taken from the file actually sent, so the server sees the '.gz' name whenever
            // compression happened.
            string destinationFilename = dataContext.ICRHttp.UrlEncode(dataContext.IO.Path.GetFileName(sendingSourceFilePath));

            // This endpoint sits directly under BaseURL and is authenticated by the fixed
            // accesscode value rather than user credentials.
            string url = BaseURL + string.Format(
                "/swatbox/uploadcsv2?accesscode=SWATBOX_ACCESS_CODE&sb={0}&dfn={1}"
                , sybebexBoxNameEncoded
                , destinationFilename
                );


            try
            {
                retval = dataContext.UploadFileAsync(url, "PUT", sendingSourceFilePath);
            }
            catch (Exception e)
            {
                retval = null;
                dataContext.Logger.Error("CropRecordsServer-UploadSybebexBoxCSV Error:" + e.ToString());
            }

            return retval;
        }

        /// <summary>
        /// Copies each requested link ID into one batch request and posts it once. An empty list
        /// still sends a request with no links. A null list throws inside the try and is reported
        /// as Errors with the exception text.
        /// </summary>
        public DeleteFarmFileSyncLinksResult DeleteFarmFileSyncLinks(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, List<DeleteFarmFileSyncLinkRequest> linkRequests)
        {
            DeleteFarmFileSyncLinksResult retval = new DeleteFarmFileSyncLinksResult();
            string userNameEncoded = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string clientDeviceVersionEncoded = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
            string url = BaseURL + string.Format(
                "/api1/FileSync/DeleteFarmFileSyncLinks?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}"
                , userNameEncoded
                , password
                , clientDeviceID.ToString()
                , clientDeviceVersionEncoded);

            try
            {
                ServerSync_DeleteFarmFileSyncLinksRequest_V1 r = new ServerSync_DeleteFarmFileSyncLinksRequest_V1();
                foreach (DeleteFarmFileSyncLinkRequest request in linkRequests)
                {
                    ServerSync_DeleteFarmFileSyncLinksRequest_Link_V1 l = new ServerSync_DeleteFarmFileSyncLinksRequest_Link_V1();
                    l.FileSyncTopicLinkID = request.FileSyncTopicLinkID;
                    // Links appear in the body in the same order as in linkRequests.
                    r.links.Add(l);
                }

                PostRequestResult pr = dataContext.PostRequest<ServerSync_DeleteFarmFileSyncLinksResult_V1>(url, r, false, true, false);
                ServerSync_DeleteFarmFileSyncLinksResult_V1 result = (ServerSync_DeleteFarmFileSyncLinksResult_V1)pr.Result;

                retval.Errors = pr.Errors;
                retval.ErrorMessage = pr.ErrorMessage;
                retval.Result = result;
            }
            catch (Exception e)
            {
                retval.Errors = true;
                retval.ErrorMessage = e.ToString();
                dataContext.Logger.Error("CropRecordsServer-DeleteFarmFileSyncLinks Error:" + e.ToString());
            }

            return retval;
        }

        /// <summary>
        /// Sets a company's role flags on a farm in a single request, copying each caller flag into
        /// the body under the matching name.
        /// </summary>
        public EditCompanyFarmPermissionResult EditCompanyFarmPermission(Guid userID, string Password, string ClientDeviceID, string ClientDeviceVersion, Guid FarmID, Guid CompanyID, bool isConsultant, bool isFarmer, bool isSprayOperator, bool isHarvester, bool isVariableRateOperator, bool wholeFarmPermission, bool isSeederOperator, bool isSoilTestOperator, bool isFieldOperator, bool isFertilizerOperator, bool isFieldScoutingOperator)
        {
            EditCompanyFarmPermissionResult retval = new EditCompanyFarmPermissionResult();
            string userNameEncoded = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string clientDeviceVersionEncoded = dataContext.ICRHttp.UrlEncode(ClientDeviceVersion);
            string url = BaseURL + string.Format(
                "/api1/Company/EditCompanyFarmPermission?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}"
                , userNameEncoded
                , Password
                , ClientDeviceID.ToString()
                , clientDeviceVersionEncoded);

            try
            {
                ServerSync_EditCompanyFarmPermissionRequest_V1 r = new ServerSync_EditCompanyFarmPermissionRequest_V1();

                r.FarmID = FarmID;
                r.CompanyID = CompanyID;
                r.IsConsultant = isConsultant;
                r.IsFarmer = isFarmer;
                r.IsSprayOperator = isSprayOperator;
                r.IsHarvester = isHarvester;
                r.IsVariableRateOperator = isVariableRateOperator;
                r.WholeFarmPermission = wholeFarmPermission;
                // Active is always sent as true, and IsOwner below as false, whatever the caller
                // passes. This method therefore never deactivates a permission or grants
                // ownership.
                r.Active = true;
                r.IsSeederOperator = isSeederOperator;
                r.IsSoilTestOperator = isSoilTestOperator;
                r.IsFieldOperator = isFieldOperator;
                r.IsFertilizerOperator = isFertilizerOperator;
                r.IsFieldScoutingOperator = isFieldScoutingOperator;
                r.IsOwner = false;

                PostRequestResult pr = dataContext.PostRequest<ServerSync_EditCompanyFarmPermissionResult_V1>(url, r, false, true, false);
                ServerSync_EditCompanyFarmPermissionResult_V1 result = (ServerSync_EditCompanyFarmPermissionResult_V1)pr.Result;

                retval.Errors = pr.Errors;
                retval.ErrorMessage = pr.ErrorMessage;
                retval.Result = result;
            }
            catch (Exception e)
            {
                retval.Errors = true;
                retval.ErrorMessage = e.ToString();
                dataContext.Logger.Error("CropRecordsServer-EditCompanyFarmPermission Error:" + e.ToString());
            }

            return retval;
        }

    }
}
