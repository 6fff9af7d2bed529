/*
 * Maps a file extension, or the pseudo-extensions "download" and "folder", to a bundled icon
 * image.
 */
using System;
using Xamarin.Forms;

namespace BelroVan.Helper
{
    public static class ImageHelper
    {

        /// <summary>
        /// Matching is case-insensitive through ToLower, and the extension is expected without a
        /// leading dot. "PDF" gives file_format_pdf.png, while ".pdf" falls through to the unknown
        /// icon. A null extension throws at ToLower.
        /// </summary>
        public static ImageSource GetImageForFileExtension(string extension)
        {
            ImageSource retVal = null;

            string extn = extension.ToLower();


            if (extn.Equals("download")) retVal = ImageSource.FromFile("file_format_unknown.png");
            else if (extn.Equals("bmp")) retVal = ImageSource.FromFile("file_format_bmp.png");
            else if (extn.Equals("csv")) retVal = ImageSource.FromFile("file_format_csv.png");
            else if (extn.Equals("doc")) retVal = ImageSource.FromFile("file_format_doc.png");
            else if (extn.Equals("gif")) retVal = ImageSource.FromFile("file_format_gif.png");
            else if (extn.Equals("grd")) retVal = ImageSource.FromFile("file_format_grd.png");
            else if (extn.Equals("jpg")) retVal = ImageSource.FromFile("file_format_jpg.png");
            else if (extn.Equals("kml")) retVal = ImageSource.FromFile("file_format_kml.png");
            else if (extn.Equals("kmz")) retVal = ImageSource.FromFile("file_format_kmz.png");
            else if (extn.Equals("pdf")) retVal = ImageSource.FromFile("file_format_pdf.png");
            else if (extn.Equals("png")) retVal = ImageSource.FromFile("file_format_png.png");
            else if (extn.Equals("rtf")) retVal = ImageSource.FromFile("file_format_rtf.png");
            else if (extn.Equals("shp")) retVal = ImageSource.FromFile("file_format_shp.png");
            else if (extn.Equals("txt")) retVal = ImageSource.FromFile("file_format_txt.png");
            else if (extn.Equals("xls")) retVal = ImageSource.FromFile("file_format_xls.png");
            else if (extn.Equals("xml")) retVal = ImageSource.FromFile("file_format_xml.png");
            else if (extn.Equals("folder")) retVal = ImageSource.FromFile("folder_64.png");
            else if (!extn.Equals(CRFileExplorerImageTypes.None)) retVal = ImageSource.FromFile("file_format_unknown.png");

            // Every unlisted extension gets file_format_unknown.png, and "download" maps there
            // explicitly. retVal stays null only when extn equals CRFileExplorerImageTypes.None.
            return retVal;
        }

    }
}
