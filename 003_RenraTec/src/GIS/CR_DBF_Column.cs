/*
 * Describes one dBase field and moves it to and from a 32-byte descriptor block. LoadFromBytes and
 * SaveToBytes use the same offsets in the block: name from byte 0, type letter at 11, length at 16
 * and decimal count at 17, and the two switches map type letters and CR_DBF_ColumnType one-to-one.
 * CR_DBF calls them with each block's start, 32 + 32 × index, and the FieldLength read here fixes
 * where each field sits in a record.
 */
using System;
using System.Text;

namespace RenraTec.GIS
{
    public class CR_DBF_Column
    {
        public CR_DBF_ColumnType ColumnType { get; set; }
        public string FieldName { get; set; }
        public ushort FieldLength { get; set; }
        /// <summary>
        /// Zero-based position in the table's Columns list, set by whoever adds the column.
        /// </summary>
        public int ColumnNumber { get; set; }
        public ushort DecimalCount { get; set; }
        public CR_DBF_Column()
        {
            this.ColumnType = CR_DBF_ColumnType.UnKnown;
            this.FieldName = "";
            this.FieldLength = 0;
            this.DecimalCount = 0;
            this.ColumnNumber = 0;
        }

        /// <summary>
        /// Fills this column from the block at startposition without bounds checks, so the block
        /// must lie inside the array or IndexOutOfRangeException reaches the caller, where
        /// CR_DBF.Load catches it.
        /// </summary>
        public void LoadFromBytes(ref byte[] bytes, int startposition, int columnNumber)
        {
            // Field name.
            String val = "";
            for (int i = 0; i<=10; i++) // Reading up to index 10 keeps .dbf reads on old TSM shapefiles working.
            {
                // The name ends at the first zero byte or after 11 bytes; each byte becomes the
                // char with the same code, so names are not decoded as UTF-8.
                if (bytes[startposition+i] == 0)
                {
                    break;
                }
                val += System.Convert.ToChar(bytes[startposition + i]).ToString();
            }
            this.FieldName = val;

            // Field type
            Char FieldType;
            FieldType = System.Convert.ToChar(bytes[startposition + 11]);
            // A letter not listed leaves ColumnType unchanged, which is UnKnown for a new column;
            // row loading then gives that field an Unknown cell.
            switch (FieldType)
            {
                case 'C':
                    this.ColumnType = CR_DBF_ColumnType.Character;
                    break;
                case 'N':
                    this.ColumnType = CR_DBF_ColumnType.Number;
                    break;
                case 'L':
                    this.ColumnType = CR_DBF_ColumnType.Logical;
                    break;
                case 'D':
                    this.ColumnType = CR_DBF_ColumnType.Date;
                    break;
                case 'M':
                    this.ColumnType = CR_DBF_ColumnType.Memo;
                    break;
                case 'F':
                    this.ColumnType = CR_DBF_ColumnType.FloatingPoint;
                    break;
                case 'B':
                    this.ColumnType = CR_DBF_ColumnType.Binary;
                    break;
                case 'G':
                    this.ColumnType = CR_DBF_ColumnType.General;
                    break;
                case 'P':
                    this.ColumnType = CR_DBF_ColumnType.Picture;
                    break;
                case 'Y':
                    this.ColumnType = CR_DBF_ColumnType.Currency;
                    break;
                case 'T':
                    this.ColumnType = CR_DBF_ColumnType.DateTime;
                    break;
                case 'I':
                    this.ColumnType = CR_DBF_ColumnType.Integer;
                    break;
                case 'V':
                    this.ColumnType = CR_DBF_ColumnType.VariField;
                    break;
                case '@':
                    this.ColumnType = CR_DBF_ColumnType.TimeStamp;
                    break;
                case 'O':
                    this.ColumnType = CR_DBF_ColumnType.Double;
                    break;
                default:
                    break;
            }

            // Field length.
            this.FieldLength = bytes[startposition + 16];

            // Decimal count
            this.DecimalCount = bytes[startposition + 17];

            // Column number
            this.ColumnNumber = columnNumber;
        }
        /// <summary>
        /// Touches only bytes 0–9, 11, 16 and 17 of the block, so others keep what the buffer held.
        /// Length and decimal count are written as the low byte of each ushort, so both must stay
        /// within 0–255 to survive a save and reload.
        /// </summary>
        public void SaveToBytes(ref byte[] bytes, int startposition, int columnNumber)
        {
            // Field name.
            Byte[] PotentialNameBytes = System.Text.Encoding.UTF8.GetBytes(this.FieldName);
            // The UTF-8 name fills bytes 0–9: shorter names are zero-padded and longer ones cut to
            // 10 bytes, so "ABCDEFGHIJKL" is saved as "ABCDEFGHIJ".
            for (int i = 0; i < 10; i++)
            {
                if (PotentialNameBytes.Length > i)
                {
                    bytes[startposition + i] = PotentialNameBytes[i];
                }
                else
                {
                    bytes[startposition + i] = 0;
                }
            }
            // An unmapped type such as UnKnown is written as the character '0'.
            char FieldType = '0';
            switch (this.ColumnType)
            {
                case CR_DBF_ColumnType.Character:
                    FieldType = 'C';
                    break;
                case CR_DBF_ColumnType.Number:
                    FieldType = 'N';
                    break;
                case CR_DBF_ColumnType.Logical:
                    FieldType = 'L';
                    break;
                case CR_DBF_ColumnType.Date:
                    FieldType = 'D';
                    break;
                case CR_DBF_ColumnType.Memo:
                    FieldType = 'M';
                    break;
                case CR_DBF_ColumnType.FloatingPoint:
                    FieldType = 'F';
                    break;
                case CR_DBF_ColumnType.Binary:
                    FieldType = 'B';
                    break;
                case CR_DBF_ColumnType.General:
                    FieldType = 'G';
                    break;
                case CR_DBF_ColumnType.Picture:
                    FieldType = 'P';
                    break;
                case CR_DBF_ColumnType.Currency:
                    FieldType = 'Y';
                    break;
                case CR_DBF_ColumnType.DateTime:
                    FieldType = 'T';
                    break;
                case CR_DBF_ColumnType.Integer:
                    FieldType = 'I';
                    break;
                case CR_DBF_ColumnType.VariField:
                    FieldType = 'V';
                    break;
                case CR_DBF_ColumnType.TimeStamp:
                    FieldType = '@';
                    break;
                case CR_DBF_ColumnType.Double:
                    FieldType = 'O';
                    break;
            }
            bytes[startposition + 11] = (byte)FieldType; // Write the character from the Byte version...

            // Field length.
            bytes[startposition + 16] = BitConverter.GetBytes(this.FieldLength)[0];

            // Decimal count
            bytes[startposition + 17] = BitConverter.GetBytes(this.DecimalCount)[0];
        }
    }
}
