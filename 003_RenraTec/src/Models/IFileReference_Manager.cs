using System;
using System.IO;
using NLog;
using RenraTec.Helper;
using RenraTec.Reports;

namespace RenraTec.Models
{
    public static class IFileReference_Manager
    {
        /// <summary>
        /// Copies the referenced image to the temp folder, resized to fit maxSize, and returns the
        /// copy's path; "" when the copy or the resize fails (the error is logged).
        /// </summary>
        public static string CopyToTemporaryFileResized2(this IFileReference fileReference, string tempDirectoryPath, CRSizeLong maxSize, CRImageResizeMode resizeMode)
        {
            string retr = string.Empty;
            try
            {
                string path = fileReference.CopyToTemporaryFile(tempDirectoryPath);
                string destinationFilePath = Path.Combine(tempDirectoryPath, Guid.NewGuid().ToString() + ".jpeg");
                retr = Bitmap_Helper.CopyToTemporaryFileResized2_SkiaSharp(path, destinationFilePath, maxSize, resizeMode);
            }
            catch (Exception e)
            {
                LogManager.GetCurrentClassLogger().Error(e.ToString());
            }
            return retr;
        }
    }
}
