/*
 * Sends the service's file-sync log to the server and removes it once the upload succeeds. Only
 * Android and Windows64 clients do this. The log is first renamed to a unique file, and then read,
 * capped in size if it is large, and uploaded with the user's credentials. Any exception is
 * written to the data context's logger rather than thrown, and the timer is stopped on both paths.
 */
using System;
using System.Globalization;
using RenraTec.Models;
using RenraTec.Sync;
using RenraTec.Timing;

namespace RenraTec.FileSync
{
    public static class FileSyncErrorLog_Manager
    {
        /// <summary>
        /// Extension method on the device user, so callers can write
        /// user.SendErrorLogsToServer(options, server).
        /// </summary>
        public static void  SendErrorLogsToServer(this IClientDeviceUser clientDeviceUser, 
            CRFileSyncClientOptions fileSyncClientOptions, CropRecordsServer welteToServer)
        {
            TimingAnalyzerTimer timer = TimingAnalyzer.Start("ClientDeviceUser_FileSync.SendLogsToServer");
            ICRDataContext dataContext = clientDeviceUser.DataContext();

            try
            {
                if (fileSyncClientOptions.ClientType == CRFileSyncClientType.Android || fileSyncClientOptions.ClientType == CRFileSyncClientType.Windows64)
                {
                    FilePathApp messageLogPath = dataContext.IO.Path.Combine(new FilePathApp(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)), new FilePathApp("WelteTo"), new FilePathApp("WelteToFileSyncServiceLog.txt"));

                    if (dataContext.IO.File.Exists(messageLogPath))
                    {
                        DateTime startProcessingTimeStamp = DateTime.UtcNow;
                        // Appends the current UTC ticks so each run gets its own file name; for
                        // example, ticks 12345 gives C:\WelteToFileSyncServiceLog12345.txt. Moving
                        // the log frees the original path for new entries.
                        FilePathApp logPath = new FilePathApp("C:\\WelteToFileSyncServiceLog" + startProcessingTimeStamp.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture) + ".txt");
                        dataContext.IO.File.Move(messageLogPath, logPath);

                        if (dataContext.IO.File.Exists(logPath))
                        {
                            ICRFileInfo logFileInfo = dataContext.IO.File.GetFileInfo(logPath);
                           
                            FilePathApp tempFile = logPath;
                            string logMessage = "";
                            int maxLogFileSize = 10000000;
                         
                            // Files over 10,000,000 are read only from the end through
                            // ReadLastText, so the newest entries are the ones sent.
                            if(logFileInfo.Length > maxLogFileSize)
                            {
                                logMessage = dataContext.IO.File.ReadLastText(tempFile, maxLogFileSize);
                            }
                            else
                            {
                                logMessage = dataContext.IO.File.ReadAllText(tempFile);
                            }

                            // The empty string fills an argument the upload requires.
                            bool logUploadSucceeded = welteToServer.UploadFileSyncLogFile(clientDeviceUser.UserID, clientDeviceUser.PasswordSHA256, clientDeviceUser.ClientDeviceID.ToString(),
                                dataContext.GetClientDeviceVersion(),"",logMessage);
                            // On failure the renamed file stays on disk, and a later run moves a
                            // new log to a different name.
                            if(logUploadSucceeded)
                            {
                                try
                                {
                                    // A failed delete is ignored, so the upload still counts as
                                    // done.
                                    dataContext.IO.File.Delete(logPath);
                                }
                                catch
                                {
                                    
                                }
                            }
                        }

                    }
                    
                }
               
            }
            catch(Exception ex)
            {
                dataContext.Logger.Error(String.Format("Error FileSyncErrorLog_Manager.SendErrorLogsToServer() Failed: {0}", ex.ToString()));
            }

            timer.Stop();

           

        }
    }
}
