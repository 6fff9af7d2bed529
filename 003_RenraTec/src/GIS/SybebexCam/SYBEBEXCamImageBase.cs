/*
 * Collects per-image AI detection results into an in-memory table and leaves the file format to
 * derived exporters. It also defines the image record type for these cameras. Each AddImageResult
 * call builds one row of (column name, column type, text value) entries. Any detection type not
 * seen before is registered as a new column. Columns take positions in the order they are
 * registered, starting with the seven common columns from the constructor. A derived Export adds
 * the summary column, then reads headings and rows; GetRows places each value by its column
 * position and computes the All_Weeds total.
 */
using RenraTec.CSV;
using RenraTec.GIS;
using RenraTec.GIS.SybebexCam;
using RenraTec.Models.SybebexCam;
using RenraTec.Sync;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace RenraTec.GIS.SybebexCam
{
    public class SybebexCamImageBase: CRGIS_Image
    {
        /// <summary>
        /// Reads and writes the inherited ImageID, so both names refer to the same stored value.
        /// </summary>
        public Guid SybebexCamImageID { get { return this.ImageID; } set { this.ImageID = value; } }
        public int FileSize { get; set; }
        public string SybebexCamName { get; set; } = string.Empty;

        public string SybebexZone { get; set; } = "";

        public string Crop { get; set; } = "";

        public string CropGroup { get; set; } = "";

        public override string ToString()
        {
            // An empty camera name still gives a leading space before the date text.
            return this.SybebexCamName + " " + this.DateTaken;
        }
    }

    /// <summary>
    /// Rows and columns live only in memory until a derived class's Export reads them through the
    /// protected getters.
    /// </summary>
    public abstract class SYBEBEXCamImageExporter
    {
        private const string CropDetectionType = "crop";
        private const string VegetationDetectionType = "vegetation";

        // common columns
        private const string FileNameColumn = "FileName";
        private const string LatitudeColumn = "Latitude";
        private const string LongitudeColumn = "Longitude";
        private const string SYBEBEXZoneColumn = "SYBEBEXZone";
        private const string FileSizeColumn = "FileSize";
        private const string ImageSpacingColumn = "ImageSpacing";
        private const string DateColumn = "Date";

        // summary columns
        private const string AllWeedsColumn = "All_Weeds";

        /// <summary>
        /// Maps column name to (position, type). The position is the column count at the moment of
        /// adding, so positions run 0, 1, 2 in add order: FileName is 0, ImageSpacing is 6 and the
        /// first new detection type is 7.
        /// </summary>
        private Dictionary<string, (int,ColumnType)> columnLookup = new Dictionary<string, (int, ColumnType)>();
        /// <summary>
        /// One entry per AddImageResult call. Values stay keyed by column name, so a row stored
        /// before a column existed can still be laid out against the final column set.
        /// </summary>
        private List<List<(string,ColumnType,string)>> rows = new List<List<(string, ColumnType, string)>>();
        protected string exportPath;

        // You need to implement this
        public abstract void Export();


        // Use this to specify the type of each column
        protected enum ColumnType
        {
            String,
            Numeric,
            Date,
            Latitude,
            Longitude,
            Crop,
            Weed,
            Vegetation,
            Summary,
        }

        // call this to set the export path and initialize the list of common columns
        public SYBEBEXCamImageExporter(string exportPath)
        {
            this.exportPath = exportPath;
            // Registering the common columns here gives them positions 0 to 6, ahead of any
            // detection column.
            this.AddCommonColumns();
        }

        public void AddImageResult(ServerSync_SybebexCam_ImageProcessingResults_Result_V1 imageResult, DateTime imageFarmTime)
        {
            // When ResultJson is the JSON literal null the result is null, and the row then holds
            // only the common columns.
            var result = JsonConvert.DeserializeObject<SwatcamProcessImageResultMessage>(imageResult.ResultJson);
            this.AddImageResult(result, imageResult.ImagePath, imageResult.Latitude, imageResult.Longitude, imageResult.SybebexZone, imageFarmTime, imageResult.FileSize, imageResult.ImageSpacing);
        }
        
        public void AddImageResult(SwatcamProcessImageResultMessage result, string imagePath, double latitude, double longitude, string sybebexZone, DateTime imageFarmTime, int fileSize, int imageSpacing)
        {
            List<(string, ColumnType, string)> row = new List<(string, ColumnType, string)>();

            // File names longer than 63 characters are cut to their first 63.
            row.Add((FileNameColumn, ColumnType.String, TruncateString(Path.GetFileName(imagePath), 63)));
            // G18 writes up to 18 significant digits, so the coordinate text keeps the double's
            // precision.
            row.Add((LatitudeColumn, ColumnType.Latitude, latitude.ToString("G18")));
            row.Add((LongitudeColumn, ColumnType.Longitude, longitude.ToString("G18")));
            row.Add((SYBEBEXZoneColumn, ColumnType.Numeric, sybebexZone));
            // The sortable "s" pattern gives yyyy-MM-ddTHH:mm:ss, with no time-zone offset.
            row.Add((DateColumn, ColumnType.Date, imageFarmTime.ToString("s")));
            row.Add((FileSizeColumn, ColumnType.Numeric, fileSize.ToString()));
            row.Add((ImageSpacingColumn, ColumnType.Numeric, imageSpacing.ToString()));

            if (result != null)
            {
                foreach (var aiModel in result.AIModels)
                {
                    ColumnType columnType = ColumnType.Weed;
                    // The type is decided case-insensitively. A detection type beginning with
                    // "crop" (for example "Crop_A") is Crop, and exactly "vegetation" in any case
                    // is Vegetation. Anything else, including "vegetation_2", is Weed.
                    if (aiModel.DetectionType.ToLowerInvariant().StartsWith(CropDetectionType))
                    {
                        columnType = ColumnType.Crop;
                    }
                    else if (aiModel.DetectionType.ToLowerInvariant() == VegetationDetectionType)
                    {
                        columnType = ColumnType.Vegetation;
                    }

                    // The guard is needed because AddColumn throws on a name already present. The
                    // key is the detection type as written and is compared case-sensitively, so
                    // "Weed" and "weed" become two columns.
                    if (!this.columnLookup.ContainsKey(aiModel.DetectionType))
                    {
                        this.AddColumn(aiModel.DetectionType, columnType);
                    }
                    // The coverage text is stored unparsed; GetRows parses it when summing.
                    row.Add((aiModel.DetectionType, columnType, aiModel.PercentCoverage));
                }
            }

            this.rows.Add(row);
        }

        /// <summary>
        /// Returns null or empty input unchanged, otherwise the first maxLength characters:
        /// ("abcdef", 4) gives "abcd" and ("ab", 4) gives "ab". A negative maxLength makes
        /// Substring throw.
        /// </summary>
        public static string TruncateString(string str, int maxLength)
        {
            if (String.IsNullOrEmpty(str))
            {
                return str;
            }
            return str.Substring(0, Math.Min(str.Length, maxLength));
        }

        // Functions for the derived classes to get the columns and rows

        
        protected List<string> GetColumnHeadings()
        {
            List<string> headings = new List<string>();

            // This isn't the most efficient way to do this, but it doesn't matter for how small these lists are.
            foreach (var pair in columnLookup)
            {
                headings.Add(pair.Key);
            }

            return headings;
        }

        /// <summary>
        /// Types come out of the same dictionary enumeration as GetColumnHeadings, so the i-th type
        /// belongs to the i-th heading.
        /// </summary>
        protected List<ColumnType> GetColumnTypes()
        {
            List<ColumnType> types = new List<ColumnType>();

            foreach (var pair in columnLookup)
            {
                types.Add(pair.Value.Item2);
            }

            return types;
        }

        private void AddCommonColumns()
        {
            this.AddColumn(FileNameColumn, ColumnType.String);
            this.AddColumn(LatitudeColumn, ColumnType.Longitude);
            this.AddColumn(LongitudeColumn, ColumnType.Longitude);
            this.AddColumn(SYBEBEXZoneColumn, ColumnType.Numeric);
            this.AddColumn(DateColumn, ColumnType.Date);
            this.AddColumn(FileSizeColumn, ColumnType.Numeric);
            this.AddColumn(ImageSpacingColumn, ColumnType.Numeric);
        }

        /// <summary>
        /// Run this once, before GetRows. A second call throws because All_Weeds is already
        /// registered, and without it GetRows writes no weed total.
        /// </summary>
        protected void AddSummaryColumns()
        {
            // Summary Columns
            this.AddColumn(AllWeedsColumn, ColumnType.Weed);
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException for a duplicate name. The new column's position
        /// is the number of columns already present.
        /// </summary>
        private void AddColumn(string name, ColumnType type)
        {
            columnLookup.Add(name, (columnLookup.Count, type));
        }

        /// <summary>
        /// Turns each stored row into a list of strings indexed by column position. On the way it
        /// sums crop, weed and vegetation coverage to fill All_Weeds.
        /// </summary>
        protected List<List<string>> GetRows()
        {
            List<List<string>> rows = new List<List<string>>();

            foreach(var imageResult in this.rows)
            {
                // The array is sized to every registered column. A row stored before a later image
                // introduced a new detection type therefore has null in that column's cell.
                string[] row = new string[columnLookup.Count];
                double allWeedsPerc = 0.0;
                double vegetationPerc = 0.0;
                double cropPerc = 0.0;
                foreach (var value in imageResult)
                {
                    // Every name in a stored row was registered by the constructor or by
                    // AddImageResult, so this lookup finds it.
                    if (columnLookup.TryGetValue(value.Item1, out var indexAndType))
                    {
                        row[indexAndType.Item1] = value.Item3;
                        if (value.Item2 == ColumnType.Crop)
                        {
                            // double.Parse follows the current culture and throws FormatException
                            // on text that is not a number, which stops the whole export.
                            cropPerc += double.Parse(value.Item3);
                        }
                        else if (value.Item2 == ColumnType.Weed)
                        {
                            allWeedsPerc += double.Parse(value.Item3);
                        }
                        else if(value.Item2 == ColumnType.Vegetation)
                        {
                            vegetationPerc += double.Parse(value.Item3);
                        }
                    }
                }

                // All_Weeds exists only after AddSummaryColumns. Its cell is computed here, not
                // taken from the stored row.
                if (this.columnLookup.TryGetValue(AllWeedsColumn, out var allWeedColumnInfo))
                {
                    // If any vegetation coverage is present, weeds are vegetation minus crop:
                    // vegetation 40 and crop 15 give 25. Otherwise the weed columns are summed:
                    // weeds of 3 and 4.5 give 7.5, and a row with no detections gives 0.
                    if (vegetationPerc > 0.0)
                    {
                        row[allWeedColumnInfo.Item1] = (vegetationPerc - cropPerc).ToString();
                    }
                    else
                    {
                        row[allWeedColumnInfo.Item1] = allWeedsPerc.ToString();
                    }
                }

                rows.Add(row.ToList());
            }

            return rows;
        }
    }
}
