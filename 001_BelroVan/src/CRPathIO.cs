/*
 * Wraps System.IO.Path for app paths kept with backslash separators. Many methods convert input to
 * the device's separator with CRPath.ToDeviceSpecificPath, call the framework, and convert the
 * result back with ToPlatformInvariantPath. Results therefore stay in backslash form on every
 * platform. GetFilePathApp and GetFilePathDevice translate between app paths and absolute paths
 * under Global.dataDirectory, and FilePaths_Helper offers a plain string prefix strip.
 */
using System;
using RenraTec.Models;

namespace BelroVan
{
    public class CRPathIO : ICRPathIO
    {
        public FilePathApp Combine(params FilePathApp[] paths)
        {
            string[] paths1 = new string[paths.Length];
            for (int i = 0; i < paths.Length; i++)
            {
                paths1[i] = CRPath.ToDeviceSpecificPath(paths[i].ToString());
            }
            // Example on iOS: inputs "Docs\A" and "b.txt" become "Docs/A" and "b.txt",
            // Path.Combine gives "Docs/A/b.txt", and the result is stored as "Docs\A\b.txt".
            return new FilePathApp(CRPath.ToPlatformInvariantPath(System.IO.Path.Combine(paths1)));
        }

        public string GetFileName(FilePathApp path)
        {
            return CRPath.ToPlatformInvariantPath(System.IO.Path.GetFileName(CRPath.ToDeviceSpecificPath(path.ToString())));
        }

        public FilePathApp GetDirectoryName(FilePathApp path)
        {
            return new FilePathApp(CRPath.ToPlatformInvariantPath(System.IO.Path.GetDirectoryName(CRPath.ToDeviceSpecificPath(path.ToString()))));
        }

        public string GetExtension(string path)
        {
            return System.IO.Path.GetExtension(CRPath.ToDeviceSpecificPath(path));
        }

        public string GetExtension(FilePathApp path)
        {
            return System.IO.Path.GetExtension(CRPath.ToDeviceSpecificPath(path.ToString()));
        }

        public string GetFileNameWithoutExtension(string path)
        {
            return System.IO.Path.GetFileNameWithoutExtension(CRPath.ToDeviceSpecificPath(path));
        }

        public FilePathApp GetFullPath(FilePathApp path)
        {
            // Only converts separators to backslashes; the path is not resolved against any base
            // directory.
            return new FilePathApp(CRPath.ToPlatformInvariantPath(path.ToString()));
        }

        public FilePathApp GetRelativePath(FilePathApp FullPath, FilePathApp ParentFolderPath)
        {
            string filePath_FullPath = CRPath.ToDeviceSpecificPath(FullPath.ToString());
            string filePath_ParentFolder = CRPath.ToDeviceSpecificPath(ParentFolderPath.ToString());
            // Removes the parent text from the full path, then trims leading backslashes and then
            // slashes. For example, "Data\Sub\f.txt" with parent "Data" becomes "\Sub\f.txt" and
            // finally "Sub\f.txt".
            return new FilePathApp(CRPath.ToPlatformInvariantPath(filePath_FullPath.Replace(filePath_ParentFolder, "").TrimStart(new char[] { '\\' }).TrimStart(new char[] { '/' })));
        }

        public FilePathApp GetFilePathApp(FilePathDevice filePathFull)
        {
            string filePath_FullPath = CRPath.ToDeviceSpecificPath(filePathFull.ToString());
            string filePath_BasePath = CRPath.ToDeviceSpecificPath(Global.dataDirectory);
            // Same stripping as GetRelativePath with Global.dataDirectory as the parent, which
            // turns an absolute device path back into an app path.
            return new FilePathApp(CRPath.ToPlatformInvariantPath(filePath_FullPath.Replace(filePath_BasePath, "").TrimStart(new char[] { '\\' }).TrimStart(new char[] { '/' })));
        }

        public FilePathDevice GetFilePathDevice(FilePathApp filePathApp)
        {
            // Leading separators are trimmed first because Path.Combine discards the base when its
            // second argument is rooted. With them gone, "\Docs\a.txt" lands under
            // Global.dataDirectory instead of replacing it.
            return new FilePathDevice(System.IO.Path.Combine(Global.dataDirectory, CRPath.ToDeviceSpecificPath(filePathApp.ToString().TrimStart(new char[] { '/' }).TrimStart(new char[] { '\\' }))));
        }

        public FilePathApp ReplaceExtension(FilePathApp filePathApp, string newExtension)
        {
            string oldExtension = GetExtension(filePathApp);
            string oldPath = filePathApp.ToString();
            // Cuts the old extension's length off the end, then appends the new extension, adding
            // a dot if it lacks one. For example, "Docs\a.txt" with "md" gives "Docs\a.md", and an
            // empty newExtension just removes ".txt".
            string newFilePath = oldPath.Substring(0, oldPath.Length - oldExtension.Length);
            string newExtensionUpdated = "";
            if (newExtension != "")
            {
                if (newExtension.StartsWith("."))
                {
                    newExtensionUpdated = newExtension;
                }
                else
                {
                    newExtensionUpdated = "." + newExtension;
                }
            }
            newFilePath = newFilePath + newExtensionUpdated;
            return new FilePathApp(newFilePath);
        }
    }

    public static class FilePaths_Helper
    {
        /// <summary>
        /// Takes an absolute filePath and removes 'basePath' portion and returns the relative path.
        /// </summary>
        /// <param name="filePath">absolute filePath.</param>
        public static string GetRelativePath(string filePath, string basePath)
        {
            // Example: "/data/app/x.txt" with basePath "/data/app" leaves "/x.txt", and trimming
            // gives "x.txt".
            return filePath.Replace(basePath, "").TrimStart(new char[] { '/' }).TrimStart(new char[] { '\\' });
        }
    }
}
