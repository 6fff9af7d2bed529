/*
 * One record of a dBase table: a deletion flag and one cell per column. LoadFromBytes and
 * SaveToBytes both walk the table's Columns in order, moving by each column's FieldLength from one
 * byte past the record start, so a cell's index in Cells equals its column's index. Only Number
 * and Character fields carry values; the rest are placeholders on load and skipped on save.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace RenraTec.GIS
{
    public class CR_DBF_Row
    {
        /// <summary>
        /// Set on load when the record's first byte is '*' (0x2A); any other byte counts as live.
        /// Saved back as '*' or a space.
        /// </summary>
        public bool RecordDeleted;
        public List<CR_DBF_Cell> Cells { get; set; }
        public CR_DBF_Row()
        {
            this.Cells = new List<CR_DBF_Cell>();
        }

        /// <summary>
        /// Appends to the existing Cells list rather than replacing it, so loading the same row
        /// object twice doubles its cells.
        /// </summary>
        public void LoadFromBytes(ref byte[] bytes, int startposition, ushort lengthOfEachRecord, ref List<CR_DBF_Column> Columns)
        {
            byte DeleteCharacter = bytes[startposition];
            this.RecordDeleted = (DeleteCharacter == 0x2A ? true : false); // * means that the record has been deleted. Vs. @20 meaning the record has not been deleted.

            int currentPosition = startposition + 1;

            foreach (CR_DBF_Column c in Columns)
            {
                switch (c.ColumnType)
                {
                    case CR_DBF_ColumnType.Number:
                        string Number = GetStringFromBytes(ref bytes, currentPosition, c.FieldLength);
                        CR_DBF_Number_Cell cellNumber = new CR_DBF_Number_Cell();
                        cellNumber.Value = Number;
                        Cells.Add(cellNumber);
                        break;
                    case CR_DBF_ColumnType.Character:
                        string Character = GetStringFromBytes(ref bytes, currentPosition, c.FieldLength);
                        CR_DBF_Character_Cell cellCharacter = new CR_DBF_Character_Cell();
                        cellCharacter.Value = Character;
                        Cells.Add(cellCharacter);
                        break;
                    default:
                        Cells.Add(new CR_DBF_Unknown_Cell());
                        break;
                }

                // Advances past every column, including ones stored as Unknown, so later fields
                // keep their offsets.
                currentPosition += c.FieldLength;
            }
        }

        /// <summary>
        /// Drops every zero and space byte wherever it sits, not only padding: "  12.50" gives
        /// "12.50", and "A B" gives "AB".
        /// </summary>
        private String GetStringFromBytes(ref byte[] bytes, int startposition, int maxlength)
        {
            String val = "";
            for (int i = 0; i < maxlength; i++)
            {
                byte currentByte = bytes[startposition + i];
                switch (currentByte)
                {
                    case 0x00:
                        continue;
                    case 0x20:
                        continue;
                    default:
                        val += System.Convert.ToChar(currentByte).ToString();
                        break;
                }
            }
            return val;
        }

        /// <summary>
        /// Cells must hold an entry at the index of each Number or Character column, or List
        /// indexing throws ArgumentOutOfRangeException. A cell whose type does not match its column
        /// writes nothing, and field bytes not covered by a value keep what the buffer held.
        /// </summary>
        public void SaveToBytes(ref byte[] bytes, int startposition, ref List<CR_DBF_Column> Columns)
        {
            int cellOrdering = 0; // Used to keep track of the -as is added- ordering of cells, rather than using foreach c in Columns - which wouldn't keep track of the cells ordering without an external reference.
            if (this.RecordDeleted)
            {
                bytes[startposition] = 0x2A; // *
            }
            else
            {
                bytes[startposition] = 0x20; // [SPACE]
            }
            int currentPosition = 1; // The original startposition indicates the record start & deleted (or not) or that byte.
            foreach (CR_DBF_Column c in Columns)
            {
                if (c.ColumnType == CR_DBF_ColumnType.Number)
                {
                    CR_DBF_Cell thisCell = this.Cells[cellOrdering];

                    if (thisCell is CR_DBF_Number_Cell)
                    {
                        CR_DBF_Number_Cell thisNumberCell = (CR_DBF_Number_Cell)thisCell;
                        byte[] cellBytes = GetBytesFromString(thisNumberCell.Value);
                        System.Array.Copy(cellBytes, 0, bytes, startposition + currentPosition, cellBytes.Length);
                    }
                }
                else if (c.ColumnType == CR_DBF_ColumnType.Character)
                {
                    CR_DBF_Cell thisCell = this.Cells[cellOrdering];

                    if (thisCell is CR_DBF_Character_Cell)
                    {
                        CR_DBF_Character_Cell thisCharacterCell = (CR_DBF_Character_Cell)thisCell;
                        byte[] cellBytes = GetBytesFromString(thisCharacterCell.Value);
                        System.Array.Copy(cellBytes, 0, bytes, startposition + currentPosition, cellBytes.Length);
                    }
                }
                currentPosition += c.FieldLength;
                cellOrdering++;
            }
        }
        /// <summary>
        /// For ASCII text this is the text's bytes plus one zero byte: "12.5" gives five bytes, the
        /// last one 0. Null is treated as empty and gives a single zero byte.
        /// </summary>
        private byte[] GetBytesFromString(string text)
        {
            if (text == null)
            {
                text = string.Empty;
            }
            byte[] bytes = new byte[text.Length + 1];
            byte[] targettedLengthBytes = System.Text.Encoding.UTF8.GetBytes(text);
            System.Array.Copy(targettedLengthBytes, 0, bytes, 0, targettedLengthBytes.Length);
            return bytes;
        }
    }
}
