/*
 * Declares the context object handed to the rest of the program. It gives access to an HTTP
 * helper, ICRS3, GIS, temp directories, file I/O and a logger. It also provides GET and POST
 * requests in sync and async forms, file upload and download, and one accessor for each
 * repository. Below it, extension methods in RenraTec.Sync add shorter request forms that forward
 * to the full ones with fixed flags.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RenraTec.FileSync;
using RenraTec.GIS;
using RenraTec.GIS.SurferGrid;
using RenraTec.Http;
using RenraTec.Logging;
using RenraTec.Models.Bugs;
using RenraTec.Models.FileSync;
using RenraTec.Models.Inventory;
using RenraTec.Models.Messaging;
using RenraTec.S3;

namespace RenraTec.Models
{
    public interface ICRDataContext
    {
        ICRHttp ICRHttp { get; }
        ICRS3 ICRS3 { get; }
        CRGIS CRGIS { get; }

        FilePathApp TempDirectory { get; }
        FilePathApp TempDirectoryDaily { get; }

        /// <summary>
        /// The three bool flags are passed through as the caller gives them; the short forms below
        /// set all three to false.
        /// </summary>
        PostRequestResult PostRequest<T>(string RequestURI, object args, bool WrappedRequest, bool WrappedResponse, bool RawResponse);
        /// <summary>
        /// This is the only POST form that takes a timeout; the form above and the async form take
        /// none.
        /// </summary>
        PostRequestResult PostRequest<T>(string RequestURI, object args, bool WrappedRequest, bool WrappedResponse, bool RawResponse, int RequestTimeout__ms);
        Task<PostRequestResult> PostRequestAsync<T>(string RequestURI, object args, bool WrappedRequest, bool WrappedResponse, bool RawResponse);
        /// <summary>
        /// When omitted, timeout defaults to 0; what 0 means is left to the implementation.
        /// </summary>
        GetRequestResult GetRequest<T>(string RequestURI, bool WrappedResponse, int timeout = 0);
        Task<GetRequestResult> GetRequestAsync<T>(string RequestURI, bool WrappedResponse, int timeout = 0);
        /// <summary>
        /// Unlike GetRequest, this form has no type parameter and no WrappedResponse flag.
        /// </summary>
        GetRequestResult GetRequestString(string RequestURI, int timeout = 0);
        /// <summary>
        /// The caller supplies fileSize; the method does not take it from the file.
        /// </summary>
        bool UploadFile(string DestinationURL, FilePathApp SourceFileName, long fileSize);
        bool DownloadFile(string requestURI, FilePathApp destinationFileName);
        /// <summary>
        /// These return a status object rather than a Task, so despite the Async name they cannot
        /// be awaited.
        /// </summary>
        CRFileDownloadStatus DownloadFileAsync(string requestURI, FilePathApp destinationFileName);
        CRFileDownloadStatus DownloadFileAsync(string requestURI, FilePathApp destinationFileName, CRFileDownloadProcessor processor);
        CRFileUploadStatus UploadFileAsync(string requestURI, string method, FilePathApp sourceFileName);

        /// <summary>
        /// Repositories come from methods rather than properties, so a call may return a new
        /// instance each time; keep the result if one shared instance is needed.
        /// </summary>
        IFileSyncCachedFileRepository GetFileSyncCachedFileRepository();
        IFileSyncCredentialCacheRepository GetFileSyncCredentialCacheRepository();
        IFileSyncFileRepository GetFileSyncFileRepository();
        IFileSyncFileFilterRepository GetFileSyncFileFilterRepository();
        IFileSyncRuleRepository GetFileSyncRuleRepository();
        IFileSyncTopicHistoryRepository GetFileSyncTopicHistoryRepository();
        IFileSyncArchiveHistoryRepository GetFileSyncArchiveHistoryRepository();
        IFileSyncTopicRepository GetFileSyncTopicRepository();
        IFileSyncTopicDirectoryExclusionRepository GetFileSyncTopicDirectoryExclusionRepository();
        IClientDeviceUserRepository GetClientDeviceUserRepository();
        IFileSyncSettingRepository GetFileSyncSettingRepository();
        IFileSyncFolderConstantRepository GetFileSyncFolderConstantRepository();
        IFileSyncCacheDirectoryRepository GetFileSyncCacheDirectoryRepository();
        IFileSyncSavedStatusRepository GetFileSyncSavedStatusRepository();

        ICompanyRepository GetCompanyRepository();
        IFarmRepository GetFarmRepository();
        IFieldRepository GetFieldRepository();
        ISoilTestFieldAreaRepository GetSoilTestFieldAreaRepository();
        ITissueTestFieldAreaRepository GetTissueTestFieldAreaRepository();
        ISoilSurveyPolygonCacheRepository GetSoilSurveyPolygonCacheRepository();
        IContactRepository GetContactRepository();
        /// <summary>
        /// Soil tests use the generic IRepository&lt;ISoilTest&gt; rather than a dedicated
        /// repository interface.
        /// </summary>
        IRepository<ISoilTest> GetSoilTestRepository();

        IFileSyncMaintenanceRepository GetFileSyncMaintenanceRepository();
        IFileSyncDirectoryChangedTimeRepository GetFileSyncDirectoryChangedTimeRepository();

        IStorageLocationRepository GetStorageLocationRepository();
        IVariableRatePrescriptionRepository GetVariableRatePrescriptionRepository();

        IConversationRepository GetConversationRepository();
        IConversationPostRepository GetConversationPostRepository();
        IConversationTagRepository GetConversationTagRepository();
        IConversationUserRepository GetConversationUserRepository();
        IConversationShareRepository GetConversationShareRepository();

        ICropPlantingRepository GetCropPlantingRepository();
        ICropRepository GetCropRepository();
        ICropVarietyRepository GetCropVarietyRepository();

        IFileReferenceRepository GetFileReferenceRepository();

        IFieldHydrologyRepository GetFieldHydrologyRepository();
        ICropPlantingHydrologyRepository GetCropPlantingHydrologyRepository();
        IFieldSoilPropertiesRepository GetFieldSoilPropertiesRepository();

        IMessagingSettingsRepository GetMessagingSettingsRepository();

        ICRBug_Repository GetCRBugRepository();
        ICRBugCommentRepository GetCRBugCommentRepository();
        ICRBugContact_Repository GetCRBugContact_Repository();
        ICRBugSubItem_Repository GetCRBugSubItem_Repository();
        ITimeEntry_Repository GetTimeEntry_Repository();

        IFertilizerRepository GetFertilizerRepository();
        IBlendRepository GetBlendRepository();

        ICRIO IO { get; }
        ICRLogger Logger { get; }

        /// <summary>
        /// Takes IBaseRow_FastUpdate3 rows, not IBaseRow_FastUpdate. It comes in async and sync
        /// forms, both reporting success as a bool.
        /// </summary>
        Task<bool> FileSyncDBUpdateFastAsync(List<IBaseRow_FastUpdate3> fastUpdates);
        bool FileSyncDBUpdateFast(List<IBaseRow_FastUpdate3> fastUpdates);

        string GetClientDeviceVersion();
    }
}

namespace RenraTec.Sync
{
    /// <summary>
    /// The shorter request forms CropRecordsServer also calls. They send the same request as the
    /// full form with plain JSON both ways (no wrapping, typed result). log and compress are taken
    /// for the callers' sake; no ICRDataContext offers either, so they change nothing.
    /// </summary>
    public static class ICRDataContext_ShortRequests
    {
        /// <summary>
        /// The instance PostRequest&lt;T&gt; needs five arguments, so a call with two to four
        /// arguments binds here. For example, PostRequest&lt;T&gt;(uri, args) becomes
        /// PostRequest&lt;T&gt;(uri, args, false, false, false). A call with all five binds to the
        /// instance method, because C# tries extension methods only when no instance method fits.
        /// </summary>
        public static PostRequestResult PostRequest<T>(this Models.ICRDataContext dataContext, string RequestURI, object args, bool log = true, bool compress = false)
        {
            return dataContext.PostRequest<T>(RequestURI, args, false, false, false);
        }

        /// <summary>
        /// This is the async twin of the form above and forwards the same three false flags.
        /// </summary>
        public static Task<PostRequestResult> PostRequestAsync<T>(this Models.ICRDataContext dataContext, string RequestURI, object args, bool log = true, bool compress = false)
        {
            return dataContext.PostRequestAsync<T>(RequestURI, args, false, false, false);
        }

        /// <summary>
        /// The instance GetRequest&lt;T&gt; requires WrappedResponse, so a one-argument call binds
        /// here. It forwards false, and timeout keeps its default of 0.
        /// </summary>
        public static GetRequestResult GetRequest<T>(this Models.ICRDataContext dataContext, string RequestURI)
        {
            return dataContext.GetRequest<T>(RequestURI, false);
        }
    }
}
