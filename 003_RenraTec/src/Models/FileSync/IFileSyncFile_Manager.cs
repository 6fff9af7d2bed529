/*
 * Brings sync-file records and the files they describe into agreement, working through the data
 * context's IO layer. Incoming content is taken from a local cache, keyed by SHA1 checksum and
 * size, when it is there: it is copied beside the destination under a temporary name and then
 * moved into place. Otherwise a cache entry to download is created. Files found on disk are
 * checksummed and either recorded as new or compared with their record, and new content is copied
 * into the cache. When a delay-saving flag is set, changed records are returned as fast-update
 * rows for the caller to save in bulk; otherwise each record is saved as it changes.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenraTec.FileSync;
using RenraTec.Helper;

namespace RenraTec.Models.FileSync
{
    public static class IFileSyncFile_Manager
    {
        /// <summary>
        /// Copies sourceFilePath over the record's FilePath. A missing source leaves the result
        /// unsuccessful with an empty ErrorMessage. Any exception is caught and its full text is
        /// returned in ErrorMessage rather than thrown.
        /// </summary>
        public static async Task<CopyFromSourceFilePathResult> CopyFromSourceFilePath(this IFileSyncFile fileSyncFile, FilePathApp sourceFilePath, ICRDataContext dataContext, CRFileSyncClientOptions fileSyncClientOptions,
            String traceData)
        {
            var retval = new CopyFromSourceFilePathResult();
            try
            {
                if (dataContext.IO.File.Exists(sourceFilePath))
                {
                    var DestinationDirectory = dataContext.IO.Path.GetDirectoryName(fileSyncFile.FilePath);
                    // Missing destination folders are created so the copy has a directory to write
                    // into.
                    if (!dataContext.IO.Directory.Exists(DestinationDirectory))
                    {
                        dataContext.IO.Directory.CreateDirectory(DestinationDirectory);
                    }

                    // An existing destination is deleted first so the final move has a free target
                    // name. The deletion is logged, and a short pause follows before the copy.
                    if (dataContext.IO.File.Exists(fileSyncFile.FilePath))
                    {
                        dataContext.IO.File.Delete(fileSyncFile.FilePath);
                        dataContext.Logger.Error($"Warning992345 Deleted Destination FilePath={fileSyncFile.FilePath}");
                        await Task.Delay(100).ConfigureAwait(false); // give the O/S a little time to delete it.
                    }
                    
                    // Copying to a .crtemp name and then moving it means the destination path only
                    // receives the file once the copy has finished.
                    var newfileSyncFilePath = new FilePathApp(fileSyncFile.FilePath.ToString() + ".crtemp");
                    dataContext.IO.File.Copy(sourceFilePath, newfileSyncFilePath, "trace4 " + traceData);
                    dataContext.IO.File.Move(newfileSyncFilePath, fileSyncFile.FilePath);

                    var fileInfo = dataContext.IO.File.GetFileInfo(fileSyncFile.FilePath);
                    // When dates can be set, the record's creation and change ticks are stamped
                    // onto the copy and FileDateChanged stays DateTime.MinValue. Otherwise the
                    // write time the copy received is returned, so the caller can store it as the
                    // local change time.
                    if (fileSyncClientOptions.CanSetFileDates)
                    {
                        fileInfo.CreationTimeUtc = new DateTime(fileSyncFile.FileDateCreatedTicks);
                        fileInfo.LastWriteTimeUtc = new DateTime(fileSyncFile.FileDateChangedTicks);
                    }
                    else
                    {
                        retval.FileDateChanged = fileInfo.LastWriteTimeUtc;
                    }

                    retval.Success = true;
                    return retval;
                }
            }
            catch (Exception e)
            {
                retval.ErrorMessage = e.ToString();
                retval.Success = false;
            }

            return retval;
        }

        /// <summary>
        /// Only records with a non-empty SHA1 checksum are handled; any other record returns an
        /// empty result. A cache hit is copied into place and marks the record downloaded and no
        /// longer replacing. A cache miss creates a cache entry to download instead.
        /// </summary>
        public static async Task<CreateDirectoryOrRequestFileResult> RequestFile(this IFileSyncFile fileSyncFile, FileSyncCache fileSyncCache, bool DelaySaving, ICRDataContext dataContext,
        CRFileSyncClientOptions fileSyncClientOptions, FileSyncStatusStruct fileSyncStatus)
        {
            var retval = new CreateDirectoryOrRequestFileResult();
            if (fileSyncFile.SHA1Checksum != "")
            {
                var cacheFilePath = fileSyncCache.FileExistsInCache
                    (fileSyncFile.SHA1Checksum, fileSyncFile.FileSize, fileSyncFile.SHA1Checksum);
                if (cacheFilePath.ToString() != "")
                {
                    var resultCopy = await fileSyncFile.CopyFromSourceFilePath(cacheFilePath, dataContext,
                        fileSyncClientOptions, "td3")
                        .ConfigureAwait(false);

                    if (resultCopy.Success)
                    {
                        // The byte total grows by the record's FileSize, and the file count by
                        // one, for each successful cache copy.
                        fileSyncStatus.AddToCounter("TotalBytesForFilesCopiedFromCache", fileSyncFile.FileSize);
                        fileSyncStatus.IncrementCounter("NumberOfFilesCopiedFromCache");
                        fileSyncFile.Downloaded = true;
                        fileSyncFile.Replacing = false;
                        fileSyncFile.AddLineToOpDiagnostics($"Trace1060:RequestFile - Copied Successfully ");
                        // When the copy had its dates set, FileDateChanged is DateTime.MinValue,
                        // so this stores 0. Otherwise it stores the copy's real write time.
                        // CheckIfChanged compares this value in preference to FileDateChangedTicks
                        // unless it is -1.
                        fileSyncFile.FileDateChangedTicksLocal = resultCopy.FileDateChanged.Ticks;

                        if (!DelaySaving)
                        {
                            await fileSyncFile.SaveAsync().ConfigureAwait(false);
                        }
                    }
                }
                else
                {
                    var fileSyncCacheFile = await fileSyncCache.CreateCachedFileToDownload(
                        fileSyncFile.SHA1Checksum, fileSyncFile.FileSize, DelaySaving, false)
                        .ConfigureAwait(false);
                    // The new cache entry is handed back as a fast update only when saving is
                    // delayed and an entry was actually returned.
                    if (DelaySaving && fileSyncCacheFile != null)
                    {
                        retval.FastUpdates.Add(fileSyncCacheFile);
                    }
                }
            }

            return retval;
        }


        /// <summary>
        /// Acts only on directory records and awaits nothing. A deleted record removes the folder
        /// if it exists. A live record creates a missing folder and marks it downloaded, saving it
        /// at once or returning it as a fast update. An existing folder, or a record already marked
        /// downloaded, leads to no save.
        /// </summary>
        public static CreateDirectoryOrRequestFileResult CreateOrDeleteDirectory(this IFileSyncFile fileSyncFile, FileSyncCache fileSyncCache,
            bool DelaySaving, ICRDataContext dataContext, CRFileSyncClientOptions fileSyncClientOptions)
        {
            var retval = new CreateDirectoryOrRequestFileResult();
            if (fileSyncFile.IsDirectory)
            {
                var directoryExists = dataContext.IO.Directory.Exists(fileSyncFile.FilePath);
                if (fileSyncFile.Deleted)
                {
                    if (directoryExists)
                    {
                        try
                        {
                            dataContext.IO.Directory.Delete(fileSyncFile.FilePath);
                        }
                        catch
                        {
                            // A failed delete is only logged at debug level; the record is left
                            // unchanged and nothing is thrown.
                            dataContext.Logger.Debug($"IFileSyncFile_Manager CreateOrDeleteDirectory - Failed to delete directory {fileSyncFile.FilePath}");
                        }
                    }
                }
                else
                {
                    if (!directoryExists)
                    {
                        dataContext.IO.Directory.CreateDirectory(fileSyncFile.FilePath);
                        if (!fileSyncFile.Downloaded)
                        {
                            fileSyncFile.Downloaded = true;
                            if (DelaySaving)
                            {
                                if (!retval.FastUpdates.Contains(fileSyncFile))
                                {
                                    retval.FastUpdates.Add(fileSyncFile);
                                }
                            }
                            else
                            {
                                fileSyncFile.Save();
                            }
                        }
                    }
                }
            }

            return retval;
        }

        
        /// <summary>
        /// Removes only a regular file that the record marks as downloaded and that exists on disk.
        /// Returns true only when the save and the delete both complete.
        /// </summary>
        public static async Task<bool> RemoveFromDisk(this IFileSyncFile fileSyncFile, ICRDataContext dataContext)
        {
            var retval = false;
            if ((!fileSyncFile.IsDirectory) && (fileSyncFile.Downloaded))
            {
                if (dataContext.IO.File.Exists(fileSyncFile.FilePath))
                {
                    try
                    {
                        // The record is cleared and saved before the file is deleted. If the
                        // delete throws, the record already says not downloaded while the file is
                        // still on disk.
                        fileSyncFile.Downloaded = false;
                        fileSyncFile.Replacing = false;
                        fileSyncFile.AddLineToOpDiagnostics($"Trace1070:RemoveFromDisk - Removed From Disk ");
                        await fileSyncFile.SaveAsync().ConfigureAwait(false);
                        dataContext.IO.File.Delete(fileSyncFile.FilePath);
                        retval = true;
                    }
                    catch
                    {
                        dataContext.Logger.Debug($"IFileSyncFile_Manager RemoveFromDisk - Failed to remove file {fileSyncFile.FilePath}");
                        retval = false;
                    }
                }
            }

            return retval;
        }

        /// <summary>
        /// Compares a record with the file now on disk. Records being replaced are skipped
        /// entirely. A different size, a rename or a set deleted flag counts as a metadata change.
        /// A different write time alone leads to hashing, and only a different checksum then makes
        /// it a content change. The returned list holds the record only when saving is delayed.
        /// </summary>
        public static async Task<List<IBaseRow_FastUpdate3>> CheckIfChanged(this IFileSyncFile fileSyncFile,
            IFileSyncTopic fileSyncTopic, ICRDataContext dataContext, ICRFileInfo fileInfo,
            FileSyncStatusStruct fileSyncStatus,
            FileSyncCache fileSyncCache, bool delaySaving, CRFileSyncClientOptions fileSyncClientOptions)
        {
            var retval = new List<IBaseRow_FastUpdate3>();
            var changed = false;

            // -1 means no local change time is stored, and then the record's FileDateChangedTicks
            // is compared instead.
            var fileDateChangedTicksLocal = (fileSyncFile.FileDateChangedTicksLocal == -1) ? fileSyncFile.FileDateChangedTicks : fileSyncFile.FileDateChangedTicksLocal;

            changed = fileDateChangedTicksLocal !=
                      fileInfo.LastWriteTimeUtc.Ticks;

            var renamed = fileSyncFile.FileName != fileInfo.Name;

            if (!fileSyncFile.Replacing)
            {
                var changedMetadata = ((fileSyncFile.FileSize != fileInfo.Length) || (fileSyncFile.Deleted)) || renamed;
                if (changedMetadata || changed)
                {
                    // The whole file is hashed only once size, name, the deleted flag or the write
                    // time already differ.
                    var SHA1Checksum = fileInfo.ComputeSHA1Checksum();
                    var ChecksumsDiffer = fileSyncFile.SHA1Checksum != SHA1Checksum;

                    if (changedMetadata || ChecksumsDiffer)
                    {
                        fileSyncStatus?.IncrementCounter("NumberOfFilesChanged");
                        fileSyncFile.FileDateChangedTicks = fileInfo.LastWriteTimeUtc.Ticks;
                        fileSyncFile.FileDateCreatedTicks = fileInfo.CreationTimeUtc.Ticks;
                        fileSyncFile.FileDateChangedTicksLocal = fileSyncFile.FileDateChangedTicks;
                        fileSyncFile.Deleted = false;

                        fileSyncFile.SHA1Checksum = SHA1Checksum;
                        fileSyncFile.FileSize = fileInfo.Length;
                        // The path fields are rebuilt from the file, so a renamed file's record
                        // points at its new name. RelativePath is measured from the topic's
                        // folder.
                        fileSyncFile.FilePath = fileInfo.FullName;
                        fileSyncFile.FileName = fileInfo.Name;
                        fileSyncFile.Folder = dataContext.IO.Path.GetDirectoryName(fileInfo.FullName);
                        fileSyncFile.ParentFolder = dataContext.IO.Directory.GetParent(fileSyncFile.Folder).FullName;
                        fileSyncFile.RelativePath =
                            FilePaths_Helper.GetRelativePath(fileSyncFile.FilePath, fileSyncTopic.FolderPath);

                        fileSyncFile.Downloaded = true;
                        fileSyncFile.Changed = true;
                        fileSyncFile.Replacing = false;
                        fileSyncFile.AddLineToOpDiagnostics(
                            $"Trace1000:CheckLocalFile - file has changed");
                        if (delaySaving)
                        {
                            retval.Add(fileSyncFile);
                        }
                        else
                        {
                            fileSyncFile.Save();
                        }

                        // Only new content is copied into the cache. A rename alone keeps the same
                        // checksum, so nothing new is cached for it.
                        if (ChecksumsDiffer)
                        {
                            if(await fileSyncCache.CopyToCache(fileInfo.FullName, fileSyncFile.SHA1Checksum, fileInfo.Length).ConfigureAwait(false))
                            {
                                fileSyncStatus?.AddToCounter("TotalBytesCached", fileInfo.Length);
                                fileSyncStatus?.IncrementCounter("NumberOfFilesCached");
                            }
                        }
                    }
                    else if ((!changedMetadata) && (!ChecksumsDiffer) && (changed))
                    {
                        // date stamp changed but the contents are the same, silently make the 
                        // changes.
                        fileSyncFile.FileDateChangedTicks = fileInfo.LastWriteTimeUtc.Ticks;
                        // Example: a file that is touched without edits gets a new write time but
                        // the same size, name and checksum, so only these dates move and no
                        // counters change.
                        fileSyncFile.FileDateCreatedTicks = fileInfo.CreationTimeUtc.Ticks;
                        fileSyncFile.FileDateChangedTicksLocal = fileSyncFile.FileDateChangedTicks;
                        if (delaySaving)
                        {
                            retval.Add(fileSyncFile);
                        }
                        else
                        {
                            fileSyncFile.Save();
                        }
                    }
                }
            }

            return retval;
        }

        /// <summary>
        /// Marks a record deleted and clears its checksum, size and dates, then saves it at once;
        /// the file on disk is not touched. A record that is already deleted is left alone. The
        /// task result is false either way.
        /// </summary>
        public static async Task<bool> DeleteFileSyncFile(IFileSyncFile fileSyncFile)
        {
            var retval = false;
            if (!fileSyncFile.Deleted)
            {
                fileSyncFile.Deleted = true;
                fileSyncFile.Downloaded = false;
                fileSyncFile.Changed = true;
                fileSyncFile.Replacing = false;

                // With the checksum emptied, RequestFile skips this record.
                fileSyncFile.SHA1Checksum = "";
                fileSyncFile.FileSize = 0;
                fileSyncFile.FileDateChangedTicks = 0;
                fileSyncFile.FileDateCreatedTicks = 0;
                
                fileSyncFile.AddLineToOpDiagnostics(
                    $"Trace1022:DeleteFileSyncFile - Delete File " );
                await fileSyncFile.SaveAsync().ConfigureAwait(false);
            }

            return retval;
        }

        /// <summary>
        /// Builds a new record for a file found under a topic folder, filling it as CheckIfChanged
        /// fills a changed file and also setting the topic ID and enabling sync. It then copies the
        /// file's content into the cache.
        /// </summary>
        public static async Task<CreateFromFileFoundOnDiskResult> CreateFromFileFoundOnDisk(IFileSyncTopic fileSyncTopic, ICRDataContext dataContext, ICRFileInfo fileInfo, 
            FileSyncStatusStruct fileSyncStatus, IFileSyncFileRepository fileSyncFileRepository,
            FileSyncCache fileSyncCache,
            bool delaySaving, CRFileSyncClientOptions fileSyncClientOptions)
        {
            var retval = new CreateFromFileFoundOnDiskResult();
            var filesyncfile = fileSyncFileRepository.CreateNew();

            filesyncfile.FileDateChangedTicks = fileInfo.LastWriteTimeUtc.Ticks;
            filesyncfile.FileDateCreatedTicks = fileInfo.CreationTimeUtc.Ticks;
            // The local change time starts equal to the file's own write time, so the next
            // CheckIfChanged sees no date change.
            filesyncfile.FileDateChangedTicksLocal = filesyncfile.FileDateChangedTicks;

            var SHA1Checksum = fileInfo.ComputeSHA1Checksum();
            filesyncfile.SHA1Checksum = SHA1Checksum;
            filesyncfile.FileSize = fileInfo.Length;
            filesyncfile.FilePath = fileInfo.FullName;
            filesyncfile.FileName = fileInfo.Name;
            filesyncfile.Folder = dataContext.IO.Path.GetDirectoryName(fileInfo.FullName);
            filesyncfile.ParentFolder = dataContext.IO.Directory.GetParent(filesyncfile.Folder).FullName;
            filesyncfile.RelativePath =
                FilePaths_Helper.GetRelativePath(filesyncfile.FilePath, fileSyncTopic.FolderPath);

            filesyncfile.Deleted = false;
            filesyncfile.Downloaded = true;
            filesyncfile.Changed = true;
            filesyncfile.FileSyncTopicID = fileSyncTopic.FileSyncTopicID;
            filesyncfile.SyncEnabled = true;
            filesyncfile.Replacing = false;
            filesyncfile.AddLineToOpDiagnostics(
                $"Trace1001:CheckLocalFile - file created");

            if (delaySaving)
            {
                retval.FastUpdates.Add(filesyncfile);
            }
            else
            {
                filesyncfile.Save();
            }

            // Counters move only when CopyToCache reports that it copied the file. A null status
            // object skips the counters.
            if(await fileSyncCache.CopyToCache(fileInfo.FullName, filesyncfile.SHA1Checksum, fileInfo.Length).ConfigureAwait(false))
            {
                fileSyncStatus?.AddToCounter("TotalBytesCached", fileInfo.Length);
                fileSyncStatus?.IncrementCounter("NumberOfFilesCached");
            }

            retval.FileSyncFile = filesyncfile;
            return retval;
        }

        /// <summary>
        /// Sends one archive change request per file in a single server call. If that succeeds,
        /// each history entry returned is saved locally and its Archived and AutoDownload flags are
        /// copied to the matching file record.
        /// </summary>
        public static async Task<List<IFileSyncArchiveHistory>>ChangeArchivedAutoDownload(CRFileSyncClient crFileSyncClient, List<IFileSyncFile>fileSyncFiles, bool archived, bool autoDownload)
        {
            var retval =new List<IFileSyncArchiveHistory>();
            var requests = new List<RenraTec.Sync.FileSyncTopicArchiveChangeRequest_V1>();
            var op = Guid.NewGuid();
            var dataContext = crFileSyncClient.CRDataContext;

            var archiveHistoryRepository = dataContext.GetFileSyncArchiveHistoryRepository();
            var topicRepository = dataContext.GetFileSyncTopicRepository();
            var fileSyncFileRepository = dataContext.GetFileSyncFileRepository();

            foreach (var fsf in fileSyncFiles)
            {
                // Each request gets its own ID, while OpGroup ties together all requests from this
                // call.
                var request = new RenraTec.Sync.FileSyncTopicArchiveChangeRequest_V1()
                {
                    Archived = archived, AutoDownload = autoDownload, FilePath = fsf.FilePath.ToString(),
                    FileSyncTopicArchiveChangeID = Guid.NewGuid(), FileSyncTopicID = fsf.FileSyncTopicID,
                    OpGroup = op, PreviousHistoryID = Guid.Empty
                };
                requests.Add(request);
            }

            // An empty file list sends nothing to the server.
            if (requests.Count > 0)
            {
                var result = crFileSyncClient.SubmitTopicFileArchiveChanges(requests);
                
                if (result.Result.Success)
                {
                    var results = result.Result.results;
                    foreach (var fileSyncArchiveHistoryResult in results)
                    {
                        foreach (var history in fileSyncArchiveHistoryResult.Histories)
                        {
                            var archiveHistory =  archiveHistoryRepository.CreateNew();
                            archiveHistory.FileSyncArchiveHistoryID = history.FileSyncArchiveHistoryID;
                            archiveHistory.FileSyncTopicID = fileSyncArchiveHistoryResult.FileSyncTopicID;
                            archiveHistory.Archived = history.Archived;
                            archiveHistory.AutoDownload = history.AutoDownload;
                            archiveHistory.OperationTimeStamp = history.OpDate;
                            archiveHistory.ContactName = history.By;
                            archiveHistory.ContactID = history.ContactID;
                            archiveHistory.FilePath = new FilePathApp(history.FilePath);
                            archiveHistory.Active = history.Active;
                            archiveHistory.PreviousFileSyncArchiveHistoryID = history.PrevID;
                            archiveHistory.OpGroup = history.OpGroup;
                            archiveHistory.NewHistory = history.Active;
                            archiveHistory.FastInsertIgnoreMode = true; // because we have different clients
                            // that can "fire and forget" on the update request, those clients will not get
                            // a firect response, but will receive the updates from the server, therefore
                            // we have clients that might try to save the same update to the local datbabase

                            await archiveHistory.Save();
                            
                            var topic = await topicRepository.GetByID(archiveHistory.FileSyncTopicID);
                            
                            // The topic folder is combined with the history entry's path and
                            // normalised to give the full path used to find the local record.
                            var filePathResult =
                                dataContext.IO.Path.GetFullPath(dataContext.IO.Path.Combine(topic.FolderPath,
                                    archiveHistory.FilePath));

                            var fsfile = await fileSyncFileRepository.GetFileSyncFileAsync(filePathResult)
                                .ConfigureAwait(false);
                            if (fsfile != null)
                            {
                                // if they set the flags they need to be set in both places, most common are the
                                // archived and auto download settings but could apply to anything that we add in
                                // the future
                                var changed = false;
                                // Worked out before the flags are overwritten: it is true only
                                // when the record had auto-download on and the history entry turns
                                // it off.
                                var removeFromDisk = fsfile.AutoDownload && (!archiveHistory.AutoDownload);

                                if (fsfile.AutoDownload != archiveHistory.AutoDownload)
                                {
                                    fsfile.AutoDownload = archiveHistory.AutoDownload;
                                    changed = true;
                                }
                                
                                if (fsfile.Archived != archiveHistory.Archived)
                                {
                                    fsfile.Archived = archiveHistory.Archived;
                                    changed = true;
                                }

                                // The record is saved only when at least one flag actually
                                // differed.
                                if (changed)
                                {
                                    fsfile.Save();
                                }
                                
                                if (removeFromDisk && (!fsfile.ManualDownload))
                                {
                                    // We don't want to remove a file from disk if the user wants it there, user must first 
                                    // "Download" it, which will create a manual entry in the syncfile table and prevent the autosync
                                    await RemoveFromDisk(fsfile, dataContext);
                                }
                            }
                        }
                    }
                }

                
            }

            return retval;
        }
    }
}
