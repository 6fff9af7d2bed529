/*
 * Provides path utilities over FilePathApp that mirror common path operations and convert between
 * FilePathApp and FilePathDevice. GetExtension accepts either a plain string or a FilePathApp.
 */
namespace RenraTec.Models
{
    public interface ICRPathIO
    {
        FilePathApp Combine(params FilePathApp[] paths);

        string GetFileName(FilePathApp path);

        FilePathApp GetDirectoryName(FilePathApp path);

        string GetExtension(string path);

        string GetExtension(FilePathApp path);

        string GetFileNameWithoutExtension(string path);

        FilePathApp GetFullPath(FilePathApp path);

        /// <summary>
        /// The full path comes first, then the parent folder it is made relative to.
        /// </summary>
        FilePathApp GetRelativePath(FilePathApp FullPath, FilePathApp ParentFolderPath);

        FilePathApp GetFilePathApp(FilePathDevice filePathDevice);

        FilePathDevice GetFilePathDevice(FilePathApp filePathApp);

        FilePathApp ReplaceExtension(FilePathApp filePathApp, string newExtension);
    }
}
