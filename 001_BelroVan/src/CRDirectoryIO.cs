using System;
using System.Collections.Generic;
using System.Web;
using System.IO;
using RenraTec;
using RenraTec.Models;

namespace BelroVan
{
    public class CRDirectoryIO : ICRDirectoryIO
    {
        public bool Exists(FilePathApp path)
        {

            // Leading slashes are trimmed because Path.Combine discards the data directory when
            // the second part is rooted.
            if (System.IO.Directory.Exists(System.IO.Path.Combine(Global.dataDirectory, CRPath.ToDeviceSpecificPath(path.ToString().TrimStart('/').TrimStart('\\')))))
            {
                return true;
            }
            else
            {
                CRFileIO cRFileIO = new CRFileIO();
                string filePathString = cRFileIO.GetCaseInsensitivePath2(Global.dataDirectory, path.ToString());

                // An empty string from the case-insensitive lookup means no match.
                if (filePathString != "")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            
            }
        }

        public ICRDirectoryInfo GetDirectoryInfo(FilePathApp path)
        {
            return new CRDirectoryInfo(path);
        }

        public ICRDirectoryInfo CreateDirectory(FilePathApp path)
        {
            String devicePath = System.IO.Path.Combine(Global.dataDirectory, CRPath.ToDeviceSpecificPath(path.ToString().TrimStart('/').TrimStart('\\')));
            // The requested path, before case resolution, is kept and passed along with the
            // created directory.
            var potentialDevicePath = devicePath;
            
            if (!System.IO.Directory.Exists(devicePath))
            {
                CRFileIO cRFileIO = new CRFileIO();
                string filePathString = cRFileIO.GetCaseInsensitivePath2(Global.dataDirectory, path.ToString().TrimStart('/').TrimStart('\\'));

                if (filePathString != "")
                {
                    devicePath = filePathString;
                }
            }

            // CreateDirectory does nothing if the folder already exists, so a case-insensitive
            // match reuses that folder instead of creating a duplicate that differs only in case.
            return new CRDirectoryInfo( System.IO.Directory.CreateDirectory(devicePath), potentialDevicePath);
        }

        public FilePathApp[] GetFiles(FilePathApp path)
        {
            string files = System.IO.Path.Combine(Global.dataDirectory, CRPath.ToDeviceSpecificPath(path.ToString().TrimStart('/').TrimStart('\\')));
            var filesInvariant = CRPath.ToPlatformInvariantPath(path.ToString().TrimStart('/').TrimStart('\\'));

            if (!System.IO.Directory.Exists(files))
            {
                CRFileIO cRFileIO = new CRFileIO();
                string filePathString = cRFileIO.GetCaseInsensitivePath2(Global.dataDirectory, path.ToString().TrimStart('/').TrimStart('\\'));

                if(filePathString != "")
                {
                    files = filePathString;
                }
            }

            var filenames = System.IO.Directory.GetFiles(files);
            FilePathApp[] filepaths = new FilePathApp[filenames.Length];
            for (int i = 0; i < filenames.Length; ++i)
            {
                
                string s = FilePaths_Helper.GetRelativePath(filenames[i], Global.dataDirectory);
                filenames[i] = CRPath.ToPlatformInvariantPath(s);

                if (Global.platform == "iOS")
                {
                    string replaceValue = CRPath.ToPlatformInvariantPath(s);
                    // On iOS the relative path returned for each entry may differ in case from the
                    // requested folder. The caller's casing of the folder prefix is put back so
                    // the returned paths start exactly as requested, for example "Fields/x.txt"
                    // rather than "fields/x.txt". This assumes every entry is at least as long as
                    // the prefix.
                    if (replaceValue.Substring(0, filesInvariant.Length).ToLower() == filesInvariant.ToLower())
                    {
                        replaceValue = filesInvariant + replaceValue.Substring(filesInvariant.Length);
                    }
                    filenames[i] = replaceValue;
                }
                else
                {
                    filenames[i] = CRPath.ToPlatformInvariantPath(s);
                }




                filepaths[i] = new FilePathApp(filenames[i]);
            }
            return filepaths;
        }

        public ICRDirectoryInfo GetParent(FilePathApp path)
        {
            var directoryPath = System.IO.Path.Combine(Global.dataDirectory, CRPath.ToDeviceSpecificPath(path.ToString().TrimStart('/').TrimStart('\\')));
            // The unresolved path is kept so iOS can take the parent's casing from the caller's
            // input rather than from the disk.
            var correctDirectoryPath = CRPath.ToPlatformInvariantPath(directoryPath);
            if (!System.IO.Directory.Exists(directoryPath))
            {
                CRFileIO cRFileIO = new CRFileIO();
                string filePathString = cRFileIO.GetCaseInsensitivePath2(Global.dataDirectory, path.ToString().TrimStart('/').TrimStart('\\'));

                if (filePathString != "")
                {
                    directoryPath = filePathString;
                }
            }




            var parent = Directory.GetParent(directoryPath).FullName;

            if (Global.platform == "iOS")
            {
                // On iOS the parent is cut from the requested path at the length of the resolved
                // parent, so the caller's original casing is kept. This relies on both paths
                // having the same length.
                parent = correctDirectoryPath.Substring(0, parent.Length);
            }




            string relativePath = FilePaths_Helper.GetRelativePath(parent, CRPath.ToPlatformInvariantPath(Global.dataDirectory));

            return GetDirectoryInfo(new FilePathApp(relativePath));
        }

        public FilePathApp[] GetDirectories(FilePathApp path)
        {
            var directory = System.IO.Path.Combine(Global.dataDirectory, CRPath.ToDeviceSpecificPath(path.ToString().TrimStart('/').TrimStart('\\')));
            var directoryInvariant = CRPath.ToPlatformInvariantPath(path.ToString().TrimStart('/').TrimStart('\\'));


            if (!System.IO.Directory.Exists(directory))
            {
                CRFileIO cRFileIO = new CRFileIO();
                string filePathString = cRFileIO.GetCaseInsensitivePath2(Global.dataDirectory, path.ToString().TrimStart('/').TrimStart('\\'));

                if (filePathString != "")
                {
                    directory = filePathString;
                }
            }



            var directories = System.IO.Directory.GetDirectories(directory);
            FilePathApp[] filePaths = new FilePathApp[directories.Length];
            for (int i = 0; i < directories.Length; ++i)
            {
                if (Global.platform == "iOS")
                {
                    string replaceValue = CRPath.ToPlatformInvariantPath(FilePaths_Helper.GetRelativePath(directories[i], Global.dataDirectory));
                    // Same prefix-casing restoration as in GetFiles, applied to subfolder paths on
                    // iOS.
                    if (replaceValue.Substring(0, directoryInvariant.Length).ToLower() == directoryInvariant.ToLower())
                    {
                        replaceValue = directoryInvariant + replaceValue.Substring(directoryInvariant.Length);
                    }
                    directories[i] = replaceValue;
                }
                else
                {
                    directories[i] = CRPath.ToPlatformInvariantPath(FilePaths_Helper.GetRelativePath(directories[i], Global.dataDirectory));
                }


                filePaths[i] = new FilePathApp(directories[i]);
            }
            return filePaths;
        }

        public void Delete(FilePathApp path)
        {
            var directory = System.IO.Path.Combine(Global.dataDirectory, CRPath.ToDeviceSpecificPath(path.ToString().TrimStart('/').TrimStart('\\')));


            if (!System.IO.Directory.Exists(directory))
            {
                CRFileIO cRFileIO = new CRFileIO();
                string filePathString = cRFileIO.GetCaseInsensitivePath2(Global.dataDirectory, path.ToString().TrimStart('/').TrimStart('\\'));

                if (filePathString != "")
                {
                    directory = filePathString;
                }
            }

            // This delete is non-recursive, so it throws if the folder is not empty.
            // EmptyDirectory clears files but leaves subfolders in place.
            System.IO.Directory.Delete(directory);
        }

        public MoveDirectoryResult MoveDirectory(FilePathApp SourcePath, FilePathApp DestinationPath)
        {

            MoveDirectoryResult cRMoveDirectoryResult = new MoveDirectoryResult();

            string sourceDirectory = System.IO.Path.GetFullPath(System.IO.Path.Combine(Global.dataDirectory, CRPath.ToDeviceSpecificPath(SourcePath.ToString())));
            string destDirectory = System.IO.Path.GetFullPath(System.IO.Path.Combine(Global.dataDirectory, CRPath.ToDeviceSpecificPath(DestinationPath.ToString())));


            // The comparison is ordinal and runs before the case-insensitive lookup, so paths that
            // differ only in case are not caught here.
            if (sourceDirectory == destDirectory)
            {
                cRMoveDirectoryResult.ErrorCode = MoveDirectoryError.SourceSameAsDestination;
                return cRMoveDirectoryResult;
            }
            if (destDirectory == "")
            {
                cRMoveDirectoryResult.ErrorCode = MoveDirectoryError.DestinationPathEmpty;
                return cRMoveDirectoryResult;
            }




            // Case-insensitive fallback: if the exact-case path is missing, look for an existing
            // folder whose name matches ignoring case. An empty result means no match, and the
            // original path is kept.
            if (!System.IO.Directory.Exists(sourceDirectory))
            {
                CRFileIO cRFileIO = new CRFileIO();
                string filePathString = cRFileIO.GetCaseInsensitivePath2(Global.dataDirectory, SourcePath.ToString().TrimStart('/').TrimStart('\\'));

                if (filePathString != "")
                {
                    sourceDirectory = filePathString;
                }
            }


            if (!System.IO.Directory.Exists(destDirectory))
            {

                CRFileIO cRFileIO = new CRFileIO();
                string filePathString = cRFileIO.GetCaseInsensitivePath2(Global.dataDirectory, DestinationPath.ToString().TrimStart('/').TrimStart('\\'));

                if (filePathString != "")
                {
                    destDirectory = filePathString;
                }
            }



            // The source is checked again after the fallback, because the lookup may have found
            // nothing.
            if (!System.IO.Directory.Exists(sourceDirectory))
            {
                cRMoveDirectoryResult.ErrorCode = MoveDirectoryError.SourceDirectoryNotFound;
                return cRMoveDirectoryResult;
            }
            // The destination's parent is created up front, so a move into a folder that does not
            // exist yet still succeeds.
            DirectoryInfo sourceDirectoryInfo = Directory.GetParent(destDirectory);
            if (!System.IO.Directory.Exists(sourceDirectoryInfo.FullName))
            {
                System.IO.Directory.CreateDirectory(sourceDirectoryInfo.FullName);
            }
            try
            {



                // An explicit stack gives a depth-first walk without recursion. 20 is only the
                // initial capacity.
                Stack<string> stack = new Stack<string>(20);

                stack.Push(sourceDirectory);

                Stack<String> DirPrep = new Stack<String>(20);

                DirPrep.Push(sourceDirectory);


                while (stack.Count > 0)
                {
                    string directory = stack.Pop();

                    // Destination paths are built by plain string substitution of the source root,
                    // so every nested path must literally contain sourceDirectory as resolved
                    // above, including its casing.
                    string NewLocation = directory.Replace(sourceDirectory, destDirectory);

                    if (!System.IO.Directory.Exists(NewLocation))
                    {
                        System.IO.Directory.CreateDirectory(NewLocation);
                    }

                    IEnumerable<string> subDirectories = null;
                    try
                    {
                        subDirectories = Directory.GetDirectories(directory);
                    }
                    catch (UnauthorizedAccessException)
                    {
                        // An unreadable or vanished directory is skipped without being reported.
                        // It stays in DirPrep, so the delete pass will try to remove it and
                        // quietly fail.
                        continue;
                    }
                    catch (System.IO.DirectoryNotFoundException)
                    {
                        continue;
                    }
                    IEnumerable<string> files = null;
                    try
                    {
                        files = Directory.EnumerateFiles(directory);
                    }
                    catch (UnauthorizedAccessException)
                    {
                        continue;
                    }
                    catch (System.IO.DirectoryNotFoundException)
                    {
                        continue;
                    }

                    foreach (string file in files)
                    {
                        string NewFile = file.Replace(sourceDirectory, destDirectory);

                        // Conflicts keep the newer file. If the destination is newer or the same
                        // age, the source is left where it is and reported as an error, which also
                        // keeps its folder from being deleted.
                        MoveSingleFileResult cRMoveSingleFileResult = MoveSingleFile(new FilePathDevice(file), new FilePathDevice(NewFile), FileConflictMode.OverwriteIfNewer);
                        if (!cRMoveSingleFileResult.Success)
                        {

                            cRMoveDirectoryResult.FileMoveErrors.Add(new FileMoveError { SourceFilePath = file, DestinationFilePath = NewFile });


                        }

                    }

                    foreach (string subDirectory in subDirectories)
                    {
                        stack.Push(subDirectory);

                        DirPrep.Push(subDirectory);


                    }
                }

                // Directories are popped in the reverse of the order they were visited, so
                // children are deleted before their parents. Directory.Delete is non-recursive, so
                // any folder still holding a file that failed to move stays put, and that failure
                // is swallowed.
                while (DirPrep.Count > 0)
                {
                    string directory = DirPrep.Pop();


                    try
                    {

                        Directory.Delete(directory);
                    }
                    catch (Exception)
                    {
                    }
                }




                // Success is set only when every file moved. A caught IOException leaves it false
                // even if some files were already moved.
                if (cRMoveDirectoryResult.FileMoveErrors.Count == 0)
                {
                    cRMoveDirectoryResult.Success = true;
                }





            }
            catch (IOException)
            {
                cRMoveDirectoryResult.Success = false;
            }


            return cRMoveDirectoryResult;

        }

        private MoveSingleFileResult MoveSingleFile(FilePathApp sourceFilePath, FilePathApp destinationFilePath, FileConflictMode fileConflictMode)
        {
            string sourceFilePathFull = System.IO.Path.Combine(Global.dataDirectory, CRPath.ToDeviceSpecificPath(sourceFilePath.ToString()));
            string destinationFilePathFull = System.IO.Path.Combine(Global.dataDirectory, CRPath.ToDeviceSpecificPath(destinationFilePath.ToString()));

            return MoveSingleFile(new FilePathDevice(sourceFilePathFull), new FilePathDevice(destinationFilePathFull), fileConflictMode);
        }

        private MoveSingleFileResult MoveSingleFile(FilePathDevice sourceFilePathFull, FilePathDevice destinationFilePathFull, FileConflictMode fileConflictMode)
        {
            MoveSingleFileResult cRMoveSingleFileResult = new MoveSingleFileResult();

            bool useKeepDestination = true;
            if(File.Exists(destinationFilePathFull.ToString()))
            {
                FileInfo sourceFileInfo = new FileInfo(sourceFilePathFull.ToString());
                FileInfo destinationFileInfo = new FileInfo(destinationFilePathFull.ToString());

                // The source replaces the destination only when it is strictly newer. With equal
                // timestamps the destination stays, and the File.Move below then throws because
                // the target exists.
                if (sourceFileInfo.LastWriteTimeUtc > destinationFileInfo.LastWriteTimeUtc)
                {
                    try
                    {
                        // A read-only file cannot be deleted, so the flag is cleared first.
                        if (destinationFileInfo.IsReadOnly)
                        {
                            destinationFileInfo.IsReadOnly = false;
                        }
                        // The destination must be deleted first, because File.Move in .NET
                        // Standard 2.0 has no overwrite option.
                        destinationFileInfo.Delete();

                    }
                    catch (IOException)
                    {
                        useKeepDestination = false;
                        cRMoveSingleFileResult.DestinationFileLocked = true;

                    }
                    catch (UnauthorizedAccessException)
                    {
                        useKeepDestination = false;
                        cRMoveSingleFileResult.DestinationFileLocked = true;
                    }
                    catch (Exception)
                    {
                        useKeepDestination = false;
                        cRMoveSingleFileResult.DestinationFileLocked = true;
                    }

                    
                }
                



            }

            if (useKeepDestination)
            {
                try
                {
                    // An IOException here leaves Success false without setting AccessDenied, so
                    // the caller sees an ordinary failed move.
                    File.Move(sourceFilePathFull.ToString(), destinationFilePathFull.ToString());
                    cRMoveSingleFileResult.Success = true;

                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                    cRMoveSingleFileResult.Success = false;
                    cRMoveSingleFileResult.AccessDenied = true;
                }

            }



            return cRMoveSingleFileResult;
        }

        public CheckForLocksResult CheckForLocks(FilePathApp DirectoryPath)
        {
            CheckForLocksResult cRCheckForLocksResult = new CheckForLocksResult();
            Stack<string> stack = new Stack<string>(20);

            string directory = System.IO.Path.Combine(Global.dataDirectory, CRPath.ToDeviceSpecificPath(DirectoryPath.ToString().TrimStart('/').TrimStart('\\')));

            if (!System.IO.Directory.Exists(directory))
            {
                CRFileIO cRFileIO = new CRFileIO();
                string filePathString = cRFileIO.GetCaseInsensitivePath2(Global.dataDirectory, DirectoryPath.ToString().TrimStart('/').TrimStart('\\'));

                if (filePathString != "")
                {
                    directory = filePathString;
                }
                else
                {
                    // Unlike the other members, a missing folder is reported through an error code
                    // here instead of an exception.
                    cRCheckForLocksResult.ErrorCode = CheckForLocksError.DirectoryNotFound;
                    return cRCheckForLocksResult;
                }
            }

            stack.Push(directory);
            while (stack.Count > 0)
            {
                string currentDirectory = stack.Pop();
                IEnumerable<string> subDirectories = null;
                try
                {
                    subDirectories = Directory.GetDirectories(currentDirectory);
                }
                catch (UnauthorizedAccessException)
                {
                    continue;
                }
                catch (System.IO.DirectoryNotFoundException)
                {
                    continue;
                }
                IEnumerable<string> files = null;
                try
                {
                    files = Directory.EnumerateFiles(currentDirectory);
                }
                catch (UnauthorizedAccessException)
                {
                    // A folder that cannot be listed is recorded and its subfolders are not
                    // visited.
                    cRCheckForLocksResult.UnAuthorizedDirectories.Add(currentDirectory);

                    continue;
                }
                catch (System.IO.DirectoryNotFoundException)
                {
                    continue;
                }
                foreach (string file in files)
                {
                    try
                    {
                        if (IsFileLocked(file))
                        {
                            cRCheckForLocksResult.LockedFiles.Add(file);
                            cRCheckForLocksResult.LocksExist = true;
                        }

                    }
                    catch (System.IO.FileNotFoundException)
                    {

                    }

                }

                foreach (string subDirectory in subDirectories)
                {
                    stack.Push(subDirectory);
                }
            }

            return cRCheckForLocksResult;
        }

        internal bool IsFileLocked(string filePath)
        {
            try
            {
                // Opening the file and closing it at once is the probe: if the open succeeds,
                // nothing else holds the file in a conflicting way.
                using (var stream = System.IO.File.Open(filePath, FileMode.Open))
                { }
            }
            catch (IOException e)
            {
                // Only this one HResult counts as a lock; any other IOException is rethrown to the
                // caller, and CheckForLocks catches only FileNotFoundException from it.
                if (e.HResult == -2147024864)
                    return true;
                else
                    throw;
            }

            return false;
        }

        public void RenameDirectory(FilePathApp oldPath, FilePathApp newPath)
        {
        
            string oldName = System.IO.Path.GetFileName(CRPath.ToDeviceSpecificPath(oldPath.ToString())); ;
            string newName = System.IO.Path.GetFileName(CRPath.ToDeviceSpecificPath(newPath.ToString()));
            
            // This is true when the paths differ only in letter case. The branch below uses it to
            // choose between the two-step move and a direct move.
            bool difThatWorks = oldPath.ToString().Equals(newPath.ToString(), StringComparison.OrdinalIgnoreCase);



            if (oldPath.ToString() != newPath.ToString())
            {
                
                if (difThatWorks)
                {
                    // This branch runs only when the last segment differs in case alone. A
                    // case-only change in a parent segment falls through and does nothing.
                    if (oldName != newName && oldName.Equals(newName, StringComparison.OrdinalIgnoreCase))
                    {

                        // A rename that differs only in letter case goes through a temporary
                        // folder. On a case-insensitive file system the old and new names resolve
                        // to the same folder, so a direct move would hit the "source equals
                        // destination" path or collide with itself.
                        string tempPath = oldPath.ToString() + "_Renaming_" + Guid.Empty.ToString() + ".crtemp";


                        CRDirectoryIO DirectoryHandler = new CRDirectoryIO();

                        DirectoryHandler.MoveDirectory(oldPath, new FilePathApp(tempPath));

                        DirectoryHandler.MoveDirectory(new FilePathApp(tempPath), newPath);
                        return;

                    }                
                }
                else
                {
                    CRDirectoryIO DirectoryHandler2 = new CRDirectoryIO();

                    DirectoryHandler2.MoveDirectory(oldPath, newPath);
                }
            }
        }

        /// <summary>
        /// No case-insensitive fallback is used here, and a missing folder is silently ignored.
        /// </summary>
        public void EmptyDirectory(FilePathApp filePath)
        {
            var path = System.IO.Path.Combine(Global.dataDirectory, CRPath.ToDeviceSpecificPath(filePath.ToString().TrimStart('/').TrimStart('\\')));

            if (System.IO.Directory.Exists(path))
            {
                DirectoryInfo di = new DirectoryInfo(path);
                EmptyDirectory(di);
            }
        }

        /// <summary>
        /// Files are deleted at every level, but the subfolders themselves remain, empty. A
        /// read-only file makes Delete throw and stops the walk.
        /// </summary>
        private void EmptyDirectory(DirectoryInfo directoryInfo)
        {
            if (directoryInfo.Exists)
            {
                FileInfo[] fileInfos = directoryInfo.GetFiles();
                foreach (FileInfo fileInfo in fileInfos)
                {
                    fileInfo.Delete();
                }
                DirectoryInfo[] directoryInfos = directoryInfo.GetDirectories();
                foreach (DirectoryInfo subDirectoryInfo in directoryInfos)
                {
                    EmptyDirectory(subDirectoryInfo);
                }
            }
        }
    }
}
