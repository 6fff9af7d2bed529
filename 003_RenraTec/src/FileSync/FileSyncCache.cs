/*
 * Manages an on-disk file cache keyed by SHA1 checksum, along with a repository of cached-file
 * records whose flags track downloading, uploading and copying. A file with key K lives at <cache
 * directory>\<first three characters of K>\K. Lookups search every configured cache directory in
 * order, but new files are only ever written under the first one. Files are copied to a ".crtemp"
 * name and then moved, so the final name appears only after a completed copy. The download and
 * upload loops fetch records in batches of 100, set and save their flags, and then queue a request
 * on the S3 transfer pipeline.
 */
using RenraTec.Models;
using RenraTec.Models.FileSync;
using RenraTec.Timing;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;


namespace RenraTec.FileSync
{
    public class FileSyncCache
    {
        /// <summary>
        /// Supplies the file-system operations, the logger and the cached-file repository that
        /// every method here goes through.
        /// </summary>
        private ICRDataContext dataContext;
        private FileSyncStatusStruct fileSyncStatus;
        private IFileSyncCachedFileRepository fileSyncCachedFileRepository;
        /// <summary>
        /// Order matters: FileExistsInCache returns the first match in this order, and
        /// GetDestinationFileName only ever writes under the first entry.
        /// </summary>
        private List<FilePathApp> cacheDirectories = new List<FilePathApp>();
        public bool MinimizeCaching { get; private set; } = false;

        //------------------------------
        public FileSyncCache(List<string> cacheDirectories, bool minimizeCaching, ICRDataContext dataContext, FileSyncStatusStruct fileSyncStatus)
        {
            // Each string becomes a path as given, including empty strings; an empty entry is
            // replaced by a fixed fallback directory each time it is used.
            foreach (string dirstr in cacheDirectories)
            {
                this.cacheDirectories.Add(new FilePathApp(dirstr));
            }
            this.MinimizeCaching = minimizeCaching;
            this.dataContext = dataContext;
            // The repository is fetched once here and shared by all later calls, so the data
            // context must be able to supply it at construction time.
            this.fileSyncCachedFileRepository = dataContext.GetFileSyncCachedFileRepository();
            this.fileSyncStatus = fileSyncStatus;
        }

        //------------------------------
        public FilePathApp FileExistsInCache(string fileCacheKey, long fileSize, string sha1Checksum)
        {
            // Declared outside the try block so the catch can report which path was being checked
            // when the error happened.
            string filenamesearched = "";
            try
            {
                FilePathApp retval = new FilePathApp("");

                // Keys shorter than three characters make Substring throw; the catch below logs
                // that and rethrows it.
                string dir3char = fileCacheKey.Substring(0, 3);

                foreach (FilePathApp dir1 in cacheDirectories)
                {
                    FilePathApp dir = dir1;
                    // An empty directory entry is swapped for a fixed fallback directory, and an
                    // error-level warning is logged on every call.
                    if (dir.ToString() == "")
                    {
                        dir = new FilePathApp(@"E:\WelteToFileSyncTestCache");
                        dataContext.Logger.Error("WARNING! set CacheDirectoryTemp to E: in FileExistsInCache(String fileCacheKey)");
                    }

                    FilePathApp filenamecombo = dataContext.IO.Path.Combine(dir, new FilePathApp(dir3char), new FilePathApp(fileCacheKey));
                    filenamesearched = filenamecombo.ToString();
                    ICRFileInfo fi = dataContext.IO.File.GetFileInfo(filenamecombo);
                    if (fi != null && fi.Exists == true)
                    {
                        // A size of -1 works as a wildcard, which RemoveFromDisk uses to find a
                        // file of any length.
                        if (fi.Length == fileSize || fileSize == -1)
                        {
                            // Hashing reads the whole file, so it only happens after the size
                            // check passes. A size match with a different hash moves on to the
                            // next directory instead of returning.
                            if (sha1Checksum != "")
                            {
                                string dsddd = dataContext.IO.File.SHA1CHecksum(filenamecombo);
                                if (dsddd == sha1Checksum)
                                {
                                    retval = filenamecombo;
                                    break;
                                }
                            }
                            else
                            {
                                retval = filenamecombo;
                                break;
                            }

                        }
                    }
                }
                return retval;
            }
            catch (Exception ex)
            {
                // The searched path and an error code are logged, and the exception is then
                // rethrown so the caller still sees the failure.
                dataContext.Logger.Error($"Error 8825: at FileExistsInCache {filenamesearched} - Error={ex}");
                throw ex;
            }

        }

        //------------------------------
        public async Task<bool> CopyToCache(FilePathApp sourceFileName, string sha1Checksum, long fileSize)
        {
            bool retval = false;
            // Set when the existing record already shows CopyingFromDirectories, meaning another
            // caller owns the copy; the copy block below is then skipped.
            bool CopyingElsewhere = false;

            FilePathApp destinationFileName = GetDestinationFileName(sha1Checksum);
            if (destinationFileName.ToString() != "")
            {
                // This file info is read before the record is checked and reused below; it is only
                // read again after a wrong-size file has been deleted.
                ICRFileInfo fi1 = dataContext.IO.File.GetFileInfo(destinationFileName);
                string destinationfilenamejustname = dataContext.IO.Path.GetFileName(destinationFileName);
                IFileSyncCachedFile cachedFile = await fileSyncCachedFileRepository.GetByFileName(destinationfilenamejustname).ConfigureAwait(false);
                // A new record is created already claimed and marked as needing the copy, and it
                // is saved before any file work, so other callers see the claim.
                if (cachedFile == null)
                {
                    cachedFile = fileSyncCachedFileRepository.CreateNew();
                    cachedFile.SHA1Checksum = sha1Checksum;
                    cachedFile.Downloaded = false;
                    cachedFile.NeedsUploaded = false;
                    cachedFile.FileSize = fileSize;
                    cachedFile.NeedsCopiedFromDirectories = true;
                    cachedFile.CopyingFromDirectories = true;
                    await cachedFile.Save().ConfigureAwait(false);
                }
                else
                {
                    if (cachedFile.CopyingFromDirectories == false) //  Just skip if its in progress in another thread
                    {
                        // The record is reset and claimed when the cached file is missing, has the
                        // wrong size, or is not marked Downloaded. Otherwise its flags stay as
                        // they are, and the copy block only runs if NeedsCopiedFromDirectories was
                        // already true.
                        if (fi1.Exists == false | fi1.Length != fileSize | cachedFile.Downloaded == false)
                        {
                            cachedFile.Downloaded = false;
                            cachedFile.NeedsUploaded = false;
                            cachedFile.FileSize = fileSize;
                            cachedFile.NeedsCopiedFromDirectories = true;
                            cachedFile.CopyingFromDirectories = true;
                            await cachedFile.Save().ConfigureAwait(false);
                        }
                    }
                    else
                    {
                        CopyingElsewhere = true;
                    }

                }
                if (cachedFile.NeedsCopiedFromDirectories & !CopyingElsewhere)
                {
                    bool fileExistsNow = false;
                    // Example: the record expects 1000 bytes but the cached file has 800. The file
                    // is deleted, there is a 200 ms pause, and the file info is read again, so the
                    // Exists check below sees the file gone and copies it anew.
                    if (fi1.Exists)
                    {
                        if (fi1.Length != fileSize)
                        {
                            dataContext.IO.File.Delete(destinationFileName);
                            dataContext.Logger.Error($"Warning992001 Deleted Temp destinationFileName={destinationFileName}");
                            await Task.Delay(200).ConfigureAwait(false);
                            fi1 = dataContext.IO.File.GetFileInfo(destinationFileName);
                        }
                        else
                        {
                            // A cached file of the right size counts as present, so it is not
                            // copied again; its checksum is not checked here.
                            fileExistsNow = true;
                        }
                    }

                    if (fi1.Exists == false)
                    {
                        FilePathApp destinationFileNameTemp = new FilePathApp(destinationFileName.ToString() + ".crtemp"); // Copy to temp file, and when done move to destinationName
                        // A leftover temp file from an earlier attempt is deleted first so the
                        // copy starts clean.
                        if (dataContext.IO.File.Exists(destinationFileNameTemp))
                        {
                            dataContext.IO.File.Delete(destinationFileNameTemp);
                            dataContext.Logger.Error($"Warning992000 Deleted Temp DestinationFileName={destinationFileNameTemp}");
                            await Task.Delay(200).ConfigureAwait(false);
                        }

                        // Copying to the temp name and then moving it means the final cache name
                        // only appears once the copy has finished.
                        dataContext.IO.File.Copy(sourceFileName, destinationFileNameTemp, "trace3");
                        dataContext.IO.File.Move(destinationFileNameTemp, destinationFileName);
                        fileExistsNow = true;
                    }

                    // Once the file is in place, the record is marked Downloaded and ready to
                    // upload, and the claim is released so later callers stop treating it as in
                    // progress.
                    if (fileExistsNow)
                    {
                        ICRFileInfo fi3 = dataContext.IO.File.GetFileInfo(sourceFileName);
                        if ((!cachedFile.Downloaded) || cachedFile.NeedsCopiedFromDirectories == true)
                        {
                            cachedFile.Downloaded = true;
                            cachedFile.NeedsCopiedFromDirectories = false;
                            cachedFile.NeedsUploaded = true;
                            cachedFile.CopyingFromDirectories = false;
                            await cachedFile.Save().ConfigureAwait(false);
                        }

                    }

                }

                // True is also returned when the copy was skipped because it was in progress
                // elsewhere or had nothing to do.
                retval = true; //We assume its done
            } //end if dest fresh != ""

            return retval;
        }


        //------------------------------
        public async Task<bool> CopyFileSyncFileToCache(IFileSyncFile fileSyncFile, FileSyncStatusStruct fileSyncStatus)
        {
            ICRDataContext dataContext = fileSyncFile.CRDataContext;

            ICRFileInfo fileInfo = dataContext.IO.File.GetFileInfo(fileSyncFile.FilePath);
            // The && operator stops early, so the checksum, which needs a full read of the file,
            // is only computed after the existence and size checks pass.
            if (fileInfo.Exists && fileInfo.Length == fileSyncFile.FileSize && fileSyncFile.SHA1Checksum == fileInfo.ComputeSHA1Checksum()) //This is our Source File
            {
                var destinationFilePathApp = GetDestinationFileName(fileSyncFile.SHA1Checksum);
                FilePathApp destinationFilePathAppTemp = new FilePathApp(destinationFilePathApp.ToString() + ".crtemp"); // Copy to temp file, and when done move to destinationName
                // Any existing cache file for this checksum is removed even if it is identical, so
                // the file is always recopied.
                if (await dataContext.IO.File.DeleteFileIfExists(destinationFilePathApp))
                {
                    dataContext.Logger.Error($"Warning992061 Deleted Temp destinationFilePathApp={destinationFilePathApp}");
                }
                if (await dataContext.IO.File.DeleteFileIfExists(destinationFilePathAppTemp))
                {
                    dataContext.Logger.Error($"Warning992051 Deleted Temp destinationFilePathAppTemp={destinationFilePathAppTemp}");
                }

                dataContext.IO.File.Copy(fileSyncFile.FilePath, destinationFilePathAppTemp, "trace2");
                dataContext.IO.File.Move(destinationFilePathAppTemp, destinationFilePathApp);

                // These add the byte count and the file count to the named status counters for
                // this run.
                fileSyncStatus?.AddToCounter("TotalBytesCached", fileInfo.Length);
                fileSyncStatus?.IncrementCounter("NumberOfFilesCached");

                return true;
            }
            else
            {
                return false;
            }

        }

        //-----------------------------
        public async Task<IFileSyncCachedFile> CreateCachedFileToDownload(string sha1Checksum, long fileSize, bool delaySaving, bool readExistingCachedFiles)
        {

            // Records are looked up by file name, and the cache file name is the checksum, so the
            // checksum serves as the lookup key.
            IFileSyncCachedFile existingCachedFile = await fileSyncCachedFileRepository.GetByFileName(sha1Checksum).ConfigureAwait(false);
            if (existingCachedFile == null)
            {
                IFileSyncCachedFile cachedFile = await CreateNewFileSyncCachedFile(sha1Checksum, fileSize, delaySaving).ConfigureAwait(false);
                return cachedFile;
            }
            else
            {
                // The checksum is passed both as the key and as the expected hash, so a cached
                // file whose contents hash differently is treated as missing.
                string file = FileExistsInCache(sha1Checksum, fileSize, sha1Checksum).ToString();
                if (file != "")
                {
                    if (readExistingCachedFiles == false)
                    {
                        return null; //Return null - don't return an existing cache - don't create anything - just don't add it to the cache
                    }
                    else
                    {
                        return existingCachedFile; // return the cached file that exists already - eventhough it wasn't inserted right now - for views
                    }
                }
                else
                {
                    if (existingCachedFile.NeedsUploaded == false && existingCachedFile.Downloaded == true)
                    {
                        existingCachedFile.Downloaded = false;
                        // When delaySaving is true, the reset to Downloaded = false is only in
                        // memory, and the caller has to save the record.
                        if (delaySaving == false)
                        {
                            await existingCachedFile.Save().ConfigureAwait(false);
                        }
                        //Return this to be downloaded again
                        return existingCachedFile;
                    }
                    else if (existingCachedFile.NeedsUploaded == false && existingCachedFile.Downloaded == false) // This indicates its in the process of downloading - just skip
                    {
                        return existingCachedFile;
                    }
                    return null;
                }
            } // if (existingCachedFile == null)
        }

        //-----------------------------
        private async Task<IFileSyncCachedFile> CreateNewFileSyncCachedFile(string sha1Checksum, long fileSize, bool DelaySaving)
        {
            // Only the checksum and size are set; every other flag keeps whatever default the
            // repository gives a new record. Saving is left to the caller when DelaySaving is
            // true.
            IFileSyncCachedFile retval = fileSyncCachedFileRepository.CreateNew();
            retval.SHA1Checksum = sha1Checksum;
            retval.FileSize = fileSize;
            if (DelaySaving == false)
            {
                await retval.Save().ConfigureAwait(false);
            }

            return retval;
        }

        //-----------------------------
        public FilePathApp GetDestinationFileName(string fileCacheKey)
        {
            //Use the first cache directory
            FilePathApp retval = new FilePathApp("");

            if (cacheDirectories.Count > 0)
            {
                FilePathApp dir = cacheDirectories[0];
                if (dir.ToString() == "")
                {
                    dir = new FilePathApp(@"E:\WelteToFileSyncTestCache");
                    dataContext.Logger.Debug("WARNING set cachedirectory to E:\\");
                }

                if (dataContext.IO.Directory.Exists(dir) == false)
                {
                    dataContext.IO.Directory.CreateDirectory(dir);
                }

                // Keys shorter than three characters make Substring throw, and it is not caught
                // here.
                string dir3char = fileCacheKey.Substring(0, 3);
                FilePathApp firstdir = dataContext.IO.Path.Combine(dir, new FilePathApp(dir3char));
                if (dataContext.IO.Directory.Exists(firstdir) == false)
                {
                    dataContext.IO.Directory.CreateDirectory(firstdir);
                }

                retval = dataContext.IO.Path.Combine(firstdir, new FilePathApp(fileCacheKey));

            }

            return retval;

        }


        //----------S3---------------------------
        public async Task DownloadRequestedFilesToCacheAndDirectories(FileSync_S3_FileTransfer_Pipeline fileTransferer, CancellationToken cancellationToken)
        {
            var timer1 = TimingAnalyzer.Start("FileSyncCache DownloadRequestedFilesToCacheAndDirectories");
            if (cancellationToken.IsCancellationRequested == true)
            {
                return;
            }
            //we need to set files in downloads to its proper state otherwise if it downloads forever it will continue
            await fileSyncCachedFileRepository.SetAllDownloadingFilesToErrored2().ConfigureAwait(false);     //Set errors else we will break forever
            await fileSyncCachedFileRepository.ResetDownloadErrors().ConfigureAwait(false);     //Reset Download Errors so we try to Download the files again
            // The loop body is empty because all the work happens in the condition; the
            // cancellation check comes first, so no new batch is fetched once cancellation has
            // been requested.
            while (cancellationToken.IsCancellationRequested == false && (await ProcessMax100FilesToDownload(fileTransferer,cancellationToken).ConfigureAwait(false)) == true)
            {
            }
            timer1.Stop();
        }

        /// <summary>
        /// Returns true only when the batch was not empty and every record in it was handled, which
        /// tells the caller to fetch another batch. An empty batch, a cancellation, or a false from
        /// RequestSingleFileDownload all return false and end the outer loop.
        /// </summary>
        private async Task<bool> ProcessMax100FilesToDownload(FileSync_S3_FileTransfer_Pipeline fileTransferer, CancellationToken cancellationToken)
        {
            var filestodownload = await fileSyncCachedFileRepository.GetFilesToDownload(100).ConfigureAwait(false);
            if (filestodownload.Count > 0)
            {
                if (cancellationToken.IsCancellationRequested == true)
                {
                    return false;
                }
            }

            foreach (var filetodownload in filestodownload)
            {
                if (cancellationToken.IsCancellationRequested == true)
                {
                    return false;
                }

                if ( await RequestSingleFileDownload(fileTransferer, cancellationToken, filetodownload).ConfigureAwait(false) == false) { return false; }

            }

            return filestodownload.Count > 0;
        }

        /// <summary>
        /// Records that would go over the byte limit are only marked DownloadError, and the method
        /// still returns true, so the batch carries on. Any other record has its flags set and
        /// saved before a request is queued. It returns false only when cancellation is requested
        /// after that save; the record then keeps its new flags and no request is queued.
        /// </summary>
        private async Task<bool> RequestSingleFileDownload(FileSync_S3_FileTransfer_Pipeline fileTransferer, CancellationToken cancellationToken, IFileSyncCachedFile filetodownload)
        {
            if (ReachedDownloadLimit(filetodownload, fileSyncStatus))
            {
                await SetFileDownloadToDownloadError(filetodownload).ConfigureAwait(false);
            }
            else
            {
                // A record that is not yet downloaded is marked as downloading, and its
                // copy-from-directories need is cleared.
                if (filetodownload.Downloaded == false)
                {
                    filetodownload.Downloading = true;
                    filetodownload.NeedsCopiedFromDirectories = false;
                }
                else // this is a copy to cache request - we downloadled it already, now need to just copy it
                {
                    // The empty checksum limits this to a size check, which avoids hashing. A
                    // missing file turns the record back into a real download; a present file only
                    // needs copying to directories.
                    if (FileExistsInCache(filetodownload.SHA1Checksum, filetodownload.FileSize, "").ToString() == "")
                    {
                        filetodownload.Downloaded = false;
                        filetodownload.Downloading = true;
                        filetodownload.CopyingToDirectories = false;
                    }
                    else
                    {
                        filetodownload.CopyingToDirectories = true;
                    }

                }
                //I'm keeping the downloading or copying flags so that our application doesn't try to open the file or move it while we are working on it.
                filetodownload.NeedsCopiedToDirectories = true;
                await filetodownload.Save().ConfigureAwait(false);   //This is sneaky but needed - so it doesn't try to download the same thing over and over

                if (cancellationToken.IsCancellationRequested == true)
                {
                    return false;
                }

                // The same kind of request is queued in both cases; the record's flags are what
                // tell a copy apart from a download.
                await AddDownloadRequestToFileTransferer(fileTransferer, filetodownload).ConfigureAwait(false);

            }

            return true;
        }

        /// <summary>
        /// The request points at the cache path for the checksum, uses the checksum as both
        /// identifier and expected hash, and carries the record so its size and flags can be
        /// reached through the request.
        /// </summary>
        private async Task AddDownloadRequestToFileTransferer(FileSync_S3_FileTransfer_Pipeline fileTransferer, IFileSyncCachedFile filetodownload)
        {
            CRFileSyncDownloadRequest downloadRequest10 = new CRFileSyncDownloadRequest()
            {
                DestinationFilePath = GetDestinationFileName(filetodownload.SHA1Checksum),
                FileIdentifier = filetodownload.SHA1Checksum,
                Sha1CheckSum = filetodownload.SHA1Checksum,
                fileSyncCachedFile = filetodownload
            };

            await fileTransferer.AddDownloadRequest(downloadRequest10).ConfigureAwait(false);
        }

        /// <summary>
        /// Only sets DownloadError and saves; the record's other flags are left as they were.
        /// </summary>
        private static async Task SetFileDownloadToDownloadError(IFileSyncCachedFile filetodownload)
        {
            // something is wrong, we reached the limit - this should stop further downloads until its fixed
            filetodownload.DownloadError = true;
            await filetodownload.Save().ConfigureAwait(false);
        }

        /// <summary>
        /// The limit is off when the status is null or MaxBytesOnMachine is 0 or less. Example: a
        /// maximum of 10,000 bytes, 9,000 already on the machine and a 1,500-byte file give 10,500,
        /// which is over the limit, so this returns true.
        /// </summary>
        private bool ReachedDownloadLimit(IFileSyncCachedFile filetodownload, FileSyncStatusStruct fileSyncStatus)
        {
            bool retval = false;

            if (fileSyncStatus != null && fileSyncStatus.MaxBytesOnMachine > 0 && ((fileSyncStatus.TotalBytesOnMachine + filetodownload.FileSize) > fileSyncStatus.MaxBytesOnMachine)) // This is to prevent filling up the disk for testing
            {
                dataContext.Logger.Debug("Download limit reached");
                retval = true;
            }

            return retval;
        }

        //-----------------S3
        public async Task UploadCachedFilesToServer2(FileSync_S3_FileTransfer_Pipeline fileTransferer)
        {
            var timer1 = TimingAnalyzer.Start("FileSyncCache.UploadCachedFilesToServer");
            await fileSyncCachedFileRepository.SetAllUploadingFilesToErrored2().ConfigureAwait(false);     //Set errors else we will break forever
            bool MoreFilesToUpload = true;
            while (MoreFilesToUpload)
            {
                Stopwatch sg1000 = Stopwatch.StartNew();
                var filestoupload = await fileSyncCachedFileRepository.GetFilesToUpload(100).ConfigureAwait(false);
                sg1000.Stop();
                if (filestoupload.Count > 0)
                {

                    foreach (var fileToUpload in filestoupload)
                    {
                        // A record that still needs copying from directories is flagged as copying
                        // rather than uploading, but it is still queued on the upload pipeline
                        // like the others.
                        if (fileToUpload.NeedsCopiedFromDirectories == true)
                        {
                            fileToUpload.CopyingFromDirectories = true;
                        }
                        else
                        {
                            fileToUpload.Uploading = true;
                        }
                        Stopwatch sg10 = Stopwatch.StartNew();
                        await fileToUpload.Save().ConfigureAwait(false);
                        sg10.Stop();


                        // The source is the record's cache path and the identifier is its
                        // checksum. The path call also creates the cache subdirectory if it is
                        // missing.
                        CRFileSyncUploadRequest uploadRequest = new CRFileSyncUploadRequest(GetDestinationFileName(fileToUpload.SHA1Checksum), fileToUpload.SHA1Checksum)
                        {
                            fileSyncCachedFile = fileToUpload,
                        };
                        // Every request in a batch gets the same batch query time, along with the
                        // time taken to save its own record.
                        uploadRequest.RequestTiming.AddGeneralTiming("UploadCachedFilesToServer2 - fileSyncCachedFileRepository.GetFilesToUpload(100)", sg1000.ElapsedMilliseconds);
                        uploadRequest.RequestTiming.AddGeneralTiming("UploadCachedFilesToServer2 - fileToUpload.Save().ConfigureAwait(false)", sg10.ElapsedMilliseconds);

                        await fileTransferer.AddUploadRequest(uploadRequest).ConfigureAwait(false);
                    }
                }
                else
                {
                    MoreFilesToUpload = false;
                }
            }
            timer1.Stop();
        }

        //-----------------------------
        public bool RemoveFromDisk(IFileSyncCachedFile fileSyncCachedFile)
        {
            bool retval = false;
            FilePathApp cachefilename = FileExistsInCache(fileSyncCachedFile.SHA1Checksum, -1, "");
            if (cachefilename.ToString() != "")
            {

                try
                {
                    dataContext.IO.File.Delete(cachefilename);
                    retval = true;
                }
                catch (Exception ex)
                {
                    dataContext.Logger.Debug("FileSyncCache.cs - RemoveFromDisk Error - " + ex.ToString());
                }

            }
            return retval;
        }

        //------------------
        public async Task<bool> PurgeCache()
        {
            bool retval = true;
            await fileSyncCachedFileRepository.DeleteAll().ConfigureAwait(false);
            foreach (FilePathApp dir in cacheDirectories) // Check all directories to find an existing file
            {
                try
                {
                    dataContext.IO.Directory.EmptyDirectory(dir);
                }
                catch (Exception ex)
                {
                    dataContext.Logger.Error($"Error at FileSyncCache Purge Cache, Could not Empty Directory Error={ex.ToString()}");
                    retval = false;
                }
            }

            return retval;
        }

        //-----------------------------
    }
}
