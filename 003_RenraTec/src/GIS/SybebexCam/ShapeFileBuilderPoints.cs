/*
 * Turns CSV text into a point shapefile. The header line defines the attribute columns, each later
 * line becomes one attribute row plus one point, and SaveToFile writes the .shp, .shx and .dbf
 * files. A header named TimeStamp becomes a 37-character text field, the one fixed placeholder
 * name becomes a 64-character text field, and every other header becomes a numeric field. Each
 * point takes its Y from column 1 and its X from column 2.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace RenraTec.GIS.SybebexCam
{
    internal class ShapeFileBuilderPoints
    {
        /// <summary>
        /// Set from the first CSV line, which ProcessCSVHeaders splits on every comma with no
        /// handling of quotes.
        /// </summary>
        private string[] headers;
        private readonly ShapeFile shp;
        private readonly CR_DBF dbf;

        public ShapeFileBuilderPoints()
        {
            shp = new ShapeFile();
            shp.ShapeType = ShapeType.Point;
            dbf = new CR_DBF();
        }

        public void ConvertCSVToShapeFile(StreamReader reader, string shapeFilePath)
        {
            string line;
            long row = 0;
            // An empty reader still reaches SaveToFile, with no columns and no records.
            while ((line = reader.ReadLine()) != null)
            {
                if (row == 0)
                {
                    ProcessCSVHeaders(line);
                }
                else
                {
                    ProcessCSVRow(line);
                }
                row += 1;
            }

            SaveToFile(shapeFilePath);
        }

        private bool ProcessCSVHeaders(string line)
        {
            headers = line.Split(',');
            for (int i = 0; i < headers.Length; i++)
            {
                string header = headers[i];
                if (header == "there_are_no_text_fields_but_if_there_was_it_would_be_here")
                {
                    AddTextColumn(i, $"{header}");
                    continue;
                }
                else if (header == "TimeStamp")
                {
                    AddDateColumn(i, $"{header}");
                    continue;
                }
                else
                {
                    AddDoubleColumn(i, $"{header}");
                    continue;
                }
            }

            return true;
        }

        public void AddTextColumn(int columnNumber, string fieldName)
        {
            CR_DBF_Column column = new CR_DBF_Column();
            column.ColumnType = CR_DBF_ColumnType.Character;
            column.FieldLength = 64;
            column.DecimalCount = 0;
            column.ColumnNumber = columnNumber;
            column.FieldName = fieldName;
            dbf.Columns.Add(column);
        }

        public void AddDateColumn(int columnNumber, string fieldName)
        {
            CR_DBF_Column column = new CR_DBF_Column();
            column.ColumnType = CR_DBF_ColumnType.Character;
            column.FieldLength = 37;
            column.DecimalCount = 0;
            column.ColumnNumber = columnNumber;
            column.FieldName = fieldName;
            dbf.Columns.Add(column);
        }
        public void AddDoubleColumn(int columnNumber, string fieldName)
        {
            CR_DBF_Column column = new CR_DBF_Column();
            column.ColumnType = CR_DBF_ColumnType.Number;
            // Numeric fields are 20 characters wide with 8 decimals.
            column.FieldLength = 20;
            column.DecimalCount = 8;
            column.ColumnNumber = columnNumber;
            column.FieldName = fieldName;
            dbf.Columns.Add(column);
        }

        private void ProcessCSVRow(string line)
        {
            // Splits only on commas followed by an even number of quotes up to the end of the
            // line, that is, commas outside quoted text. For example a,"b,c",d gives a, "b,c" and
            // d, with the quotes kept.
            string[] columnPairs = Regex.Split(line, ",(?=(?:[^\"]*\"[^\"]*\")*[^\"]*$)");

            AddColumnValues(columnPairs.ToList());
        }

        public void AddColumnValues(List<string> columnValues)
        {
            PointRecord rec = new PointRecord();
            CR_DBF_Row row = new CR_DBF_Row();
            for (int i = 0; i < columnValues.Count; i++)
            {
                string value = columnValues[i];
                // The cell type follows the header column at the same position, so a line with
                // more values than headers throws on the column index.
                if (dbf.Columns[i].ColumnType == CR_DBF_ColumnType.Number)
                {
                    CR_DBF_Number_Cell cell = new CR_DBF_Number_Cell();
                    cell.Value = value;
                    row.Cells.Add(cell);
                    // Column 1 is read as Y and column 2 as X; double.Parse throws if either is
                    // not a number.
                    if (i == 1)
                    {
                        rec.Y = double.Parse(value);
                    }
                    else if (i == 2)
                    {
                        rec.X = double.Parse(value);
                    }

                }
                else
                {
                    CR_DBF_Character_Cell cell = new CR_DBF_Character_Cell();
                    cell.Value = value;
                    row.Cells.Add(cell);
                }
            }

            // Point records and attribute rows are appended together, so the n-th point matches
            // the n-th row.
            shp.Records.Add(rec);
            dbf.Rows.Add(row);
        }




        public void SaveToFile(string path)
        {
            // The index and attribute files sit next to path with only the extension changed. The
            // main bytes are written to path exactly as given.
            string shxPath = Path.ChangeExtension(path, ".shx");
            string dbfPath = Path.ChangeExtension(path, ".dbf");

            var fileBytes = shp.GetBytes();

            File.WriteAllBytes(path, fileBytes.shpbytes);
            File.WriteAllBytes(shxPath, fileBytes.shxbytes);

            var dbfBytes = dbf.Save();
            File.WriteAllBytes(dbfPath, dbfBytes);
        }
    }
}
