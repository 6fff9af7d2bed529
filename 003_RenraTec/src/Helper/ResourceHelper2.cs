/*
 * Copies resources embedded in the executing assembly out to files, or reads them as text.
 * ExtractEmbeddedResource does the copying. The CopyEmbeddedResourceToTemporaryFile overloads wrap
 * it with a GUID-based file name in a temp directory and turn any failure into a logged error plus
 * an empty return value. The Resized variant passes that copy to Bitmap_Helper to produce a
 * resized JPEG. Callers of the copy methods must treat an empty string as failure.
 */
using System;

using RenraTec.Models;
using System.IO;
using SkiaSharp;
using NLog;

namespace RenraTec.Helper
{
    public static class ResourceHelper2
    {
        public static void ExtractEmbeddedResource(
            string resourceName, string destinationFilePath)
        {
            // The manifest name is "RenraTec.Resources." plus resourceName, so "logo.png" is
            // looked up as "RenraTec.Resources.logo.png". If no resource matches, the stream is
            // null and reading m.Length throws NullReferenceException.
            string file = "RenraTec.Resources";

            using (Stream m = System.Reflection.Assembly.GetExecutingAssembly()
            .GetManifestResourceStream(file + "." + resourceName))
            using (FileStream file_s = new FileStream(destinationFilePath, FileMode.Create))
            {
                // Copies one byte at a time for m.Length bytes. FileMode.Create above overwrites
                // any existing file at the destination.
                for (int i = 0; i < m.Length; i++)
                {
                    file_s.WriteByte((byte)m.ReadByte());
                }
                file_s.Close();
            }

            return;
        }

        public static String CopyEmbeddedResourceToTemporaryFile(ICRDataContext dataContext, string resourceName)
        {
            String retr = string.Empty;

            try
            {
                // The target directory comes from the data context's TempDirectoryDaily value.
                string directoryPath = dataContext.TempDirectoryDaily.ToString();

                string extension = System.IO.Path.GetExtension(resourceName);
                // A fresh GUID name keeps the resource's extension, so "report.svg" becomes
                // "<guid>.svg", and repeated copies of one resource never collide.
                string filename = System.Guid.NewGuid().ToString() + extension;

                string destinationFilePath = System.IO.Path.Combine(directoryPath, filename);

                // CreateDirectory does nothing when the directory already exists, so this can run
                // on every call.
                System.IO.Directory.CreateDirectory(directoryPath);

                ExtractEmbeddedResource(resourceName, destinationFilePath);

                retr = destinationFilePath;
            }
            catch (Exception e)
            {
                // Any failure, including a missing resource, is logged and leaves retr empty.
                Logger logger = LogManager.GetCurrentClassLogger();
                logger.Error(e.ToString());
            }
            return retr;
        }
        public static String CopyEmbeddedResourceToTemporaryFile(string tempDirectoryPath, string resourceName)
        {
            String retr = string.Empty;

            try
            {
                string extension = System.IO.Path.GetExtension(resourceName);
                string filename = System.Guid.NewGuid().ToString() + extension;

                string destinationFilePath = System.IO.Path.Combine(tempDirectoryPath, filename);

                System.IO.Directory.CreateDirectory(tempDirectoryPath);

                ExtractEmbeddedResource(resourceName, destinationFilePath);

                retr = destinationFilePath;
            }
            catch (Exception e)
            {
                Logger logger = LogManager.GetCurrentClassLogger();
                logger.Error(e.ToString());
            }
            return retr;
        }
        public static String CopyEmbeddedResourceToTemporaryFileResized(
            string tempDirectoryPath,
            string resourceName,
            RenraTec.Reports.CRSizeLong maxSize,
            CRImageResizeMode resizeMode)
        {
            String retr = string.Empty;
            // The output always gets a .jpeg name, whatever the resource's own extension.
            string filename = System.Guid.NewGuid().ToString() + ".jpeg";
            string destinationFilePath = System.IO.Path.Combine(tempDirectoryPath, filename);

            System.IO.Directory.CreateDirectory(tempDirectoryPath);

            // Extracts the unresized copy first. If that fails, path is an empty string and the
            // resize call receives it.
            string path = CopyEmbeddedResourceToTemporaryFile(tempDirectoryPath, resourceName);

            try
            {
                retr = Bitmap_Helper.CopyToTemporaryFileResized2_SkiaSharp(path, destinationFilePath, maxSize, resizeMode);
            }
            catch (Exception e)
            {
                Logger logger = LogManager.GetCurrentClassLogger();
                logger.Error(e.ToString());
            }

            return retr;
        }

        /// <summary>
        /// Unlike the copy methods, this one needs the full manifest name, with no prefix added.
        /// There is no catch: a missing resource yields a null stream, and the StreamReader
        /// constructor throws ArgumentNullException.
        /// </summary>
        public static string LoadTextFromEmbeddedResource(string resourceName)
        {
            string retr = string.Empty;

            using (Stream m = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
            using (StreamReader r = new StreamReader(m))
            {
                retr = r.ReadToEnd();
            }

            return retr;
        }
    }
}
