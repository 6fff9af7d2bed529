/*
 * Declares a monitor over sync directories: directories are added with a data context, locked and
 * unlocked by path, and watching is started and stopped.
 */
using RenraTec.Models;

namespace RenraTec.FileSync
{
    public interface IFileSyncDirectoryMonitor
    {
        void AddFileSyncDirectory(FilePathApp DirectoryPath, ICRDataContext dataContext);
        void LockDirectory(FilePathApp DirectoryPath);
        void ProcessFileSyncDirectoryPaths();
        void StartMonitoringDirectories();
        void StopMonitoringDirectories();
        /// <summary>
        /// There is a call to unlock all directories, but no call to lock them all.
        /// </summary>
        void UnlockAllDirectories();
        void UnlockDirectory(FilePathApp DirectoryPath);
    }
}
