/*
 * Describes one file upload: the source file path, an identifier, the cached-file record, the
 * status, the outcome and timing details. FileSyncCache builds these with the cache path of a
 * record as the source and its SHA1 checksum as the identifier. It then adds two general timings
 * before passing the request to the S3 transfer pipeline.
 */
using RenraTec.Models;
using RenraTec.Models.FileSync;
using Newtonsoft.Json;
using System;

namespace RenraTec.FileSync
{
    public class CRFileSyncUploadRequest
    {
        public CRFileSyncUploadRequest(FilePathApp sourceFilePath, string fileIdentifier)
        {
            FileIdentifier = fileIdentifier;
            SourceFilePath = sourceFilePath;
        }

        public FilePathApp SourceFilePath { get; private set; }
        public string FileIdentifier { get; private set; }
        public CRFileSyncUploadRequestStatus Status { get; set; }
        public IFileSyncCachedFile fileSyncCachedFile { get; set; } = null;
        public bool Success { get; set; } = false;
        public Exception Exception { get; set; } = null;
        [JsonProperty]
        public Guid CRFileSyncUploadRequestID { get; } = Guid.NewGuid();
        public CRFileSyncRequestTiming RequestTiming { get; set; } = new CRFileSyncRequestTiming();
    }
}
