// Stands in for UrhoSharp's resources (Urho.Resources, Urho.Urho2D, Urho.IO). Images hold real RGBA
// pixels; PNG and other encoded images are decoded and saved through SkiaSharp. The resource cache
// has no packaged assets: it hands out one empty resource per name, and files from the app's
// resource folders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using SkiaSharp;

namespace Urho.Resources
{
    public class ResourceCache
    {
        private readonly string[] resourcePaths;
        private readonly Dictionary<string, Resource> resources = new Dictionary<string, Resource>();

        public ResourceCache(string[] resourcePaths) { this.resourcePaths = resourcePaths; }

        /// <summary>
        /// Unlike Urho, which loads the named resource from its folders and gives null when it
        /// cannot, this stub reads no file. The first call for a type and name makes an empty
        /// resource, and later calls return that same one.
        /// </summary>
        private T Get<T>(string name) where T : Resource, new()
        {
            lock (resources)
            {
                if (!resources.TryGetValue(typeof(T).Name + ":" + name, out var resource))
                    resources[typeof(T).Name + ":" + name] = resource = new T { Name = name };
                return (T)resource;
            }
        }

        public Model GetModel(string name, bool sendEventOnFailure = true) => Get<Model>(name);
        public Material GetMaterial(string name, bool sendEventOnFailure = true) => Get<Material>(name);
        public Gui.Font GetFont(string name, bool sendEventOnFailure = true) => Get<Gui.Font>(name);
        public XmlFile GetXmlFile(string name, bool sendEventOnFailure = true) => Get<XmlFile>(name);

        /// <summary>The named file from the first resource folder that has it, or null.</summary>
        public IO.File GetFile(string name, bool sendEventOnFailure = true)
        {
            foreach (var folder in resourcePaths)
            {
                var path = Path.Combine(folder, name);
                if (System.IO.File.Exists(path)) return new IO.File(System.IO.File.ReadAllBytes(path));
            }
            return null;
        }
    }

    public class XmlFile : Resource
    {
        public string Text { get; private set; } = string.Empty;
        public List<XmlFile> Patches { get; } = new List<XmlFile>();
        /// <summary>
        /// Urho parses the text and gives false for malformed XML. Here the text is kept unparsed,
        /// the result is always true, and Patch only collects the patch without applying it.
        /// </summary>
        public bool FromString(string source) { Text = source; return true; }
        public void Patch(XmlFile patch) => Patches.Add(patch);
    }

    public class Image : Resource
    {
        public int Width { get; private set; }
        public int Height { get; private set; }
        public int Components { get; private set; }
        public byte[] DataBytes { get; private set; } = new byte[0];

        public bool SetSize(int width, int height, int components)
        {
            Width = width; Height = height; Components = components;
            DataBytes = new byte[width * height * components];
            return true;
        }

        public unsafe void SetData(byte* pixelData) => Marshal.Copy((IntPtr)pixelData, DataBytes, 0, DataBytes.Length);

        public void Clear(Color color)
        {
            for (int y = 0; y < Height; y++)
                for (int x = 0; x < Width; x++)
                    SetPixel(x, y, color);
        }

        /// <summary>RGBA packed with red in the low byte; 0 outside the image.</summary>
        public uint GetPixelInt(int x, int y)
        {
            if (x < 0 || y < 0 || x >= Width || y >= Height) return 0;
            int i = (y * Width + x) * Components;
            uint value = 0;
            for (int c = 0; c < Components; c++) value |= (uint)DataBytes[i + c] << (8 * c);
            return Components == 4 ? value : Components == 3 ? value | 0xff000000 : DataBytes[i] * 0x010101u | 0xff000000;
        }

        /// <summary>Writes nothing outside the image.</summary>
        public void SetPixelInt(int x, int y, uint value)
        {
            if (x < 0 || y < 0 || x >= Width || y >= Height) return;
            int i = (y * Width + x) * Components;
            for (int c = 0; c < Components; c++) DataBytes[i + c] = (byte)(value >> (8 * c));
        }

        public Color GetPixel(int x, int y)
        {
            uint v = GetPixelInt(x, y);
            return new Color((v & 0xff) / 255f, (v >> 8 & 0xff) / 255f, (v >> 16 & 0xff) / 255f, (v >> 24) / 255f);
        }

        public void SetPixel(int x, int y, Color color)
        {
            uint Channel(float f) => (uint)Math.Round(Math.Clamp(f, 0f, 1f) * 255f);
            SetPixelInt(x, y, Channel(color.R) | Channel(color.G) << 8 | Channel(color.B) << 16 | Channel(color.A) << 24);
        }

        /// <summary>Bilinear sample at (x, y) from 0 to 1 across the image, clamped at the edges.</summary>
        public Color GetPixelBilinear(float x, float y)
        {
            float fx = Math.Clamp(x * Width - 0.5f, 0, Width - 1), fy = Math.Clamp(y * Height - 0.5f, 0, Height - 1);
            int x0 = (int)fx, y0 = (int)fy, x1 = Math.Min(x0 + 1, Width - 1), y1 = Math.Min(y0 + 1, Height - 1);
            float tx = fx - x0, ty = fy - y0;
            Color Lerp(Color a, Color b, float t) => new Color(a.R + (b.R - a.R) * t, a.G + (b.G - a.G) * t, a.B + (b.B - a.B) * t, a.A + (b.A - a.A) * t);
            return Lerp(Lerp(GetPixel(x0, y0), GetPixel(x1, y0), tx), Lerp(GetPixel(x0, y1), GetPixel(x1, y1), tx), ty);
        }

        /// <summary>Decodes an encoded image (PNG, JPEG, ...) into 4-component pixels.</summary>
        public bool Load(MemoryBuffer source)
        {
            // Urho keeps the file's own number of components, but every image decoded here becomes
            // 4-component.
            using (var bitmap = SKBitmap.Decode(source.Data))
            {
                if (bitmap == null) return false;
                using (var rgba = bitmap.Copy(SKColorType.Rgba8888))
                {
                    SetSize(rgba.Width, rgba.Height, 4);
                    Marshal.Copy(rgba.GetPixels(), DataBytes, 0, DataBytes.Length);
                }
                return true;
            }
        }

        public bool SavePNG(string fileName)
        {
            var rgba = new byte[Width * Height * 4];
            for (int i = 0; i < Width * Height; i++)
                BitConverter.GetBytes(GetPixelInt(i % Width, i / Width)).CopyTo(rgba, i * 4);
            using (var bitmap = new SKBitmap(new SKImageInfo(Width, Height, SKColorType.Rgba8888, SKAlphaType.Unpremul)))
            {
                Marshal.Copy(rgba, 0, bitmap.GetPixels(), rgba.Length);
                using (var data = bitmap.Encode(SKEncodedImageFormat.Png, 100))
                using (var file = System.IO.File.Create(fileName))
                    data.SaveTo(file);
            }
            return true;
        }
    }
}

namespace Urho.Urho2D
{
    using Urho.Resources;

    public class Texture2D : Texture
    {
        private byte[] data = new byte[0];

        public bool SetSize(int width, int height, uint format, TextureUsage usage)
        {
            Width = width; Height = height;
            data = new byte[width * height * 4];
            return true;
        }

        /// <summary>Keeps RGBA data for the given rectangle of level 0.</summary>
        public bool SetData(uint level, int x, int y, int width, int height, byte[] pixelData)
        {
            // The level argument is ignored and the rectangle is not checked. A rectangle reaching
            // past the texture makes Array.Copy throw, where Urho gives false.
            for (int row = 0; row < height; row++)
                Array.Copy(pixelData, row * width * 4, data, ((y + row) * Width + x) * 4, width * 4);
            return true;
        }

        public bool GetImage(Image image)
        {
            image.SetSize(Width, Height, 4);
            data.CopyTo(image.DataBytes, 0);
            return true;
        }
    }
}

namespace Urho.IO
{
    public enum LogLevel { Warning, Error }

    public class File
    {
        private readonly byte[] data;
        private uint position;

        public File(byte[] data) { this.data = data; }
        public uint Size => (uint)data.Length;

        public uint Read(byte[] buffer, uint size)
        {
            uint count = System.Math.Min(size, Size - position);
            System.Array.Copy(data, position, buffer, 0, count);
            position += count;
            return count;
        }
    }
}
