/*
 * Sends remote requests for system statistics, an AquaSpy upload, bug tracking, password change,
 * update checks, membership checks, client device initialization and ClimateFieldView lookups, and
 * wraps each reply in a method-specific result type. Each method follows the same path. It
 * URL-encodes the user identifier (and usually the client version), then builds a query string
 * that carries the credentials. Most methods then fill a versioned request object and send it
 * through dataContext.PostRequest; ChangePassword and ClientDeviceInitialized use
 * dataContext.GetRequest instead. The outcome is copied into Errors, ErrorMessage and Result, or
 * into a bool. Exceptions raised inside each try block are logged through dataContext.Logger and
 * turned into that returned value rather than rethrown. The methods share only dataContext,
 * BaseURL and ApiURL, and none depends on another having been called first.
 */
using RenraTec.Models;
using System;
using RenraTec.Http;
using Newtonsoft.Json;
using System.Threading.Tasks;
using System.Net.Http;

namespace RenraTec.Sync
{
    public partial class CropRecordsServer
    {
        #region Administration Methods

        #region GetSystemStats
        /// <summary>
        /// Requests statistics from the ApiURL host, without the /api1 prefix that the BaseURL
        /// calls use. Errors and ErrorMessage are copied from the PostRequestResult transport
        /// wrapper, not read from the returned payload.
        /// </summary>
        public GetSystemStatsResult GetSystemStats(Guid userID, string password, string clientDeviceID, string clientDeviceVersion)
        {
            // Create Return Result Object
            GetSystemStatsResult retVal = new GetSystemStatsResult();

            // Encode Parameters
            string encodedUserName = dataContext.ICRHttp.UrlEncode(userID.ToString());
            // Encoding keeps characters such as spaces or '&' in a version string from splitting
            // the query into extra parameters; the password is inserted into passwordhash as
            // passed, with no encoding step.
            string encodedClientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);

            // Construct Request URL
            string url = ApiURL + String.Format("/Admin/GetSystemStats?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", encodedUserName, password, clientDeviceID.ToString(), encodedClientDeviceVersion);

            // Everything above the try runs unguarded: a null clientDeviceID makes ToString throw
            // a NullReferenceException that reaches the caller instead of being turned into
            // Errors.
            try
            {
                ServerSync_GetSystemStatsRequest_V1 request = new ServerSync_GetSystemStatsRequest_V1();
                // The year comes from the UTC clock, so near New Year it can differ from local
                // time; for example 20:00 on 31 December at UTC-5 is 01:00 on 1 January UTC, so
                // Year is the following year.
                request.Year = DateTime.UtcNow.Year;
                // The cast on the next line must name the same type as this generic argument, so
                // change both together.
                PostRequestResult requestResult = dataContext.PostRequest<ServerSync_GetSystemStatsResult_V1>(url, request, false, true, false);
                // Casting a null Result gives null rather than throwing, so a missing payload
                // leaves retVal.Result null; a Result of another type throws InvalidCastException,
                // which the catch below reports.
                ServerSync_GetSystemStatsResult_V1 serverResult = (ServerSync_GetSystemStatsResult_V1)requestResult.Result;
                // There is no CouldNotConnect branch here, unlike the bug methods, so a connection
                // failure appears only through the Errors and ErrorMessage that PostRequest
                // supplies.
                retVal.Errors = requestResult.Errors;
                retVal.ErrorMessage = requestResult.ErrorMessage;
                retVal.Result = serverResult;
            }
            catch (Exception ex)
            {
                // Exception.ToString includes the type, message and stack trace, so ErrorMessage
                // carries that whole text to the caller.
                retVal.Errors = true;
                retVal.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-GetSystemStats Error:" + ex.ToString());
            }

            // The wrapper is returned on every path, so callers must test Errors before relying on
            // Result, which may be null.
            return retVal;
        }

        #endregion

        #endregion

        #region Add-ons

        #region Aquaspy

        /// <summary>
        /// Uploads one AquaSpy record to BaseURL/api1. The method is declared async but contains no
        /// await, so it runs to completion on the calling thread and returns an already-finished
        /// task. Success is judged from the payload's Success flag rather than the transport's
        /// Errors.
        /// </summary>
        public async Task<AquaSpy_Upload_Result> AquaSpyUpload(Guid UserName, string Password, AquaSpy_V01 details)
        {
            // ar is returned as constructed when the server gives no result object, so every field
            // keeps its default from the wrapper's constructor.
            AquaSpy_Upload_Result ar = new AquaSpy_Upload_Result();

            // Only the user GUID is encoded; no client device ID or version is sent to this
            // endpoint.
            string encodedUserName = dataContext.ICRHttp.UrlEncode(UserName.ToString());

            string url = BaseURL + String.Format("/api1/AquaSpy/UploadAquaSpy?username={0}&passwordhash={1}", encodedUserName, Password);

            try
            {
                // The caller's details object is placed in the request as given; this method does
                // not validate or copy it.
                ServerSync_AquaSpy_Upload_Request_V1 requestInfo = new ServerSync_AquaSpy_Upload_Request_V1();
                requestInfo.details = details;
                // All three flags are false here, where the bug methods pass true as the second,
                // and no CouldNotConnect check follows.
                PostRequestResult requestResult = dataContext.PostRequest<ServerSync_AquaSpy_Upload_Result_V1>(url, requestInfo, false, false, false);
                ServerSync_AquaSpy_Upload_Result_V1 serverResult = new ServerSync_AquaSpy_Upload_Result_V1();
                // When Result is null the mapping is skipped, and Errors, ErrorMessage and Result
                // are not assigned here.
                if (requestResult.Result != null)
                {
                    serverResult = (ServerSync_AquaSpy_Upload_Result_V1)requestResult.Result;
                    // Errors is the inverse of the server's Success flag: Success true gives
                    // Errors false. The server's ErrorMessage is copied either way, so it may hold
                    // text even on success.
                    ar.Errors = !serverResult.Success;
                    ar.ErrorMessage = serverResult.ErrorMessage;
                    ar.Result = serverResult;
                }
            }
            catch (Exception ex)
            {
                // Any exception in the try, including a failed cast, sets Errors and puts the full
                // exception text in ErrorMessage.
                ar.Errors = true;
                ar.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-AquaSpy_Upload_Result Error:" + ex.ToString());
            }
            // A completed task holding ar is returned on every path; exceptions raised inside the
            // try are caught and never surface as a faulted task.
            return ar;
        }

        #endregion


        #endregion 

        #region Bugs

        /// <summary>
        /// Asks the server to attach childCRBugID under crBugID. The CouldNotConnect test comes
        /// before the cast, so when the server is unreachable Result is never read and
        /// NoInternetAccess is raised instead.
        /// </summary>
        public AddBugChild_Result AddBugChild(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, long crBugID, long childCRBugID)
        {
            // Create Return Result Object
            AddBugChild_Result retVal = new AddBugChild_Result();

            // Encode Parameters
            string encodedUserName = dataContext.ICRHttp.UrlEncode(userID.ToString());
            // As in the other bug methods, a null clientDeviceID throws from ToString while the
            // URL is built, before the try, and reaches the caller.
            string encodedClientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);

            // Construct Request URL
            string url = BaseURL + String.Format("/api1/Bugs/AddBugChild?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", encodedUserName, password, clientDeviceID.ToString(), encodedClientDeviceVersion);

            try
            {
                // Both bug IDs go in the request body; the query string carries only identity and
                // device details.
                ServerSync_AddBugChild_Request_V1 requestInfo = new ServerSync_AddBugChild_Request_V1();
                requestInfo.CRBugID = crBugID;
                requestInfo.ChildCRBugID = childCRBugID;
                PostRequestResult requestResult = dataContext.PostRequest<ServerSync_AddBugChild_Result_V1>(url, requestInfo, false, true, false);
                // On this branch the message is "No Internet Access", and NoInternetAccess is
                // copied from CouldNotConnect, which is true here. Result is left unset.
                if (requestResult.CouldNotConnect)
                {
                    retVal.Errors = true;
                    retVal.ErrorMessage = "No Internet Access";
                    retVal.NoInternetAccess = requestResult.CouldNotConnect;
                }
                else
                {
                    // On a reached server Result may still be null, which leaves retVal.Result
                    // null; a Result of the wrong type throws InvalidCastException and is reported
                    // by the catch.
                    ServerSync_AddBugChild_Result_V1 serverResult = (ServerSync_AddBugChild_Result_V1)requestResult.Result;
                    // Errors and ErrorMessage mirror the transport result, not any field of the
                    // server payload.
                    retVal.Errors = requestResult.Errors;
                    retVal.ErrorMessage = requestResult.ErrorMessage;
                    retVal.Result = serverResult;
                }
            }
            catch (Exception ex)
            {
                retVal.Errors = true;
                retVal.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-AddBugChild Error:" + ex.ToString());
            }

            // Callers should check NoInternetAccess first, then Errors, before reading Result.
            return retVal;
        }

        /// <summary>
        /// Creates a bug from a category and title and sends addToBugID unchanged in the body. The
        /// connection and error handling match AddBugChild except for the message text.
        /// </summary>
        public AddNewBug_Result AddNewBug(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, string category, string title, long addToBugID)
        {
            // Create Return Result Object
            AddNewBug_Result retVal = new AddNewBug_Result();

            // Encode Parameters
            string encodedUserName = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string encodedClientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);

            // Construct Request URL
            string url = BaseURL + String.Format("/api1/Bugs/AddNewBug?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", encodedUserName, password, clientDeviceID.ToString(), encodedClientDeviceVersion);

            try
            {
                ServerSync_AddNewBug_Request_V1 requestInfo = new ServerSync_AddNewBug_Request_V1();
                // The category parameter fills the request field named Category1.
                requestInfo.Category1 = category;
                requestInfo.Title = title;
                requestInfo.AddToBugID = addToBugID;
                PostRequestResult requestResult = dataContext.PostRequest<ServerSync_AddNewBug_Result_V1>(url, requestInfo, false, true, false);
                if (requestResult.CouldNotConnect)
                {
                    retVal.Errors = true;
                    // This method reports "Could Not Connect", while AddBugChild and the list
                    // methods report "No Internet Access". Callers matching on ErrorMessage text
                    // must accept both, but NoInternetAccess is true in either case.
                    retVal.ErrorMessage = "Could Not Connect";
                    retVal.NoInternetAccess = true;
                }
                else
                {
                    ServerSync_AddNewBug_Result_V1 serverResult = (ServerSync_AddNewBug_Result_V1)requestResult.Result;
                    retVal.Errors = requestResult.Errors;
                    retVal.ErrorMessage = requestResult.ErrorMessage;
                    retVal.Result = serverResult;
                }
            }
            catch (Exception ex)
            {
                retVal.Errors = true;
                retVal.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-AddNewBug Error:" + ex.ToString());
            }

            return retVal;
        }

        /// <summary>
        /// Fetches the comments for the bug named by crBugID, which travels in the body. It uses
        /// the same connection check and result mapping as AddBugChild.
        /// </summary>
        public GetBugCommentsList_Result GetBugCommentsList(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, long crBugID)
        {
            // Create Return Result Object
            GetBugCommentsList_Result retVal = new GetBugCommentsList_Result();

            // Encode Parameters
            string encodedUserName = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string encodedClientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);

            // Construct Request URL
            string url = BaseURL + String.Format("/api1/Bugs/GetBugCommentsList?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", encodedUserName, password, clientDeviceID.ToString(), encodedClientDeviceVersion);

            try
            {
                ServerSync_GetBugCommentsList_Request_V1 requestInfo = new ServerSync_GetBugCommentsList_Request_V1();
                requestInfo.CRBugID = crBugID;
                PostRequestResult requestResult = dataContext.PostRequest<ServerSync_GetBugCommentsList_Result_V1>(url, requestInfo, false, true, false);
                // The unreachable-server branch sets the same three fields as AddBugChild, so a
                // caller can treat every bug call's NoInternetAccess the same way.
                if (requestResult.CouldNotConnect)
                {
                    retVal.Errors = true;
                    retVal.ErrorMessage = "No Internet Access";
                    retVal.NoInternetAccess = requestResult.CouldNotConnect;
                }
                else
                {
                    ServerSync_GetBugCommentsList_Result_V1 serverResult = (ServerSync_GetBugCommentsList_Result_V1)requestResult.Result;
                    retVal.Errors = requestResult.Errors;
                    retVal.ErrorMessage = requestResult.ErrorMessage;
                    retVal.Result = serverResult;
                }
            }
            catch (Exception ex)
            {
                retVal.Errors = true;
                retVal.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-GetBugCommentsList Error:" + ex.ToString());
            }

            return retVal;
        }

        /// <summary>
        /// Fetches one bug's details by crBugID, with the same CouldNotConnect-first handling and
        /// the "No Internet Access" message.
        /// </summary>
        public GetBugDetails_Result GetBugDetails(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, long crBugID)
        {
            // Create Return Result Object
            GetBugDetails_Result retVal = new GetBugDetails_Result();

            // Encode Parameters
            string encodedUserName = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string encodedClientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);

            // Construct Request URL
            string url = BaseURL + String.Format("/api1/Bugs/GetBugDetails?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", encodedUserName, password, clientDeviceID.ToString(), encodedClientDeviceVersion);

            try
            {
                ServerSync_GetBugDetails_Request_V1 requestInfo = new ServerSync_GetBugDetails_Request_V1();
                requestInfo.CRBugID = crBugID;
                PostRequestResult requestResult = dataContext.PostRequest<ServerSync_GetBugDetails_Result_V1>(url, requestInfo, false, true, false);
                if (requestResult.CouldNotConnect)
                {
                    retVal.Errors = true;
                    retVal.ErrorMessage = "No Internet Access";
                    retVal.NoInternetAccess = requestResult.CouldNotConnect;
                }
                else
                {
                    ServerSync_GetBugDetails_Result_V1 serverResult = (ServerSync_GetBugDetails_Result_V1)requestResult.Result;
                    retVal.Errors = requestResult.Errors;
                    retVal.ErrorMessage = requestResult.ErrorMessage;
                    retVal.Result = serverResult;
                }
            }
            catch (Exception ex)
            {
                retVal.Errors = true;
                retVal.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-GetBugDetails Error:" + ex.ToString());
            }

            return retVal;
        }

        /// <summary>
        /// Lists bugs. The includeAdmin choice is sent in the request body, not the query string,
        /// so it does not appear in the URL.
        /// </summary>
        public GetBugsList_Result GetBugsList(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, bool includeAdmin)
        {
            // Create Return Result Object
            GetBugsList_Result retVal = new GetBugsList_Result();

            // Encode Parameters
            string encodedUserName = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string encodedClientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);

            // Construct Request URL
            string url = BaseURL + String.Format("/api1/Bugs/GetBugsList?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", encodedUserName, password, clientDeviceID.ToString(), encodedClientDeviceVersion);

            try
            {
                ServerSync_GetBugsList_Request_V1 requestInfo = new ServerSync_GetBugsList_Request_V1();
                requestInfo.IncludeAdmin = includeAdmin;
                PostRequestResult requestResult = dataContext.PostRequest<ServerSync_GetBugsList_Result_V1>(url, requestInfo, false, true, false);
                if (requestResult.CouldNotConnect)
                {
                    retVal.Errors = true;
                    retVal.ErrorMessage = "No Internet Access";
                    retVal.NoInternetAccess = requestResult.CouldNotConnect;
                }
                else
                {
                    ServerSync_GetBugsList_Result_V1 serverResult = (ServerSync_GetBugsList_Result_V1)requestResult.Result;
                    retVal.Errors = requestResult.Errors;
                    retVal.ErrorMessage = requestResult.ErrorMessage;
                    retVal.Result = serverResult;
                }
            }
            catch (Exception ex)
            {
                retVal.Errors = true;
                retVal.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-GetBugsList Error:" + ex.ToString());
            }

            return retVal;
        }

        /// <summary>
        /// Fetches time entries for one bug by crBugID, mapping the reply the same way as
        /// GetBugDetails.
        /// </summary>
        public GetBugTimeEntries_Result GetBugTimeEntries(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, long crBugID)
        {
            // Create Return Result Object
            GetBugTimeEntries_Result retVal = new GetBugTimeEntries_Result();

            // Encode Parameters
            string encodedUserName = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string encodedClientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);

            // Construct Request URL
            string url = BaseURL + String.Format("/api1/Bugs/GetBugTimeEntries?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", encodedUserName, password, clientDeviceID.ToString(), encodedClientDeviceVersion);

            try
            {
                ServerSync_GetBugTimeEntries_Request_V1 requestInfo = new ServerSync_GetBugTimeEntries_Request_V1();
                requestInfo.CRBugID = crBugID;
                PostRequestResult requestResult = dataContext.PostRequest<ServerSync_GetBugTimeEntries_Result_V1>(url, requestInfo, false, true, false);
                if (requestResult.CouldNotConnect)
                {
                    retVal.Errors = true;
                    retVal.ErrorMessage = "No Internet Access";
                    retVal.NoInternetAccess = requestResult.CouldNotConnect;
                }
                else
                {
                    ServerSync_GetBugTimeEntries_Result_V1 serverResult = (ServerSync_GetBugTimeEntries_Result_V1)requestResult.Result;
                    retVal.Errors = requestResult.Errors;
                    retVal.ErrorMessage = requestResult.ErrorMessage;
                    retVal.Result = serverResult;
                }
            }
            catch (Exception ex)
            {
                retVal.Errors = true;
                retVal.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-GetBugTimeEntries Error:" + ex.ToString());
            }

            return retVal;
        }

        /// <summary>
        /// Sends contactID in the body while the caller is named by the username query parameter,
        /// so the two GUIDs are separate values and may differ.
        /// </summary>
        public GetUserBugContacts_Result GetUserBugContacts(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, Guid contactID)
        {
            // Create Return Result Object
            GetUserBugContacts_Result retVal = new GetUserBugContacts_Result();

            // Encode Parameters
            string encodedUserName = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string encodedClientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);

            // Construct Request URL
            string url = BaseURL + String.Format("/api1/Bugs/GetUserBugContacts?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", encodedUserName, password, clientDeviceID.ToString(), encodedClientDeviceVersion);

            try
            {
                ServerSync_GetUserBugContacts_Request_V1 requestInfo = new ServerSync_GetUserBugContacts_Request_V1();
                // contactID is passed through unchanged; Guid.Empty is sent as is, with no check
                // here.
                requestInfo.ContactID = contactID;
                PostRequestResult requestResult = dataContext.PostRequest<ServerSync_GetUserBugContacts_Result_V1>(url, requestInfo, false, true, false);
                if (requestResult.CouldNotConnect)
                {
                    retVal.Errors = true;
                    retVal.ErrorMessage = "No Internet Access";
                    retVal.NoInternetAccess = requestResult.CouldNotConnect;
                }
                else
                {
                    ServerSync_GetUserBugContacts_Result_V1 serverResult = (ServerSync_GetUserBugContacts_Result_V1)requestResult.Result;
                    retVal.Errors = requestResult.Errors;
                    retVal.ErrorMessage = requestResult.ErrorMessage;
                    retVal.Result = serverResult;
                }
            }
            catch (Exception ex)
            {
                retVal.Errors = true;
                retVal.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-GetUserBugContacts Error:" + ex.ToString());
            }

            return retVal;
        }

        /// <summary>
        /// Fetches time entries keyed by contactID rather than by a bug ID, and uses the same
        /// connection check and mapping as the other bug lookups.
        /// </summary>
        public GetUserTimeEntries_Result GetUserTimeEntries(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, Guid contactID)
        {
            // Create Return Result Object
            GetUserTimeEntries_Result retVal = new GetUserTimeEntries_Result();

            // Encode Parameters
            string encodedUserName = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string encodedClientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);

            // Construct Request URL
            string url = BaseURL + String.Format("/api1/Bugs/GetUserTimeEntries?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", encodedUserName, password, clientDeviceID.ToString(), encodedClientDeviceVersion);

            try
            {
                ServerSync_GetUserTimeEntries_Request_V1 requestInfo = new ServerSync_GetUserTimeEntries_Request_V1();
                requestInfo.ContactID = contactID;
                PostRequestResult requestResult = dataContext.PostRequest<ServerSync_GetUserTimeEntries_Result_V1>(url, requestInfo, false, true, false);
                if (requestResult.CouldNotConnect)
                {
                    retVal.Errors = true;
                    retVal.ErrorMessage = "No Internet Access";
                    retVal.NoInternetAccess = requestResult.CouldNotConnect;
                }
                else
                {
                    ServerSync_GetUserTimeEntries_Result_V1 serverResult = (ServerSync_GetUserTimeEntries_Result_V1)requestResult.Result;
                    retVal.Errors = requestResult.Errors;
                    retVal.ErrorMessage = requestResult.ErrorMessage;
                    retVal.Result = serverResult;
                }
            }
            catch (Exception ex)
            {
                retVal.Errors = true;
                retVal.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-GetUserTimeEntries Error:" + ex.ToString());
            }

            return retVal;
        }

        /// <summary>
        /// Sends the same crBugID and childCRBugID pair as AddBugChild to the RemoveBugChild path.
        /// It reports an unreachable server with the "No Internet Access" message.
        /// </summary>
        public RemoveBugChild_Result RemoveBugChild(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, long crBugID, long childCRBugID)
        {
            // Create Return Result Object
            RemoveBugChild_Result retVal = new RemoveBugChild_Result();

            // Encode Parameters
            string encodedUserName = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string encodedClientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);

            // Construct Request URL
            string url = BaseURL + String.Format("/api1/Bugs/RemoveBugChild?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", encodedUserName, password, clientDeviceID.ToString(), encodedClientDeviceVersion);

            try
            {
                ServerSync_RemoveBugChild_Request_V1 requestInfo = new ServerSync_RemoveBugChild_Request_V1();
                requestInfo.CRBugID = crBugID;
                requestInfo.ChildCRBugID = childCRBugID;
                PostRequestResult requestResult = dataContext.PostRequest<ServerSync_RemoveBugChild_Result_V1>(url, requestInfo, false, true, false);
                if (requestResult.CouldNotConnect)
                {
                    retVal.Errors = true;
                    retVal.ErrorMessage = "No Internet Access";
                    retVal.NoInternetAccess = requestResult.CouldNotConnect;
                }
                else
                {
                    ServerSync_RemoveBugChild_Result_V1 serverResult = (ServerSync_RemoveBugChild_Result_V1)requestResult.Result;
                    retVal.Errors = requestResult.Errors;
                    retVal.ErrorMessage = requestResult.ErrorMessage;
                    retVal.Result = serverResult;
                }
            }
            catch (Exception ex)
            {
                retVal.Errors = true;
                retVal.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-RemoveBugChild Error:" + ex.ToString());
            }

            return retVal;
        }

        /// <summary>
        /// Saves a comment object sent whole in the body. It shares the "Could Not Connect" message
        /// with AddNewBug and SaveBug.
        /// </summary>
        public SaveBugComment_Result SaveBugComment(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, ServerSync_GetBugCommentsList_Comment_Result_V1 commentToSave)
        {
            // Create Return Result Object
            SaveBugComment_Result retVal = new SaveBugComment_Result();

            // Encode Parameters
            string encodedUserName = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string encodedClientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);

            // Construct Request URL
            string url = BaseURL + String.Format("/api1/Bugs/SaveBugComment?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", encodedUserName, password, clientDeviceID.ToString(), encodedClientDeviceVersion);

            try
            {
                ServerSync_SaveBugComment_Request_V1 requestInfo = new ServerSync_SaveBugComment_Request_V1();
                // The comment is sent by reference as supplied, and this method makes no change to
                // it.
                requestInfo.Comment = commentToSave;
                PostRequestResult requestResult = dataContext.PostRequest<ServerSync_SaveBugComment_Result_V1>(url, requestInfo, false, true, false);
                if (requestResult.CouldNotConnect)
                {
                    retVal.Errors = true;
                    retVal.ErrorMessage = "Could Not Connect";
                    retVal.NoInternetAccess = true;
                }
                else
                {
                    ServerSync_SaveBugComment_Result_V1 serverResult = (ServerSync_SaveBugComment_Result_V1)requestResult.Result;
                    retVal.Errors = requestResult.Errors;
                    retVal.ErrorMessage = requestResult.ErrorMessage;
                    retVal.Result = serverResult;
                }
            }
            catch (Exception ex)
            {
                retVal.Errors = true;
                retVal.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-SaveBugComment Error:" + ex.ToString());
            }

            return retVal;
        }

        /// <summary>
        /// Saves a bug object sent whole in the body. It reports an unreachable server as "Could
        /// Not Connect" with NoInternetAccess set.
        /// </summary>
        public SaveBug_Result SaveBug(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, ServerSync_GetBugsList_Bug_Result_V1 bugToSave)
        {
            // Create Return Result Object
            SaveBug_Result retVal = new SaveBug_Result();

            // Encode Parameters
            string encodedUserName = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string encodedClientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);

            // Construct Request URL
            string url = BaseURL + String.Format("/api1/Bugs/SaveBug?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", encodedUserName, password, clientDeviceID.ToString(), encodedClientDeviceVersion);

            try
            {
                ServerSync_SaveBug_Request_V1 requestInfo = new ServerSync_SaveBug_Request_V1();
                // Fields on bugToSave are sent as they stand, and no field is checked before
                // posting.
                requestInfo.Bug = bugToSave;
                PostRequestResult requestResult = dataContext.PostRequest<ServerSync_SaveBug_Result_V1>(url, requestInfo, false, true, false);
                if (requestResult.CouldNotConnect)
                {
                    retVal.Errors = true;
                    retVal.ErrorMessage = "Could Not Connect";
                    retVal.NoInternetAccess = true;
                }
                else
                {
                    ServerSync_SaveBug_Result_V1 serverResult = (ServerSync_SaveBug_Result_V1)requestResult.Result;
                    retVal.Errors = requestResult.Errors;
                    retVal.ErrorMessage = requestResult.ErrorMessage;
                    retVal.Result = serverResult;
                }
            }
            catch (Exception ex)
            {
                retVal.Errors = true;
                retVal.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-SaveBug Error:" + ex.ToString());
            }

            return retVal;
        }

        #endregion

        #region Login 

        /// <summary>
        /// Returns true only when the GET reply's string form equals "Success" exactly, using
        /// case-sensitive ordinal comparison; "success" or a quoted "\"Success\"" gives false. Any
        /// exception also gives false, so false covers both a refused change and a failed request.
        /// </summary>
        public bool ChangePassword(Guid userID, string password, string newPassword, string clientDeviceVersion)
        {
            // Create Return Result Object
            bool retVal = false;

            // Encode Parameters
            string encodedUserName = dataContext.ICRHttp.UrlEncode(userID.ToString());
            // This endpoint gets no clientdeviceid. The new password goes in passwordhashnew and,
            // like the current one, is inserted without encoding.
            string encodedClientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);

            // Construct Request URL
            string url = BaseURL + String.Format("/api1/Login/ChangePassword?username={0}&passwordhash={1}&passwordhashnew={2}&clientdeviceversion={3}", encodedUserName, password, newPassword, encodedClientDeviceVersion);

            try
            {
                // This call uses GetRequest with no request body, unlike the post-based methods
                // around it.
                GetRequestResult requestResult = dataContext.GetRequest<string>(url, false, 0);
                // A null Result makes ToString throw a NullReferenceException, which the catch
                // turns into a false return.
                if (requestResult.Result.ToString() == "Success")
                {
                    retVal = true;
                }
            }
            catch (Exception ex)
            {
                // Failures are logged only; nothing but the false return reaches the caller.
                string e = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-ChangePassword Error:" + ex.ToString());
            }

            return retVal;
        }

        #endregion

        #region Required Methods

        #region CheckForUpdates

        /// <summary>
        /// Asks the update endpoint about a platform and version. A missing value is replaced with
        /// the text "Unknown" so each query parameter is always filled; the one exception is an
        /// empty password, described below.
        /// </summary>
        public CheckForUpdatesResult CheckForUpdates(string UserNameOrID, string Password, string ClientDeviceID, string Platform, string CurrentVersion)
        {
            // Create Return Result Object
            CheckForUpdatesResult retVal = new CheckForUpdatesResult();

            // Encode Parameters
            string encodedUserName = ((UserNameOrID == "" | UserNameOrID == null) ? "Unknown" : dataContext.ICRHttp.UrlEncode(UserNameOrID));
            // The | operator evaluates both comparisons, but == on strings never throws for null,
            // so a null Platform simply becomes "Unknown".
            string encodedPlatform = ((Platform == "" | Platform == null) ? "Unknown" : dataContext.ICRHttp.UrlEncode(Platform));
            string encodedCurrentVersion = ((CurrentVersion == "" | CurrentVersion == null) ? "Unknown" : dataContext.ICRHttp.UrlEncode(CurrentVersion));
            // Only a null Password becomes "Unknown"; an empty one stays empty, giving
            // "passwordhash=" with no value, while an empty UserNameOrID gives "username=Unknown".
            string encodedPassword = ((Password == null) ? "Unknown" : Password);

            // Construct Request URL
            string url = BaseURL + String.Format("/api1/Updates/CheckForUpdates?username={0}&passwordhash={1}&clientdeviceid={2}&platform={3}&currentversion={4}", encodedUserName, encodedPassword, ClientDeviceID.ToString(), encodedPlatform, encodedCurrentVersion);

            try
            {
                // The post has no body, and its first flag is true, a combination no other post in
                // this class uses.
                PostRequestResult requestResult = dataContext.PostRequest<CheckForUpdatesResult>(url, null, true, true, false);
                if (requestResult.CouldNotConnect)
                {
                    // On CouldNotConnect only Errors is set; ErrorMessage keeps its constructed
                    // value, and there is no NoInternetAccess field to set.
                    retVal.Errors = true;
                }
                else
                {
                    // A successful reply replaces retVal entirely with the deserialized object, so
                    // the caller sees the server's own Errors and ErrorMessage values.
                    CheckForUpdatesResult serverResult = (CheckForUpdatesResult)requestResult.Result;
                    if (serverResult != null)
                    {
                        retVal = serverResult;
                    }
                    else
                    {
                        // A reachable server that yields no object is also reported as an error,
                        // without a message.
                        retVal.Errors = true;
                    }
                }
            }
            catch (Exception ex)
            {
                retVal.Errors = true;
                retVal.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-CheckForUpdates Error:" + ex.ToString());
            }

            // retVal is either the server's object or the local wrapper with Errors set.
            return retVal;
        }

        #endregion

        #region CheckUserMembership

        /// <summary>
        /// Checks the user membership.
        /// </summary>
        /// <returns>The user membership.</returns>
        /// <param name="userName">User name.</param>
        /// <param name="passwordHash">Password hash.</param>
        /// <param name="clientDeviceVersion">Client device version.</param>
        public CheckUserMembershipResult CheckUserMembership(string userName, string passwordHash, string clientDeviceVersion)
        {
            // Create Return Result Object
            CheckUserMembershipResult retVal = new CheckUserMembershipResult();

            // Encode Parameters
            string encodedUserName = dataContext.ICRHttp.UrlEncode(userName.ToString());
            // userName is already a string, so ToString returns it unchanged, but a null userName
            // throws here, before the try, and reaches the caller.
            string encodedClientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);

            // Build URL 
            string url = BaseURL + String.Format("/api1/User/CheckUserMembership?username={0}&passwordhash={1}&clientdeviceversion={2}", encodedUserName, passwordHash, encodedClientDeviceVersion);

            try
            {
                ServerSync_CheckUserMembershipRequest_v1 requestInfo = new ServerSync_CheckUserMembershipRequest_v1();
                // The body carries Guid.Empty as UserID, so the user is named to this endpoint
                // only through the username query parameter.
                requestInfo.UserID = Guid.Empty;
                // Send Request
                PostRequestResult requestResult = dataContext.PostRequest<ServerSync_CheckUserMembershipResult_v1>(url, requestInfo, false, true, false);
                // A null Result leaves retVal.Result null while Errors still comes from the
                // transport, so callers must check both.
                ServerSync_CheckUserMembershipResult_v1 serverResult = (ServerSync_CheckUserMembershipResult_v1)requestResult.Result;
                // Fill out Results and return
                retVal.Errors = requestResult.Errors;
                retVal.ErrorMessage = requestResult.ErrorMessage;
                // No CouldNotConnect branch exists here, unlike the bug methods, so an unreachable
                // server appears only through the transport's Errors and ErrorMessage.
                retVal.Result = serverResult;
            }
            catch (Exception ex)
            {
                retVal.Errors = true;
                retVal.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-CheckUserMembership Error:" + ex.ToString());
            }

            return retVal;
        }

        #endregion

        #region Client Device

        /// <summary>
        /// Asks whether this device is initialized. Initialized becomes true only when the GET
        /// reply is exactly the lowercase text "true"; "True", a null reply or any other text
        /// leaves it unset. The transport's errors are not copied, so only an exception sets
        /// Errors.
        /// </summary>
        public ClientDeviceInitializationResult ClientDeviceInitialized(Guid userID, string Password, string clientDeviceID, string clientDeviceVersion)
        {
            // Create Return Result Object
            ClientDeviceInitializationResult retVal = new ClientDeviceInitializationResult();

            // Encode Parameters
            string encodedUserName = dataContext.ICRHttp.UrlEncode(userID.ToString());
            // Here clientDeviceID goes into the URL without ToString, so a null value formats as
            // empty text instead of throwing.
            string encodedClientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);

            // Construct Request URL
            string url = BaseURL + String.Format("/api1/Sync/ClientDeviceInitialized?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", encodedUserName, Password, clientDeviceID, encodedClientDeviceVersion);

            try
            {
                GetRequestResult requestResult = dataContext.GetRequest<string>(url, false, 0);
                // A reply that is not a string throws InvalidCastException and is reported by the
                // catch; a null reply casts to null and fails the comparison.
                string serverResult = (string)requestResult.Result;
                if (serverResult == "true")
                {
                    retVal.Initialized = true;
                }
            }
            catch (Exception ex)
            {
                retVal.Errors = true;
                retVal.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-ClientDeviceInitialized Error:" + ex.ToString());
            }

            return retVal;
        }

        #endregion

        #region ClimateFieldView Add-On

        #region ClimateFieldView GetConfiguration

        /// <summary>
        /// Fetches ClimateFieldView configuration from ApiURL. Like AquaSpyUpload it is async with
        /// no await and judges success from the payload's Success flag. It has no null check, so a
        /// missing Result throws a NullReferenceException when Success is read, and the catch
        /// reports it as Errors with that text.
        /// </summary>
        public async Task<ClimateFieldView_GetConfiguration_Result> ClimateFieldViewGetConfiguration(string UserName, string Password, Guid companyID,bool refreshData)
        {
            // Create Return Result Object
            ClimateFieldView_GetConfiguration_Result retVal = new ClimateFieldView_GetConfiguration_Result();

            // UserName is a string here, not a GUID, and is encoded as given; no device ID or
            // version goes in the query.
            string encodedUserName = dataContext.ICRHttp.UrlEncode(UserName);

            // Construct Request URL
            string url = ApiURL + String.Format("/ClimateFieldView/Get_CFV_Configuration?username={0}&passwordhash={1}", encodedUserName, Password);

            try
            {
                ServerSync_ClimateFieldView_GetConfiguration_Request_V1 requestInfo = new ServerSync_ClimateFieldView_GetConfiguration_Request_V1();
                requestInfo.CompanyID = companyID;
                // companyID and refreshData both travel in the body and are passed through
                // unchanged.
                requestInfo.RefreshData = refreshData;
                PostRequestResult requestResult = dataContext.PostRequest<ServerSync_ClimateFieldView_GetConfiguration_Result_V1>(url, requestInfo, false, false, false);
                ServerSync_ClimateFieldView_GetConfiguration_Result_V1 serverResult = (ServerSync_ClimateFieldView_GetConfiguration_Result_V1)requestResult.Result;
                // Errors is the inverse of Success, and the server's ErrorMessage is copied even
                // when Success is true.
                retVal.Errors = !serverResult.Success;
                retVal.ErrorMessage = serverResult.ErrorMessage;
                retVal.Result = serverResult;

            }
            catch (Exception ex)
            {
                retVal.Errors = true;
                retVal.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-ClimateFieldViewGetConfiguration Error:" + ex.ToString());
            }
            // The returned task is always already complete, holding either the mapped reply or the
            // caught exception's text.
            return retVal;
        }
        #endregion
        #region ClimateFieldView GetFarms
        /// <summary>
        /// Fetches farms for one company and organization. orgID is sent in the CFVOrgID field;
        /// failure handling matches ClimateFieldViewGetConfiguration.
        /// </summary>
        public async Task<ClimateFieldView_GetFarms_Result> ClimateFieldViewGetFarms(string UserName, string Password, Guid companyID, string orgID)
        {
            // Create Return Result Object
            ClimateFieldView_GetFarms_Result retVal = new ClimateFieldView_GetFarms_Result();

            string encodedUserName = dataContext.ICRHttp.UrlEncode(UserName);

            // Construct Request URL
            string url = ApiURL + String.Format("/ClimateFieldView/Get_CFV_Farms?username={0}&passwordhash={1}", encodedUserName, Password);

            try
            {
                ServerSync_ClimateFieldView_GetFarms_Request_V1 requestInfo = new ServerSync_ClimateFieldView_GetFarms_Request_V1();
                requestInfo.CompanyID = companyID;
                requestInfo.CFVOrgID = orgID;
                // The same all-false flag set as the other ClimateFieldView and AquaSpy posts is
                // used here.
                PostRequestResult requestResult = dataContext.PostRequest<ServerSync_ClimateFieldView_GetFarms_Result_V1>(url, requestInfo, false, false, false);
                ServerSync_ClimateFieldView_GetFarms_Result_V1 serverResult = (ServerSync_ClimateFieldView_GetFarms_Result_V1)requestResult.Result;
                retVal.Errors = !serverResult.Success;
                retVal.ErrorMessage = serverResult.ErrorMessage;
                retVal.Result = serverResult;

            }
            catch (Exception ex)
            {
                retVal.Errors = true;
                retVal.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-ClimateFieldViewGetFarms Error:" + ex.ToString());
            }
            return retVal;
        }
        #endregion

        #region ClimateFieldView GetFieldBoundaries
        /// <summary>
        /// Fetches field boundaries. orgID goes into OrgID and fieldID into FieldID, which are
        /// named differently from the CFVOrgID field used by GetFarms and GetFields, so code copied
        /// between these methods needs its field names changed.
        /// </summary>
        public async Task<ClimateFieldView_GetFieldBoundaries_Result> ClimateFieldViewGetFieldBoundaries(string UserName, string Password, Guid companyID, string orgID, string fieldID)
        {
            // Create Return Result Object
            ClimateFieldView_GetFieldBoundaries_Result retVal = new ClimateFieldView_GetFieldBoundaries_Result();

            string encodedUserName = dataContext.ICRHttp.UrlEncode(UserName);

            // Construct Request URL
            string url = ApiURL + String.Format("/ClimateFieldView/Get_CFV_FieldBoundaries?username={0}&passwordhash={1}", encodedUserName, Password);

            try
            {
                ServerSync_ClimateFieldView_GetFieldBoundaries_Request_V1 requestInfo = new ServerSync_ClimateFieldView_GetFieldBoundaries_Request_V1();
                requestInfo.CompanyID = companyID;
                requestInfo.OrgID = orgID;
                requestInfo.FieldID = fieldID;
                PostRequestResult requestResult = dataContext.PostRequest<ServerSync_ClimateFieldView_GetFieldBoundaries_Result_V1>(url, requestInfo, false, false, false);
                // A null Result here throws when Success is read on the next line, and the catch
                // reports it.
                ServerSync_ClimateFieldView_GetFieldBoundaries_Result_V1 serverResult = (ServerSync_ClimateFieldView_GetFieldBoundaries_Result_V1)requestResult.Result;
                retVal.Errors = !serverResult.Success;
                retVal.ErrorMessage = serverResult.ErrorMessage;
                retVal.Result = serverResult;

            }
            catch (Exception ex)
            {
                retVal.Errors = true;
                retVal.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-ClimateFieldViewGetFieldBoundaries Error:" + ex.ToString());
            }
            return retVal;
        }
        #endregion

        #region ClimateFieldView GetFields
        /// <summary>
        /// Fetches fields for one organization and farm, sending cfvOrgID and cfvFarmID in the
        /// body. It maps the reply like the other ClimateFieldView methods.
        /// </summary>
        public async Task<ClimateFieldView_GetFields_Result> ClimateFieldViewGetFields(string UserName, string Password, Guid companyID, string cfvOrgID, string cfvFarmID)
        {
            // Create Return Result Object
            ClimateFieldView_GetFields_Result retVal = new ClimateFieldView_GetFields_Result();

            string encodedUserName = dataContext.ICRHttp.UrlEncode(UserName);

            // Construct Request URL
            string url = ApiURL + String.Format("/ClimateFieldView/Get_CFV_Fields?username={0}&passwordhash={1}", encodedUserName, Password);

            try
            {
                ServerSync_ClimateFieldView_GetFields_Request_V1 requestInfo = new ServerSync_ClimateFieldView_GetFields_Request_V1();
                requestInfo.CompanyID = companyID;
                requestInfo.CFVOrgID = cfvOrgID;
                requestInfo.CFVFarmID = cfvFarmID;
                PostRequestResult requestResult = dataContext.PostRequest<ServerSync_ClimateFieldView_GetFields_Result_V1>(url, requestInfo, false, false, false);
                ServerSync_ClimateFieldView_GetFields_Result_V1 serverResult = (ServerSync_ClimateFieldView_GetFields_Result_V1)requestResult.Result;
                // Errors is true whenever Success is false, and the server's ErrorMessage passes
                // through unchanged.
                retVal.Errors = !serverResult.Success;
                retVal.ErrorMessage = serverResult.ErrorMessage;
                retVal.Result = serverResult;

            }
            catch (Exception ex)
            {
                retVal.Errors = true;
                retVal.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-ClimateFieldViewGetFields Error:" + ex.ToString());
            }
            return retVal;
        }
        #endregion
        #endregion

        #endregion
    }
}
