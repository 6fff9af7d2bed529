/*
 * Wraps calls to a remote sync service, one public method per endpoint, each returning its own
 * result object with Errors, ErrorMessage and that endpoint's payload. Every method takes the same
 * path: URL-encode the user ID and client version, put them in the query string with the password
 * hash and client device ID on BaseURL (ApiURL for the bucket-and-path download lookup), build a
 * request body where the endpoint takes one, and pass it to dataContext.PostRequest, or GetRequest
 * in one case. The only state shared between methods is dataContext (HTTP helper, request calls,
 * logger) and the base URLs held elsewhere in the partial class. Any exception inside a method's
 * try block, including failed casts and dereferences of a missing response, is caught, logged
 * under the method's name and returned as Errors = true with the exception text. Callers therefore
 * check Errors instead of catching exceptions.
 */
using System;
using RenraTec.Http;
using RenraTec.Models;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenraTec.Sync
{
    public partial class CropRecordsServer
    {
        /// <summary>
        /// Posts one field ID to the Field route (not FileSync) and hands back the server's typed
        /// permissions response unchanged in Result.Result, next to the request's own error flag
        /// and message.
        /// </summary>
        public GetFieldCropIntelligencePermissionsResult GetFieldCropIntelligencePermissions(Guid userID, String password, string clientDeviceID, string ClientDeviceVersion, Guid fieldID)
        {
            // return value
            GetFieldCropIntelligencePermissionsResult Result = new GetFieldCropIntelligencePermissionsResult();

            // Only the user ID text and the client version are URL-encoded. The password hash and
            // device ID go into the query exactly as passed, so they must already be valid
            // query-string text.
            string encUserName = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string encClientDeviceVersion = dataContext.ICRHttp.UrlEncode(ClientDeviceVersion);
            // This runs before the try block, so a null clientDeviceID makes ToString throw
            // straight to the caller instead of coming back as an error result.
            string URL = BaseURL + string.Format("/api1/Field/GetCropIntelligencePermissions?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}",
                encUserName, password, clientDeviceID.ToString(), encClientDeviceVersion);

            // send post
            try
            {
                ServerSync_GetFieldCropIntelligencePermissionsRequest_V1 PostData = new ServerSync_GetFieldCropIntelligencePermissionsRequest_V1();
                // Identity travels in the query string. The body carries only the field being
                // asked about.
                PostData.FieldID = fieldID;

                // do request
                PostRequestResult RequestResult;
                // The type argument tells PostRequest which response type to deserialize into. The
                // cast on the next line depends on it naming the same type.
                RequestResult = dataContext.PostRequest<ServerSync_GetFieldCropIntelligencePermissionsResult_V1>(URL, PostData, false, true, false);
                // A cast of null to a class type succeeds, so when the request produced no
                // response, Response is simply null and is stored that way. Read Errors before
                // Result.
                ServerSync_GetFieldCropIntelligencePermissionsResult_V1 Response = (ServerSync_GetFieldCropIntelligencePermissionsResult_V1)RequestResult.Result;
                // The error fields are copied on success too, so the returned object always
                // mirrors the request result rather than keeping defaults.
                Result.Errors = RequestResult.Errors;
                Result.ErrorMessage = RequestResult.ErrorMessage;
                Result.Result = Response;
            }
            catch (Exception e)
            {
                // Any exception from building the body, making the request or casting lands here.
                // The full exception text, stack trace included, becomes ErrorMessage and is
                // logged too, and nothing is rethrown.
                Result.Errors = true;
                Result.ErrorMessage = e.ToString();
                dataContext.Logger.Error("CropRecordsServer-GetFieldCropIntelligencePermissions Error:" + e.ToString());
            }

            // Every path, success, server error or caught exception, ends here with the same
            // object, so callers never receive null.
            return Result;
        }

        /// <summary>
        /// returns the file download url
        /// </summary>
        /// <returns></returns>
        public GetFileDownloadPathResult GetFileDownloadPath(Guid userID, String password, string clientDeviceID, string clientDeviceVersion, Guid fileReferenceID)
        {
            // return value
            GetFileDownloadPathResult Result = new GetFileDownloadPathResult();

            // This overload is keyed by a file reference ID. Unlike most methods here, every input
            // goes in the query string and no body is posted.
            string encUserName = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string encClientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
            // fileReferenceID is a Guid, and its default ToString yields only hex digits and
            // hyphens, so it needs no encoding.
            string URL = BaseURL + string.Format("/api1/Sync/GetFileDownloadPath?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}&filereferenceid={4}",
                encUserName, password, clientDeviceID.ToString(), encClientDeviceVersion, fileReferenceID.ToString());

            // send post
            try
            {
                // do request
                PostRequestResult RequestResult;
                // The body is null because the query already carries all the data. The response
                // type is shared with the bucket-and-path overload below.
                RequestResult = dataContext.PostRequest<GetFileDownloadURLResult>(URL, null, false, false, false);
                Result.Errors = RequestResult.Errors;
                Result.ErrorMessage = RequestResult.ErrorMessage;
                // The response is only read when the request reported no error, so a failed call
                // leaves FileDownloadPath and FileAvailable untouched.
                if (!Result.Errors)
                {
                    GetFileDownloadURLResult Response = (GetFileDownloadURLResult)RequestResult.Result;
                    // When the server answers Available = false, the path and flag keep whatever
                    // the new result object set them to, and Errors stays false. A missing file is
                    // reported as "not available", not as a failure.
                    if (Response.Available)
                    {
                        Result.FileDownloadPath = Response.FileDownloadURL;
                        // Because it sits inside the Available check, this always copies true.
                        Result.FileAvailable = Response.Available;
                    }
                }
            }
            catch (Exception e)
            {
                // ErrorMessage from the request is overwritten here with the exception text, so
                // only the exception survives in the result.
                Result.Errors = true;
                Result.ErrorMessage = e.ToString();
                dataContext.Logger.Error("CropRecordsServer-GetFileDownloadPath Error:" + e.ToString());
            }

            // return result
            return Result;
        }

        /// <summary>
        /// returns the file download url
        /// </summary>
        /// <returns></returns>
        public GetFileDownloadPathResult GetFileDownloadPath(Guid userID, String password, string clientDeviceID, string clientDeviceVersion, String bucketName, string path)
        {
            // return value
            GetFileDownloadPathResult Result = new GetFileDownloadPathResult();

            // Same lookup keyed by bucket name and path instead of a reference ID. It targets
            // ApiURL rather than BaseURL, and its route has no /api1 segment.
            string encUserName = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string encClientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
            // bucketName and path are formatted into the query unencoded, next to the
            // already-encoded user name and version.
            string URL = ApiURL + string.Format("/Sync/GetFileDownloadURL?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}&bucketname={4}&path={5}",
                encUserName, password, clientDeviceID.ToString(), encClientDeviceVersion, bucketName, path);

            // send post
            try
            {
                // do request
                PostRequestResult RequestResult;
                // Again there is no body. The same GetFileDownloadURLResult type comes back as for
                // the reference-ID overload, so both share the Available handling below.
                RequestResult = dataContext.PostRequest<GetFileDownloadURLResult>(URL, null, false, false, false);
                Result.Errors = RequestResult.Errors;
                Result.ErrorMessage = RequestResult.ErrorMessage;
                // A request error skips the response entirely, leaving the result's path empty and
                // its availability at its initial value.
                if (!Result.Errors)
                {
                    GetFileDownloadURLResult Response = (GetFileDownloadURLResult)RequestResult.Result;
                    // Example: a response with Available = true and a URL copies both. Available =
                    // false copies neither, even if the server also sent a URL.
                    if (Response.Available)
                    {
                        Result.FileDownloadPath = Response.FileDownloadURL;
                        Result.FileAvailable = Response.Available;
                    }
                }
            }
            catch (Exception e)
            {
                Result.Errors = true;
                Result.ErrorMessage = e.ToString();
                // The log text is identical to the other overload's, so a log line alone does not
                // show which overload failed.
                dataContext.Logger.Error("CropRecordsServer-GetFileDownloadPath Error:" + e.ToString());
            }

            // Returned on all paths, including after the catch block.
            return Result;
        }

        /// <summary>
        /// Requests the archive history of one file-sync topic. The topic ID and opTimeStamp go in
        /// the body, and the typed response is passed through untouched in Result.Result.
        /// </summary>
        public GetFileSyncArchiveHistoriesResult GetFileSyncArchiveHistories(Guid userID, String passwordHash, string clientDeviceID, String clientDeviceVersion, Guid fileSyncTopicID, long opTimeStamp)
        {
            // return value
            GetFileSyncArchiveHistoriesResult Result = new GetFileSyncArchiveHistoriesResult();

            string encUserName = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string encClientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);            
            // Here clientDeviceID is handed to string.Format without ToString. A null value is
            // formatted as an empty string instead of throwing, unlike the methods that call
            // ToString first.
            string URL = BaseURL + string.Format("/api1/FileSync/GetFileSyncArchiveHistories?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}",
                encUserName, passwordHash, clientDeviceID, encClientDeviceVersion);
            // send post
            try
            {
                GetFileSyncArchiveHistoriesRequest_V1 PostData = new GetFileSyncArchiveHistoriesRequest_V1();
                PostData.FileSyncTopicID = fileSyncTopicID;
                // opTimeStamp is forwarded exactly as given. There is no range check here, so zero
                // or negative values reach the server unchanged.
                PostData.OpTimeStamp = opTimeStamp;
                PostRequestResult RequestResult;
                // The body is posted with the same three flag arguments as the other history and
                // topic calls.
                RequestResult = dataContext.PostRequest<GetFileSyncArchiveHistoriesResult_V1>(URL, PostData, false, true, false);
                                                
                Result.Errors = RequestResult.Errors;
                Result.ErrorMessage = RequestResult.ErrorMessage;
                // The cast is not guarded by a null check. When the request yields no response,
                // Result.Result is just null and Errors comes from the request.
                Result.Result = (GetFileSyncArchiveHistoriesResult_V1)RequestResult.Result;
            }
            catch (Exception e)
            {
                Result.Errors = true;
                Result.ErrorMessage = e.ToString();
                // The log message names the method, so log entries can be traced back to this
                // endpoint.
                dataContext.Logger.Error("CropRecordsServer-GetFileSyncArchiveHistories Error:" + e.ToString());
            }

           
            return Result;
        }

        /// <summary>
        /// Sends a list of topic IDs and returns the server's changed-dates response for them.
        /// </summary>
        public GetFileSyncArchivesChangedDatesResult GetFileSyncArchivesChangedDates(Guid userID, string passwordHash, string clientDeviceID, String clientDeviceVersion, List<Guid> fileSyncTopicIDs)
        {
            // return value
            GetFileSyncArchivesChangedDatesResult Result = new GetFileSyncArchivesChangedDatesResult();

            string encUserName = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string encClientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);            
            string URL = BaseURL + string.Format("/api1/FileSync/GetFileSyncArchivesChangedDates?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}",
                encUserName, passwordHash, clientDeviceID, encClientDeviceVersion);
            // send post
            try
            {
                GetFileSyncArchivesChangedDatesRequest_V1 PostData = new GetFileSyncArchivesChangedDatesRequest_V1();
                // The list is placed in the body as given. An empty list is sent as empty, and a
                // null list is not rejected here.
                PostData.FileSyncTopicIDs = fileSyncTopicIDs;
                PostRequestResult RequestResult;
                // The response type argument must match the cast on the line that fills
                // Result.Result.
                RequestResult = dataContext.PostRequest<GetFileSyncArchivesChangedDatesResult_V1>(URL, PostData, false, true, false);
                
                Result.Errors = RequestResult.Errors;
                Result.ErrorMessage = RequestResult.ErrorMessage;
                // Result.Result is null whenever the request produced no response object, so check
                // Errors first.
                Result.Result = (GetFileSyncArchivesChangedDatesResult_V1)RequestResult.Result;
            }
            catch (Exception e)
            {
                Result.Errors = true;
                Result.ErrorMessage = e.ToString();
                dataContext.Logger.Error("CropRecordsServer-GetFileSyncArchivesChangedDates Error:" + e.ToString());
            }

            return Result;
        }

        
        /// <summary>
        /// Asks the server, in one batch, which file-sync files it holds. Each input row
        /// contributes its ID and size, and each response row gives back an ID and an availability
        /// flag.
        /// </summary>
        public GetFileSyncFileAvailabilityResult GetFileSyncFileAvailability(Guid userID, String password, String clientDeviceID, String clientDeviceVersion, List<FileSyncServerFileIDAndAvailability> Files)
        {
            // return value
            GetFileSyncFileAvailabilityResult Result = new GetFileSyncFileAvailabilityResult();

            // Identity is sent in the query, while the per-file data travels in the body built
            // below.
            string encUserName = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string encClientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);            
            string URL = BaseURL + string.Format("/api1/FileSync/GetFileSyncFileAvailability?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}",
                encUserName, password, clientDeviceID.ToString(), encClientDeviceVersion);
            
            // send post
            try
            {
                FileSyncServerFileAvailabilityRequest_V1 PostData = new FileSyncServerFileAvailabilityRequest_V1();
                // A null Files list throws here, inside the try, so it comes back as Errors = true
                // with the exception text. An empty list posts an empty FileList.
                foreach (FileSyncServerFileIDAndAvailability Row in Files)
                {
                    FileSyncServerFileAvailabilityRequestRow_V1 RequestRow = new FileSyncServerFileAvailabilityRequestRow_V1();
                    RequestRow.FileSyncServerFileID = Row.FileSyncServerFileID;
                    RequestRow.FileSize = Row.FileSize;
                    // Rows are appended in input order and duplicates are kept, so the server sees
                    // exactly the list the caller passed.
                    PostData.FileList.Add(RequestRow);
                }

                PostRequestResult RequestResult;
                RequestResult = dataContext.PostRequest<FileSyncServerFileAvailabilityRequestResult_V1>(URL, PostData, false, false, false);
                // Response is used without a null check in the loop below. If the request returned
                // no object, that loop throws, and the catch replaces the request's own
                // ErrorMessage with the exception text.
                FileSyncServerFileAvailabilityRequestResult_V1 Response = (FileSyncServerFileAvailabilityRequestResult_V1)RequestResult.Result;

                Result.Errors = RequestResult.Errors;
                Result.ErrorMessage = RequestResult.ErrorMessage;
                // A fresh list is created on every successful pass. Entries from earlier calls can
                // never leak into this result.
                Result.FileList = new List<FileSyncServerFileIDAndAvailability>();
                foreach (FileSyncServerFileAvailabilityRequestResultRow_V1 Row in Response.FileList)
                {
                    FileSyncServerFileIDAndAvailability NewRow = new FileSyncServerFileIDAndAvailability();
                    NewRow.FileSyncServerFileID = Row.FileSyncServerFileID;
                    // Only the ID and Available flag are copied back. FileSize on the returned
                    // rows is not filled, so callers match rows to their own sizes by ID.
                    NewRow.Available = Row.Available;
                    // Output follows the order of the server's response rows, not the caller's
                    // input, and may have a different count.
                    Result.FileList.Add(NewRow);
                }


            }
            catch (Exception e)
            {
                Result.Errors = true;
                Result.ErrorMessage = e.ToString();
                dataContext.Logger.Error("CropRecordsServer-GetFileSyncFileAvailability Error:" + e.ToString());
            }



            return Result;
        }


        /// <summary>
        /// Fetches temporary credentials for the file-sync cache with a GET that carries only the
        /// query-string identity. The request is the synchronous GetRequest and there is no await,
        /// so all the work happens before this method returns its already-completed task.
        /// </summary>
        public async Task<GetFileSyncCacheTempCredentialsResult> GetFileSyncCacheTempCredentials(Guid userID, string passwordHash, string clientDeviceID, String clientDeviceVersion)
        {
            // return value
            GetFileSyncCacheTempCredentialsResult Result = new GetFileSyncCacheTempCredentialsResult();

            string encUserName = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string encClientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
            // This is the only method here that uses GetRequest, so the URL is the whole request.
            string URL = BaseURL + string.Format("/api1/FileSync/GetFileSyncCacheTempCredentials?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}",
                encUserName, passwordHash, clientDeviceID, encClientDeviceVersion);


            // send post
            try
            {
                // The type argument picks the response type to deserialize. The cast below depends
                // on it matching.
                GetRequestResult RequestResult = dataContext.GetRequest<FileSyncGetFileSyncCacheTempCredentialsResult_V1>(URL, true, 0);
                Result.Errors = RequestResult.Errors;
                Result.ErrorMessage = RequestResult.ErrorMessage;
                // The null check guards the cast. On failure Result.Result stays unset while
                // Errors and ErrorMessage still come through.
                if (RequestResult.Result != null)
                {
                    Result.Result = (FileSyncGetFileSyncCacheTempCredentialsResult_V1)RequestResult.Result;
                }
            }
            catch (Exception e)
            {
                Result.Errors = true;
                Result.ErrorMessage = e.ToString();
                // Errors thrown before or during the request are logged and returned, not rethrown
                // to the awaiting caller.
                dataContext.Logger.Error("CropRecordsServer-GetFileSyncCacheTempCredentials Error:" + e.ToString());
            }

            return Result;

        }

        /// <summary>
        /// Asks when the file-sync data for one contact last changed, sending the contact ID in the
        /// body.
        /// </summary>
        public GetFileSyncContactChangedTimeStampResult GetFileSyncContactChangedTimeStamp(Guid userID, string passwordHash, string clientDeviceID, String clientDeviceVersion, Guid contactID)
        {
            // return value
            GetFileSyncContactChangedTimeStampResult Result = new GetFileSyncContactChangedTimeStampResult();

            string encUserName = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string encClientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
            string URL = BaseURL + string.Format("/api1/FileSync/GetFileSyncContactChangedTimeStamp?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}",
                encUserName, passwordHash, clientDeviceID, encClientDeviceVersion);

            // send post
            try
            {
                FileSync_GetFileSyncContactChangedTimeStamp_Request_v1 PostData = new FileSync_GetFileSyncContactChangedTimeStamp_Request_v1();
                // The contact is the only body field. The device identity is in the query string.
                PostData.ContactID = contactID;
                PostRequestResult RequestResult;
                // The flag arguments differ from the history calls above. They are passed
                // unchanged to PostRequest, which decides how the post is made.
                RequestResult = dataContext.PostRequest<FileSync_GetFileSyncContactChangedTimeStamp_RequestResult_v1>(URL, PostData, false, false, false);

                
                Result.Errors = RequestResult.Errors;
                Result.ErrorMessage = RequestResult.ErrorMessage;
                // The response is stored only when one exists, so a failed call returns with
                // Result.Result unset rather than being cast.
                if (RequestResult.Result != null)
                {
                    Result.Result = (FileSync_GetFileSyncContactChangedTimeStamp_RequestResult_v1)RequestResult.Result;
                }                
            }
            catch (Exception e)
            {
                Result.Errors = true;
                Result.ErrorMessage = e.ToString();
                dataContext.Logger.Error("CropRecordsServer-GetFileSyncContactChangedTimeStamp Error:" + e.ToString());
            }

            return Result;
        }

        /// <summary>
        /// Gets a download path for one file-sync file by sending its ID and size. Failure is
        /// judged by the server's Success flag rather than the transport result.
        /// </summary>
        public GetFileSyncFileDownloadPathResult GetFileSyncFileDownloadPath(Guid userID, String password, string clientDeviceID, String clientDeviceVersion, string fileSyncFileID, long fileSize)
        {
            GetFileSyncFileDownloadPathResult Result = new GetFileSyncFileDownloadPathResult();

            string encUserName = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string encClientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
            string URL = BaseURL + string.Format("/api1/FileSync/GetFileSyncFileDownloadPath?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}",
                encUserName, password, clientDeviceID.ToString(), encClientDeviceVersion);

            // send post
            try
            {
                FileSyncFileDownloadRequest_V1 PostData = new FileSyncFileDownloadRequest_V1();
                // The file ID is a string here, not a Guid, and is placed in the body unchanged.
                PostData.FileSyncFileID = fileSyncFileID;
                PostData.FileSize = fileSize;

                PostRequestResult RequestResult;
                RequestResult = dataContext.PostRequest<FileSyncFileDownloadRequestResult_V1>(URL, PostData, false, true, false);
                // PostResult is dereferenced on the next line. If no response object came back,
                // that throws and the catch below reports the failure.
                FileSyncFileDownloadRequestResult_V1 PostResult = (FileSyncFileDownloadRequestResult_V1)RequestResult.Result;
                Result.FileSyncFileDownloadPath = PostResult.FileDownloadPath;
                // Errors is the negation of the response's own Success flag, so a response that
                // parsed but says Success = false counts as failure. ErrorMessage still comes from
                // the request result, not from the response.
                Result.Errors = !PostResult.Success;
                Result.ErrorMessage = RequestResult.ErrorMessage;

                // This logs only the server-declared failure. Exceptions are logged separately in
                // the catch block with their own text.
                if (Result.Errors)
                {
                    dataContext.Logger.Error("CropRecordsServer-GetFileSyncFileDownloadPath Error787093:" + Result.ErrorMessage);
                }
            }
            catch (Exception e)
            {
                Result.Errors = true;
                // The exception text overwrites whatever message the request produced.
                Result.ErrorMessage = e.ToString();
                dataContext.Logger.Error("CropRecordsServer-GetFileSyncFileDownloadPath Error787095:" + e.ToString());
            }

            // return result
            return Result;

        }

        

        /// <summary>
        /// Fetches maintenance flags for one device. clientDeviceID is a Guid here and is sent
        /// twice, in the query string and in the body.
        /// </summary>
        public GetFileSyncMaintenaceFlagsResult GetFileSyncMaintenanceFlags(Guid userID, string passwordHash, Guid clientDeviceID, String clientDeviceVersion)
        {
            // return value
            GetFileSyncMaintenaceFlagsResult Result = new GetFileSyncMaintenaceFlagsResult();

            string encUserName = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string encClientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);            
            // Guid.ToString needs no encoding, so the device ID can be formatted in directly.
            string URL = BaseURL + string.Format("/api1/FileSync/GetFileSyncMaintenanceFlags?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}",
                encUserName, passwordHash, clientDeviceID.ToString(), encClientDeviceVersion);

            // send post
            try
            {
                FileSync_GetFileSyncMaintenanceFlags_Request_v1 PostData = new FileSync_GetFileSyncMaintenanceFlags_Request_v1();
                // The same device ID also goes in the body, so both copies always agree.
                PostData.ClientDeviceID = clientDeviceID;
                PostRequestResult RequestResult;
                RequestResult = dataContext.PostRequest<FileSync_GetFileSyncMaintenanceFlags_RequestResult_v1>(URL, PostData, false, false, false);

                Result.Errors = RequestResult.Errors;
                Result.ErrorMessage = RequestResult.ErrorMessage;
                if (RequestResult.Result != null)
                {
                    // Only the MaintenanceFlags value is taken from the response. Any other
                    // response fields are dropped.
                    Result.MaintenanceFlags = ((FileSync_GetFileSyncMaintenanceFlags_RequestResult_v1)RequestResult.Result).MaintenanceFlags;
                }
            }
            catch (Exception e)
            {
                Result.Errors = true;
                Result.ErrorMessage = e.ToString();
                dataContext.Logger.Error("CropRecordsServer-GetFileSyncMaintenaceFlags Error:" + e.ToString());
            }

            // On failure MaintenanceFlags keeps the value the new result object gave it.
            return Result;
        }

        /// <summary>
        /// Gets an upload path for one file-sync file. Along with the path it returns whether the
        /// server already holds the file and an instance ID.
        /// </summary>
        public GetFileSyncFileUploadPathResult GetFileSyncFileUploadPath(Guid userID, String password, string clientDeviceID, String clientDeviceVersion, string fileSyncFileID, long fileSize)
        {
            GetFileSyncFileUploadPathResult Result = new GetFileSyncFileUploadPathResult();


            string encUserName = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string encClientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);            
            string URL = BaseURL + string.Format("/api1/FileSync/GetFileSyncFileUploadPath?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}",
                encUserName, password, clientDeviceID.ToString(), encClientDeviceVersion);
            // send post
            try
            {
                FileSyncFileUploadRequest_V1 PostData = new FileSyncFileUploadRequest_V1();
                PostData.FileSyncFileID = fileSyncFileID;
                // fileSize is sent with the ID so the server can judge the file. It is not checked
                // here, so zero or negative sizes are posted as given.
                PostData.FileSize = fileSize;
                
                PostRequestResult RequestResult;
                RequestResult = dataContext.PostRequest<FileSyncFileUploadRequestResult_V1>(URL, PostData, false, true, false);
                // The response is dereferenced without a null check. A request that returned no
                // object ends in the catch block.
                FileSyncFileUploadRequestResult_V1 PostResult = (FileSyncFileUploadRequestResult_V1)RequestResult.Result;
                // All three response fields are copied before Errors is set, so even a Success =
                // false response still fills AlreadyExists, the instance ID and the path.
                Result.AlreadyExists = PostResult.AlreadyExists;
                Result.FileSyncFileInstanceID = PostResult.FileSyncFileInstanceID;
                Result.FileSyncFileUploadPath = PostResult.FileUploadPath;
                // As with the download path, failure here is the server's Success flag, not the
                // request's Errors.
                Result.Errors = !PostResult.Success;
                Result.ErrorMessage = RequestResult.ErrorMessage;

                // This logs server-declared failures only. Exceptions take the catch path with its
                // own log line.
                if (Result.Errors)
                {
                    dataContext.Logger.Error("CropRecordsServer-GetFileSyncFileUploadPath Error787003:" + Result.ErrorMessage);
                }
            }
            catch (Exception e)
            {
                Result.Errors = true;
                Result.ErrorMessage = e.ToString();
                dataContext.Logger.Error("CropRecordsServer-GetFileSyncFileUploadPath Error:" + e.ToString());
            }

            // return result
            return Result;

        }


        /// <summary>
        /// Batch check of which local files still need uploading. Each input row's ID and size are
        /// sent, and the server returns per-file AlreadyExists flags.
        /// </summary>
        public GetFileSyncFileUploadsRequiredResult GetFileSyncFileUploadsRequired(Guid userID, String password, String clientDeviceID, String clientDeviceVersion, List<FileSyncFileIDAndSize> Files)
        {
            // return value
            GetFileSyncFileUploadsRequiredResult Result = new GetFileSyncFileUploadsRequiredResult();

            string encUserName = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string encClientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);            
            string URL = BaseURL + string.Format("/api1/FileSync/GetFileSyncFileUploadsRequired?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}",
                encUserName, password, clientDeviceID.ToString(), encClientDeviceVersion);

            // send post
            try
            {
                FileSyncFileUploadsRequiredRequest_V1 PostData = new FileSyncFileUploadsRequiredRequest_V1();
                // A null Files list throws inside the try and is reported as an error result. An
                // empty list is posted as an empty FileList.
                foreach (FileSyncFileIDAndSize Row in Files)
                {
                    FileSyncFileUploadsRequiredRequestRow_V1 RequestRow = new FileSyncFileUploadsRequiredRequestRow_V1();
                    RequestRow.FileSyncFileID = Row.FileSyncFileID;
                    RequestRow.FileSize = Row.FileSize;
                    // Input order and duplicates carry over unchanged into the request body.
                    PostData.FileList.Add(RequestRow);
                }
                PostRequestResult RequestResult;
                RequestResult = dataContext.PostRequest<FileSyncFileUploadsRequiredRequestResult_V1>(URL, PostData, false, true, false);                
                // Response is used in the loop below without a null check. A missing response
                // object becomes a caught exception whose text replaces the request's error
                // message.
                FileSyncFileUploadsRequiredRequestResult_V1 Response = (FileSyncFileUploadsRequiredRequestResult_V1)RequestResult.Result;

                Result.Errors = RequestResult.Errors;
                Result.ErrorMessage = RequestResult.ErrorMessage;
                // A new list is built per call, so the returned FileList holds only this
                // response's rows.
                Result.FileList = new List<FileSyncFileIDAndSize>();
                foreach (FileSyncFileUploadsRequiredRequestResultRow_V1 Row in Response.FileList)
                {
                    FileSyncFileIDAndSize NewRow = new FileSyncFileIDAndSize();
                    NewRow.FileSyncFileID = Row.FileSyncFileID;
                    // Only the ID and AlreadyExists are copied. FileSize stays unset on returned
                    // rows. Example: sending three files and getting two rows back yields a list
                    // of two.
                    NewRow.AlreadyExists = Row.AlreadyExists;
                    Result.FileList.Add(NewRow);
                }


            }
            catch (Exception e)
            {
                Result.Errors = true;
                Result.ErrorMessage = e.ToString();
                dataContext.Logger.Error("CropRecordsServer-GetFileSyncFileUploadsRequired Error:" + e.ToString());
            }



            return Result;
        }

        /// <summary>
        /// Requests numPaths download paths for a speed test, each with a checksum. The device ID
        /// is sent both in the query and in the body.
        /// </summary>
        public GetFileSyncSpeedTestDownloadPathsResult GetFileSyncSpeedTestDownloadPaths(Guid userID, string passwordHash, Guid clientDeviceID, String clientDeviceVersion, int numPaths)
        {
            // return value
            GetFileSyncSpeedTestDownloadPathsResult Result = new GetFileSyncSpeedTestDownloadPathsResult();

            string encUserName = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string encClientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);            
            string URL = BaseURL + string.Format("/api1/FileSync/GetFileSyncSpeedTestDownloadPaths?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}",
                encUserName, passwordHash, clientDeviceID.ToString(), encClientDeviceVersion);
            // send post
            try
            {
                FileSync_GetFileSyncSpeedTestDownloadPaths_Request_v1 PostData = new FileSync_GetFileSyncSpeedTestDownloadPaths_Request_v1();
                PostData.ClientDeviceID = clientDeviceID;
                // numPaths is forwarded exactly as given. Zero or negative counts are not rejected
                // here.
                PostData.NumPaths = numPaths;
                PostRequestResult RequestResult;
                RequestResult = dataContext.PostRequest<FileSync_GetFileSyncSpeedTestDownloadPaths_Request_Result_v1>(URL, PostData, false, false, false);
                
                Result.Errors = RequestResult.Errors;
                Result.ErrorMessage = RequestResult.ErrorMessage;
                // The null check keeps the cast and loop from running when there is no response,
                // leaving DownloadPaths as the result object created it.
                if (RequestResult.Result != null)
                {
                    foreach (FileSync_GetFileSyncSpeedTestDownloadPaths_PathAndCheckSum Row in ((FileSync_GetFileSyncSpeedTestDownloadPaths_Request_Result_v1)RequestResult.Result).DownloadPaths)
                    {
                        // Entries are appended to the list the result already holds, mapping
                        // FilePath to downloadPath and Checksum to sha1checksum. Example: three
                        // server rows give three entries in the same order.
                        Result.DownloadPaths.Add(new DownloadPathAndCheckSum() { downloadPath = Row.FilePath, sha1checksum = Row.Checksum });
                    }
                }
            }
            catch (Exception e)
            {
                Result.Errors = true;
                Result.ErrorMessage = e.ToString();
                dataContext.Logger.Error("CropRecordsServer-GetFileSyncSpeedTestDownloadPaths Error:" + e.ToString());
            }

            return Result;
        }

        /// <summary>
        /// Upload counterpart of the speed-test call. The device ID and numPaths go in the body,
        /// and the device ID also goes in the query.
        /// </summary>
        public GetFileSyncSpeedTestUploadPathsResult GetFileSyncSpeedTestUploadPaths(Guid userID, string passwordHash, Guid clientDeviceID, String clientDeviceVersion, int numPaths)
        {
            // return value
            GetFileSyncSpeedTestUploadPathsResult Result = new GetFileSyncSpeedTestUploadPathsResult();

            string encUserName = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string encClientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);            
            string URL = BaseURL + string.Format("/api1/FileSync/GetFileSyncSpeedTestUploadPaths?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}",
                encUserName, passwordHash, clientDeviceID.ToString(), encClientDeviceVersion);
            // send post
            try
            {
                FileSync_GetFileSyncSpeedTestUploadPaths_Request_v1 PostData = new FileSync_GetFileSyncSpeedTestUploadPaths_Request_v1();
                PostData.ClientDeviceID = clientDeviceID;
                // numPaths is passed through without bounds checking.
                PostData.NumPaths = numPaths;
                PostRequestResult RequestResult;
                RequestResult = dataContext.PostRequest<FileSync_GetFileSyncSpeedTestUploadPaths_Request_Result_v1>(URL, PostData, false, false, false);
                
                Result.Errors = RequestResult.Errors;
                Result.ErrorMessage = RequestResult.ErrorMessage;
                if (RequestResult.Result != null)
                {
                    // Unlike the download variant, the server's list is assigned whole instead of
                    // being converted row by row.
                    Result.UploadPaths = ((FileSync_GetFileSyncSpeedTestUploadPaths_Request_Result_v1)RequestResult.Result).UploadPaths;
                }

            }
            catch (Exception e)
            {
                Result.Errors = true;
                Result.ErrorMessage = e.ToString();
                dataContext.Logger.Error("CropRecordsServer-GetFileSyncSpeedTestUploadPaths Error:" + e.ToString());
            }

            return Result;
        }

        /// <summary>
        /// Same pattern as the archive-history call, but aimed at the topic-history route with its
        /// own request and response types.
        /// </summary>
        public GetFileSyncTopicHistoriesResult GetFileSyncTopicHistories(Guid userID, String passwordHash, string clientDeviceID, String clientDeviceVersion, Guid fileSyncTopicID, long opTimeStamp)
        {
            // return value
            GetFileSyncTopicHistoriesResult Result = new GetFileSyncTopicHistoriesResult();

            string encUserName = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string encClientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);            
            string URL = BaseURL + string.Format("/api1/FileSync/GetFileSyncTopicHistories?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}",
                encUserName, passwordHash, clientDeviceID, encClientDeviceVersion);

            // send post
            try
            {
                GetFileSyncTopicHistoriesRequest_V1 PostData = new GetFileSyncTopicHistoriesRequest_V1();
                PostData.FileSyncTopicID = fileSyncTopicID;
                // opTimeStamp is sent unchanged, with no range check.
                PostData.OpTimeStamp = opTimeStamp;
                PostRequestResult RequestResult;
                RequestResult = dataContext.PostRequest<GetFileSyncTopicHistoriesResult_V1>(URL, PostData, false, true, false);

                Result.Errors = RequestResult.Errors;
                Result.ErrorMessage = RequestResult.ErrorMessage;
                // The cast runs without a null check, so a failed request leaves Result.Result
                // null.
                Result.Result = (GetFileSyncTopicHistoriesResult_V1)RequestResult.Result;
            }
            catch (Exception e)
            {
                Result.Errors = true;
                Result.ErrorMessage = e.ToString();
                dataContext.Logger.Error("CropRecordsServer-GetFileSyncTopicHistories Error:" + e.ToString());
            }

            return Result;
        }

        /// <summary>
        /// Sends a list of topic IDs and returns the topics' changed dates. It mirrors the archive
        /// changed-dates call with topic-specific types.
        /// </summary>
        public GetFileSyncTopicsChangedDatesResult GetFileSyncTopicsChangedDates(Guid userID, string passwordHash, string clientDeviceID, String clientDeviceVersion, List<Guid> fileSyncTopicIDs)
        {
            // return value
            GetFileSyncTopicsChangedDatesResult Result = new GetFileSyncTopicsChangedDatesResult();

            string encUserName = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string encClientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);            
            string URL = BaseURL + string.Format("/api1/FileSync/GetFileSyncTopicsChangedDates?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}",
                encUserName, passwordHash, clientDeviceID, encClientDeviceVersion);
            // send post
            try
            {
                GetFileSyncTopicsChangedDatesRequest_V1 PostData = new GetFileSyncTopicsChangedDatesRequest_V1();
                // The caller's list goes into the body as given. A null or empty list is not
                // rejected here.
                PostData.FileSyncTopicIDs = fileSyncTopicIDs;
                PostRequestResult RequestResult;
                RequestResult = dataContext.PostRequest<GetFileSyncTopicsChangedDatesResult_V1>(URL, PostData, false, true, false);
                
                Result.Errors = RequestResult.Errors;
                Result.ErrorMessage = RequestResult.ErrorMessage;
                // Result.Result is null when the request produced no response, so check Errors
                // first.
                Result.Result = (GetFileSyncTopicsChangedDatesResult_V1)RequestResult.Result;
            }
            catch (Exception e)
            {
                Result.Errors = true;
                Result.ErrorMessage = e.ToString();
                dataContext.Logger.Error("CropRecordsServer-GetFileSyncTopicsChangedDates Error:" + e.ToString());
            }

            return Result;
        }

        /// <summary>
        /// Lists file-sync topics filtered by a single topicTypes string carried in the V1 request
        /// body.
        /// </summary>
        public GetFileSyncTopicsResult GetFileSyncTopics(Guid userID, string passwordHash, string clientDeviceID, String clientDeviceVersion, String topicTypes)
        {
            // return value
            GetFileSyncTopicsResult Result = new GetFileSyncTopicsResult();

            string encUserName = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string encClientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);            
            string URL = BaseURL + string.Format("/api1/FileSync/GetFileSyncTopics?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}",
                encUserName, passwordHash, clientDeviceID, encClientDeviceVersion);
            // send post
            try
            {
                GetFileSyncTopicsRequest_V1 PostData = new GetFileSyncTopicsRequest_V1();
                // topicTypes is not parsed or checked here. The server interprets it.
                PostData.TopicTypes = topicTypes;

                PostRequestResult RequestResult;
                RequestResult = dataContext.PostRequest<GetFileSyncTopicsResult_V1>(URL, PostData, false, true, false);

                Result.Errors = RequestResult.Errors;
                Result.ErrorMessage = RequestResult.ErrorMessage;
                // The server's topic list is returned as the typed response object, not converted.
                Result.Result = (GetFileSyncTopicsResult_V1)RequestResult.Result;
            }
            catch (Exception e)
            {
                Result.Errors = true;
                Result.ErrorMessage = e.ToString();
                dataContext.Logger.Error("CropRecordsServer-GetFileSyncTopics Error:" + e.ToString());
            }

            return Result;
        }


        /// <summary>
        /// Same request body and response type as GetFileSyncTopics. Only the route differs, so
        /// results from both fit the same GetFileSyncTopicsResult.
        /// </summary>
        public GetFileSyncTopicsResult GetFileSyncTopics2(Guid userID, string passwordHash, string clientDeviceID, String clientDeviceVersion, String topicTypes)
        {
            // return value
            GetFileSyncTopicsResult Result = new GetFileSyncTopicsResult();

            string encUserName = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string encClientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);            
            string URL = BaseURL + string.Format("/api1/FileSync/GetFileSyncTopics2?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}",
                encUserName, passwordHash, clientDeviceID, encClientDeviceVersion);

            // send post
            try
            {
                GetFileSyncTopicsRequest_V1 PostData = new GetFileSyncTopicsRequest_V1();
                // The body is identical to the first topics call, so any change to one request
                // type affects both routes.
                PostData.TopicTypes = topicTypes;

                PostRequestResult RequestResult;
                RequestResult = dataContext.PostRequest<GetFileSyncTopicsResult_V1>(URL, PostData, false, true, false);

                Result.Errors = RequestResult.Errors;
                Result.ErrorMessage = RequestResult.ErrorMessage;
                // The response cast uses the same V1 type as the other two topics calls.
                Result.Result = (GetFileSyncTopicsResult_V1)RequestResult.Result;
            }
            catch (Exception e)
            {
                Result.Errors = true;
                Result.ErrorMessage = e.ToString();
                dataContext.Logger.Error("CropRecordsServer-GetFileSyncTopics2 Error:" + e.ToString());
            }

            return Result;
        }
        /// <summary>
        /// Third topics route. It sends a V2 body with a deviceTypes string and a list of topic
        /// types, but still expects the V1 response type.
        /// </summary>
        public GetFileSyncTopicsResult GetFileSyncTopics3(Guid userID, string passwordHash, string clientDeviceID, String clientDeviceVersion, string deviceTypes, List<String> topicTypesList)
        {
            // return value
            GetFileSyncTopicsResult Result = new GetFileSyncTopicsResult();

            string encUserName = dataContext.ICRHttp.UrlEncode(userID.ToString());
            string encClientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
            string URL = BaseURL + string.Format("/api1/FileSync/GetFileSyncTopics3?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}",
                encUserName, passwordHash, clientDeviceID, encClientDeviceVersion);

            // send post
            try
            {                
                GetFileSyncTopicsRequest_V2 PostData = new GetFileSyncTopicsRequest_V2();
                PostData.DeviceTypes = deviceTypes;
                // The topic types travel as a list rather than one string. A null or empty list is
                // not rejected here.
                PostData.TopicTypesList = topicTypesList;

                PostRequestResult RequestResult;
                // The V2 request is paired with the V1 result type, and the cast below depends on
                // that pairing.
                RequestResult = dataContext.PostRequest<GetFileSyncTopicsResult_V1>(URL, PostData, false, true, false);

                Result.Errors = RequestResult.Errors;
                Result.ErrorMessage = RequestResult.ErrorMessage;
                // Result.Result is null when the request produced no response, since the cast has
                // no null check.
                Result.Result = (GetFileSyncTopicsResult_V1)RequestResult.Result;
            }
            catch (Exception e)
            {
                Result.Errors = true;
                Result.ErrorMessage = e.ToString();
                // Exceptions are logged under the route name GetFileSyncTopics3, which keeps them
                // separate from the other two topics calls in the log.
                dataContext.Logger.Error("CropRecordsServer-GetFileSyncTopics3 Error:" + e.ToString());
            }

            return Result;
        }
    }
}
