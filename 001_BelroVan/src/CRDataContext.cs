/*
 * Acts as the shared service hub for the client: it holds the global, user and file-sync
 * databases, lazily creates HTTP, S3, GIS, messaging and GPS helpers, and passes itself to every
 * repository it creates so they reach the same databases and services. Network calls go through
 * PostRequest and GetRequest, which serialize arguments to JSON, call InternetConnection and
 * deserialize the reply into T, reporting failures in the result object instead of throwing.
 * UploadFile sends a local file from the data directory with an HTTP PUT, making up to two
 * attempts. The databases are set by the constructor or by the setters, and the client device user
 * is looked up once, at construction.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using RenraTec;
using RenraTec.FileSync;
using RenraTec.GIS;
using RenraTec.Http;
using RenraTec.Logging;
using RenraTec.Models;
using RenraTec.Models.Bugs;
using RenraTec.Models.FileSync;
using RenraTec.Models.Inventory;
using RenraTec.Models.Messaging;
using RenraTec.S3;
using RenraTec.Sync;
using BelroVan.Helper;
using Newtonsoft.Json;

namespace BelroVan
{
    public partial class CRDataContext : ICRDataContext
    {
        /// <summary>
        /// Backing fields for the helpers below; each stays null until its property or getter is
        /// first read.
        /// </summary>
        CRHttp _CRHttp;
        ICRS3 _ICRS3;
        CRGIS _CRGIS;
        /// <summary>
        /// Stays null when the constructor receives Guid.Empty, and is then handed as null to the
        /// messaging client.
        /// </summary>
        IClientDeviceUser clientDeviceUser = null;
        GlobalDatabase globalDatabase = null;
        UserDatabase userDatabase = null;
        FileSyncDatabase fileSyncDatabase = null;
        MessagingClient messagingClient = null;
        ICRGPSController gpsController = null;

        CyvaVan.Helper.ICRGPS_LocationListener gpsLocationListener = null;



        public ICRHttp ICRHttp
        {
            get
            {
                // Created on first read and reused afterwards, so every caller shares one CRHttp.
                if (_CRHttp == null)
                {
                    _CRHttp = new CRHttp();
                }

                return _CRHttp;
            }
        }

        public ICRS3 ICRS3
        {
            get
            {
                if (_ICRS3 == null)
                {
                    _ICRS3 = new CRS3();
                }

                return _ICRS3;
            }
        }

        public CRGIS CRGIS {
            get
            {
                if( _CRGIS == null)
                {
                    // CRGIS receives this context, so it shares the same databases and helpers.
                    _CRGIS = new CRGIS(this);
                }

                return _CRGIS;
            }
        }


        public string TempDirectory
        {
            get
            {
                // Returns the relative temp path; the explicit ICRDataContext.TempDirectory
                // further down returns Global.TempDirectory wrapped in a FilePathApp instead.
                return Global.TempDirectoryRelative;
            }
        }

        public GlobalDatabase GlobalDatabase
        {
            get
            {
                return globalDatabase;
            }
            set
            {
                globalDatabase = value;
            }
        }

        public UserDatabase UserDatabase
        {
            get
            {
                return userDatabase;
            }
            set
            {
                userDatabase = value;
            }
        }

        public FileSyncDatabase FileSyncDatabase
        {
            get
            {
                return fileSyncDatabase;
            }
            set
            {
                fileSyncDatabase = value;
            }
        }

        public MessagingClient MessagingClient
        {
            get
            {
                if (messagingClient == null)
                {
                    MessagingApp messagingApp = new MessagingApp();
                    messagingApp.Setup();
                    ServerInfo serverInfo = new ServerInfo("https://" + Global.navigationState.ServerAddress);
                    messagingClient = new MessagingClient(this, serverInfo, clientDeviceUser, messagingApp);
                    messagingApp.RegisterMessagingClient(messagingClient);
                }
                return messagingClient;
            }
        }


        /// <summary>
        /// Returns a new repository bound to this context on each call; nothing is cached.
        /// </summary>
        public IClientDeviceUserRepository GetClientDeviceUserRepository()
        {
            return new ClientDeviceUserRepository(this);
        }


        private CRIO crIO = new CRIO();
        public ICRIO IO
        {
            get
            {
                return crIO;
            }
        }

        private CRLogger logger = new CRLogger();
        public ICRLogger Logger
        {
            get
            {
                return logger;
            }

        }

        public CRDataContext(GlobalDatabase globalDatabase, Guid clientDeviceUserID, UserDatabase userDatabase, FileSyncDatabase fileSyncDatabase)
        {
            this.globalDatabase = globalDatabase;
            this.userDatabase = userDatabase;
            this.fileSyncDatabase = fileSyncDatabase;

            // Guid.Empty skips the lookup and leaves clientDeviceUser null. The databases are
            // assigned above, before the repository that receives this context is created.
            if (clientDeviceUserID != Guid.Empty)
            {
                clientDeviceUser = GetClientDeviceUserRepository().GetByID(clientDeviceUserID);
            }
        }

        /// <summary>
        /// Sends a JSON POST and fills Result from the reply. Any exception is caught, logged and
        /// reported through Errors and ErrorMessage, so callers must check Errors rather than
        /// catch.
        /// </summary>
        public PostRequestResult PostRequest<T>(string RequestURI, object args, bool WrappedRequest, bool WrappedResponse, bool RawResponse)
        {
            // While this is false, the two GetFileSyncTopics3 logging branches below never run.
            bool debug = false;

            PostRequestResult result = new PostRequestResult();
            Console.WriteLine("Post Request: " + RequestURI);

            try
            {
                string _args = null;

                // When args is null, _args stays null and is passed to httpWebRequest as the body.
                if (args != null)
                {
                    string serializedObject = JsonConvert.SerializeObject(args);

                    if (RequestURI.Contains("GetFileSyncTopics3") && debug)
                    {
                        Logger.Error(serializedObject);
                    }

                    // Wrapping serializes twice: the argument JSON becomes a string value inside a
                    // JsonDataTemplate, so it is sent as escaped text within the outer object.
                    if (WrappedRequest)
                    {
                        _args = JsonConvert.SerializeObject(new JsonDataTemplate()
                        {
                            jsondata = serializedObject
                        });
                    }
                    else
                    {
                        _args = serializedObject;
                    }
                }


                InternetConnection ic = new InternetConnection();
                var resultString = ic.httpWebRequest(RequestURI, "application/json", "POST", _args, 0);

                // RawResponse takes precedence over WrappedResponse: the reply string is stored as
                // it is and T is not used.
                if (RawResponse)
                {
                    result.Result = resultString;
                }
                else if (WrappedResponse)
                {
                    //we also want to wrap the result.
                    string tempString = JsonConvert.DeserializeObject<string>(resultString);

                    if (RequestURI.Contains("GetFileSyncTopics3") && debug)
                    {
                        Logger.Error(tempString);
                    }

                    // A wrapped reply is a JSON string that holds JSON, so it is decoded twice:
                    // first to that inner string, then to T.
                    result.Result = JsonConvert.DeserializeObject<T>(tempString);
                }
                else
                {
                    // A plain reply is deserialized straight into T; a body that cannot be read as
                    // T throws and ends in the catch below.
                    result.Result = JsonConvert.DeserializeObject<T>(resultString);
                }

            }
            catch (Exception e)
            {
                // Errors is the only failure signal; Result keeps whatever it held before the
                // exception.
                result.Errors = true;
                result.ErrorMessage = e.ToString();
                Logger.Error(e.ToString());
            }




            return result;
        }

        /// <summary>
        /// Works like PostRequest, but downloads with webClientDownloadString and passes timeout
        /// through unchanged. Failures are logged and returned through Errors and ErrorMessage.
        /// </summary>
        public GetRequestResult GetRequest<T>(string RequestURI, bool WrappedResponse, int timeout = 0)
        {
            GetRequestResult result = new GetRequestResult();
           
           

            Console.WriteLine("Get Request: " + RequestURI);
            try
            {
                InternetConnection ic = new InternetConnection();
                var resultString = ic.webClientDownloadString(RequestURI, timeout);
                // A wrapped reply is decoded twice, first to the inner JSON string and then to T.
                if (WrappedResponse)
                {
                    //we also want to wrap the result.
                    string tempString = JsonConvert.DeserializeObject<string>(resultString);

                    result.Result = JsonConvert.DeserializeObject<T>(tempString);
                }
                else
                {
                    result.Result = JsonConvert.DeserializeObject<T>(resultString);
                }

            }
            catch (Exception e)
            {
                result.Errors = true;
                result.ErrorMessage = e.ToString();
                Logger.Error(e.ToString());
            }





            return result;
        }

        /// <summary>
        /// Uploads one local file with HTTP PUT and returns true only when a response came back
        /// with status 200 OK; every failure is logged and swallowed.
        /// </summary>
        public bool UploadFile(string DestinationURL, FilePathApp SourceFileName, long fileSize)
        {
            UploadFileResult result = new UploadFileResult();

            // Allows at most two attempts; the loop ends as soon as one attempt succeeds.
            var retryCount = 2;
            //SourceFileName can start with a "/"
            string subPath = CRPath.ToDeviceSpecificPath(SourceFileName.ToString().TrimStart('/').TrimStart('\\'));
            // Leading slashes are removed first, because Path.Combine discards its first argument
            // when the second is rooted. Example: "/a/b.txt" becomes "a/b.txt" under
            // Global.dataDirectory, after the device-specific conversion.
            string file = Path.Combine(Global.dataDirectory, subPath);


            try
            {
                while (retryCount > 0 && !result.Success)
                {
                    try
                    {
                        // The whole file is read into memory on every attempt, and its byte
                        // length, not fileSize, sets ContentLength.
                        var fileStream = File.ReadAllBytes(file);

                        HttpWebRequest request = WebRequest.Create(DestinationURL) as HttpWebRequest;
                        request.Method = "PUT";


                        request.Timeout = 1200000;  //20 minutes  IMPORTANT - THIS IS SET VERY IMPORTANT

                        // fileSize only chooses the timeout. The checks run in order, so the
                        // largest matching threshold wins. Example: a 7,000,000-byte file gets one
                        // hour, while a 12,000,000-byte file passes both checks and gets two
                        // hours.
                        if (fileSize > 5000000)
                        {
                            request.Timeout = 3600000; //1 hour for bigger files!
                        }

                        if (fileSize > 10000000)
                        {
                            request.Timeout = 7200000; //2 hour for bigger files!
                        }
                        request.ContentType = "";
                        request.ContentLength = fileStream.Length;

                        var outputStream = request.GetRequestStream();

                        outputStream.Write(fileStream, 0, fileStream.Length);



                        outputStream.Close();


                        using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
                        {
                            // Check the status 
                            if (response.StatusCode != HttpStatusCode.OK)
                            {
                                // A non-OK status marks the attempt as failed without throwing, so
                                // the loop tries again if an attempt remains.
                                result.Success = false;
                                result.Errors = true;
                                Logger.Error(string.Format("CRDataContext.UploadFile Failed for {0} with response.StatusCode={1} ", DestinationURL, response.StatusCode.ToString()));
                            }
                            else
                            {
                                result.Success = true;
                                result.Errors = false;
                            }


                            response.Close();
                        }

                    }
                    catch (Exception e)
                    {
                        // The message counts the attempts left after this one: with retryCount at
                        // 2, the first failure says 1 more time and the second says 0.
                        string logError = " File Upload failed for " + DestinationURL + " , will retry " + (retryCount - 1).ToString(System.Globalization.CultureInfo.InvariantCulture) + " more times.  ErrorMessage=" + e.ToString();
                        Logger.Error(logError);
                        result.Errors = true;
                        result.Success = false;
                    }
                    retryCount--;
                }
            }
            catch (Exception e)
            {
                // Reached only by exceptions outside the inner try; ErrorMessage is set here, but
                // the caller only receives false.
                result.Errors = true;
                result.ErrorMessage = e.ToString();
            }
            return result.Success;
        }

        /// <summary>
        /// Each repository getter from here on builds a new instance around this context on every
        /// call.
        /// </summary>
        public IFileSyncCachedFileRepository GetFileSyncCachedFileRepository()
        {
            return new FileSyncCachedFileRepository(this);
        }

        public IFileSyncCredentialCacheRepository GetFileSyncCredentialCacheRepository()
        {
            return new FileSyncCredentialCacheRepository(this);
        }

        public IFileSyncFileRepository GetFileSyncFileRepository()
        {
            return new FileSyncFileRepository(this);
        }

        public IFileSyncFileFilterRepository GetFileSyncFileFilterRepository()
        {
            return new FileSyncFileFilterRepository(this);
        }

        public IFileSyncRuleRepository GetFileSyncRuleRepository()
        {
            return new FileSyncRuleRepository(this);
        }

        public IFileSyncSavedStatusRepository GetFileSyncSavedStatusRepository()
        {
            return new FileSyncSavedStatusRepository(this);
        }

        public IFileSyncTopicHistoryRepository GetFileSyncTopicHistoryRepository()
        {
            return new FileSyncTopicHistoryRepository(this);
        }

        public IFileSyncArchiveHistoryRepository GetFileSyncArchiveHistoryRepository()
        {
            return new FileSyncArchiveHistoryRepository(this);
        }

        public IFileSyncTopicRepository GetFileSyncTopicRepository()
        {
            return new FileSyncTopicRepository(this);
        }

        public IFileSyncTopicDirectoryExclusionRepository GetFileSyncTopicDirectoryExclusionRepository()
        {
            return new FileSyncTopicDirectoryExclusionRepository(this);
        }

        public IFileSyncSettingRepository GetFileSyncSettingRepository()
        {
            return new FileSyncSettingRepository(this);
        }

        public IFileSyncFolderConstantRepository GetFileSyncFolderConstantRepository()
        {
            return new FileSyncFolderConstantRepository(this);
        }

        public IFileSyncCacheDirectoryRepository GetFileSyncCacheDirectoryRepository()
        {
            return new FileSyncCacheDirectoryRepository(this);
        }


        public ICompanyRepository GetCompanyRepository()
        {
            return new CompanyRepository(this);
        }

        public IContactRepository GetContactRepository()
        {
            return new ContactRepository(this);
        }

        public IFileSyncMaintenanceRepository GetFileSyncMaintenanceRepository()
        {
            return new FileSyncMaintenanceRepository(this);
        }

        public IStorageLocationRepository GetStorageLocationRepository()
        {
            // Returns null, as GetVariableRatePrescriptionRepository below also does, so callers
            // of these two must handle a null repository.
            return null;
        }

        public IVariableRatePrescriptionRepository GetVariableRatePrescriptionRepository()
        {
            return null;
        }

        public IConversationRepository GetConversationRepository()
        {
            return new ConversationRepository(this);
        }

        public IConversationPostRepository GetConversationPostRepository()
        {
            return new ConversationPostRepository(this);
        }

        public IConversationTagRepository GetConversationTagRepository()
        {
            return new ConversationTagRepository(this);
        }

        public IConversationUserRepository GetConversationUserRepository()
        {
            return new ConversationUserRepository(this);
        }

        public IConversationShareRepository GetConversationShareRepository()
        {
            return new ConversationShareRepository(this);
        }

        public IMessagingSettingsRepository GetMessagingSettingsRepository()
        {
            return new MessagingSettingsRepository(this);
        }

        public IFarmRepository GetFarmRepository()
        {
            return new FarmRepository(this);
        }

        public IFieldRepository GetFieldRepository()
        {
            return new FieldRepository(this);
        }

        public ICRGPSController GetGPSController()
        {
            // A missing factory leaves the field null, so a later call tries again; once a
            // controller is obtained, it is reused.
            if (gpsController == null)
            {
                gpsController = Global.CRGPSLocation_Factory?.GetICRGPSLocation();
            }
            return gpsController;
        }

        public CyvaVan.Helper.ICRGPS_LocationListener GetGPSLocationListener()
        {
            // Same caching rule as GetGPSController: the field retries while null and is kept once
            // it is set.
            if (gpsLocationListener == null)
            {
                gpsLocationListener = Global.CRGPSLocationListener_Factory?.GetICRGPSLocationListener();
            }
            return gpsLocationListener;
        }

        public IFileSyncDirectoryChangedTimeRepository GetFileSyncDirectoryChangedTimeRepository()
        {
            return new FileSyncDirectoryChangedTimeRepository(this);
        }

        public IRepository<ISoilTest> GetSoilTestRepository()
        {
            return new SoilTestRepository(this);
        }

        /// <summary>
        /// Explicit implementation: callers using ICRDataContext get the full Global.TempDirectory
        /// as a FilePathApp, while callers using the class get the relative string property above.
        /// </summary>
        FilePathApp ICRDataContext.TempDirectory
        {
            get
            {
                return new FilePathApp(Global.TempDirectory);
            }
        }

        /// <summary>
        /// Uses the same Global.TempDirectory and builds a new FilePathApp on each read.
        /// </summary>
        public FilePathApp TempDirectoryDaily
        {
            get
            {
                return new FilePathApp(Global.TempDirectory);
            }
        }

        public bool FileSyncDBUpdateFast(List<IBaseRow_FastUpdate3> fastUpdates)
        {
            // Delegates the whole batch to FastUpdateManager together with this context.
            return FastUpdateManager.UpdateFast3(this, fastUpdates);
        }

        public Task<bool> FileSyncDBUpdateFastAsync(List<IBaseRow_FastUpdate3> fastUpdates)
        {
            // Runs the update synchronously on the caller's thread and wraps the result in an
            // already completed task.
            return Task.FromResult(FastUpdateManager.UpdateFast3(this, fastUpdates));

        }

        public string GetClientDeviceVersion()
        {
            return Global.version;
        }

        public Task<PostRequestResult> PostRequestAsync<T>(string RequestURI, object args, bool WrappedRequest, bool WrappedResponse, bool RawResponse)
        {
            // The request runs to completion before the already completed task is returned.
            return Task.FromResult(this.PostRequest<T>(RequestURI, args, WrappedRequest, WrappedResponse, RawResponse));
        }

        public PostRequestResult PostRequest<T>(string RequestURI, object args, bool WrappedRequest, bool WrappedResponse, bool RawResponse, int RequestTimeout__ms)
        {
            // Forwards to the five-argument overload.
            return this.PostRequest<T>(RequestURI, args, WrappedRequest, WrappedResponse, RawResponse);
        }
    }
}
