/*
 * Extracts coordinate system details from the text of a PRJ (well-known text) file by string
 * searching, not by parsing its bracket structure. The path constructor does all the work through
 * LoadPRJFile; the default constructor leaves every value null or 0. Each section is found by the
 * first occurrence of its keyword. Its quoted name is read from just past the opening quote to the
 * next quote, and the numbers after it are read between commas and the closing bracket with the
 * invariant culture. A missing section is logged and left at its default. Any exception ends the
 * load, and the values read so far are kept.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Json;
using System.Text;
using System.Linq;
using System.Linq.Expressions;
using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.Extensions.Logging;

namespace BelroVan
{
	public class CRPrj
	{
		/// <summary>
		/// Leaves every name null and every number 0; ToString still works on such an instance.
		/// </summary>
		public CRPrj()
		{
		}
		/// <summary>
		/// Loads at once. Errors are logged, not thrown, so callers must check fields for null or 0
		/// to tell that a section failed.
		/// </summary>
		public CRPrj(string path)
		{
			LoadPRJFile(path);
		}

		/// <summary>
		/// Each backing field keeps its null or 0 default when its section is missing or the load
		/// stops early.
		/// </summary>
		private string _projcs = null;
		public string projcs
		{
			get { return this._projcs; }
		}

		/// <summary>
		/// Holds the digits and dots taken from the PROJCS name after "UTM zone", e.g. "33" from a
		/// name ending "UTM zone 33N".
		/// </summary>
		private string _utm_zone = null;
		public string utm_zone
		{
			get { return this._utm_zone; }
		}

		private string _geogcs = null;
		public string geogcs
		{
			get { return this._geogcs; }
		}

		private string _geogcs_datum = null;
		public string geogcs_datum
		{
			get { return this._geogcs_datum; }
		}

		private string _geogcs_datum_spheroid = null;
		public string geogcs_datum_spheroid
		{
			get { return this._geogcs_datum_spheroid; }
		}

		private double _geogcs_datum_spheroid_equatorial_radius = 0;
		public double geogcs_datum_spheroid_equatorial_radius
		{
			get { return this._geogcs_datum_spheroid_equatorial_radius; }
		}

		private double _geogcs_datum_spheroid_inverse_flattening_factor = 0;
		public double geogcs_datum_spheroid_inverse_flattening_factor
		{
			get { return this._geogcs_datum_spheroid_inverse_flattening_factor; }
		}

		private string _geogcs_primem = null;
		public string geogcs_primem
		{
			get { return this._geogcs_primem; }
		}

		private double _geogcs_primem_value = 0;
		public double geogcs_primem_value
		{
			get { return this._geogcs_primem_value; }
		}

		private string _geogcs_unit = null;
		public string geogcs_unit
		{
			get { return this._geogcs_unit; }
		}

		private double _geogcs_unit_value = 0;
		public double geogcs_unit_value
		{
			get { return this._geogcs_unit_value; }
		}

		private string _projection = null;
		public string projection
		{
			get { return this._projection; }
		}

		private double _param_false_easting = 0;
		public double param_false_easting
		{
			get { return this._param_false_easting; }
		}

		private double _param_false_northing = 0;
		public double param_false_northing
		{
			get { return this._param_false_northing; }
		}

		private double _param_central_meridian = 0;
		public double param_central_meridian
		{
			get { return this._param_central_meridian; }
		}

		private double _param_scale_factor = 0;
		public double param_scale_factor
		{
			get { return this._param_scale_factor; }
		}

		private double _param_latititude_of_origin = 0;
		public double param_latitude_of_origin
		{
			get { return this._param_latititude_of_origin; }
		}

		private string _unit = null;
		public string unit
		{
			get { return this._unit; }
		}

		/// <summary>
		/// This is the unit of the projected system, found by searching for UNIT[ after the
		/// Latitude_Of_Origin parameter; geogcs_unit holds the first UNIT[ in the file instead.
		/// </summary>
		private double _unit_value = 0;
		public double unit_value
		{
			get { return this._unit_value; }
		}

		private string path = null;
		private void LoadPRJFile(string path)
		{
			this.path = path;

			try
			{
				// A missing file leaves all values at their defaults and logs nothing.
				if (File.Exists(path))
				{
					Int32 start = 0;
					Int32 end = 0;

					Byte[] bytes = File.ReadAllBytes(path);
					string basketChar = System.Text.Encoding.Default.GetString(bytes);

					Console.WriteLine(basketChar);

					// PROJCS DATA
					if (basketChar.Contains("PROJCS["))
					{
						// The +8 skips the seven characters of PROJCS[ and the opening quote, so
						// start lands on the first character of the name and end becomes its
						// length up to the closing quote. Each section below repeats this pattern,
						// with an offset of the keyword's length plus one.
						start = basketChar.IndexOf("PROJCS[") + 8;
						end = basketChar.IndexOf("\"", start) - start;
						this._projcs = basketChar.Substring(start, end);

						// Isolate zone here
						Int32 startD = this._projcs.IndexOf("UTM zone") + 9;
						// The +9 skips "UTM zone" and the space after it. The search is
						// case-sensitive. If the phrase is absent, IndexOf gives -1, so reading
						// starts at index 8 of the name, and a name shorter than that throws.
						Int32 endD = this._projcs.Length - startD;

						this._utm_zone = this._projcs.Substring(startD, endD);
						// Keeps only digits and dots, so "33N" becomes "33".
						this._utm_zone = Regex.Replace(this._utm_zone, "[^0-9.]", "");
					}
					else
					{
						// When Global.Logger is null the call is skipped and nothing is recorded;
						// the same holds for every log call below.
						Global.Logger?.LogError("Unexpected data in CRPrj.LoadPRJFile(): PROJCS value. PRJ file :" + path);
					}

					// GEOGCS DATA
					if (basketChar.Contains("GEOGCS["))
					{
						start = basketChar.IndexOf("GEOGCS[") + 8;
						end = basketChar.IndexOf("\"", start) - start;
						this._geogcs = basketChar.Substring(start, end);
					}
					else
					{
						Global.Logger?.LogError("Unexpected data in CRPrj.LoadPRJFile(): GEOGCS value. PRJ file :" + path);
					}

					// DATUM DATA
					if (basketChar.Contains("DATUM["))
					{
						start = basketChar.IndexOf("DATUM[") + 7;
						end = basketChar.IndexOf("\"", start) - start;
						this._geogcs_datum = basketChar.Substring(start, end);
					}
					else
					{
						Global.Logger?.LogError("Unexpected data in CRPrj.LoadPRJFile(): DATUM value. PRJ file :" + path);
					}

					// SPHEROID DATA
					if (basketChar.Contains("SPHEROID["))
					{
						start = basketChar.IndexOf("SPHEROID[") + 10;
						end = basketChar.IndexOf("\"", start) - start;
						this._geogcs_datum_spheroid = basketChar.Substring(start, end);

						// Both numbers are read after the name's closing quote. For
						// SPHEROID["GRS_1980",6378137.0,298.257222101], the radius is 6378137.0,
						// read up to the next comma, and the inverse flattening is 298.257222101,
						// read up to the bracket.
						start = basketChar.IndexOf(",", start) + 1;
						end = basketChar.IndexOf(",", start) - start;
						this._geogcs_datum_spheroid_equatorial_radius = double.Parse(basketChar.Substring(start, end), CultureInfo.InvariantCulture);

						start = basketChar.IndexOf(",", start) + 1;
						end = basketChar.IndexOf("]", start) - start;
						this._geogcs_datum_spheroid_inverse_flattening_factor = double.Parse(basketChar.Substring(start, end), CultureInfo.InvariantCulture);
					}
					else
					{
						Global.Logger?.LogError("Unexpected data in CRPrj.LoadPRJFile(): SPHEROID data. PRJ file :" + path);
					}

					// PRIMEM DATA
					if (basketChar.Contains("PRIMEM["))
					{
						start = basketChar.IndexOf("PRIMEM[") + 8;
						end = basketChar.IndexOf("\"", start) - start;
						this._geogcs_primem = basketChar.Substring(start, end);

						// The value runs from the comma after the name to the closing bracket,
						// e.g. 0.0 from PRIMEM["Greenwich",0.0].
						start = basketChar.IndexOf(",", start) + 1;
						end = basketChar.IndexOf("]", start) - start;
						this._geogcs_primem_value = double.Parse(basketChar.Substring(start, end), CultureInfo.InvariantCulture);
					}
					else
					{
						Global.Logger?.LogError("Unexpected data in CRPrj.LoadPRJFile(): PRIMEM value. PRJ file :" + path);
					}

					// UNIT DATA
					if (basketChar.Contains("UNIT["))
					{
						// Matches the first UNIT[ in the text; when GEOGCS comes before the
						// projected unit, as in the usual layout, this is the geographic unit.
						start = basketChar.IndexOf("UNIT[") + 6;
						end = basketChar.IndexOf("\"", start) - start;
						this._geogcs_unit = basketChar.Substring(start, end);

						start = basketChar.IndexOf(",", start) + 1;
						end = basketChar.IndexOf("]", start) - start;
						this._geogcs_unit_value = double.Parse(basketChar.Substring(start, end), CultureInfo.InvariantCulture);
					}
					else
					{
						Global.Logger?.LogError("Unexpected data in CRPrj.LoadPRJFile(): UNIT value. PRJ file :" + path);
					}

					// PROJECTION DATA
					if (basketChar.Contains("PROJECTION["))
					{
						start = basketChar.IndexOf("PROJECTION[") + 12;
						end = basketChar.IndexOf("\"", start) - start;
						this._projection = basketChar.Substring(start, end);
					}
					else
					{
						Global.Logger?.LogError("Unexpected data in CRPrj.LoadPRJFile(): PROJECTION value. PRJ file :" + path);
					}

					// PARAMETER DATA
					string basketchar2 = basketChar.Replace("PARAMETER[", "|");
					Console.WriteLine(basketchar2);
					Console.WriteLine(basketchar2.Split('|').GetLength(0));


					// Replacing each PARAMETER[ with | and splitting gives one more piece than
					// there are occurrences, so 6 means exactly five PARAMETER[ entries; any |
					// already in the text counts too. With four or six parameters, none of the
					// five values below is read and one error is logged.
					if (basketchar2.Split('|').GetLength(0) == 6)
					{
						// FALSE EASTING
						if (basketChar.Contains("PARAMETER[\"False_Easting\""))
						{
							// The +26 covers PARAMETER[ (10 characters), the quoted name (15) and
							// the comma, so the value runs from there to the closing bracket. The
							// offsets below follow the same count: 27, 29, 25 and 31.
							start = basketChar.IndexOf("PARAMETER[\"False_Easting\"") + 26;
							end = basketChar.IndexOf("]", start) - start;
							this._param_false_easting = double.Parse(basketChar.Substring(start, end), CultureInfo.InvariantCulture);
						}
						else
						{
							Global.Logger?.LogError("Unexpected data in CRPrj.LoadPRJFile(): PARAMETER False Easting value. PRJ file :" + path);
						}

						// FALSE NORTHING
						if (basketChar.Contains("PARAMETER[\"False_Northing\""))
						{
							start = basketChar.IndexOf("PARAMETER[\"False_Northing\"") + 27;
							end = basketChar.IndexOf("]", start) - start;
							this._param_false_northing = double.Parse(basketChar.Substring(start, end), CultureInfo.InvariantCulture);
						}
						else
						{
							Global.Logger?.LogError("Unexpected data in CRPrj.LoadPRJFile(): PARAMETER False Northing value. PRJ file :" + path);
						}

						// CENTRAL MERIDIAN
						if (basketChar.Contains("PARAMETER[\"Central_Meridian\""))
						{
							start = basketChar.IndexOf("PARAMETER[\"Central_Meridian\"") + 29;
							end = basketChar.IndexOf("]", start) - start;
							this._param_central_meridian = double.Parse(basketChar.Substring(start, end), CultureInfo.InvariantCulture);
						}
						else
						{
							Global.Logger?.LogError("Unexpected data in CRPrj.LoadPRJFile(): PARAMETER Central Meridian value. PRJ file :" + path);
						}

						// SCALE FACTOR
						if (basketChar.Contains("PARAMETER[\"Scale_Factor\""))
						{
							start = basketChar.IndexOf("PARAMETER[\"Scale_Factor\"") + 25;
							end = basketChar.IndexOf("]", start) - start;
							this._param_scale_factor = double.Parse(basketChar.Substring(start, end), CultureInfo.InvariantCulture);
						}
						else
						{
							Global.Logger?.LogError("Unexpected data in CRPrj.LoadPRJFile(): PARAMETER Scale Factor value. PRJ file :" + path);
						}

						// LATITUDE OF ORIGIN
						if (basketChar.Contains("PARAMETER[\"Latitude_Of_Origin\""))
						{
							start = basketChar.IndexOf("PARAMETER[\"Latitude_Of_Origin\"") + 31;
							end = basketChar.IndexOf("]", start) - start;
							this._param_latititude_of_origin = double.Parse(basketChar.Substring(start, end), CultureInfo.InvariantCulture);
						}
						else
						{
							Global.Logger?.LogError("Unexpected data in CRPrj.LoadPRJFile(): PARAMETER Latitude Of Origin value. PRJ file :" + path);
						}
					}
					else
					{
						Global.Logger?.LogError("Unexpected data in CRPrj.LoadPRJFile(): PARAMETER problems. PRJ file :" + path);
					}

					// UNITS DATA
					if (basketChar.Contains("UNIT["))
					{
						// If Latitude_Of_Origin is absent, startUnit is -1 and IndexOf throws
						// ArgumentOutOfRangeException, which the catch below logs. This step runs
						// whether or not the parameter block was read.
						Int32 startUnit = basketChar.IndexOf("PARAMETER[\"Latitude_Of_Origin\"");
						start = basketChar.IndexOf("UNIT[", startUnit) + 6;
						end = basketChar.IndexOf("\"", start) - start;
						this._unit = basketChar.Substring(start, end);

						start = basketChar.IndexOf(",", start) + 1;
						end = basketChar.IndexOf("]", start) - start;
						this._unit_value = double.Parse(basketChar.Substring(start, end), CultureInfo.InvariantCulture);
					}
					else
					{
						Global.Logger?.LogError("Unexpected data in CRPrj.LoadPRJFile(): PROJCS UNITS value. PRJ file :" + path);
					}
				}
			}
			catch (Exception ex)
			{
				// Catches parse failures and bad Substring lengths. Only the message is logged,
				// and fields set before the failure keep their values.
				Global.Logger?.LogError("Unexpected exception loading PRJ file :" + path + "; Message:" + ex.Message);
			}

		}
		/// <summary>
		/// Lists every value, one per line. Numbers are formatted in the current culture, and null
		/// strings appear as empty.
		/// </summary>
		public override string ToString()
		{
			System.Text.StringBuilder sBuilder = new System.Text.StringBuilder();

			sBuilder.Append("FILE PATH: " + this.path + "; \n");

			sBuilder.Append("PROJCS: " + this.projcs + "; \n");
			sBuilder.Append("GEOGCS: " + this.geogcs + "; \n");
			sBuilder.Append("DATUM: " + this.geogcs_datum + "; \n");
			sBuilder.Append("SPHEROID: " + this.geogcs_datum_spheroid + "; \n");
			sBuilder.Append("SPHEROID EQ RAD: " + this.geogcs_datum_spheroid_equatorial_radius.ToString() + "; \n");
			sBuilder.Append("SPHEROID INV FF: " + this.geogcs_datum_spheroid_inverse_flattening_factor.ToString() + "; \n");
			sBuilder.Append("PRIMEM: " + this.geogcs_primem + "; \n");
			sBuilder.Append("PRIMEM VALUE: " + this.geogcs_primem_value.ToString() + "; \n");
			sBuilder.Append("GEOG UNIT: " + this.geogcs_unit + "; \n");
			sBuilder.Append("GEOG UNIT VALUE: " + this.geogcs_unit_value.ToString() + "; \n");
			sBuilder.Append("PROJECTION: " + this.projection + "; \n");
			sBuilder.Append("FALSE EASTING: " + this.param_false_easting.ToString() + "; \n");
			sBuilder.Append("FALSE NORTHING: " + this.param_false_northing.ToString() + "; \n");
			sBuilder.Append("CENTRAL MERIDIAN: " + this.param_central_meridian.ToString() + "; \n");
			sBuilder.Append("SCALE FACTOR: " + this.param_scale_factor.ToString() + "; \n");
			sBuilder.Append("LATITUDE OF ORIGIN: " + this.param_latitude_of_origin.ToString() + "; \n");
			sBuilder.Append("UNIT: " + this.unit + "; \n");
			sBuilder.Append("UNIT VALUE: " + this.unit_value.ToString() + "; \n");


			return sBuilder.ToString();
		}
	}
}
