// Stands in for Plugin.Media (the device camera and photo gallery). There is no camera here:
// taking or picking a photo writes a blank white JPEG to the temp folder and returns it.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;
using SkiaSharp;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        static readonly Lazy<IMedia> current = new Lazy<IMedia>(() => new BlankCamera());
        public static IMedia Current => current.Value;
    }

    class BlankCamera : IMedia
    {
        const int Width = 64, Height = 48;

        /// <summary>
        /// Both options are ignored, unlike Plugin.Media, which rotates when RotateImage is set and
        /// returns null when the user cancels.
        /// </summary>
        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => Task.FromResult(WriteBlankPhoto());

        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null) => Task.FromResult(WriteBlankPhoto());

        static MediaFile WriteBlankPhoto()
        {
            string folder = Path.Combine(Path.GetTempPath(), "Plugin.Media");
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, "IMG_" + DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") + ".jpg");
            using (var bitmap = new SKBitmap(Width, Height))
            {
                bitmap.Erase(SKColors.White);
                using (var data = bitmap.Encode(SKEncodedImageFormat.Jpeg, 90))
                using (var file = File.Create(path))
                    data.SaveTo(file);
            }
            return new MediaFile(path);
        }
    }
}

namespace Plugin.Media.Abstractions
{
    public interface IMedia
    {
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null);
    }

    public class StoreCameraMediaOptions
    {
        public bool RotateImage { get; set; }
    }

    public class PickMediaOptions
    {
        public bool RotateImage { get; set; }
    }

    public class MediaFile
    {
        public MediaFile(string path) { Path = path; }
        public string Path { get; }
    }
}
