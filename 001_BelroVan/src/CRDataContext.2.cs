// Compiled out until CRDataContext.cs and the rest of the data layer are in the build (they
// wait for NavigationCoordinator); remove the #if then.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using RenraTec.Models;
using RenraTec.Models.Bugs;
using RenraTec.Http;

namespace BelroVan
{
    /// <summary>
    /// The rest of CRDataContext: the requests, downloads and uploads ICRDataContext asks for
    /// beyond CRDataContext.cs. Paths are app paths under Global.dataDirectory.
    /// </summary>
    public partial class CRDataContext
    {
        public Task<GetRequestResult> GetRequestAsync<T>(string RequestURI, bool WrappedResponse, int timeout = 0)
        {
            return Task.Run(() => this.GetRequest<T>(RequestURI, WrappedResponse, timeout));
        }

        /// <summary>
        /// The reply text itself is the Result; errors are reported as in GetRequest.
        /// </summary>
        public GetRequestResult GetRequestString(string RequestURI, int timeout = 0)
        {
            GetRequestResult result = new GetRequestResult();
            try
            {
                result.Result = new InternetConnection().webClientDownloadString(RequestURI, timeout);
            }
            catch (Exception e)
            {
                result.Errors = true;
                result.ErrorMessage = e.ToString();
                Logger.Error(e.ToString());
            }
            return result;
        }

        public bool DownloadFile(string requestURI, FilePathApp destinationFileName)
        {
            try
            {
                byte[] data = new InternetConnection().webClientDownloadData(requestURI);
                string file = IO.Path.GetFilePathDevice(destinationFileName).ToString();
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllBytes(file, data);
                return true;
            }
            catch (Exception e)
            {
                Logger.Error("CRDataContext.DownloadFile failed for " + requestURI + ": " + e.ToString());
                return false;
            }
        }

        public CRFileDownloadStatus DownloadFileAsync(string requestURI, FilePathApp destinationFileName)
        {
            return DownloadFileAsync(requestURI, destinationFileName, null);
        }

        /// <summary>
        /// Returns at once with Status Downloading; the status moves on to Processing (when a
        /// processor is given) and Done, or to Errors, raising its changed event at each step.
        /// </summary>
        public CRFileDownloadStatus DownloadFileAsync(string requestURI, FilePathApp destinationFileName, CRFileDownloadProcessor processor)
        {
            CRFileDownloadStatus status = new CRFileDownloadStatus();
            status.DestinationFileName = destinationFileName.ToString();
            status.Processor = processor;
            status.Status = CRFileDownloadStatusEnum.Downloading;
            Task.Run(() =>
            {
                if (DownloadFile(requestURI, destinationFileName))
                {
                    status.BytesDownloaded = new FileInfo(IO.Path.GetFilePathDevice(destinationFileName).ToString()).Length;
                    if (processor != null)
                    {
                        status.Status = CRFileDownloadStatusEnum.Processing;
                        status.RaiseChangedEvent();
                        processor.Process(status);
                    }
                    status.Status = CRFileDownloadStatusEnum.Done;
                }
                else
                {
                    status.Status = CRFileDownloadStatusEnum.Errors;
                }
                status.RaiseChangedEvent();
            });
            return status;
        }

        /// <summary>
        /// Starts sending the file with the given method and returns at once; a failure is logged.
        /// </summary>
        public CRFileUploadStatus UploadFileAsync(string requestURI, string method, FilePathApp sourceFileName)
        {
            string file = IO.Path.GetFilePathDevice(sourceFileName).ToString();
            Task.Run(async () =>
            {
                try
                {
                    using (HttpClient client = new HttpClient())
                    using (HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(method), requestURI))
                    {
                        request.Content = new ByteArrayContent(File.ReadAllBytes(file));
                        HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false);
                        response.EnsureSuccessStatusCode();
                    }
                }
                catch (Exception e)
                {
                    Logger.Error("CRDataContext.UploadFileAsync failed for " + requestURI + ": " + e.ToString());
                }
            });
            return new CRFileUploadStatus();
        }

        /// <summary>
        /// These repositories are not provided in this context either and return null, like the
        /// storage-location one.
        /// </summary>
        public IBlendRepository GetBlendRepository()
        {
            return null;
        }

        public IFertilizerRepository GetFertilizerRepository()
        {
            return null;
        }

        public ICropRepository GetCropRepository()
        {
            return null;
        }

        public ICropVarietyRepository GetCropVarietyRepository()
        {
            return null;
        }

        public ICropPlantingRepository GetCropPlantingRepository()
        {
            return null;
        }

        public IFileReferenceRepository GetFileReferenceRepository()
        {
            return null;
        }

        public ISoilTestFieldAreaRepository GetSoilTestFieldAreaRepository()
        {
            return null;
        }

        public ITissueTestFieldAreaRepository GetTissueTestFieldAreaRepository()
        {
            return null;
        }

        public ISoilSurveyPolygonCacheRepository GetSoilSurveyPolygonCacheRepository()
        {
            return null;
        }

        public IFieldHydrologyRepository GetFieldHydrologyRepository()
        {
            return null;
        }

        public ICropPlantingHydrologyRepository GetCropPlantingHydrologyRepository()
        {
            return null;
        }

        public IFieldSoilPropertiesRepository GetFieldSoilPropertiesRepository()
        {
            return null;
        }

        /// <summary>
        /// The bug-tracker repositories talk to the server as this context's user.
        /// </summary>
        public ICRBug_Repository GetCRBugRepository()
        {
            return new CRBug_Repository(Global.navigationState.CropRecordsServer, clientDeviceUser);
        }

        public ICRBugCommentRepository GetCRBugCommentRepository()
        {
            return new CRBugComment_Repository(Global.navigationState.CropRecordsServer, clientDeviceUser);
        }

        public ICRBugContact_Repository GetCRBugContact_Repository()
        {
            return new CRBugContact_Repository(Global.navigationState.CropRecordsServer, clientDeviceUser);
        }

        public ICRBugSubItem_Repository GetCRBugSubItem_Repository()
        {
            return new CRBugSubItem_Repository(Global.navigationState.CropRecordsServer, clientDeviceUser);
        }

        public ITimeEntry_Repository GetTimeEntry_Repository()
        {
            return new TimeEntry_Repository(Global.navigationState.CropRecordsServer, clientDeviceUser);
        }
    }
}
