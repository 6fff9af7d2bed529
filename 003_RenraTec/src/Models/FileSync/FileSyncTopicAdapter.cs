/*
 * Defines a disposable adapter that turns relative paths within a sync topic into full paths for
 * reading and writing. Two holder types pair a full path with the relative path it belongs to.
 * FinalizeFileWrite takes a FileWritePath, the same type that GetFileWritePath returns, and
 * reports the outcome as a bool.
 */
using System;
using System.Collections.Generic;

namespace RenraTec.Models.FileSync
{
    public abstract class FileSyncTopicAdapter: IDisposable
    {
        public abstract bool FileExists(string relativePath);
        public abstract FileWritePath GetFileWritePath(string relativePath);
        public abstract FileReadPath GetFileReadPath(string relativePath);
        public abstract List<FileReadPath> GetFileReadPaths(List<string> relativePaths);
        public abstract bool FinalizeFileWrite(FileWritePath fileWritePath);
        public abstract void Dispose();
        public abstract string GetDefaultSybebexMapGridRelativePath();

    }

    /// <summary>
    /// Carries a full path together with its relative path, both as passed to the constructor.
    /// </summary>
    public class FileWritePath
    {
        public string FullPath { get; set; } = "";
        public string RelativePath { get; set; } = "";

        public FileWritePath(string fullPath,  string relativePath)
        {
            FullPath = fullPath;
            RelativePath = relativePath;
        }
    }

    /// <summary>
    /// Read-side counterpart of FileWritePath, returned singly or as a list by the adapter.
    /// </summary>
    public class FileReadPath
    {
        public string FullPath { get; set; } = "";
        public string RelativePath { get; set; } = "";

        public FileReadPath(string fullPath, string relativePath)
        {
            FullPath = fullPath;
            RelativePath = relativePath;
        }
    }
}
