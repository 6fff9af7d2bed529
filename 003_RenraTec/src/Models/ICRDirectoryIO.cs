/*
 * Abstracts directory operations over FilePathApp paths: ICRDirectoryIO acts on a path and returns
 * ICRDirectoryInfo objects or FilePathApp arrays, and ICRDirectoryInfo describes one directory and
 * enumerates its files and subdirectories as further info objects.
 */
using System;
using System.Collections.Generic;

namespace RenraTec.Models
{
    public interface ICRDirectoryIO
    {
        bool Exists(FilePathApp path);

        ICRDirectoryInfo GetDirectoryInfo(FilePathApp path);

        ICRDirectoryInfo CreateDirectory(FilePathApp path);

        FilePathApp[] GetFiles(FilePathApp path);

        ICRDirectoryInfo GetParent(FilePathApp path);

        FilePathApp[] GetDirectories(FilePathApp path);

        void Delete(FilePathApp path);

        /// <summary>
        /// Lock checking and moving report their outcome through result objects,
        /// CheckForLocksResult and MoveDirectoryResult, which callers must inspect.
        /// </summary>
        CheckForLocksResult CheckForLocks(FilePathApp DirectoryPath);
        MoveDirectoryResult MoveDirectory(FilePathApp SourcePath, FilePathApp DestinationPath);

	    void RenameDirectory(FilePathApp oldPath, FilePathApp newPath);
        
        void EmptyDirectory(FilePathApp filePath);
    }


    public interface ICRDirectoryInfo
    {
        string Name { get; }

        FilePathApp FullName { get; }

        DateTime LastWriteTimeUtc { get; }

        DateTime CreationTimeUtc { get; }

        bool Exists { get; }

        void Delete();

        IEnumerable<ICRFileInfo> EnumerateFiles();
        IEnumerable<ICRDirectoryInfo> EnumerateDirectories();
    }


}
