/*
 * Wraps a group of server endpoints as blocking client calls on CropRecordsServer. Each call puts
 * the credentials in the query string, posts a request object through dataContext.PostRequest and
 * unpacks the reply. Most methods return a typed wrapper whose Errors, ErrorMessage and Result
 * fields come from the PostRequestResult, while the two log uploads reduce the reply to a bool.
 * Every method catches its own exceptions, logs them through dataContext.Logger and returns a
 * failed result, so callers test Errors or the bool instead of catching. The methods share only
 * dataContext, ApiURL and BaseURL, and within this code no call relies on another having run
 * first, apart from the short GetAIModels overload that delegates.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using RenraTec.Http;
using RenraTec.Models;
using System.Runtime.CompilerServices;

namespace RenraTec.Sync
{
    public partial class CropRecordsServer
    {
        #region Methods

        #region SybebexCam

        /// <summary>
        /// Asks the server for the processing requests tied to one image. The image ID goes in the
        /// request body, the credentials go in the query string, and the typed reply lands in
        /// result.Result.
        /// </summary>
        public SybebexCam_GetImageProcessingRequests_Result SybebexCamGetImageProcessingRequests(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, Guid sybebexCamImageID)
        {
            // Created before the try so that the catch block can mark it failed, and the method
            // still returns a non-null wrapper on any exception.
            SybebexCam_GetImageProcessingRequests_Result result = new SybebexCam_GetImageProcessingRequests_Result();
            // Only userID and clientDeviceVersion go through UrlEncode. The password and
            // clientDeviceID are formatted into the query string as received. Guid.ToString
            // produces hex digits and hyphens, which standard URL encoding leaves unchanged.
            string username = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string cdv = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
            // ApiURL is the prefix for every SybebexCam endpoint and for the AandL call, while the
            // later regions append an '/api1/...' path to BaseURL. The four query parameters are
            // the same in every method here; only the path changes, and the log uploads add a
            // fifth, description.
            string url = ApiURL + string.Format("/SybebexCam/GetImageProcessingRequests?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}",
                username, password, clientDeviceID.ToString(), cdv);
            try
            {
                // Serialized by PostRequest as the request body. Only the image ID is set on it.
                ServerSync_SybebexCam_GetImageProcessingRequests_Request_V1 filter = new ServerSync_SybebexCam_GetImageProcessingRequests_Request_V1();
                filter.SybebexCamImageID = sybebexCamImageID;

                // The generic argument names the type the reply is read into. The three flags are
                // all false for every SybebexCam and UserManagement call. The company settings and
                // file sync calls set the second flag, and the log uploads set the third.
                PostRequestResult temp = dataContext.PostRequest<ServerSync_SybebexCam_GetImageProcessingRequests_Result_V1>(url, filter, false, false, false);
                // Explicit cast of the untyped Result. A null Result gives a null tempResult. An
                // object of another type throws InvalidCastException, which the catch below turns
                // into Errors = true.
                ServerSync_SybebexCam_GetImageProcessingRequests_Result_V1 tempResult = (ServerSync_SybebexCam_GetImageProcessingRequests_Result_V1)temp.Result;
                // Errors and ErrorMessage pass through from PostRequestResult unchanged. A failure
                // that PostRequest reports without throwing therefore reaches the caller with
                // whatever message PostRequest set.
                result.Errors = temp.Errors;
                result.ErrorMessage = temp.ErrorMessage;
                result.Result = tempResult;
            }
            catch (Exception ex)
            {
                // On any exception Errors becomes true, and this method never assigns
                // result.Result, so the caller must not rely on Result when Errors is set.
                result.Errors = true;
                // ex.ToString includes the exception type, message and stack trace, so this
                // ErrorMessage is far longer than a message reported by the server.
                result.ErrorMessage = ex.ToString();
                // GetCurrentMethod returns the running method's metadata, whose ToString gives the
                // return type and parameter list, and the ?. guards a null return. The logged text
                // is that signature directly followed by 'Error:' and the exception text.
                dataContext.Logger.Error(System.Reflection.MethodInfo.GetCurrentMethod()?.ToString() + "Error:" + ex.ToString());
            }
            // Returned on both the success and the exception path, so callers check Errors before
            // reading Result.
            return result;
        }

        /// <summary>
        /// Fetches processing results using the same filter type as SybebexCamGetImages and
        /// SybebexCamGetImagesCount, so one filter object can be built once and passed to all
        /// three. The caller's filter is sent as the body without changes.
        /// </summary>
        public SybebexCam_GetImageProcessingResults_Result SybebexCamGetImageProcessingResults(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, ServerSync_SybebexCam_GetImages_RequestFilter_V1 filter)
        {
            SybebexCam_GetImageProcessingResults_Result result = new SybebexCam_GetImageProcessingResults_Result();
            string username = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string cdv = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
            string url = ApiURL + string.Format("/SybebexCam/GetImageProcessingResults?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}",
                username, password, clientDeviceID.ToString(), cdv);
            try
            {
                PostRequestResult temp = dataContext.PostRequest<ServerSync_SybebexCam_GetImageProcessingResults_Result_V1>(url, filter, false, false, false);
                ServerSync_SybebexCam_GetImageProcessingResults_Result_V1 tempResult = (ServerSync_SybebexCam_GetImageProcessingResults_Result_V1)temp.Result;
                result.Errors = temp.Errors;
                result.ErrorMessage = temp.ErrorMessage;
                result.Result = tempResult;
            }
            catch (Exception ex)
            {
                result.Errors = true;
                result.ErrorMessage = ex.ToString();
                dataContext.Logger.Error(System.Reflection.MethodInfo.GetCurrentMethod()?.ToString() + "Error:" + ex.ToString());
            }
            return result;
        }

        /// <summary>
        /// Asks for the maximum image dates. The request object has no fields set by this method,
        /// so the only inputs sent are the credentials and device values in the query string.
        /// </summary>
        public SybebexCam_GetMaximumImageDates_Result SybebexCamGetMaximumImageDates(Guid userID, string password, string clientDeviceID, string clientDeviceVersion)
        {
            SybebexCam_GetMaximumImageDates_Result result = new SybebexCam_GetMaximumImageDates_Result();
            string username = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string cdv = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
            string url = ApiURL + string.Format("/SybebexCam/GetMaximumImageDates?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}",
                username, password, clientDeviceID.ToString(), cdv);
            try
            {
                ServerSync_SybebexCam_GetMaximumImageDates_Request_V1 filter = new ServerSync_SybebexCam_GetMaximumImageDates_Request_V1();

                PostRequestResult temp = dataContext.PostRequest<ServerSync_SybebexCam_GetMaximumImageDates_Result_V1>(url, filter, false, false, false);
                ServerSync_SybebexCam_GetMaximumImageDates_Result_V1 tempResult = (ServerSync_SybebexCam_GetMaximumImageDates_Result_V1)temp.Result;
                result.Errors = temp.Errors;
                result.ErrorMessage = temp.ErrorMessage;
                result.Result = tempResult;
            }
            catch (Exception ex)
            {
                result.Errors = true;
                result.ErrorMessage = ex.ToString();
                dataContext.Logger.Error(System.Reflection.MethodInfo.GetCurrentMethod()?.ToString() + "Error:" + ex.ToString());
            }
            return result;
        }

        /// <summary>
        /// Shorter overload that forwards to the six-argument version with string.Empty for both
        /// cropGroup and crop. Both overloads therefore hit the same endpoint and share its error
        /// handling.
        /// </summary>
        public SybebexCam_GetAIModels_Result SybebexCamGetAIModels(Guid userID, string password, string clientDeviceID, string clientDeviceVersion)
        {
            return SybebexCamGetAIModels(userID, password, clientDeviceID, clientDeviceVersion, string.Empty, string.Empty);
        }

        /// <summary>
        /// Requests AI models, copying cropGroup and crop into the body exactly as given, including
        /// empty strings from the shorter overload.
        /// </summary>
        public SybebexCam_GetAIModels_Result SybebexCamGetAIModels(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, string cropGroup, string crop)
        {
            SybebexCam_GetAIModels_Result result = new SybebexCam_GetAIModels_Result();
            string username = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string cdv = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
            string url = ApiURL + string.Format("/SybebexCam/GetAIModels?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}",
                username, password, clientDeviceID.ToString(), cdv);
            try
            {
                ServerSync_SybebexCam_GetAIModels_Request_V1 filter = new ServerSync_SybebexCam_GetAIModels_Request_V1();
                filter.CropGroup = cropGroup;
                filter.Crop = crop;

                PostRequestResult temp = dataContext.PostRequest<ServerSync_SybebexCam_GetAIModels_Result_V1>(url, filter, false, false, false);
                ServerSync_SybebexCam_GetAIModels_Result_V1 tempResult = (ServerSync_SybebexCam_GetAIModels_Result_V1)temp.Result;
                result.Errors = temp.Errors;
                result.ErrorMessage = temp.ErrorMessage;
                result.Result = tempResult;
            }
            catch (Exception ex)
            {
                result.Errors = true;
                result.ErrorMessage = ex.ToString();
                dataContext.Logger.Error(System.Reflection.MethodInfo.GetCurrentMethod()?.ToString() + "Error:" + ex.ToString());
            }
            return result;
        }

        /// <summary>
        /// Lists crops. Like GetMaximumImageDates, it posts a request object with no fields set, so
        /// only the query-string values vary between calls.
        /// </summary>
        public SybebexCam_GetCrops_Result SybebexCamGetCrops(Guid userID, string password, string clientDeviceID, string clientDeviceVersion)
        {
            SybebexCam_GetCrops_Result result = new SybebexCam_GetCrops_Result();
            string username = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string cdv = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
            string url = ApiURL + string.Format("/SybebexCam/GetCrops?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}",
                username, password, clientDeviceID.ToString(), cdv);
            try
            {
                ServerSync_SybebexCam_GetCrops_Request_V1 filter = new ServerSync_SybebexCam_GetCrops_Request_V1();

                PostRequestResult temp = dataContext.PostRequest<ServerSync_SybebexCam_GetCrops_Result_V1>(url, filter, false, false, false);
                ServerSync_SybebexCam_GetCrops_Result_V1 tempResult = (ServerSync_SybebexCam_GetCrops_Result_V1)temp.Result;
                result.Errors = temp.Errors;
                result.ErrorMessage = temp.ErrorMessage;
                result.Result = tempResult;
            }
            catch (Exception ex)
            {
                result.Errors = true;
                result.ErrorMessage = ex.ToString();
                dataContext.Logger.Error(System.Reflection.MethodInfo.GetCurrentMethod()?.ToString() + "Error:" + ex.ToString());
            }
            return result;
        }

        /// <summary>
        /// Two overloads share this name and result type but differ in endpoint. A
        /// List&lt;string&gt; of SybebexCam names goes to GetFarmFields, and a List&lt;Guid&gt; of
        /// field IDs goes to GetFarmFieldsByField. Both parameters are reference types, so a call
        /// passing a bare null literal is ambiguous and will not compile; a typed variable selects
        /// the overload.
        /// </summary>
        public SybebexCam_GetFarmFields_Result SybebexCamGetFarmFields(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, List<String> sybebexCamNames)
        {
            SybebexCam_GetFarmFields_Result result = new SybebexCam_GetFarmFields_Result();
            string username = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string cdv = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
            string url = ApiURL + string.Format("/SybebexCam/GetFarmFields?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}",
                username, password, clientDeviceID.ToString(), cdv);
            try
            {
                // The names list is assigned to the request as the same list reference, not a
                // copy.
                ServerSync_SybebexCam_GetFarmFields_Request_V1 filter = new ServerSync_SybebexCam_GetFarmFields_Request_V1();
                filter.SybebexCamNames = sybebexCamNames;
                
                PostRequestResult temp = dataContext.PostRequest<ServerSync_SybebexCam_GetFarmFields_Result_V1>(url, filter, false, false, false);
                ServerSync_SybebexCam_GetFarmFields_Result_V1 tempResult = (ServerSync_SybebexCam_GetFarmFields_Result_V1)temp.Result;
                result.Errors = temp.Errors;
                result.ErrorMessage = temp.ErrorMessage;
                result.Result = tempResult;
            }
            catch (Exception ex)
            {
                result.Errors = true;
                result.ErrorMessage = ex.ToString();
                dataContext.Logger.Error(System.Reflection.MethodInfo.GetCurrentMethod()?.ToString() + "Error:" + ex.ToString());
            }
            return result;
        }

        /// <summary>
        /// Field-ID overload. Its request type differs from the name-based overload, yet the reply
        /// is read into the same ServerSync_SybebexCam_GetFarmFields_Result_V1, so callers handle
        /// both overloads the same way.
        /// </summary>
        public SybebexCam_GetFarmFields_Result SybebexCamGetFarmFields(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, List<Guid> fieldIDs)
        {
            SybebexCam_GetFarmFields_Result result = new SybebexCam_GetFarmFields_Result();
            string username = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string cdv = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
            // The path ends in GetFarmFieldsByField. Pointing it at GetFarmFields would send a
            // field-ID request body to the endpoint the names overload uses.
            string url = ApiURL + string.Format("/SybebexCam/GetFarmFieldsByField?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}",
                username, password, clientDeviceID.ToString(), cdv);
            try
            {
                ServerSync_SybebexCam_GetFarmFieldsByField_Request_V1 filter = new ServerSync_SybebexCam_GetFarmFieldsByField_Request_V1();
                filter.FieldIDs = fieldIDs;

                PostRequestResult temp = dataContext.PostRequest<ServerSync_SybebexCam_GetFarmFields_Result_V1>(url, filter, false, false, false);
                ServerSync_SybebexCam_GetFarmFields_Result_V1 tempResult = (ServerSync_SybebexCam_GetFarmFields_Result_V1)temp.Result;
                result.Errors = temp.Errors;
                result.ErrorMessage = temp.ErrorMessage;
                result.Result = tempResult;
            }
            catch (Exception ex)
            {
                result.Errors = true;
                result.ErrorMessage = ex.ToString();
                dataContext.Logger.Error(System.Reflection.MethodInfo.GetCurrentMethod()?.ToString() + "Error:" + ex.ToString());
            }
            return result;
        }

        /// <summary>
        /// Fetches image records matching the caller's filter. SybebexCamGetImagesCount posts the
        /// same filter type to GetImagesCount and returns a count result instead of the images.
        /// </summary>
        public SybebexCam_GetImages_Result SybebexCamGetImages(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, ServerSync_SybebexCam_GetImages_RequestFilter_V1 filter)
        {
            SybebexCam_GetImages_Result result = new SybebexCam_GetImages_Result();
            string username = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string cdv = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
            string url = ApiURL + string.Format("/SybebexCam/GetImages?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", 
                username, password, clientDeviceID.ToString(), cdv);
            try
            {
                PostRequestResult temp = dataContext.PostRequest<ServerSync_SybebexCam_GetImages_Result_V1>(url, filter, false, false, false);
                ServerSync_SybebexCam_GetImages_Result_V1 tempResult = (ServerSync_SybebexCam_GetImages_Result_V1)temp.Result;
                result.Errors = temp.Errors;
                result.ErrorMessage = temp.ErrorMessage;
                result.Result = tempResult;
            }
            catch (Exception ex)
            {
                result.Errors = true;
                result.ErrorMessage = ex.ToString();
                dataContext.Logger.Error(System.Reflection.MethodInfo.GetCurrentMethod()?.ToString() + "Error:" + ex.ToString());
            }
            return result;
        }

        public SybebexCam_GetImagesCount_Result SybebexCamGetImagesCount(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, ServerSync_SybebexCam_GetImages_RequestFilter_V1 filter)
        {
            SybebexCam_GetImagesCount_Result result = new SybebexCam_GetImagesCount_Result();
            string username = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string cdv = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
            string url = ApiURL + string.Format("/SybebexCam/GetImagesCount?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}",
                username, password, clientDeviceID.ToString(), cdv);
            try
            {
                PostRequestResult temp = dataContext.PostRequest<ServerSync_SybebexCam_GetImagesCount_Result_V1>(url, filter, false, false, false);
                ServerSync_SybebexCam_GetImagesCount_Result_V1 tempResult = (ServerSync_SybebexCam_GetImagesCount_Result_V1)temp.Result;
                result.Errors = temp.Errors;
                result.ErrorMessage = temp.ErrorMessage;
                result.Result = tempResult;
            }
            catch (Exception ex)
            {
                result.Errors = true;
                result.ErrorMessage = ex.ToString();
                dataContext.Logger.Error(System.Reflection.MethodInfo.GetCurrentMethod()?.ToString() + "Error:" + ex.ToString());
            }
            return result;
        }

        /// <summary>
        /// Lists SybebexCams with a request object that has no fields set. Unlike the other methods
        /// in this region, its log line uses a fixed prefix string rather than the reflected
        /// signature, so renaming the method leaves the log text unchanged.
        /// </summary>
        public SybebexCam_GetSybebexCams_Result SybebexCamGetSybebexCams(Guid userID, string password, string clientDeviceID, string clientDeviceVersion)
        {
            SybebexCam_GetSybebexCams_Result result = new SybebexCam_GetSybebexCams_Result();
            string username = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string cdv = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
            string url = ApiURL + string.Format("/SybebexCam/GetSybebexCams?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}",
                username, password, clientDeviceID.ToString(), cdv);
            try
            {
                ServerSync_GetSybebexCams_Request_V1 filter = new ServerSync_GetSybebexCams_Request_V1();

                PostRequestResult temp = dataContext.PostRequest<ServerSync_GetSybebexCams_Result_V1>(url, filter, false, false, false);
                ServerSync_GetSybebexCams_Result_V1 tempResult = (ServerSync_GetSybebexCams_Result_V1)temp.Result;
                result.Errors = temp.Errors;
                result.ErrorMessage = temp.ErrorMessage;
                result.Result = tempResult;
            }
            catch (Exception ex)
            {
                result.Errors = true;
                result.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-SybebexCamGetSybebexCams Error:" + ex.ToString());
            }
            return result;
        }

        /// <summary>
        /// Submits image IDs together with the AI model entries. Both lists are placed on one
        /// request object and sent in a single post, and the reply comes back as one typed result.
        /// </summary>
        public SybebexCam_ProcessImages_Result SybebexCamProcessImages(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, List<Guid> images, List<ServerSync_SybebexCam_AIModel_Request_V1> aiModels)
        {
            SybebexCam_ProcessImages_Result result = new SybebexCam_ProcessImages_Result();
            string username = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string cdv = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
            string url = ApiURL + string.Format("/SybebexCam/ProcessImages?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}",
                username, password, clientDeviceID.ToString(), cdv);
            try
            {
                ServerSync_SybebexCam_ProcessImages_Request_V1 filter = new ServerSync_SybebexCam_ProcessImages_Request_V1();
                filter.Images = images;
                filter.AIModels = aiModels;

                PostRequestResult temp = dataContext.PostRequest<ServerSync_SybebexCam_ProcessImages_Result_V1>(url, filter, false, false, false);
                ServerSync_SybebexCam_ProcessImages_Result_V1 tempResult = (ServerSync_SybebexCam_ProcessImages_Result_V1)temp.Result;
                result.Errors = temp.Errors;
                result.ErrorMessage = temp.ErrorMessage;
                result.Result = tempResult;
            }
            catch (Exception ex)
            {
                result.Errors = true;
                result.ErrorMessage = ex.ToString();
                dataContext.Logger.Error(System.Reflection.MethodInfo.GetCurrentMethod()?.ToString() + "Error:" + ex.ToString());
            }
            return result;
        }

        #endregion

        #region Company AandL
        /// <summary>
        /// Saves a company's AandL settings: account username and password, active flag and error
        /// email. Unlike the other wrappers, it sets Errors from the reply's own Success flag
        /// rather than from PostRequestResult.Errors.
        /// </summary>
        public UpdateCompanyAandLSettingsResult UpdateCompanyAandLSettings(Guid userID, string Password, string clientDeviceID, string ClientDeviceVersion,
            Guid companyID, string aandLUsername, string aandLPassword, bool active, string errorEmail)
        {

            UpdateCompanyAandLSettingsResult result = new UpdateCompanyAandLSettingsResult();
            string username = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string cdv = dataContext.ICRHttp.UrlEncode(ClientDeviceVersion);
            string url = ApiURL + string.Format("/Company/UpdateCompanyAandLSettings?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}",
                username, Password, clientDeviceID.ToString(), cdv);

            try
            {
                // Besides the usual query-string credentials, the body carries a second username
                // and password for the AandL account, kept in parameters separate from the
                // caller's login.
                ServerSync_UpdateCompanyAandLSettings_V1 filter = new ServerSync_UpdateCompanyAandLSettings_V1();
                filter.CompanyID = companyID; ;
                filter.Username = aandLUsername;
                filter.Password = aandLPassword;
                filter.ErrorEmail = errorEmail;
                filter.Active = active;

                // Casts and reads Result in one expression. A null Result makes serverResult null,
                // so the Success read on the next line throws NullReferenceException, which the
                // catch reports as Errors = true with the exception text.
                ServerSync_UpdateCompanyAandLSettingsResult_V1 serverResult = ((ServerSync_UpdateCompanyAandLSettingsResult_V1)dataContext.PostRequest<ServerSync_UpdateCompanyAandLSettingsResult_V1>(url, filter, false, true, false).Result);
                // Example: a reply with Success = false and ErrorMessage 'x' gives Errors = true
                // and ErrorMessage 'x'. PostRequestResult's own Errors and ErrorMessage are not
                // read on this path.
                result.Errors = !serverResult.Success;
                result.ErrorMessage = serverResult.ErrorMessage;
                result.Result = serverResult;
            }
            catch (Exception ex)
            {
                result.Errors = true;
                result.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-AandLAuthorize Error:" + ex.ToString());
            }
            return result;

        }
        #endregion

        #region Agvise
        /// <summary>
        /// Saves a company's Agvise API key and active flag. It builds its URL from BaseURL plus
        /// '/api1' and copies Errors and ErrorMessage from PostRequestResult, unlike the AandL call
        /// above, which reads Success from the reply.
        /// </summary>
        public UpdateCompanyAgviseSettingsResult UpdateCompanyAgviseSettings(Guid userID, string password, string clientDeviceID, string ClientDeviceVersion,
            Guid companyID, string apiKey, bool active)
        {

            UpdateCompanyAgviseSettingsResult result = new UpdateCompanyAgviseSettingsResult();
            string username = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string cdv = dataContext.ICRHttp.UrlEncode(ClientDeviceVersion);
            string url = BaseURL + string.Format("/api1/Company/UpdateCompanyAgviseSettings?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}",
                username, password, clientDeviceID.ToString(), cdv);

            try
            {
                ServerSync_UpdateCompanyAgviseSettingsRequest_V1 filter = new ServerSync_UpdateCompanyAgviseSettingsRequest_V1();
                filter.CompanyID = companyID;
                filter.APIKey = apiKey;
                filter.Active = active;

                PostRequestResult temp = dataContext.PostRequest<ServerSync_UpdateCompanyAgviseSettingsResult_V1>(url, filter, false, true, false);
                ServerSync_UpdateCompanyAgviseSettingsResult_V1 tempResult = (ServerSync_UpdateCompanyAgviseSettingsResult_V1)temp.Result;
                result.Errors = temp.Errors;
                result.ErrorMessage = temp.ErrorMessage;
                result.Result = tempResult;
            }
            catch (Exception ex)
            {
                result.Errors = true;
                result.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-UpdateCompanyAgviseSettings Error:" + ex.ToString());
            }
            return result;

        }
        #endregion

        #region File sync 2

        /// <summary>
        /// Posts a request with no fields set to the UpdateTopicHistoryCache2 endpoint and returns
        /// the typed reply. The cast happens inline while assigning result.Result, after Errors and
        /// ErrorMessage are already set, so if the cast throws, the catch overwrites both.
        /// </summary>
        public UpdateFileSyncTopicHistoryCache2Result UpdateFileSyncTopicHistoryCache2(Guid userID, string passwordHash, string clientDeviceID, string clientDeviceVersion)
        {
            UpdateFileSyncTopicHistoryCache2Result result = new UpdateFileSyncTopicHistoryCache2Result();
            string username = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string cdv = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
            // clientDeviceID is formatted in directly without ToString. This makes no difference,
            // because it is already a string.
            string url = BaseURL + string.Format("/api1/FileSync/UpdateTopicHistoryCache2?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", 
                                                    username, passwordHash, clientDeviceID, cdv); 

            try
            {
                FileSyncUpdateTopicHistoryCache2Request_V1 filter = new FileSyncUpdateTopicHistoryCache2Request_V1();

                PostRequestResult temp = dataContext.PostRequest<FileSyncUpdateTopicHistoryCache2Result_V1>(url, filter, false, true, false);
                result.Errors = temp.Errors;
                result.ErrorMessage = temp.ErrorMessage;
                result.Result = (FileSyncUpdateTopicHistoryCache2Result_V1)temp.Result;
            }
            catch (Exception ex)
            {
                result.Errors = true;
                result.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-UpdateFileSyncTopicHistoryCache2 Error:" + ex.ToString());
            }
            return result;
        }

        #endregion

        #region File Sync Logging

        /// <summary>
        /// Uploads log text for file sync and reduces the outcome to a bool. It returns true only
        /// when PostRequest reports no errors and the reply string is exactly 'Success'. No message
        /// goes back to the caller: exceptions are logged, and other failures just return false.
        /// </summary>
        public bool UploadFileSyncLogFile(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, string description, string logFileText)
        {
            bool result = false;
            string username = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string cdv = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
            // The description travels in the query string, so it is URL-encoded before formatting.
            string desc = dataContext.ICRHttp.UrlEncode(description);
            // An empty encoded description is replaced with 'None', so the parameter never goes
            // out blank. For example, description "" yields '&description=None'.
            if (desc == "")
            {
                desc = "None";
            }
            string url = BaseURL + string.Format("/api1/Login/UploadFileSyncLogFile?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}&description={4}",
                username, password, clientDeviceID.ToString(), cdv, desc);
            try
            {
                // The raw logFileText string is the body and the reply is read as a string. Only
                // the third flag is set here, unlike the typed requests above.
                PostRequestResult temp = dataContext.PostRequest<string>(url, logFileText, false, false, true);
                // When Errors is true, the inner check is skipped and result stays at its initial
                // false.
                if (temp.Errors == false)
                {
                    // String == compares ordinally and case-sensitively, so 'success' or 'Success
                    // ' gives false. A null Result also gives false, and a non-string Result
                    // throws InvalidCastException into the catch.
                    if ((string)temp.Result == "Success")
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions map to false, and only the log keeps their details.
                result = false;
                dataContext.Logger.Error("CropRecordsServer-UploadFileSyncLogFile Error:" + ex.ToString());
            }

            return result;

        }

        #endregion

        #region Logging

        /// <summary>
        /// Same flow as UploadFileSyncLogFile, aimed at the Login/UploadLogFile endpoint. It
        /// encodes the description with 'None' for empty, sends the raw logFileText as the body,
        /// and returns true only on an exact 'Success' reply.
        /// </summary>
        public bool UploadLogFile(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, string description, string logFileText)
        {
            bool result = false;
            string username = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string cdv = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
            string desc = dataContext.ICRHttp.UrlEncode(description);
            if (desc == "")
            {
                desc = "None";
            }
            ErrorLogTemplate err = new ErrorLogTemplate() { logfiletext = logFileText };
            string thisJson = JsonConvert.SerializeObject(err);
            string url = BaseURL + string.Format("/api1/Login/UploadLogFile?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}&description={4}",
                username, password, clientDeviceID.ToString(), cdv, desc);
            try
            {
                // The body is logFileText itself, read back as a string. The reply check below
                // mirrors the file sync upload.
                PostRequestResult temp = dataContext.PostRequest<string>(url, logFileText, false, false, true);
                if (temp.Errors == false)
                {
                    if ((string)temp.Result == "Success")
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                }
            }
            catch (Exception ex)
            {
                result = false;
                dataContext.Logger.Error("CropRecordsServer-UploadLogFile Error:" + ex.ToString());
            }

            return result;

        }

        #endregion

        #region UserManagement

        /// <summary>
        /// Fetches error logs for a device that can differ from the caller's own. The caller's
        /// clientDeviceID identifies the requester in the query string, while otherClientDeviceID
        /// in the body names the device whose logs are wanted.
        /// </summary>
        public UserManagement_GetClientDeviceErrorLogs_Result UserManagement_GetClientDeviceErrorLogs(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, Guid otherClientDeviceID)
        {
            UserManagement_GetClientDeviceErrorLogs_Result result = new UserManagement_GetClientDeviceErrorLogs_Result();
            string username = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string cdv = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
            string url = BaseURL + string.Format("/api1/UserManagement/GetClientDeviceErrorLogs?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}",
                username, password, clientDeviceID.ToString(), cdv);
            try
            {
                ServerSync_UserManagement_GetClientDeviceErrorLogs_Request_V1 filter = new ServerSync_UserManagement_GetClientDeviceErrorLogs_Request_V1();
                // This body field shares its name with the clientdeviceid query parameter but
                // carries otherClientDeviceID, not the caller's device.
                filter.ClientDeviceID = otherClientDeviceID;
                PostRequestResult temp = dataContext.PostRequest<ServerSync_UserManagement_GetClientDeviceErrorLogs_Result_V1>(url, filter, false, false, false);
                ServerSync_UserManagement_GetClientDeviceErrorLogs_Result_V1 tempResult = (ServerSync_UserManagement_GetClientDeviceErrorLogs_Result_V1)temp.Result;
                result.Errors = temp.Errors;
                result.ErrorMessage = temp.ErrorMessage;
                result.Result = tempResult;
            }
            catch (Exception ex)
            {
                result.Errors = true;
                result.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-UserManagement_GetClientDeviceErrorLogs Error:" + ex.ToString());
            }
            return result;

        }

        /// <summary>
        /// Fetches one error log entry by its ID. Unlike the list call above, the body identifies a
        /// log rather than a device.
        /// </summary>
        public UserManagement_GetClientDeviceErrorLog_Result UserManagement_GetClientDeviceErrorLog(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, Guid clientDeviceErrorLogID)
        {
            UserManagement_GetClientDeviceErrorLog_Result result = new UserManagement_GetClientDeviceErrorLog_Result();
            string username = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string cdv = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
            string url = BaseURL + string.Format("/api1/UserManagement/GetClientDeviceErrorLog?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}",
                username, password, clientDeviceID.ToString(), cdv);
            try
            {
                ServerSync_UserManagement_GetClientDeviceErrorLog_Request_V1 filter = new ServerSync_UserManagement_GetClientDeviceErrorLog_Request_V1();
                // The log ID is the only field set on the request. The query string carries the
                // same four credential values as every other call.
                filter.ClientDeviceErrorLogID = clientDeviceErrorLogID;
                PostRequestResult temp = dataContext.PostRequest<ServerSync_UserManagement_GetClientDeviceErrorLog_Result_V1>(url, filter, false, false, false);
                ServerSync_UserManagement_GetClientDeviceErrorLog_Result_V1 tempResult = (ServerSync_UserManagement_GetClientDeviceErrorLog_Result_V1)temp.Result;
                result.Errors = temp.Errors;
                result.ErrorMessage = temp.ErrorMessage;
                result.Result = tempResult;
            }
            catch (Exception ex)
            {
                result.Errors = true;
                result.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-UserManagement_GetClientDeviceErrorLog Error:" + ex.ToString());
            }
            return result;

        }

        /// <summary>
        /// File sync counterpart of UserManagement_GetClientDeviceErrorLogs. It uses the same split
        /// between the caller's device in the query string and the target device in the body, with
        /// a different endpoint and result type.
        /// </summary>
        public UserManagement_GetClientDeviceFileSyncErrorLogs_Result UserManagement_GetClientDeviceFileSyncErrorLogs(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, Guid otherClientDeviceID)
        {
            UserManagement_GetClientDeviceFileSyncErrorLogs_Result result = new UserManagement_GetClientDeviceFileSyncErrorLogs_Result();
            string username = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string cdv = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
            string url = BaseURL + string.Format("/api1/UserManagement/GetClientDeviceFileSyncErrorLogs?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}",
                username, password, clientDeviceID.ToString(), cdv);
            try
            {
                ServerSync_UserManagement_GetClientDeviceFileSyncErrorLogs_Request_V1 filter = new ServerSync_UserManagement_GetClientDeviceFileSyncErrorLogs_Request_V1();
                // The target device goes in the body. Passing the caller's own device ID here
                // instead is allowed, since the two parameters are independent.
                filter.ClientDeviceID = otherClientDeviceID;

                PostRequestResult temp = dataContext.PostRequest<ServerSync_UserManagement_GetClientDeviceFileSyncErrorLogs_Result_V1>(url, filter, false, false, false);
                ServerSync_UserManagement_GetClientDeviceFileSyncErrorLogs_Result_V1 tempResult = (ServerSync_UserManagement_GetClientDeviceFileSyncErrorLogs_Result_V1)temp.Result;
                result.Errors = temp.Errors;
                result.ErrorMessage = temp.ErrorMessage;
                result.Result = tempResult;
            }
            catch (Exception ex)
            {
                result.Errors = true;
                result.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-UserManagement_GetClientDeviceFileSyncErrorLogs Error:" + ex.ToString());
            }
            return result;

        }

        /// <summary>
        /// Fetches one file sync error log by its ID, mirroring
        /// UserManagement_GetClientDeviceErrorLog for the file sync log set.
        /// </summary>
        public UserManagement_GetClientDeviceFileSyncErrorLog_Result UserManagement_GetClientDeviceFileSyncErrorLog(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, Guid clientDeviceFileSyncErrorLogID)
        {
            UserManagement_GetClientDeviceFileSyncErrorLog_Result result = new UserManagement_GetClientDeviceFileSyncErrorLog_Result();
            string username = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string cdv = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
            string url = BaseURL + string.Format("/api1/UserManagement/GetClientDeviceFileSyncErrorLog?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}",
                username, password, clientDeviceID.ToString(), cdv);
            try
            {
                ServerSync_UserManagement_GetClientDeviceFileSyncErrorLog_Request_V1 filter = new ServerSync_UserManagement_GetClientDeviceFileSyncErrorLog_Request_V1();
                // Only the log ID is set on the request, and the reply is unpacked like every
                // other typed call in this class.
                filter.ClientDeviceFileSyncErrorLogID = clientDeviceFileSyncErrorLogID;
                PostRequestResult temp = dataContext.PostRequest<ServerSync_UserManagement_GetClientDeviceFileSyncErrorLog_Result_V1>(url, filter, false, false, false);
                ServerSync_UserManagement_GetClientDeviceFileSyncErrorLog_Result_V1 tempResult = (ServerSync_UserManagement_GetClientDeviceFileSyncErrorLog_Result_V1)temp.Result;
                result.Errors = temp.Errors;
                result.ErrorMessage = temp.ErrorMessage;
                result.Result = tempResult;
            }
            catch (Exception ex)
            {
                result.Errors = true;
                result.ErrorMessage = ex.ToString();
                dataContext.Logger.Error("CropRecordsServer-UserManagement_GetClientDeviceFileSyncErrorLog Error:" + ex.ToString());
            }
            return result;

        }

        #endregion

        #endregion
    }

}
