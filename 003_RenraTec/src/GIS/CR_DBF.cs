/*
 * Holds a dBase III table in memory as column descriptors plus rows of cells, and converts it to
 * and from a byte array. Load parses the 32-byte header, then one 32-byte descriptor per column
 * via CR_DBF_Column.LoadFromBytes, then fixed-length records via CR_DBF_Row.LoadFromBytes. Save
 * writes the same layout through the matching SaveToBytes methods. Rows and Columns are linked by
 * index: the n-th cell of each row belongs to Columns[n], and both row methods walk Columns in
 * order to find each field's offset.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace RenraTec.GIS
{
    public class CR_DBF
    {
        /// <summary>
        /// Order matters: a column's position here sets where its field sits inside every record,
        /// and row cells are matched to it by the same index.
        /// </summary>
        public List<CR_DBF_Column> Columns;
        public List<CR_DBF_Row> Rows;
        /// <summary>
        /// True after Load finishes without an exception, even if the header was not recognised and
        /// nothing was read; false on construction and after a failed Load.
        /// </summary>
        public bool Loaded { get; set; }
        public CR_DBF()
        {
            this.Columns = new List<CR_DBF_Column>();
            this.Rows = new List<CR_DBF_Row>();
            this.Loaded = false;
        }
        /// <summary>
        /// Existing rows get no cell for this column, so Cells stay aligned with Columns only if
        /// Rows is empty when this is called.
        /// </summary>
        public void AppendColumn(CR_DBF_ColumnType type, ushort DecimalCount, ushort FieldLength, string FieldName)
        {
            CR_DBF_Column item = new CR_DBF_Column();
            item.ColumnType = type;
            item.DecimalCount = DecimalCount;
            item.FieldLength = FieldLength;
            item.FieldName = FieldName;
            item.ColumnNumber = this.Columns.Count;

            this.Columns.Add(item);
        }
        /// <summary>
        /// Gives every existing row a default Number cell ("0") so each row keeps one cell per
        /// column. Any other type throws once a row exists, and by then the column is already in
        /// Columns; with no rows every type is accepted.
        /// </summary>
        public void AppendColumn(CR_DBF_Column col)
        {
            col.ColumnNumber = this.Columns.Count;
            this.Columns.Add(col);

            foreach(CR_DBF_Row r in Rows)
            {
                if (col.ColumnType == CR_DBF_ColumnType.Number)
                {
                    CR_DBF_Number_Cell c = new CR_DBF_Number_Cell();
                    r.Cells.Add(c);
                }
                else
                {
                    throw new Exception("In adding new columns, the type " + col.ColumnType.ToString() + " wasn't handled when adding new column value space. You need to add it to the .AddColumn routine.");
                }
            }
            
        }
        /// <summary>
        /// Replaces the whole table. Input of 31 bytes or fewer, or whose first byte is not 0x03,
        /// gives empty lists with Loaded true; any exception, such as a null array or an index past
        /// the end, resets both lists and sets Loaded false.
        /// </summary>
        public void Load(byte[] bytes)
        {
            this.Loaded = false;
            this.Columns = new List<CR_DBF_Column>();
            this.Rows = new List<CR_DBF_Row>();

            try
            {
                if (bytes.Length > 31)
                {
                    byte LastUpdated = bytes[0];
                    int PositionOfLastUpdate = 1;
                    if (LastUpdated == 0x03)
                    {
                        PositionOfLastUpdate += 3; // Date is saved in three bytes, Year since 1900 + month + day.
                        uint NumberOfRecords = System.BitConverter.ToUInt32(bytes, PositionOfLastUpdate); // Number of records.
                        ushort locOffsetDataRecords = System.BitConverter.ToUInt16(bytes, 8); // Offset of first record.
                        ushort lengthOfEachRecord = System.BitConverter.ToUInt16(bytes, 10); // Length of each record.

                        int locStartColumnDescriptors = 32; // Starts at 32nd byte, and increment in 32 until position fe found firrst.
                        int nrColumns = 0;
                        // Example: with three columns the offset is 32 + 96 + 1 = 129, so
                        // descriptors are read at 32, 64 and 96, and 128 fails 128 < 128.
                        for (int colpos = (int)locStartColumnDescriptors; colpos < locOffsetDataRecords -1; colpos += 32) // Whilst we are less the the first byte. The -1 are for the 0xD requiring an additional read/skip. 
                        {
                            CR_DBF_Column c = new CR_DBF_Column();
                            c.LoadFromBytes(ref bytes, colpos, nrColumns);
                            this.Columns.Add(c);
                            nrColumns++;
                        }
                        // Records are taken while a whole one still fits, so the row count comes
                        // from the array length. Example: offset 129, record length 31 and 193
                        // bytes read records at 129 and 160, then stop because 191 + 31 > 193.
                        for (int recordpos = locOffsetDataRecords; recordpos + lengthOfEachRecord <= bytes.Length; recordpos += lengthOfEachRecord)
                        {
                            CR_DBF_Row r = new CR_DBF_Row();
                            r.LoadFromBytes(ref bytes, recordpos, lengthOfEachRecord, ref this.Columns);
                            this.Rows.Add(r);
                        }
                    }
                }
                this.Loaded = true;
            }
            catch (Exception)
            {
                this.Loaded = false;
                this.Columns = new List<CR_DBF_Column>();
                this.Rows = new List<CR_DBF_Row>();
            }
        }

        public void Save(RenraTec.Models.ICRDataContext dataContext,  RenraTec.Models.FilePathApp dbfpath)
        {
            byte[] fileContents = Save();
            dataContext.IO.File.WriteAllBytes(dbfpath, fileContents);
        }
        /// <summary>
        /// Builds the file from scratch into a zero-filled array: header, descriptors, then
        /// records; bytes it does not set stay zero.
        /// </summary>
        public byte[] Save()
        {
            const byte FileType = 0x03; // dbase iii type
            // Stamps the current local date; Convert.ToByte throws OverflowException if a part
            // does not fit in a byte.
            byte[] YYMMDD =
            {
                Convert.ToByte(System.DateTime.Now.Year - 1900),
                Convert.ToByte(System.DateTime.Now.Month),
                Convert.ToByte(System.DateTime.Now.Day)
            };
            uint NumberOfRecords = 0;
            // An empty table is declared as one record and gets space for one all-zero record, so
            // loading that output gives one row.
            if (this.Rows.Count==0)
            {
                NumberOfRecords = Convert.ToUInt32(1);
            }
            else
            {
                NumberOfRecords = Convert.ToUInt32(this.Rows.Count);
            }
            int NumberOfColumns = this.Columns.Count;
            // Header (32) plus one 32-byte descriptor per column plus one terminator byte; three
            // columns give 129.
            ushort OffsetOfFirstRecord = Convert.ToUInt16(32 + 32 * NumberOfColumns + 1);
            // Starts at 1 for the deletion flag byte that begins each record; three 10-byte fields
            // give 31.
            ushort LengthOfEachRecords = 1;
            int counter = 1;
            foreach (CR_DBF_Column c in this.Columns)
            {
                LengthOfEachRecords += c.FieldLength;
                RenraTec.Helper.TimeStamped.WriteLine(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + ": " + string.Format("Column {0} length is {1}.", counter, c.FieldLength));
                counter++;
            }
            RenraTec.Helper.TimeStamped.WriteLine(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + ": " + string.Format("Column count = {0}.", this.Columns.Count));

            // Offset plus record space plus two extra bytes; three 10-byte columns and two rows
            // give 129 + 1 + 62 + 1 = 193.
            int fileLength = Convert.ToInt32(OffsetOfFirstRecord) + 1 + Convert.ToInt32(LengthOfEachRecords) * Convert.ToInt32(NumberOfRecords) + 1;
            RenraTec.Helper.TimeStamped.WriteLine(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name + ": " + string.Format("Total length is {0} bytes.", fileLength));
            byte[] newBytes = new byte[fileLength];

            newBytes[0] = FileType; // dbase iii type
            Array.Copy(YYMMDD, 0, newBytes, 1, 1);
            Array.Copy(YYMMDD, 1, newBytes, 2, 1);
            Array.Copy(YYMMDD, 2, newBytes, 3, 1);
            Array.Copy(BitConverter.GetBytes(NumberOfRecords), 0, newBytes, 4, 4);
            Array.Copy(BitConverter.GetBytes(OffsetOfFirstRecord), 0, newBytes, 8, 2);
            Array.Copy(BitConverter.GetBytes(LengthOfEachRecords), 0, newBytes, 10, 2);

            for (int i = 0; i < this.Columns.Count; i++)
            {
                this.Columns[i].SaveToBytes(ref newBytes, 32 + 32 * i, i);
            }
        
            long newBytesLengthExpectedPositionDataRecords = 0;
            for (int i = 0; i < this.Rows.Count; i++)
            {
                // Record i starts at OffsetOfFirstRecord + i × LengthOfEachRecords, the same
                // stride Load uses.
                this.Rows[i].SaveToBytes(ref newBytes, OffsetOfFirstRecord + (i * LengthOfEachRecords), ref this.Columns);
                newBytesLengthExpectedPositionDataRecords++;
            }
            return newBytes;
        }
        /// <summary>
        /// Returns the label of the first column, in column order, whose name matches a known
        /// field, so the earliest matching column decides. Throws ArgumentException when none
        /// match, including for an empty column list.
        /// </summary>
        public string TypeOfShapeFile()
        {
            foreach (CR_DBF_Column f in this.Columns)
            {
                if (f.FieldName == "EC_Shallow")
                {
                    return "EM38";
                }
                else if (f.FieldName == "TSMQP05")
                {
                    return "TSM";
                }
                else if (f.FieldName=="NORMSURF")
                {
                    return "VERIS";
                }
                else if (f.FieldName == "BroadL_LAI" || f.FieldName == "GrassyW_LAI" || f.FieldName == "Kochia_LAI" || f.FieldName == "FutureW_LAI" || f.FieldName == "AllWeed_LAI" || f.FieldName == "Crop_LAI" || f.FieldName == "All_Plants" || f.FieldName == "All_Weeds" || f.FieldName == "NarrowLeaf" || f.FieldName == "Kochia" || f.FieldName == "BroadLeaf" || f.FieldName == "Crop")
                {
                    return "SWATCAM";
                }
            }
            throw new ArgumentException("Only EM38/TSM/VERIS shapefiles can be used at the moment. This looks like it is not one of them. It might be a GTK_IDX shapefile (which are used to calculate area of a field) that only contain the boundary shape outline, rather than points contained in the field.");
        }
        private void PrintDebugInformation()
        {
            foreach (CR_DBF_Column c in this.Columns)
            {
            }
            foreach (CR_DBF_Row r in this.Rows)
            {
                List<string> cells = new List<string>();
                foreach(CR_DBF_Cell c in r.Cells)
                {
                    cells.Add(c.ToString());
                }
            } 
        }
    }
}
