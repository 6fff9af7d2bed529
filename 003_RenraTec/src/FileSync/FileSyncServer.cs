/*
 * Gives the file-sync code one object for its server calls, so those calls need not pass
 * credentials each time. The constructor stores the device user, the server and the data context,
 * and reads the client device version once. Every method then passes that user's ID, SHA-256
 * password hash, device ID and the cached version to the matching CropRecordsServer call, and
 * returns its result unchanged. Only GetCRSessionCredentials_FileCache is async, and only it turns
 * the server's reply into another object.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenraTec.Models;
using RenraTec.Sync;

namespace RenraTec.FileSync
{
    /// <summary>
    /// Thin wrapper over CropRecordsServer that fills in the same user ID, password hash, device ID
    /// and client version on every call.
    /// </summary>
    public class FileSyncServer
    {
        /// <summary>
        /// Supplies the user ID, password hash and device ID on every call; properties are read at
        /// call time, not cached.
        /// </summary>
        private IClientDeviceUser _ClientDeviceUser;
        private CropRecordsServer _WelteToServer = null;
        private string _ClientDeviceVersion = "";
        /// <summary>
        /// Used for the client version and to build S3 session credentials.
        /// </summary>
        private ICRDataContext dataContext;
        /// <summary>
        /// dataContext must be non-null because the version is read from it here. The version is
        /// cached, so a later change is not seen by this instance.
        /// </summary>
        public FileSyncServer(IClientDeviceUser ClientDeviceUser, CropRecordsServer server, ICRDataContext dataContext)
        {

            _ClientDeviceUser = ClientDeviceUser;
            _WelteToServer = server;
            _ClientDeviceVersion = dataContext.GetClientDeviceVersion();
            this.dataContext = dataContext;
        }

        /// <summary>
        /// Asks the server for temporary file-cache credentials and turns them into session
        /// credentials through dataContext.ICRS3.
        /// </summary>
        public async Task<ICRSessionCredentials> GetCRSessionCredentials_FileCache()
        {
            ICRSessionCredentials retval = null;

            GetFileSyncCacheTempCredentialsResult tempCreds = await _WelteToServer.GetFileSyncCacheTempCredentials(_ClientDeviceUser.UserID, _ClientDeviceUser.PasswordSHA256,
             _ClientDeviceUser.ClientDeviceID.ToString(), _ClientDeviceVersion);

            // When the server reports errors, retval stays null, so callers must check for null
            // before using the credentials.
            if (!tempCreds.Errors)
            {
                FileSyncGetFileSyncCacheTempCredentialsResult_V1 temp = tempCreds.Result;
                // Passes access key, secret key, session token, expiration, bucket and folder
                // through in that order.
                retval = dataContext.ICRS3.CreateNewSessionCredentials(temp.AccessKeyId, temp.SecretAccessKey, temp.SessionToken, temp.Expiration, temp.BucketName, temp.S3FolderName);
            }

            return retval;

        }
        /// <summary>
        /// Looks up a download location by the file's SHA-1 checksum and size in bytes.
        /// </summary>
        public GetFileSyncFileDownloadPathResult GetFileSyncFileDownloadPath(string sha1CheckSum, Int64 FileSize)
        {
            return _WelteToServer.GetFileSyncFileDownloadPath(_ClientDeviceUser.UserID, _ClientDeviceUser.PasswordSHA256, _ClientDeviceUser.ClientDeviceID.ToString(), _ClientDeviceVersion, sha1CheckSum, FileSize);
        }

        /// <summary>
        /// Requests an upload location for a file ID and its size.
        /// </summary>
        public GetFileSyncFileUploadPathResult GetFileSyncFileUploadPath(string FileSyncFileID, Int64 FileSize)
        {
          return  _WelteToServer.GetFileSyncFileUploadPath(_ClientDeviceUser.UserID, _ClientDeviceUser.PasswordSHA256, _ClientDeviceUser.ClientDeviceID.ToString(), _ClientDeviceVersion, FileSyncFileID, FileSize);
         }

        /// <summary>
        /// Always sends the status "Uploaded"; no other status can be reported through this
        /// wrapper.
        /// </summary>
        public ConfirmFileSyncUploadsResult ConfirmFileSyncFileUpload(Guid FileSyncFileInstanceID)
        {
            return _WelteToServer.ConfirmFileSyncUploads(_ClientDeviceUser.UserID, _ClientDeviceUser.PasswordSHA256, _ClientDeviceUser.ClientDeviceID.ToString(), _ClientDeviceVersion, FileSyncFileInstanceID, "Uploaded");
        }

        /// <summary>
        /// Passes the caller's version number through to the server alongside the farm ID.
        /// </summary>
        public AddFileSyncTopicsForFarmResult AddFileSyncTopicsForFarm(Guid FarmID, int version)
        {
            return _WelteToServer.AddFileSyncTopicsForFarm(_ClientDeviceUser.UserID, _ClientDeviceUser.PasswordSHA256, _ClientDeviceUser.ClientDeviceID.ToString(), _ClientDeviceVersion, FarmID, version);
        }
        public AddFileSyncTopicsForCompanyResult AddFileSyncTopicsForCompany(Guid CompanyID)
        {
            return _WelteToServer.AddFileSyncTopicsForCompany(_ClientDeviceUser.UserID, _ClientDeviceUser.PasswordSHA256, _ClientDeviceUser.ClientDeviceID.ToString(), _ClientDeviceVersion, CompanyID);
        }

        /// <summary>
        /// GetTopics, GetTopics2 and GetTopics3 map to GetFileSyncTopics, GetFileSyncTopics2 and
        /// GetFileSyncTopics3 respectively; all return GetFileSyncTopicsResult.
        /// </summary>
        public GetFileSyncTopicsResult GetTopics(string topicTypes)
        {
            return _WelteToServer.GetFileSyncTopics(_ClientDeviceUser.UserID, _ClientDeviceUser.PasswordSHA256, _ClientDeviceUser.ClientDeviceID.ToString(), _ClientDeviceVersion, topicTypes);
        }

        public GetFileSyncTopicsResult GetTopics2(string topicTypes)
        {
            return _WelteToServer.GetFileSyncTopics2(_ClientDeviceUser.UserID, _ClientDeviceUser.PasswordSHA256, _ClientDeviceUser.ClientDeviceID.ToString(), _ClientDeviceVersion, topicTypes);
        }

        /// <summary>
        /// Unlike the two variants above, this one takes device types and a list of topic types
        /// separately.
        /// </summary>
        public GetFileSyncTopicsResult GetTopics3(string deviceTypes, List<string> topicTypesList)
        {
            return _WelteToServer.GetFileSyncTopics3(_ClientDeviceUser.UserID, _ClientDeviceUser.PasswordSHA256, _ClientDeviceUser.ClientDeviceID.ToString(), _ClientDeviceVersion, deviceTypes, topicTypesList);
        }
        /// <summary>
        /// Takes a batch of topic IDs in one request.
        /// </summary>
        public GetFileSyncTopicsChangedDatesResult GetTopicsChangedDates(List<Guid> fileSyncTopicIDs)
        {
            return _WelteToServer.GetFileSyncTopicsChangedDates(_ClientDeviceUser.UserID, _ClientDeviceUser.PasswordSHA256, _ClientDeviceUser.ClientDeviceID.ToString(), _ClientDeviceVersion, fileSyncTopicIDs);
        }

        /// <summary>
        /// opTimeStamp is passed through as a long; the server uses it with the topic ID to select
        /// histories.
        /// </summary>
        public GetFileSyncTopicHistoriesResult GetTopicHistories(Guid fileSyncTopicID, long opTimeStamp)
        {
            return _WelteToServer.GetFileSyncTopicHistories(_ClientDeviceUser.UserID, _ClientDeviceUser.PasswordSHA256, _ClientDeviceUser.ClientDeviceID.ToString(), _ClientDeviceVersion, fileSyncTopicID, opTimeStamp);
        }

        /// <summary>
        /// Same shape as GetTopicsChangedDates, but for archives.
        /// </summary>
        public GetFileSyncArchivesChangedDatesResult GetArchivesChangedDates(List<Guid> fileSyncTopicIDs)
        {
            return _WelteToServer.GetFileSyncArchivesChangedDates(_ClientDeviceUser.UserID, _ClientDeviceUser.PasswordSHA256, _ClientDeviceUser.ClientDeviceID.ToString(), _ClientDeviceVersion, fileSyncTopicIDs);
        }

        public GetFileSyncArchiveHistoriesResult GetArchiveHistories(Guid fileSyncTopicID, long opTimeStamp)
        {
            return _WelteToServer.GetFileSyncArchiveHistories(_ClientDeviceUser.UserID, _ClientDeviceUser.PasswordSHA256, _ClientDeviceUser.ClientDeviceID.ToString(), _ClientDeviceVersion, fileSyncTopicID, opTimeStamp);
        }

       

        /// <summary>
        /// Sends the whole change list in a single request.
        /// </summary>
        public FileSyncSubmitTopicChangesResult SubmitTopicFileChanges(List<FileSyncTopicChangeRequest_V1> Changes)
        {
            return _WelteToServer.FileSyncSubmitTopicChanges(_ClientDeviceUser.UserID, _ClientDeviceUser.PasswordSHA256, _ClientDeviceUser.ClientDeviceID.ToString(), _ClientDeviceVersion, Changes);
        }

        public FileSyncSubmitTopicArchiveChangesResult SubmitTopicArchiveFileChanges(List<FileSyncTopicArchiveChangeRequest_V1> Changes)
        {
            return _WelteToServer.FileSyncSubmitTopicArchiveChanges(_ClientDeviceUser.UserID, _ClientDeviceUser.PasswordSHA256, _ClientDeviceUser.ClientDeviceID.ToString(), _ClientDeviceVersion, Changes);
        }

        


        /// <summary>
        /// Sends file IDs with sizes; the result says which of them the server needs uploaded.
        /// </summary>
        public GetFileSyncFileUploadsRequiredResult CheckIfFileUploadsRequired(List<FileSyncFileIDAndSize> FileSyncFiles)
        {
            return _WelteToServer.GetFileSyncFileUploadsRequired(_ClientDeviceUser.UserID, _ClientDeviceUser.PasswordSHA256, _ClientDeviceUser.ClientDeviceID.ToString(), _ClientDeviceVersion, FileSyncFiles);
        }

        /// <summary>
        /// Same pattern, for availability rather than upload need.
        /// </summary>
        public GetFileSyncFileAvailabilityResult CheckIfFilesAreAvailable(List<FileSyncServerFileIDAndAvailability> FileSyncFiles)
        {
           return _WelteToServer.GetFileSyncFileAvailability(_ClientDeviceUser.UserID, _ClientDeviceUser.PasswordSHA256, _ClientDeviceUser.ClientDeviceID.ToString(), _ClientDeviceVersion, FileSyncFiles);
        }

        public GetFileSyncContactChangedTimeStampResult GetFileSyncContactChangeTimeStamp(Guid ContactID)
        {
            return _WelteToServer.GetFileSyncContactChangedTimeStamp(_ClientDeviceUser.UserID, _ClientDeviceUser.PasswordSHA256, _ClientDeviceUser.ClientDeviceID.ToString(), _ClientDeviceVersion, ContactID);
        }

        /// <summary>
        /// Here and in both speed-test calls the device ID is passed as a Guid, not converted to a
        /// string.
        /// </summary>
        public GetFileSyncMaintenaceFlagsResult GetFileSyncMaintenanceFlags()
        {
            return _WelteToServer.GetFileSyncMaintenanceFlags(_ClientDeviceUser.UserID, _ClientDeviceUser.PasswordSHA256, _ClientDeviceUser.ClientDeviceID, _ClientDeviceVersion);
        }

        /// <summary>
        /// numPaths is how many download paths are requested.
        /// </summary>
        public GetFileSyncSpeedTestDownloadPathsResult GetFileSyncSpeedTestDownloadPaths(int numPaths)
        {
            return _WelteToServer.GetFileSyncSpeedTestDownloadPaths(_ClientDeviceUser.UserID, _ClientDeviceUser.PasswordSHA256, _ClientDeviceUser.ClientDeviceID, _ClientDeviceVersion, numPaths);
        }

        public GetFileSyncSpeedTestUploadPathsResult GetFileSyncSpeedTestUploadPaths(int numPaths)
        {
            return _WelteToServer.GetFileSyncSpeedTestUploadPaths(_ClientDeviceUser.UserID, _ClientDeviceUser.PasswordSHA256, _ClientDeviceUser.ClientDeviceID, _ClientDeviceVersion, numPaths);
        }
    }
}
