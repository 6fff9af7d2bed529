/*
 * A contract that compresses an image from one path into another and returns a bool.
 */
namespace BelroVan.Helper
{
    public interface IImageCompressionService
    {
        bool CompressImage(string sourcePath, string destinationPath, int compressionPercentage);
    }
}
