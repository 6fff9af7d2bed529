/*
 * Ties a new temporary folder to an object's lifetime: the constructor creates it through
 * TemporaryFilesFolders.MakeLocalTempFolder, and Dispose deletes it with all its contents, so a
 * using block bounds the folder.
 */
using System;
using System.Diagnostics;

namespace RenraTec.Helper
{
	public class DisposableTempFilesFolder : IDisposable
	{
		string folderPath = "";
		public string FolderPath { get { return folderPath; } }
		public DisposableTempFilesFolder ()
		{
			folderPath = TemporaryFilesFolders.MakeLocalTempFolder ();
		}
		public void Dispose ()
		{
			if (folderPath != "") {
				TemporaryFilesFolders.DeleteLocalTempFolderAndAllContents (folderPath);
			}
		}
		public void OpenInExplorer ()
		{
			ProcessStartInfo startInfo = new ProcessStartInfo ();
			startInfo.Arguments = "\"" + folderPath + "\"";
			startInfo.FileName = "explorer.exe";

			Process.Start (startInfo);
		}
	}
}
