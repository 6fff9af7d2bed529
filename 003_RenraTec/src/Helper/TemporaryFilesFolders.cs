/*
 * Creates and removes scratch folders on disk. MakeLocalTempFolder and MakeLocalTempFolderSentinel
 * give each call its own GUID-named folder under a fixed base, one inside the system temp path and
 * one under a fixed mount path, and they create the base first.
 * DeleteLocalTempFolderAndAllContents and DeleteAllLocalTempFolders remove these folders and
 * swallow any errors. The MakeSubFolders methods walk a path one segment at a time and create each
 * missing directory. CreateLocalTempDir, CreateLocalTempFile and RemoveLocalTempDir work directly
 * in the temp path through DirectoryInfo, and RemoveLocalTempDir logs failures instead of
 * throwing.
 */
using System;
using System.IO;
using NLog;
using System.Reflection;

namespace RenraTec.Helper
{
	public class TemporaryFilesFolders
	{
		private static readonly Logger logger = LogManager.GetCurrentClassLogger();
		private static string extraFolder = "CropRecordsFolderYouCanDeleteThisFolder";
		/// <summary>
		/// GetTempPath ends with a separator, so this base sits directly inside the system temp
		/// folder.
		/// </summary>
		private static string tempFolderName = Path.GetTempPath() + extraFolder;
		private static string tempFolderNameSentinel = @"/mnt/Imagery/TempWorking/" + extraFolder;
		public static string MakeLocalTempFolder()
		{
			DateTime currentTime = DateTime.UtcNow;

			// Month through second use the "##" format, which adds no zero padding; the GUID
			// appended below keeps names distinct within one second.
			string datestr = currentTime.Year
					   + currentTime.Month.ToString("##")
					   + currentTime.Day.ToString("##")
					   + currentTime.Hour.ToString("##")
					   + currentTime.Minute.ToString("##")
					   + currentTime.Second.ToString("##");

			string folderPath = string.Empty;
			//Make this folder if it doesn't exist
			if (OperatingSystem.IsWindows ()) {
				folderPath = tempFolderName + @"\" + datestr + System.Guid.NewGuid ().ToString ();
			}
			if (OperatingSystem.IsLinux ()) {
				folderPath = tempFolderName + @"/" + datestr + System.Guid.NewGuid ().ToString ();
			}
			if (OperatingSystem.IsMacOS ()) {
				folderPath = tempFolderName + @"/" + datestr + System.Guid.NewGuid ().ToString ();
			}
			// Checking the base first lets a failure name the base path rather than the per-call
			// folder.
			if (!Directory.Exists (tempFolderName)) {
				Directory.CreateDirectory (tempFolderName);
				if (!Directory.Exists (tempFolderName)) {
					throw new Exception ("Tried to make base folder path of " + tempFolderName + ", but the folder still doesn't exist.");
				}
			}
			if (!Directory.Exists (folderPath)) {
				Directory.CreateDirectory (folderPath);
				if (!Directory.Exists (folderPath)) {
					throw new Exception ("Tried to make additional folder beyond base path of " + folderPath + ", but the folder still doesn't exist.");
				}
			}

			TimeStamped.WriteLine (MethodBase.GetCurrentMethod ().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod ().Name + ": New Temporary folder: " + folderPath);
			return folderPath;
		}
		/// <summary>
		/// Works like MakeLocalTempFolder, but under the sentinel base, with a GUID-only name and
		/// no check that creation worked.
		/// </summary>
		public static string MakeLocalTempFolderSentinel()
		{
			string folderPath = string.Empty;
			//Make this folder if it doesn't exist
			if (OperatingSystem.IsWindows ()) {
				folderPath = tempFolderNameSentinel + @"\" + System.Guid.NewGuid ().ToString ();
			}
			if (OperatingSystem.IsLinux ()) {
				folderPath = tempFolderNameSentinel + @"/" + System.Guid.NewGuid ().ToString ();
			}
			if (OperatingSystem.IsMacOS ()) {
				folderPath = tempFolderNameSentinel + @"/" + System.Guid.NewGuid ().ToString ();
			}
			if (!Directory.Exists (tempFolderNameSentinel)) {
				Directory.CreateDirectory (tempFolderNameSentinel);
			}
			if (!Directory.Exists (folderPath)) {
				Directory.CreateDirectory (folderPath);
			}

			TimeStamped.WriteLine (MethodBase.GetCurrentMethod ().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod ().Name + ": New Temporary folder: " + folderPath);
			return folderPath;
		}
		/// <summary>
		/// Removes every folder MakeLocalTempFolder made, including any still held by a
		/// DisposableTempFilesFolder.
		/// </summary>
		public static void DeleteAllLocalTempFolders()
		{
			DeleteLocalTempFolderAndAllContents(tempFolderName);
		}
		public static void DeleteLocalTempFolderAndAllContents(string tempFolder)
		{
			if (Directory.Exists (tempFolder)) {
				TimeStamped.WriteLine (MethodBase.GetCurrentMethod ().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod ().Name + ": Recursively deleting temp folder: " + tempFolder);
				DirectoryInfo folder = new DirectoryInfo(tempFolder);
				// Any exception is swallowed, so callers cannot tell whether the folder is gone.
				try {
					//deleting all files in a directory otherwise sometimes cannot delete the folder
					foreach (FileInfo f in folder.GetFiles()) {
						f.Delete ();
					}
					Directory.Delete (tempFolder, true);
				} catch 
				{
					//totally ignore any errors
				}
			}
		}

		/// <summary>
		/// A trailing backslash on Windows or slash on Linux selects the directory branch, which
		/// creates every segment; otherwise the last segment counts as a file name.
		/// </summary>
		public static void MakeSubFoldersIfTheyDontExistOfThisPath(string filename)
		{
			//checks if there are folders in filename path, if not, makes returns and makes the path
			try {
				string fninf = filename.Substring(filename.Length - 1);
				if ((OperatingSystem.IsWindows() && fninf == "\\")
					|| (OperatingSystem.IsLinux() && fninf == "/"))
				{
					//must be directory
					TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": Assuming Directory for " + filename + ".");
					TemporaryFilesFolders.MakeSubFoldersIfTheyDontExistOfThisDirectory(filename);
				} else {
					//must be filename
					TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": Assuming File for " + filename + ".");
					TemporaryFilesFolders.MakeSubFoldersIfTheyDontExistOfThisFile(filename);
				}
			} catch (Exception e) {
				throw e;
			}
		}
		/// <summary>
		/// Splits on backslash only and creates each prefix except the last segment. Example:
		/// C:\a\b\f.txt yields C:\, C:\a\ and C:\a\b\; a name without a backslash creates nothing.
		/// </summary>
		public static void MakeSubFoldersIfTheyDontExistOfThisFile(string filename)
		{
			//checks if there are folders in filename path, if not, makes returns and makes the path
			try {
				string[] folders = filename.Split('\\');
				int len = folders.Length;
				string path = "";
				for(int i = 0; i < len - 1; i++)
				{
					string s = folders[i];
					path += s+"\\";
					if (!Directory.Exists(path)) {
						Directory.CreateDirectory(path);
						if (!Directory.Exists(path)) {
							throw new Exception(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": " + "Cannot make folder " + path);
						}
					}
					
				}
			} catch (Exception e) {
				throw e;
			}
		}
		/// <summary>
		/// Unlike the file variant, this one creates the last segment too. Example on Linux:
		/// /data/x/ splits into "", data, x and "", and builds /, /data/ and /data/x/, then
		/// /data/x//, which names the same folder.
		/// </summary>
		public static void MakeSubFoldersIfTheyDontExistOfThisDirectory(string directory)
		{
			try {

				string[] folders = new string[1];
				if (OperatingSystem.IsWindows ()) {
					folders = directory.Split ('\\');
				}
				if (OperatingSystem.IsLinux ()) {
					folders = directory.Split ('/');
				}
				int len = folders.Length;
				string path = "";
				for (int i = 0; i <= len - 1; i++) {
					string s = folders [i];
					if (OperatingSystem.IsWindows ()) {
						path += s + "\\";
					}
					if (OperatingSystem.IsLinux ()) {
						path += s + "/";
					}
					if (!Directory.Exists (path)) {
						Directory.CreateDirectory (path);
						if (!Directory.Exists (path)) {
							throw new Exception ("Cannot make folder " + path);
						}
					}
				}
			} catch (Exception e) {
				throw e;
			}
		}

		/// <summary>
		/// The "N" format gives 32 hex digits without hyphens; Refresh updates the DirectoryInfo's
		/// cached state so Exists reads true.
		/// </summary>
		public static DirectoryInfo CreateLocalTempDir()
		{
			string tempFileDir = Path.GetTempPath() + Guid.NewGuid().ToString("N");
			var dir = new DirectoryInfo(tempFileDir);
			dir.Create();
			dir.Refresh();
			return dir;
		}
		/// <summary>
		/// Makes a fresh directory and returns a backslash-joined file path inside it; the file
		/// itself is not created.
		/// </summary>
		public static string CreateLocalTempFile()
		{
			string tempFileDir = Path.GetTempPath() + Guid.NewGuid().ToString("N");
			var dir = TemporaryFilesFolders.CreateLocalTempDir();
			var filenamebase = Guid.NewGuid().ToString();
			return dir + "\\" + filenamebase + ".tempfile";
		}
		/// <summary>
		/// Null or missing folders are ignored; a failed delete is logged with the folder path.
		/// </summary>
		public static void RemoveLocalTempDir(DirectoryInfo tempDir)
		{
			try
			{
				if (tempDir != null && tempDir.Exists)
				{
					tempDir.Delete(recursive: true);
					return;
				}
			}
			catch (Exception ex)
			{
				logger.Error(ex, "Unable to delete temporary files: " + tempDir.FullName);
			}
		}
	}
}
