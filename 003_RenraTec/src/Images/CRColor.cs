/*
 * Represents an immutable RGBA color as four bytes and packs it into one Int32 in ARGB order. The
 * named colors are static properties that build a fresh value on each read, and all of them are
 * opaque except Transparent.
 */
using System;

namespace RenraTec.Images
{
    public struct CRColor
    {
        public byte R { get; }
        public byte G { get; }
        public byte B { get; }
        public byte A { get; }

        /// <summary>
        /// Convert.ToByte throws OverflowException for any channel outside 0 to 255; it does not
        /// clamp or wrap.
        /// </summary>
        public CRColor(Int32 red, Int32 green, Int32 blue, Int32 alpha)
        {
            R = Convert.ToByte(red);
            G = Convert.ToByte(green);
            B = Convert.ToByte(blue);
            A = Convert.ToByte(alpha);
        }

        public CRColor(Int32 red, Int32 green, Int32 blue)
        {
            R = Convert.ToByte(red);
            G = Convert.ToByte(green);
            B = Convert.ToByte(blue);
            A = 255;
        }

        public static CRColor FromArgb(Int32 red, Int32 green, Int32 blue)
        {
            return new CRColor(red, green, blue);
        }

        /// <summary>
        /// Takes alpha first, in ARGB order, and moves it to the constructor's alpha-last position.
        /// </summary>
        public static CRColor FromArgb(Int32 alpha, Int32 red, Int32 green, Int32 blue)
        {
            return new CRColor(red, green, blue, alpha);
        }

        /// <summary>
        /// Puts A in the most significant byte. The array is built big-endian, so on little-endian
        /// machines it is reversed before BitConverter reads it. Example: A=255, R=255, G=0, B=0
        /// gives 0xFFFF0000, which is -65536 as a signed Int32.
        /// </summary>
        public Int32 ToArgb()
        {
            Byte[] candidate = { A, R, G, B };
            if (BitConverter.IsLittleEndian)
                Array.Reverse(candidate);
            return BitConverter.ToInt32(candidate, 0);
        }

        public static CRColor Black
        {
            get { return new CRColor(0, 0, 0); }
        }

        public static CRColor Blue
        {
            get { return new CRColor(0, 0, 255); }
        }

        public static CRColor Green
        {
            get { return new CRColor(0, 255, 0); }
        }

        public static CRColor Red
        {
            get { return new CRColor(255, 0, 0); }
        }

        public static CRColor Transparent
        {
            get { return new CRColor(0, 0, 0, 0); }
        }

        public static CRColor White
        {
            get { return new CRColor(255, 255, 255); }
        }

        public static CRColor Yellow
        {
            get { return new CRColor(255, 255, 0); }
        }
    }
}
