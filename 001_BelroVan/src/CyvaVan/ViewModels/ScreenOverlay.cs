/*
 * Defines small helpers for map pages: a named image holder, a one-way converter that turns a byte
 * array into a Xamarin.Forms ImageSource, and an argument bundle passed to the map page view
 * model.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Xamarin.Forms;

namespace CyvaVan.ViewModels
{
    public class ScreenOverlay
    {
        public Image ImageBytes { get; set; }
        public string Name { get; set; }
        public ScreenOverlay()
        {
        }
    }

    public class ByteArrayToImageSourceConverter : IValueConverter
    {
        /// <summary>
        /// Wraps the bytes in one MemoryStream captured by the factory lambda, so every call of
        /// that factory returns the same stream instance. A null value gives a null source, and a
        /// non-null value that is not a byte[] throws InvalidCastException.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            ImageSource imageSource = null;

            if (value != null)
            {
                byte[] imageAsBytes = (byte[])value;
                var stream = new MemoryStream(imageAsBytes);
                imageSource = ImageSource.FromStream(() => stream);
            }

            return imageSource;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// The lists start empty, so a caller may set only what it needs and the view model can still
    /// iterate Files.
    /// </summary>
    public class XF_GoogleMap_Args
    {
        public List<BelroVan.GenericMap_File> Files { get; set; } = new List<BelroVan.GenericMap_File>();
        public List<BelroVan.CRGIS_Point> points { get; set; } = new List<BelroVan.CRGIS_Point>();
        public string Title { get; set; } = "";
        public List<BelroVan.TaggedPointDB_MapDisplay> taggedPoints { get; set; } = new List<BelroVan.TaggedPointDB_MapDisplay>();

        public XF_GoogleMap_Args()
        {
        }

        public RenraTec.Models.ICRDataContext DataContext { get; set; }
        public bool showNavigateButton { get; set; }
        public bool showLayersButton { get; set; }
        public bool allowMapClick { get; set; }
        public string MapTitle { get; set; }
    }
}
