/*
 * Loads an image file through NGraphics, records its pixel width and height, and can write a
 * half-size copy beside it. ResizePath then points at the copy, or at the original when no resize
 * happened. Width and Height describe whichever image ResizePath names.
 */
using System;
using System.IO;
using Android.Graphics;
using BelroVan;
using NGraphics;

using Size = NGraphics.Size;

[assembly: Xamarin.Forms.Dependency(typeof(CropPro_Android.CRJpg_Android))]

namespace CropPro_Android
{
    public class CRJpg_Android : ICRJpg
    {
        public CRJpg_Android()
        {
        }

        public CRJpg_Android(String path, bool resize)
        {
            LoadJpgFile(path, resize);
        }

        private int _width = 0;
        private int _height = 0;
        private string _path = "";
        private string _resizePath = "";

        public int Width
        {
            get { return _width; }
        }

        public int Height
        {
            get { return _height; }
        }

        public String ResizePath
        {
            get { return _resizePath; }
        }

        public void LoadJpgFile(String path, bool resize)
        {
            _path = path;
            // ResizePath starts as the source path so it still names a file when resize is false
            // or the file is missing.
            _resizePath = path;
            if (File.Exists(path))
            {
                IImage IImg = Platforms.Current.LoadImage(path);
                double scale = IImg.Scale;

                var imgSize = IImg.Size;
                _width = Convert.ToInt32(imgSize.Width);
                _height = Convert.ToInt32(imgSize.Height);

                if (resize)
                {
                    var canvas = Platforms.Current.CreateImageCanvas(new Size(_width / 2, _height / 2), 0.5, true);

                    canvas.DrawImage(IImg);

                    Console.WriteLine(path);
                    // Splits at the first dot and keeps three characters after it: for /data/a.jpg
                    // this gives /data/a and jpg, so dpath becomes /data/a_small.jpg.
                    int pos = path.IndexOf(".");
                    String firstpart = path.Substring(0, pos);
                    String ext = path.Substring(pos + 1, 3);

                    string dpath = firstpart + "_small." + ext;
                    Console.WriteLine(dpath);
                    canvas.DrawImage(IImg, 0, 0, (int) (_width / 2), (int) (_height / 2), 1);
                    // The scaled image is encoded as PNG whatever extension dpath carries.
                    canvas.GetImage().SaveAsPng(dpath);

                    // Width and Height are read back from the canvas so they match the saved
                    // half-size image, for example 800x600 becomes 400x300.
                    _width = Convert.ToInt32(canvas.Size.Width);
                    _height = Convert.ToInt32(canvas.Size.Height);
                    _resizePath = dpath;
                }
            }
            else
            {
                Global.Logger?.LogError("JPG file does not exist:" + path);
            }
        }
    }
}
