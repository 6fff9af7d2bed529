/*
 * Provides two ILogger implementations built around a debug log file. CRAppLogger1 keeps one
 * static TextWriter shared by every instance. Each new instance closes the previous writer and
 * opens its own path, so the most recently built instance decides which file is used. It writes
 * Error-or-higher entries to that file and every entry to the console. CRAppLogger2 forwards
 * entries to an NLog logger, and its file methods read or delete debugFilePath directly. Both
 * loggers return null for scopes and report every level as enabled.
 */
using System;
using System.IO;
using Microsoft.Extensions.Logging;
using System.Diagnostics;
using System.Globalization;

namespace BelroVan
{
    public class CRAppLogger1 : ILogger
    {
        /// <summary>
        /// This writer is shared by all instances, and the constructor closes any earlier one
        /// before reopening, so only one handle stays open.
        /// </summary>
        static TextWriter textWriter;
        string debugFilePath = "";
        public CRAppLogger1(string debugFilePath, string appVersion)
        {
            this.debugFilePath = debugFilePath;

            if (textWriter != null)
            {
                textWriter.Close();
            }

            textWriter = File.AppendText(debugFilePath);
            // The start line uses a UTC timestamp formatted with the invariant culture, so its
            // layout does not depend on the device locale.
            textWriter.WriteLine(DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + " START LOGGING version=" + appVersion);
            textWriter.Flush();
        }

        public IDisposable BeginScope<TState>(TState state)
        {
            // A using block on this null scope is legal C# and simply disposes nothing.
            return null;
        }

        public bool IsEnabled(Microsoft.Extensions.Logging.LogLevel logLevel)
        {
            return true;
        }

        public void Log<TState>(Microsoft.Extensions.Logging.LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {
            string message = string.Empty;
            string writeMessage = string.Empty;

            // When a formatter is supplied it builds the text, which can include the exception.
            // Otherwise only state.ToString() is used.
            if (formatter != null)
            {
                message = formatter(state, exception);
            }
            else
            {
                message = state.ToString();
            }

            string logDateTime = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            string logLevelString = "";

            // Information is shortened to "Info". A value outside the enum leaves the string
            // empty, so the line then contains two spaces between the date and the message.
            switch (logLevel)
            {
                case LogLevel.Critical:
                    logLevelString = "Critical";
                    break;
                case LogLevel.Debug:
                    logLevelString = "Debug";
                    break;
                case LogLevel.Error:
                    logLevelString= "Error";
                    break;
                case LogLevel.Information:
                    logLevelString = "Info";
                    break;
                case LogLevel.None:
                    logLevelString = "None";
                    break;
                case LogLevel.Trace:
                    logLevelString = "Trace";
                    break;
                case LogLevel.Warning:
                    logLevelString = "Warning";
                    break;
            }
            writeMessage = logDateTime + " " + logLevelString + " " + message;

            // LogLevel is ordered Trace < Debug < Information < Warning < Error < Critical < None,
            // so Error, Critical and None entries reach the file.
            if (logLevel >= LogLevel.Error && textWriter != null)
            {
                textWriter.WriteLine(writeMessage);
                textWriter.Flush();
            }

            Console.WriteLine(writeMessage);
        }

        /// <summary>
        /// The writer is closed so the whole file can be read, then reopened for appending, but
        /// only when the file exists.
        /// </summary>
        public string GetDebugLogFileText()
        {
            string s = "";

            textWriter.Flush();
            textWriter.Close();

            if (File.Exists(debugFilePath))
            {
                s = File.ReadAllText(debugFilePath);
                textWriter = File.AppendText(debugFilePath);
            }

            return s;
        }

        /// <summary>
        /// AppendText after the delete creates a new empty file at the same path.
        /// </summary>
        public void ResetDebugLogFile()
        {
            //clear the existing debug log file
            textWriter.Flush();
            textWriter.Close();
            if (File.Exists(debugFilePath))
            {
                File.Delete(debugFilePath);
            }
            textWriter = File.AppendText(debugFilePath);
        }
    }

    /// <summary>
    /// Logger implementation which uses NLog
    /// </summary>
    public class CRAppLogger2 : ILogger
    {
        private NLog.Logger logger;
        string debugFilePath = "";
        public CRAppLogger2(string debugFilePath, string appVersion)
        {
            // GetCurrentClassLogger names the NLog logger after this class.
            logger = NLog.LogManager.GetCurrentClassLogger();
            this.debugFilePath = debugFilePath;
            // The start line is sent at NLog Error level.
            logger.Error(DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + " START LOGGING version=" + appVersion);

        }

        public IDisposable BeginScope<TState>(TState state)
        {
            return null;
        }

        public bool IsEnabled(Microsoft.Extensions.Logging.LogLevel logLevel)
        {
            return true;
        }

		/// <summary>
        /// LogError is a helper to enable the use of code that was written for Exceptions class. 
        /// another (probably more appropriate) approach would be to re-write the code to
        /// use Exception class.
		/// </summary>
		/// <param name="errorMessage"></param>
        public void LogError(string errorMessage)
        {
            // Sends the text straight to NLog at Error level without going through Log.
            logger.Log(NLog.LogLevel.Error, errorMessage);
        }

        public void Log<TState>(Microsoft.Extensions.Logging.LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {
            string message = string.Empty;
            string writeMessage = string.Empty;

            if (formatter != null)
            {
                message = formatter(state, exception);
            }
            else
            {
                message = state.ToString();
            }

            // eventId is ignored, and the exception only appears if the formatter includes it.
            logger.Log(ConvertLogLevel(logLevel), message);
        }

        /// <summary>
        /// Reads the file directly. The result is "" when the file is missing.
        /// </summary>
        public string GetDebugLogFileText()
        {
            string s = "";
            if (File.Exists(debugFilePath))
            {
                s = File.ReadAllText(debugFilePath);
            }

            return s;
        }

        public void ResetDebugLogFileIfTooBig()
        {
            //clear the existing debug log file if greater than 2 MB
            FileInfo f = new FileInfo(debugFilePath);
            // The limit is 2 * 1024 * 1024 = 2,097,152 bytes. A file of exactly that size is kept.
            if (f.Exists && f.Length > 2 * 1024 * 1024)
            {
                f.Delete();
            }
        }

        public void ResetDebugLogFile()
        {
            //clear the existing debug log file
            if (File.Exists(debugFilePath))
            {
                File.Delete(debugFilePath);
            }
        }

        #region Private Methods

        /// <summary>
        /// Critical maps to Fatal and None maps to Off. Any value outside the enum falls back to
        /// Debug.
        /// </summary>
        private static NLog.LogLevel ConvertLogLevel(Microsoft.Extensions.Logging.LogLevel logLevel)
        {
            switch (logLevel)
            {
                case LogLevel.Trace:
                    return NLog.LogLevel.Trace;
                case LogLevel.Debug:
                    return NLog.LogLevel.Debug;
                case LogLevel.Information:
                    return NLog.LogLevel.Info;
                case LogLevel.Warning:
                    return NLog.LogLevel.Warn;
                case LogLevel.Error:
                    return NLog.LogLevel.Error;
                case LogLevel.Critical:
                    return NLog.LogLevel.Fatal;
                case LogLevel.None:
                    return NLog.LogLevel.Off;
                default:
                    return NLog.LogLevel.Debug;
            }
        }
        #endregion

    }
}
