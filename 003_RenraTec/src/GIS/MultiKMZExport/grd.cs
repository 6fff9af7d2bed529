/*
 * Reads and writes the grid file set behind grdFile as extension methods. The binary .grd format
 * is a 4-byte Id, two Int16 values for Nx and Ny, six doubles (Xlo, Xhi, Ylo, Yhi, Zlo, Zhi), then
 * one 4-byte float per cell. readFiles loads the header, the cells, the .gdw sidecar and the
 * .COL_TAB color table into a grdFile, in that order. The writers produce the same .grd field
 * order on disk or in memory, copy or substitute a color table, and export the cells as CSV with
 * the top row first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;


namespace RenraTec.GIS.MultiKMZExport
{
    public static class grd
    {
        /// <summary>
        /// Reads 4-byte floats until GRDReadPosition, the counter kept by GetBaseAttributes, passes
        /// GRDStreamLength; the return value of Read is not checked. The stream is closed here, and
        /// the mean is refreshed from the loaded cells.
        /// </summary>
        public static void LoadPoints(this grdFile grd, BufferedStream inputStream)
        {
            while (grd.GRDReadPosition <= grd.GRDStreamLength)
            {
                inputStream.Read(grd.buff, 0, 4);
                grd.GRDReadPosition = grd.GRDReadPosition + 4;
                grd.gridPoints.Add((float)BitConverter.ToSingle(grd.buff, 0));
            }
            inputStream.Close();

            grd.CalculateMean();
        }

        /// <summary>
        /// Reads only the header fields, without loading any cell values.
        /// </summary>
        public static void readFileStubs(this grdFile grd)
        {
            var inputStream = new BufferedStream(new FileStream(Path.Combine(grd.Folder, grd.baseFilename + ".grd"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
            GetBaseAttributes(grd, inputStream);
        }

        /// <summary>
        /// Header and cells come from one stream, then the .gdw attributes are loaded.
        /// SourceCol_TabFile is recorded before the color table is read so that WriteOUTCol_Tab can
        /// copy it later.
        /// </summary>
        public static void readFiles(this grdFile grd)
        {
            FileStream fs = new FileStream(Path.Combine(grd.Folder, grd.baseFilename + ".grd"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            var inputStream = new BufferedStream(fs);
            GetBaseAttributes(grd, inputStream);
            LoadPoints(grd, inputStream);
            fs.Close();
            fs.Dispose();
            grd.LoadExtendedAttributesFile(grd.Folder, grd.baseFilename, ".gdw");
            grd.SourceCol_TabFile = Path.Combine(grd.Folder, grd.baseFilename + ".COL_TAB");
            inputStream.Dispose();

            FileStream fs1 = new FileStream(Path.Combine(grd.Folder, grd.baseFilename + ".COL_TAB"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            inputStream = new BufferedStream(fs1);
            grd.colorGroups = GetCOL_TABAttributes(inputStream);
            fs1.Close();
            fs1.Dispose();
            inputStream.Close();
            inputStream.Dispose();
        }

        //Color bytes in order: Red, Green, Blue, Alpha
        public static List<SkiaSharp.SKColor> GetCOL_TABAttributes(BufferedStream inputStream)
        {
            List<SkiaSharp.SKColor> clrs = new List<SkiaSharp.SKColor>();
            byte[] buff = new byte[10];
            long length = inputStream.Length;
            int readpos = 0;

            inputStream.Read(buff, 0, 4);
            bool thereisStillSomethingLeftInTheBuffer = true;

            while (readpos + 4 < length && thereisStillSomethingLeftInTheBuffer)
            {
                int n = inputStream.ReadByte();
                int n2 = inputStream.ReadByte();
                int n3 = inputStream.ReadByte();
                int n4 = inputStream.ReadByte();
                if (n == -1 || n2 == -1 || n3 == -1 || n4 == -1)
                    thereisStillSomethingLeftInTheBuffer = false;
                else
                {
                    readpos = readpos + 4;
                    clrs.Add(new SkiaSharp.SKColor((byte)n, (byte)n2, (byte)n3, (byte)n4));
                }
            }
            return clrs;
        }

        /// <summary>
        /// Writes the header in the same field order that GetBaseAttributes reads, followed by
        /// every cell value, and replaces any existing file.
        /// </summary>
        public static void WriteOutGRD(this grdFile grd, string filename)
        {
            List<byte> bytesforgrd = new List<byte>();
            byte[] howmanybytes;
            FileStream fs = new FileStream(filename + ".grd", FileMode.Create);

            howmanybytes = (Encoding.UTF8.GetBytes(grd.Id)).ToArray();
            bytesforgrd.AddRange(howmanybytes);

            howmanybytes = BitConverter.GetBytes((grd.Nx)).ToArray();
            bytesforgrd.AddRange(howmanybytes);

            howmanybytes = BitConverter.GetBytes((grd.Ny)).ToArray();
            bytesforgrd.AddRange(howmanybytes);

            howmanybytes = BitConverter.GetBytes(grd.Xlo).ToArray();
            bytesforgrd.AddRange(howmanybytes);

            howmanybytes = BitConverter.GetBytes(grd.Xhi).ToArray();
            bytesforgrd.AddRange(howmanybytes);

            howmanybytes = BitConverter.GetBytes(grd.Ylo).ToArray();
            bytesforgrd.AddRange(howmanybytes);

            howmanybytes = BitConverter.GetBytes(grd.Yhi).ToArray();
            bytesforgrd.AddRange(howmanybytes);

            howmanybytes = BitConverter.GetBytes(grd.Zlo).ToArray();
            bytesforgrd.AddRange(howmanybytes);

            howmanybytes = BitConverter.GetBytes(grd.Zhi).ToArray();
            bytesforgrd.AddRange(howmanybytes);

            for (int i = 0; i < grd.gridPoints.Count; i++)
            {
                howmanybytes = BitConverter.GetBytes(grd.gridPoints[i]).ToArray();
                bytesforgrd.AddRange(howmanybytes);
            }

            fs.Write(bytesforgrd.ToArray(), 0, bytesforgrd.Count());
            fs.Close();
            fs.Dispose();
        }

        /// <summary>
        /// Produces the same bytes as WriteOutGRD in a new MemoryStream. After the write, the
        /// stream position sits at the end, so a reader must seek back to 0 first. GRDReadPosition
        /// is also reset to 0.
        /// </summary>
        public static void WriteOutGRDMemoryStream(this grdFile grd)
        {
            List<byte> bytesforgrd = new List<byte>();
            grd.grdMemoryStream = new MemoryStream();

            byte[] howmanybytes = (Encoding.UTF8.GetBytes(grd.Id)).ToArray();
            bytesforgrd.AddRange(howmanybytes);

            howmanybytes = BitConverter.GetBytes((grd.Nx)).ToArray();
            bytesforgrd.AddRange(howmanybytes);

            howmanybytes = BitConverter.GetBytes((grd.Ny)).ToArray();
            bytesforgrd.AddRange(howmanybytes);

            howmanybytes = BitConverter.GetBytes(grd.Xlo).ToArray();
            bytesforgrd.AddRange(howmanybytes);

            howmanybytes = BitConverter.GetBytes(grd.Xhi).ToArray();
            bytesforgrd.AddRange(howmanybytes);

            howmanybytes = BitConverter.GetBytes(grd.Ylo).ToArray();
            bytesforgrd.AddRange(howmanybytes);

            howmanybytes = BitConverter.GetBytes(grd.Yhi).ToArray();
            bytesforgrd.AddRange(howmanybytes);

            howmanybytes = BitConverter.GetBytes(grd.Zlo).ToArray();
            bytesforgrd.AddRange(howmanybytes);

            howmanybytes = BitConverter.GetBytes(grd.Zhi).ToArray();
            bytesforgrd.AddRange(howmanybytes);

            for (int i = 0; i < grd.gridPoints.Count; i++)
            {
                howmanybytes = BitConverter.GetBytes(grd.gridPoints[i]).ToArray();
                bytesforgrd.AddRange(howmanybytes);
            }

            grd.grdMemoryStream.Write(bytesforgrd.ToArray(), 0, bytesforgrd.Count());
            grd.grdMemoryStream.Flush();
            grd.GRDReadPosition = 0;
        }

        public static void WriteOutGDWMemory(this grdFile grd)
        {

        }
        public static void WriteOutGDW(this grdFile grd, string filename)
        {
            StreamWriter sw = new StreamWriter(filename + ".gdw");
            sw.WriteLine(grd.Xres);
            sw.WriteLine(grd.field1);
            sw.WriteLine(grd.field2);
            sw.WriteLine(grd.Yres);
            sw.WriteLine(grd.Easting);
            sw.WriteLine(grd.Northing);
            sw.WriteLine(grd.minDataValue);
            sw.WriteLine(grd.maxDataValue);
            sw.WriteLine(grd.units);
            sw.WriteLine(grd.decimalPrecision);
            sw.Close();
            sw.Dispose();
        }
        /// <summary>
        /// Copies the grid's own color table if it exists, and otherwise the stock ramp from the
        /// Resources folder beside the running assembly. An exception during the first copy also
        /// falls back to the stock ramp.
        /// </summary>
        public static void WriteOUTCol_Tab(this grdFile grd, string filename)
        {
            try
            {
                if (File.Exists(grd.SourceCol_TabFile))
                    File.Copy(grd.SourceCol_TabFile, filename + ".COL_TAB", true);
                else
                    File.Copy(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + @"\Resources\StockColorRamp.COL_TAB", filename + ".COL_TAB", true);

            }
            catch
            {
                File.Copy(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\Resources\StockColorRamp.COL_TAB", filename + ".COL_TAB", true);
            }
        }

        /// <summary>
        /// Cells are gathered into rows of Nx values and the row order is reversed, so the top row
        /// is written first. After the "ID#ELEV" header line, each value goes on its own line, and
        /// null cells become nullValue. A final row shorter than Nx is never added.
        /// </summary>
        public static void WriteOutCSVforLandMapper(this grdFile grd, string filename, float nullValue)
        {
            StreamWriter sw = new StreamWriter(filename);
            int linecount = 0;
            string line = "";
            System.Collections.ArrayList forReversal = new System.Collections.ArrayList();
            foreach (float pt in grd.gridPoints)
            {
                if (Utils.PointIsNotNull(pt))
                    line = line + pt.ToString();
                else
                    line = line + nullValue.ToString();
                linecount++;
                if (linecount < grd.Nx)
                    line = line + ",";
                else
                {
                    forReversal.Add(line);
                    line = "";
                    linecount = 0;
                }
            }
            forReversal.Reverse();
            sw.Write("ID#ELEV");
            foreach (string csvline in forReversal)
            {
                foreach (string str in csvline.Split(','))
                {
                    sw.WriteLine();
                    sw.Write(str);
                }
            }
            sw.Close();
        }
        /// <summary>
        /// Same row grouping and reversal as the LandMapper export, but each row is written as one
        /// comma-separated line with no trailing newline.
        /// </summary>
        public static void WriteOutCSV(this grdFile grd, string filename, float nullValue)
        {
            StreamWriter sw = new StreamWriter(filename);
            int linecount = 0;
            string line = "";
            System.Collections.ArrayList forReversal = new System.Collections.ArrayList();
            foreach (float pt in grd.gridPoints)
            {
                if (Utils.PointIsNotNull(pt))
                    line = line + pt.ToString();
                else
                    line = line + nullValue.ToString();
                linecount++;
                if (linecount < grd.Nx)
                    line = line + ",";
                else
                {
                    forReversal.Add(line);
                    line = "";
                    linecount = 0;
                }
            }
            forReversal.Reverse();
            int linectr = 0;
            foreach (string csvline in forReversal)
            {
                if (linectr != 0) { sw.WriteLine(); }
                linectr++;
                sw.Write(csvline);
            }
            sw.Close();
        }
        /// <summary>
        /// Each field is read into the shared buff and decoded from its start. GRDReadPosition is
        /// advanced alongside and later ends the cell loop in LoadPoints. Id is appended to, not
        /// reset, so reading a header twice into the same grdFile lengthens it.
        /// </summary>
        public static void GetBaseAttributes(this grdFile grd, BufferedStream inputStream)
        {
            grd.GRDStreamLength = inputStream.Length;
            grd.GRDReadPosition = 0;
            inputStream.Read(grd.buff, 0, 4);
            for (int i = 0; i < 4; i++)
            {
                byte[] stringchar = new byte[1];
                stringchar[0] = grd.buff[i];
                grd.Id = grd.Id + Encoding.UTF8.GetString(stringchar);
                grd.GRDReadPosition = grd.GRDReadPosition + 2;
            }
            inputStream.Read(grd.buff, 0, 2);
            grd.GRDReadPosition = grd.GRDReadPosition + 2;
            grd.Nx = BitConverter.ToInt16(grd.buff, 0);//4

            inputStream.Read(grd.buff, 0, 2);
            grd.GRDReadPosition = grd.GRDReadPosition + 2;
            grd.Ny = BitConverter.ToInt16(grd.buff, 0);//6

            inputStream.Read(grd.buff, 0, 8); ;//8
            grd.GRDReadPosition = grd.GRDReadPosition + 8;
            grd.Xlo = (double)BitConverter.ToDouble(grd.buff, 0);

            inputStream.Read(grd.buff, 0, 8);//16
            grd.GRDReadPosition = grd.GRDReadPosition + 8;
            grd.Xhi = (double)BitConverter.ToDouble(grd.buff, 0);

            inputStream.Read(grd.buff, 0, 8);//24
            grd.GRDReadPosition = grd.GRDReadPosition + 8;
            grd.Ylo = (double)BitConverter.ToDouble(grd.buff, 0);

            // Negative northing bounds are shifted up by 10,000,000, so -5000 becomes 9,995,000.
            if (grd.Ylo < 0)
                grd.Ylo = 10000000 + grd.Ylo;

            inputStream.Read(grd.buff, 0, 8);//32
            grd.GRDReadPosition = grd.GRDReadPosition + 8;
            grd.Yhi = (double)BitConverter.ToDouble(grd.buff, 0);

            if (grd.Yhi < 0)
                grd.Yhi = 10000000 + grd.Yhi;

            inputStream.Read(grd.buff, 0, 8);//40
            grd.GRDReadPosition = grd.GRDReadPosition + 8;
            grd.Zlo = (double)BitConverter.ToDouble(grd.buff, 0);

            inputStream.Read(grd.buff, 0, 8);//48
            grd.GRDReadPosition = grd.GRDReadPosition + 8;
            grd.Zhi = (double)BitConverter.ToDouble(grd.buff, 0);
        }
    }
}
