/*
 * Base class for one shapefile record. It reads and writes the eight-byte record header, record
 * number then content length, each stored big-endian. The record body is left to subclasses
 * through the two protected virtual hooks. SetBytes and GetBytes both work at an offset into a
 * shared byte buffer, and the body starts eight bytes after that offset. Subclasses supply the
 * shape type, its description and the size.
 */
using System;

namespace RenraTec.GIS
{
    public abstract class ShapeFileRecord
    {
        int _ContentLength;
        int _RecordNumber;
        
        public abstract ShapeType ShapeType
        {
            get;
        }

        public abstract string ShapeTypeDescription
        {
            get;
        }

        public int ContentLength
        {
            get { return _ContentLength; }
            set { _ContentLength = value; }
        }
        
        /// <summary>
        /// Does nothing here; subclasses can override it to recompute ContentLength, because
        /// GetBytes writes the stored value as it is.
        /// </summary>
        public virtual void RefreshContentLength() { }

        public abstract int Size
        {
            get;
        }

        public int RecordNumber
        {
            get { return _RecordNumber; }
            set { _RecordNumber = value; }
        }

        public bool SetBytes(ref byte[] Bytes, int CurrentIndex)
        {
            int num1 = BitConverter.ToInt32(Bytes, CurrentIndex);
            // BitConverter reads in the machine's byte order, so swapping turns the file's
            // big-endian value into the right int on a little-endian machine.
            _RecordNumber = ShapeFileUtilityFunctions.swapEndianness(num1);
            int num2 = BitConverter.ToInt32(Bytes, CurrentIndex + 4);
            ContentLength = ShapeFileUtilityFunctions.swapEndianness(num2);
            SetRecordContentsBytes(ref Bytes, CurrentIndex + 8);
            // The result of SetRecordContentsBytes is not used; this method returns true whenever
            // the reads above do not throw.
            return true;
        }

        protected virtual bool SetRecordContentsBytes(ref byte[] Bytes, int CurrentIndex)
        {
            return true;
        }

        /// <summary>
        /// bytes must hold at least startIndex + 8 bytes for the header, or Array.Copy throws. The
        /// body is written by the subclass hook from startIndex + 8.
        /// </summary>
        public void GetBytes(ref byte[] bytes, int startIndex, ShapeFile shapeFile)
        {
            Array.Copy(BitConverter.GetBytes(
            ShapeFileUtilityFunctions.swapEndianness(this.RecordNumber))
            , 0, bytes, startIndex, 4);
            Array.Copy(BitConverter.GetBytes(
            ShapeFileUtilityFunctions.swapEndianness(this._ContentLength))
            , 0, bytes, startIndex + 4, 4);
            this.GetRecordContentsBytes(ref bytes, startIndex + 8, shapeFile);
        }

        protected virtual void GetRecordContentsBytes(ref byte[] bytes, int currentIndex, ShapeFile shapeFile)
        {
        }
    }
}
