/*
 * Converts a CSV log into a point shapefile with a matching DBF attribute table. Convert reads the
 * file line by line: the first line goes to ProcessHeaders, which adds one DBF column per header
 * and records where the special columns sit. Every later line goes to ProcessRow, which builds a
 * point and a DBF row and keeps them only if the point passes a per-sensor spacing test, has a
 * note, or is a border point. SaveToFile then writes the .shp, .shx and .dbf files. The column
 * indices, the shape and DBF collections and the per-sensor history are fields filled during one
 * Convert call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using RenraTec.Models;

namespace RenraTec.GIS
{
	/// <summary>
	/// The shape and DBF collections are created only in the constructor, so each Convert call adds
	/// to whatever earlier calls on the same instance left.
	/// </summary>
	class CR_CSV_ToShapeFile
	{
		private string[] headers = null;
		private ShapeFile shp = null;
		private CR_DBF dbf = null;
		private double minPointSpacing;
		private ICRDataContext dataContext;

		/// <summary>
		/// A value of -1 means the header was not found. ProcessRow checks only the latitude and
		/// longitude indices before it uses the others.
		/// </summary>
		private int latitude_column = -1;
		private int longitude_column = -1;
		private int zda_column = -1;
		private int sensor_column = -1;
		private int note_column = -1;
		private int borderoffset_column = -1;

		/// <summary>
		/// Holds the last kept position for each Sensor value. Without a Sensor column every row
		/// uses the key "", so spacing is tested across the whole file.
		/// </summary>
		Dictionary<string, LatLonHist> previousLatLonDict = new Dictionary<string, LatLonHist>();

		public CR_CSV_ToShapeFile()
		{
			shp = new ShapeFile();
			shp.ShapeType = ShapeType.Point;

			dbf = new CR_DBF();
		}

		/// <summary>
		/// Returns false if any step throws. It returns true without writing anything when the CSV
		/// does not exist. minPointSpacing is compared with a DistanceTo result requested in the
		/// 'm' unit.
		/// </summary>
		public bool Convert(ICRDataContext dataContext, FilePathApp csvFilePath, FilePathApp shpFilePath, double minPointSpacing)
		{
			this.minPointSpacing = minPointSpacing;
			this.dataContext = dataContext;

			try
			{
				if (dataContext.IO.File.Exists(csvFilePath))
				{
					using (StreamReader sr = new StreamReader(dataContext.IO.File.GetFilePathOnDisk(csvFilePath).ToString()))
					{
						string line = "";
						long index = 0;

						while ((line = sr.ReadLine()) != null)
						{
							// The header line must be handled first, because ProcessRow depends on
							// the column indices and on dbf.Columns.
							if (index == 0)
							{
								ProcessHeaders(line);
							}
							else
							{
								ProcessRow(line);
							}

							index++;
						}
					}

					SaveToFile(shpFilePath);
				}
			}
			catch (Exception)
			{
				return false;
			}

			return true;
		}

		private bool ProcessHeaders(string line)
		{
			// Headers are split on every comma. Exactly one DBF column is added per header, in
			// order, so dbf.Columns[i] describes CSV column i, which ProcessRow relies on.
			headers = line.Split(',');

			for (int i = 0; i < headers.Length; i++)
			{
				string header = headers[i];

				if (header == "Latitude")
				{
					// The latitude and longitude columns are numeric with a width of 20 and 8
					// decimals.
					latitude_column = i;

					CR_DBF_Column dbfColumn = new CR_DBF_Column();
					dbfColumn.ColumnType = CR_DBF_ColumnType.Number;
					dbfColumn.FieldLength = 20;
					dbfColumn.DecimalCount = 8;
					dbfColumn.ColumnNumber = i;
					dbfColumn.FieldName = "Latitude";

					dbf.Columns.Add(dbfColumn);
				}
				else if (header == "Longitude")
				{
					longitude_column = i;

					CR_DBF_Column dbfColumn = new CR_DBF_Column();
					dbfColumn.ColumnType = CR_DBF_ColumnType.Number;
					dbfColumn.FieldLength = 20;
					dbfColumn.DecimalCount = 8;
					dbfColumn.ColumnNumber = i;
					dbfColumn.FieldName = "Longitude";

					dbf.Columns.Add(dbfColumn);
				}
				else if (header == "EC_Shallow" || header == "EC_Deep" || header == "EC_0to1ft" ||
					header == "EC_1to2ft" || header == "Speed" || header == "ProbeTemp" ||
					header == "Altitude" || header == "HDOP" || header == "Satellites" || header == "Temp05" ||
					header == "Temp1" || header == "TSMQP05" || header == "TSMQP07" || header == "TSMQP09" || header == "TSMQP11" ||
					header == "Temp" || header == "Pitch" || header == "Roll" || header == "Height1" ||
					header == "Height2" || header == "Height" || header == "RTK" || header == "Fix" || header == "Heading" ||
					header == "IP_Shallow" || header == "IP_Deep")
				{
					CR_DBF_Column dbfColumn = new CR_DBF_Column();
					dbfColumn.ColumnType = CR_DBF_ColumnType.Number;
					dbfColumn.FieldLength = 20;
					dbfColumn.DecimalCount = 8;
					dbfColumn.ColumnNumber = i;
					dbfColumn.FieldName = header;

					dbf.Columns.Add(dbfColumn);
				}
				else if (header == "ZDA_Date")
				{
					// The date column is text of width 37. ProcessRow strips its surrounding
					// quotes.
					zda_column = i;

					CR_DBF_Column dbfColumn = new CR_DBF_Column();
					dbfColumn.ColumnType = CR_DBF_ColumnType.Character;
					dbfColumn.FieldLength = 37;
					dbfColumn.DecimalCount = 0;
					dbfColumn.ColumnNumber = i;
					dbfColumn.FieldName = header;

					dbf.Columns.Add(dbfColumn);
				}
				else if(header == "BorderOffset")
				{
					borderoffset_column = i;

					CR_DBF_Column dbfColumn = new CR_DBF_Column();
					dbfColumn.ColumnType = CR_DBF_ColumnType.Character;
					dbfColumn.FieldLength = 10;
					dbfColumn.DecimalCount = 0;
					dbfColumn.ColumnNumber = i;
					// The DBF field is named "Border" and is 10 characters wide, even though the
					// CSV header is BorderOffset.
					dbfColumn.FieldName = "Border";//BorderOffset

					dbf.Columns.Add(dbfColumn);
				}
				else
				{
					// Every header not listed above becomes a text column of width 20, or 255 for
					// Note. Sensor and Note also have their indices recorded.
					ushort fieldMax = 20;

					if (header == "Sensor")
					{
						sensor_column = i;
					}

					if (header == "Note")
					{
						note_column = i;
						fieldMax = 255;
					}

					CR_DBF_Column dbfColumn = new CR_DBF_Column();
					dbfColumn.ColumnType = CR_DBF_ColumnType.Character;
					dbfColumn.FieldLength = fieldMax;
					dbfColumn.DecimalCount = 0;
					dbfColumn.ColumnNumber = i;
					dbfColumn.FieldName = header;

					dbf.Columns.Add(dbfColumn);
				}
			}

			return true;
		}

		private bool ProcessRow(string line)
		{
			// If either coordinate column is missing, every data row is skipped and the shapefile
			// ends up with no points.
			if (latitude_column != -1 && longitude_column != -1)
			{
				// Splits only on commas followed by an even number of quotes up to the end of the
				// line, so commas inside quoted fields are kept: 1,"a,b",2 gives three parts.
				var parts = Regex.Split(line, ",(?=(?:[^\"]*\"[^\"]*\")*[^\"]*$)");

				// processing records
				PointRecord shapeFileRecord = new PointRecord();
				double lat = 0;
				double lon = 0;
				CR_DBF_Row dbfRowRecord = new CR_DBF_Row();

				string sensor = "";
				string note = "";
				string borderOffset = "";

				for (int i = 0; i < parts.Length; i++)
				{
					string part = parts[i];

					if (i == latitude_column)
					{
						double latitude = 0;
						// If parsing fails, latitude stays 0 and the point is placed at 0, while
						// the DBF cell still gets the raw text.
						Double.TryParse(part, NumberStyles.Any, CultureInfo.InvariantCulture, out latitude);

						shapeFileRecord.Y = latitude;

						lat = latitude;

						CR_DBF_Number_Cell numberCell = new CR_DBF_Number_Cell();
						numberCell.Value = part;

						dbfRowRecord.Cells.Add(numberCell);
					}
					else if (i == longitude_column)
					{
						double longitude = 0;
						Double.TryParse(part, NumberStyles.Any, CultureInfo.InvariantCulture, out longitude);

						shapeFileRecord.X = longitude;

						lon = longitude;

						CR_DBF_Number_Cell numberCell = new CR_DBF_Number_Cell();
						numberCell.Value = part;

						dbfRowRecord.Cells.Add(numberCell);
					}
					else if (i == zda_column)
					{
						// if i am a zda, then i am all characters; they are /wrapped in quotes
						CR_DBF_Character_Cell charCell = new CR_DBF_Character_Cell();

						string newPart = part.TrimStart('"').TrimEnd('"');

						charCell.Value = newPart;

						dbfRowRecord.Cells.Add(charCell);
					}
					else if (i == sensor_column)
					{
						CR_DBF_Character_Cell charCell = new CR_DBF_Character_Cell();
						charCell.Value = part;
						dbfRowRecord.Cells.Add(charCell);

						sensor = part;
					}
					else if (i == note_column)
					{
						CR_DBF_Character_Cell charCell = new CR_DBF_Character_Cell();
						charCell.Value = part;
						dbfRowRecord.Cells.Add(charCell);

						note = part;
					}
					else if (i == borderoffset_column)
					{
						CR_DBF_Character_Cell charCell = new CR_DBF_Character_Cell();
						charCell.Value = part;
						dbfRowRecord.Cells.Add(charCell);

						borderOffset = part;
					}
					else
					{
						// Uses the header invariant that the DBF column index equals the CSV
						// column index to choose a number or text cell. A row with fewer parts
						// than headers yields fewer cells.
						var columnType = dbf.Columns[i].ColumnType;

						if (columnType == CR_DBF_ColumnType.Number)
						{
							CR_DBF_Number_Cell numberCell = new CR_DBF_Number_Cell();
							numberCell.Value = part;
							dbfRowRecord.Cells.Add(numberCell);
						}
						else
						{
							CR_DBF_Character_Cell charCell = new CR_DBF_Character_Cell();
							charCell.Value = part;
							dbfRowRecord.Cells.Add(charCell);
						}
					}
				}

				// A new sensor starts with a history at 0,0, so its first point is kept unless it
				// lies within minPointSpacing of 0,0.
				LatLonHist hist = null;

				if(previousLatLonDict.ContainsKey(sensor))
				{
					hist = previousLatLonDict[sensor];
				}
				else
				{
					hist = new LatLonHist();
					previousLatLonDict.Add(sensor, hist);
				}

				// Despite its name, withinDist is true when the point is at least minPointSpacing
				// from the sensor's last kept point. For example, with spacing 5 and a point 3 m
				// away it is false, and the point is dropped unless it has a note or is a border
				// point.
				bool withinDist = CRLatLon_Manager.DistanceTo(hist.lat, hist.lon, lat, lon, 'm') >= minPointSpacing;
				bool hasNote = note != "";
				bool borderPoint = false;

				if(borderOffset != null)
				{
					// Points whose BorderOffset starts with "(S)" or "(E)" are always kept.
					borderPoint = borderOffset.StartsWith("(S)") || borderOffset.StartsWith("(E)");
				}

				if (withinDist || hasNote || borderPoint)
				{
					shp.Records.Add(shapeFileRecord);
					dbf.Rows.Add(dbfRowRecord);

					// The reference position moves only for points that pass the spacing test, so
					// points kept only for a note or border do not reset the spacing.
					if(withinDist)
					{
						hist.lat = lat;
						hist.lon = lon;
					}
				}
			}

			return true;
		}

		private bool SaveToFile(FilePathApp shpFilePath)
		{
			// The .shx and .dbf paths come from the .shp path by swapping the extension.
			var shxFilePath = shpFilePath.Replace(".shp", ".shx");
			var dbfFilePath = shpFilePath.Replace(".shp", ".dbf");

			// A single GetBytes call returns both the shape file bytes and the index bytes.
			GetBytesResult result = shp.GetBytes();
			dataContext.IO.File.WriteAllBytes(shpFilePath, result.shpbytes);
			dataContext.IO.File.WriteAllBytes(shxFilePath, result.shxbytes);

			byte[] dbfBytes = dbf.Save();
			dataContext.IO.File.WriteAllBytes(dbfFilePath, dbfBytes);

			return true;
		}
	}

	/// <summary>
	/// A reference type, so changes made through hist in ProcessRow stay in previousLatLonDict.
	/// </summary>
	class LatLonHist
	{
		public double lat;
		public double lon;
	}
}
