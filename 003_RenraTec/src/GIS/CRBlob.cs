using System;

namespace RenraTec.Images
{
    /// <summary>
    /// One connected patch of pixels: its label and its size in pixels. Sorting puts the largest
    /// blob first.
    /// </summary>
    public class CRBlob : IComparable<CRBlob>
    {
        public int BlobNumber { get; set; }
        public int BlobSize { get; set; }
        public bool Processed { get; set; }

        public int CompareTo(CRBlob other)
        {
            return other.BlobSize.CompareTo(BlobSize);
        }
    }
}
