/*
 * Reads an image's six-coefficient affine transform from a text file with one number per line, and
 * exposes the values read-only. The file order is A, D, B, E, C, F, and both the parse and the
 * six-argument constructor keep it. The coefficients map pixel column x and row y to map
 * coordinates as x*A + y*B + C and x*D + y*E + F. A missing or short file leaves the coefficients
 * at 0.
 */
using RenraTec.GIS;
using RenraTec.Images;
using RenraTec.Models;
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace BelroVan
{
    public class CRJgw
    {
        /// <summary>
        /// Coefficients are set only by a constructor, either directly or by a complete parse in
        /// LoadJGWFile. An instance built with no arguments reports all six as 0.
        /// </summary>
        private double _A;
        private double _D;

        private double _B;
        private double _E;

        private double _C;
        private double _F;

        private CRGIS_GroundOverlay groundOverlay;

        /// <summary>
        /// Path given to the loading constructor, kept only for ToString; it stays null when
        /// another constructor is used.
        /// </summary>
        private string path;

        public CRJgw()
        {

        }
        /// <summary>
        /// Loads the coefficients from the file at path. A missing file leaves all six at 0 and
        /// logs nothing.
        /// </summary>
        public CRJgw(string path)
        {
            LoadJGWFile(path);
        }
        /// <summary>
        /// Parameters come in file order A, D, B, E, C, F, not in alphabetical order.
        /// </summary>
        public CRJgw(double _A, double _D, double _B, double _E, double _C, double _F)
        {
            this._A = _A;
            this._D = _D;
            this._B = _B;
            this._E = _E;
            this._C = _C;
            this._F = _F;
        }
        public double A
        {
            get
            {
                return _A;
            }
        }
        public double D
        {
            get
            {
                return _D;
            }
        }

        public double B
        {
            get
            {
                return _B;
            }
        }
        public double E
        {
            get
            {
                return _E;
            }
        }

        public double C
        {
            get
            {
                return _C;
            }

        }
        public double F
        {
            get
            {
                return _F;
            }
        }

        /// <summary>
        /// Splits the raw bytes into lines on the first character of Environment.NewLine. On
        /// Windows the split happens at the carriage return, so the line feed stays at the front of
        /// the next line. On other platforms a CRLF file keeps its carriage return at the end of
        /// each line. The default number style of double.Parse accepts both kinds of leftover
        /// whitespace.
        /// </summary>
        private void LoadJGWFile(string path)
        {
            this.path = path;
            if (File.Exists(path))
            {           
                
                // Each byte is later decoded as ASCII on its own, so any byte above 127 becomes
                // '?'.
                byte[] jGW_Bytes = File.ReadAllBytes(path);
                System.Console.WriteLine(Encoding.Default.GetString(jGW_Bytes));
                string[] data = new string[6];
                int dataLinesCnt = 0;
                StringBuilder currStringBuilder = new StringBuilder();
                foreach (byte item in jGW_Bytes)
                {
                    if (item.Equals(Encoding.ASCII.GetBytes(System.Environment.NewLine)[0]))
                    {
                        // Only the first six lines are stored. Every separator after the sixth
                        // logs an error, and the text after the sixth line keeps accumulating in
                        // the builder but is never used.
                        if (dataLinesCnt <= 5)//6 items 0-5
                        {
                            string newLine = currStringBuilder.ToString();
                            data[dataLinesCnt] = newLine;
                            currStringBuilder.Clear();
                            dataLinesCnt++;
                        }
                        else
                        {
                            if (Global.Logger != null)
                            {
                                Global.Logger.LogError("Unexpected data in CRJgw.LoadJGWFile(): Too many lines of data. JGW file :" + path);
                            }                           
                        }

                    }
                    else
                    {
                        currStringBuilder.Append(Encoding.ASCII.GetString(new byte[] { item }));
                    }
                }                
                // A last line without a trailing separator still counts when it is not blank, so a
                // six-line file with no final newline parses.
                if (dataLinesCnt <= 5 && currStringBuilder.ToString().Trim().Length > 0)
                {
                    data[dataLinesCnt] = currStringBuilder.ToString();
                    dataLinesCnt++;
                }
                // The invariant culture makes '.' the decimal separator. A line that is not a
                // number makes double.Parse throw FormatException, and any coefficients parsed
                // before it keep their new values. Example: with A=0.5, B=D=0, E=-0.5, C=500000
                // and F=4649000, pixel (100, 200) lands at x=500050, y=4648900.
                if (dataLinesCnt >= 6)
                {
                    //x * A + y * B + C
                    //x * D + y * E + F
                    _A = double.Parse(data[0], CultureInfo.InvariantCulture);
                    _D = double.Parse(data[1], CultureInfo.InvariantCulture);
                    _B = double.Parse(data[2], CultureInfo.InvariantCulture);
                    _E = double.Parse(data[3], CultureInfo.InvariantCulture);
                    _C = double.Parse(data[4], CultureInfo.InvariantCulture);
                    _F = double.Parse(data[5], CultureInfo.InvariantCulture);
                }
                else
                {
                    // With fewer than six lines no coefficient is assigned, so all of them stay 0.
                    if (Global.Logger != null)
                    {
                        Global.Logger.LogError("Unexpected data in CRJgw.LoadJGWFile(): Not enough lines of data. JGW file :" + path);
                    }                    
                }
            }
        }
        /// <summary>
        /// Numbers are formatted with the current culture, unlike the invariant-culture parse, so
        /// the output may use a comma as the decimal separator.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("FILE PATH: " + path + "; ");
            sb.Append("A: " + A.ToString() + "; ");
            sb.Append("D: " + D.ToString() + "; ");
            sb.Append("B: " + B.ToString() + "; ");
            sb.Append("E: " + E.ToString() + "; ");
            sb.Append("C: " + C.ToString() + "; ");
            sb.Append("F: " + F.ToString() + "; ");
            return sb.ToString();
        }
    }
}
