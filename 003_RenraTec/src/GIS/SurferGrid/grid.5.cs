/*
 * Finds the boundary shapefile that sits beside a grid, and loads Surfer-style binary grids either
 * as a full row-ordered raster or as a sparse list of kept cells. It also recomputes the X, Y and
 * Z extents from the loaded points, labels the connected cells of one zone with a two-pass
 * Hoshen-Kopelman scan, and picks the most interior pixel of each labelled blob. The loaders fill
 * Points, and the blob labelling reads those Points through their XPos/YPos. The labelling needs
 * zone bounds in KMeansMax unless a zone override from 0 to 10 is given, and it uses the shared
 * labelIndex and passTwoFinalIndex lists, emptying them again before it returns. The pixel array
 * that the labelling returns, with blobNumber set on each cell, is the kind of input
 * DetermineCenterMassOfBlob reads.
 */
using System.Collections.Generic;
using System.Linq;
using NLog;
using System.Text;
using RenraTec.Images;
using RenraTec.Helper;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Reflection;
using static RenraTec.Settings.Settings;
using System.Text.RegularExpressions;
using RenraTec.Settings;

namespace RenraTec.GIS.SurferGrid
{
	public partial class Grid
	{
		/// <summary>
		/// Builds a list of candidate names from the grid's base path and probes the MapsData
		/// folder for each in turn, returning the first shapefile that exists; it throws if
		/// FileName is empty or if no candidate matches.
		/// </summary>
		public string FindBoundaryLineShapefile() {
			if(FileName != "") {

				string bathPath = this.BasePath();
				List<string> shapeFileNames = new List<string>();

				if(string.IsNullOrEmpty(bathPath)) throw new Exception($"Error bX6ko4vs3Eos7S9K9hew: Didn't derive base path from grid file name {this.FileName}.");
				// Takes everything after the last backslash, so a base path ending in "\Field Name
				// (2)" gives "Field Name (2)"; this unchanged name is always the first candidate.
				var gridName = SimpleRegex.firstGroupMatchJustLikeInPerl(bathPath, @".*\\(.*?)$");
				shapeFileNames.Add(gridName);

				// Removes only the first "(" and the first ")", so "Field Name (2)" also yields
				// "Field Name 2" as a second candidate.
				if(SimpleRegex.regexMatches(gridName, @".*?\(\d+\).*")) { //Grid name i.e."Field Name (2)"
					Regex rgx1 = new Regex(Regex.Escape("("));
					Regex rgx2 = new Regex(Regex.Escape(")"));
					var grid1 = rgx1.Replace(gridName, "", 1);
					var grid2 = rgx2.Replace(grid1, "", 1);
					TimeStamped.WriteLine($"{MethodBase.GetCurrentMethod().DeclaringType.FullName}.{MethodBase.GetCurrentMethod().Name}: asdf");
					shapeFileNames.Add(grid2);
				} else if(SimpleRegex.regexMatches(gridName, @".*?\d+.*")) { //Grid name i.e."123456 Field Name"
					// These three matches run against the whole base path, not gridName. For a
					// base path ending in "123456  Field Name" (two spaces) with no earlier
					// digits, this builds "(123456)  Field Name" and "(123456) Field Name".
					var gridNumber = SimpleRegex.firstGroupMatchJustLikeInPerl(bathPath, @"\s*?(\d+).*");
					var space1 = SimpleRegex.firstGroupMatchJustLikeInPerl(bathPath, @"\s*?\d+(\s+).*");
					var remainingName = SimpleRegex.firstGroupMatchJustLikeInPerl(bathPath, @"\s*?\d+\s+(.*)$");
					var space2 = " ";
					var gridName1 = "(" + gridNumber + ")" + space1 + remainingName;
					var gridNameOnly = remainingName;
					var gridName2 = "(" + gridNumber + ")" + space2 + gridNameOnly;
					// The two forms match only when the captured gap is a single space; otherwise
					// the single-space form is tried before the form that keeps the original
					// spacing.
					if(gridName1 == gridName2) { //A single space between the grid name portion and the grid number portion.
						shapeFileNames.Add(gridName1);
					} else { //More than one space between the grid name portion and the grid number portion.
						shapeFileNames.Add(gridName2);
						shapeFileNames.Add(gridName1);
					}
					TimeStamped.WriteLine($"{MethodBase.GetCurrentMethod().DeclaringType.FullName}.{MethodBase.GetCurrentMethod().Name}: asdf");
				}


				// For each candidate the order is: "<name> bnd.shp", then the variants without the
				// number, then the generic Boundary.shp. Because Boundary.shp is checked inside
				// the loop, it is found after the first candidate's own names fail and before any
				// later candidate is tried.
				foreach(var maybeGridName in shapeFileNames) {
					string maybeMapsDataFilepath = bathPath + @"\MapsData\" + maybeGridName + " bnd.shp";
					if(File.Exists(maybeMapsDataFilepath)) return maybeMapsDataFilepath;

					// Needs digits directly followed by a space, so "123456 Field Name" gives
					// "Field Name". The "(123456) Field Name" forms fail here because ")" follows
					// the digits, so for them only the direct name and Boundary.shp are probed.
					var regexAllNumbersBeforeFirstSpace = SimpleRegex.firstGroupMatchJustLikeInPerlNoError(maybeGridName, @"\d+ (.*?)$"); //Removes grid number.
					if(!string.IsNullOrWhiteSpace(regexAllNumbersBeforeFirstSpace)) {
						string maybeMapsDataFilepath4 = bathPath + @"\MapsData\" + regexAllNumbersBeforeFirstSpace + " bnd.shp";
						if(File.Exists(maybeMapsDataFilepath4)) return maybeMapsDataFilepath4;

						string maybeMapsDataFilepath5 = bathPath + @"\MapsData\" + regexAllNumbersBeforeFirstSpace + "_bnd.shp";
						if(File.Exists(maybeMapsDataFilepath5)) return maybeMapsDataFilepath5;

						string maybeMapsDataFilepath2 = bathPath + @"\MapsData\" + regexAllNumbersBeforeFirstSpace + "_bounds.shp";
						if(File.Exists(maybeMapsDataFilepath2)) return maybeMapsDataFilepath2;

						// The number has to start the name; "123456 Field Name" gives "123456Field
						// Name_bnd.shp".
						var numbersOnly = SimpleRegex.firstGroupMatchJustLikeInPerl(maybeGridName, @"^(\d+) .*");
						string maybeMapsDataFilepath3 = bathPath + @"\MapsData\" + numbersOnly + regexAllNumbersBeforeFirstSpace + "_bnd.shp";
						if(File.Exists(maybeMapsDataFilepath3)) return maybeMapsDataFilepath3;
					}

					string maybeMapsDataFilepath1 = bathPath + @"\MapsData\Boundary.shp";
					if(File.Exists(maybeMapsDataFilepath1)) return maybeMapsDataFilepath1;
				}

				// Reached only when none of the probed paths exist, for any candidate.
				string problem = $"Couldn't derive the Line Shapefile boundary file from grid path {this.FileName}.";
				TimeStamped.WriteLine($"{MethodBase.GetCurrentMethod().DeclaringType.FullName}.{MethodBase.GetCurrentMethod().Name}: {problem}");
				throw new Exception(problem);
			} else {
				// An empty FileName ends up here before any path is built.
				throw new Exception($"Error sE75qd9u4di4inZ8fdar: Grid filename ({FileName}) doesn't exist.");
			}
		}



		/// <summary>
		/// Reads the binary header and every four-byte cell into a new Grid, rebuilds Points in row
		/// order, then replaces the header Z range with one computed from the points and sets the
		/// mean and colormap. A missing file throws FileLoadException.
		/// </summary>
		public static Grid LoadGrid(string fileName)
		{
			Grid reader = new Grid();
			long fileSize = 0;
			if(!File.Exists(fileName)) throw new System.IO.FileLoadException("GRID ERROR maX5cGm3869JS3lRe8E2: This file (" + fileName + ") in the grid load routine does not exist. Please check that you typed the correct file name.");

			// These companion loaders are passed fileName directly because reader.FileName is not
			// set until after they run.
			LoadGridGDW(reader, fileName);
			LoadGridCOL_TAB(reader, fileName);

			// FileShare.ReadWrite allows the grid to be opened while another handle has it open
			// for writing.
			System.IO.FileStream loadFile = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
			System.IO.BufferedStream Buffload = new System.IO.BufferedStream(loadFile);
			List<GridPoint> pts = new List<GridPoint>();
			reader.Points = pts;
			reader.FileName = fileName;

			reader.Id = "";

			fileSize = Buffload.Length;

			// One 8-byte buffer is reused for every header field, since a double is the widest
			// field read.
			byte[] bytes = new byte[8];
			Buffload.Read(bytes, 0, 4);

			// The Id is built one character per byte, but the position counter grows by 2 per
			// byte, so it adds 8 while the stream moves 4.
			for(int i = 0; i < 4; i++)
			{
				byte[] bytes2 = new byte[1];
				bytes2[0] = (byte)bytes[i];

				reader.Id = reader.Id + Encoding.UTF8.GetString(bytes2).ToString();
				reader.GridReadPosition = reader.GridReadPosition + 2;
			}

			// The header continues with two Int16 counts (columns, then rows) and six doubles (X,
			// Y and Z low and high). BitConverter decodes them in the machine's byte order.
			Buffload.Read(bytes, 0, 2);
			reader.GridReadPosition = reader.GridReadPosition + 2;
			reader.XCols = BitConverter.ToInt16(bytes, 0);

			Buffload.Read(bytes, 0, 2);
			reader.GridReadPosition = reader.GridReadPosition + 2;
			reader.YRows = BitConverter.ToInt16(bytes, 0);

			Buffload.Read(bytes, 0, 8);
			reader.GridReadPosition = reader.GridReadPosition + 8;
			reader.Xlo = BitConverter.ToDouble(bytes, 0);

			Buffload.Read(bytes, 0, 8);
			reader.GridReadPosition = reader.GridReadPosition + 8;
			reader.Xhi = BitConverter.ToDouble(bytes, 0);

			Buffload.Read(bytes, 0, 8);
			reader.GridReadPosition = reader.GridReadPosition + 8;
			reader.Ylo = BitConverter.ToDouble(bytes, 0);

			Buffload.Read(bytes, 0, 8);
			reader.GridReadPosition = reader.GridReadPosition + 8;
			reader.Yhi = BitConverter.ToDouble(bytes, 0);

			Buffload.Read(bytes, 0, 8);
			reader.GridReadPosition = reader.GridReadPosition + 8;
			reader.Zlo = BitConverter.ToDouble(bytes, 0);

			Buffload.Read(bytes, 0, 8);
			reader.GridReadPosition = reader.GridReadPosition + 8;
			reader.Zhi = BitConverter.ToDouble(bytes, 0);
			int len = 0;

			// GridReadPosition is a counter compared with the file length, not the stream
			// position. Starting from 0, the header leaves it at 60 for a 56-byte header. For a
			// file of 56 + 4N bytes, the test 60 + 4k <= 56 + 4N admits exactly k = 0 to N-1, so N
			// cells are read.
			while(reader.GridReadPosition <= fileSize)
			{
				Buffload.Read(bytes, 0, 4);
				reader.GridReadPosition = reader.GridReadPosition + 4;
				// Each cell is a single-precision float, widened to double.
				double gridPointValue = BitConverter.ToSingle(bytes, 0);
				(double x, double y, int xPosition, int yPosition, double distanceXPosition, double distanceYPosition) = CalcXY(len, reader.XCols, reader.YRows, reader.Xlo, reader.Xhi, reader.Ylo, reader.Yhi);
				// len is the cell's index in file order; CalcXY turns it, together with the header
				// counts and extents, into coordinates and column/row positions.
				reader.Points.Add(new GridPoint(x, y, gridPointValue, gridPointValue, xPosition, yPosition, distanceXPosition, distanceYPosition));
				len++;
			}

			Buffload.Close();

			// The lookup table is indexed [column, row]. The parallel writes go to separate cells
			// as long as no two points share the same XPos and YPos.
			var lookupTable = new GridPoint[reader.XCols, reader.YRows];
			var sortedPoints = new List<GridPoint>();
			Parallel.ForEach(reader.Points, p => {
				lookupTable[p.XPos, p.YPos] = p;
			});

			// Rows form the outer loop and columns the inner one, so Points becomes row 0 columns
			// 0 to XCols-1, then row 1, and so on. A cell that no point was mapped to is added as
			// null.
			for(int i = 0; i < reader.YRows; i++) {
				for(int j = 0; j < reader.XCols; j++) {
					sortedPoints.Add(lookupTable[j, i]);
				}
			}
			reader.Points = sortedPoints;
			lookupTable = null;

			loadFile.Close();
			loadFile.Dispose();

			Buffload.Close();
			Buffload.Dispose();

			// Zlo and Zhi now come from the points, skipping null values, rather than from the
			// header. The colormap step comes after LoadGridCOL_TAB has already run on this grid.
			reader.UpdateZloAndZhi();
			reader.UpdateGridMean();
			reader.DetermineColormapFromCOL_TAB();

			return (reader);
		}

		/// <summary>
		/// Reads the same header as LoadGrid but keeps only the cells that pass the filters. Points
		/// stay in file order, and only the Z range is refreshed; no companion files, mean or
		/// colormap are loaded.
		/// </summary>
		public static Grid LoadSparseGrid(string fileName, double removeLessThan = double.NaN, double homogenize = double.NaN)
		{
			if(!File.Exists(fileName)) throw new System.IO.FileLoadException("GRID ERROR: This file (" + fileName + ") in the sparse grid load routine does not exist. Please check that you typed the correct file name.");

			Grid reader = new Grid();
			System.IO.FileStream loadFile = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
			System.IO.BufferedStream Buffload = new System.IO.BufferedStream(loadFile);
			List<GridPoint> pts = new List<GridPoint>();
			reader.Points = pts;
			reader.FileName = fileName;
			long fileSize = Buffload.Length;
			byte[] bytes = new byte[8];
			Buffload.Read(bytes, 0, 4);

			for(int i = 0; i < 4; i++)
			{
				byte[] bytes2 = new byte[1];
				bytes2[0] = (byte)bytes[i];

				reader.Id = reader.Id + Encoding.UTF8.GetString(bytes2).ToString();
				reader.GridReadPosition = reader.GridReadPosition + 2;
			}

			Buffload.Read(bytes, 0, 2);
			reader.GridReadPosition = reader.GridReadPosition + 2;
			reader.XCols = BitConverter.ToInt16(bytes, 0);

			Buffload.Read(bytes, 0, 2);
			reader.GridReadPosition = reader.GridReadPosition + 2;
			reader.YRows = BitConverter.ToInt16(bytes, 0);
			Buffload.Read(bytes, 0, 8);
			reader.GridReadPosition = reader.GridReadPosition + 8;

			reader.Xlo = BitConverter.ToDouble(bytes, 0);
			Buffload.Read(bytes, 0, 8);
			reader.GridReadPosition = reader.GridReadPosition + 8;

			reader.Xhi = BitConverter.ToDouble(bytes, 0);
			Buffload.Read(bytes, 0, 8);
			reader.GridReadPosition = reader.GridReadPosition + 8;

			reader.Ylo = BitConverter.ToDouble(bytes, 0);
			Buffload.Read(bytes, 0, 8);
			reader.GridReadPosition = reader.GridReadPosition + 8;

			reader.Yhi = BitConverter.ToDouble(bytes, 0);

			Buffload.Read(bytes, 0, 8);
			reader.GridReadPosition = reader.GridReadPosition + 8;

			reader.Zlo = BitConverter.ToDouble(bytes, 0);
			Buffload.Read(bytes, 0, 8);
			reader.GridReadPosition = reader.GridReadPosition + 8;

			reader.Zhi = BitConverter.ToDouble(bytes, 0);

			int len = 0;
			// The blank value is compared after the float has been widened to double, so a cell is
			// skipped only when its widened value equals this literal exactly.
			double NODATA_float = 1.701410009187828E+38;
			while(reader.GridReadPosition <= fileSize)
			{
				Buffload.Read(bytes, 0, 4);
				reader.GridReadPosition = reader.GridReadPosition + 4;
				double value = BitConverter.ToSingle(bytes, 0);
				if(value != NODATA_float) { //Not the NODATA value.
					// A NaN removeLessThan keeps every non-blank cell. Otherwise the test is
					// strictly greater: with 2, a value of 2.0 is dropped and 2.1 is kept.
					if(double.IsNaN(removeLessThan) || value > removeLessThan) {
						(double x, double y, int xPosition, int yPosition, double distanceXPosition, double distanceYPosition) = CalcXY(len, reader.XCols, reader.YRows, reader.Xlo, reader.Xhi, reader.Ylo, reader.Yhi);
						// The substitution happens after the filter, so filtering always sees the
						// file value; homogenize = 1 makes every kept value 1, and then Zlo = Zhi
						// = 1.
						if(!double.IsNaN(homogenize)) value = homogenize;
						reader.Points.Add(new GridPoint(x, y, value, value, xPosition, yPosition, distanceXPosition, distanceYPosition));
					}
				}
				// len advances for skipped cells too, so the positions from CalcXY stay aligned
				// with the file layout.
				len++;
			}

			Buffload.Close();

			loadFile.Close();
			loadFile.Dispose();

			Buffload.Close();
			Buffload.Dispose();

			reader.UpdateZloAndZhi();

			return (reader);
		}

		/// <summary>
		/// With no points, Xlo stays Double.MaxValue and Xhi stays Double.MinValue, the lowest
		/// double.
		/// </summary>
		public void UpdateXloAndXhi() {
			double xlo = Double.MaxValue;
			double xhi = Double.MinValue;
			foreach(var row in Points) {
				if(row.X < xlo) xlo = row.X;
				if(row.X > xhi) xhi = row.X;
			}
			this.Xlo = xlo;
			this.Xhi = xhi;
		}

		/// <summary>
		/// Same scan as for X; an empty list leaves Ylo at Double.MaxValue and Yhi at
		/// Double.MinValue.
		/// </summary>
		public void UpdateYloAndYhi() {
			double ylo = Double.MaxValue;
			double yhi = Double.MinValue;
			foreach(var row in Points) {
				if(row.Y < ylo) ylo = row.Y;
				if(row.Y > yhi) yhi = row.Y;
			}
			this.Ylo = ylo;
			this.Yhi = yhi;
		}

		/// <summary>
		/// Cells equal to either null value are ignored; if every cell is null, Zlo stays
		/// Double.MaxValue and Zhi stays Double.MinValue.
		/// </summary>
		public void UpdateZloAndZhi() {
			double zlo = Double.MaxValue;
			double zhi = Double.MinValue;
			foreach(var row in Points) {
				if(row.Value != floatNullValueForThisGrid && row.Value != doubleNullValueForThisGrid) {
					if(row.Value < zlo) zlo = row.Value;
					if(row.Value > zhi) zhi = row.Value;
				}
			}
			this.Zlo = zlo;
			this.Zhi = zhi;
		}

		/// <summary>
		/// For each blob, returns the pixel whose shortest same-blob run across eight directions is
		/// the longest, which is the pixel deepest inside the blob. Pixels with blobNumber 0 are
		/// skipped.
		/// </summary>
		public List<BlobDetail> DetermineCenterMassOfBlob(RenraTec.Images.CR_RasterPixel[,] pixelArray) {
			//Get array dimensions.
			int xie = pixelArray.GetLength(0);
			// The first array dimension is walked with i and the second with j.
			int yor = pixelArray.GetLength(1);

			//Create array the same size as pixelArray and mark all boxes with -1.
			var newArray = new double[xie, yor];
			for(int i = 0; i < xie; i++) {
				for(int j = 0; j < yor; j++) {
					newArray[i, j] = -1;
				}
			}

			//Set all NODATA boxes to 0 on newArray.
			for(int i = 0; i < xie; i++) {
				for(int j = 0; j < yor; j++) {
					if(pixelArray[i, j].blobNumber == 0) {
						newArray[i, j] = 0;
						continue;
					}
					// Each run counts consecutive neighbours with the same blob number, stopping
					// at another blob or at the array edge; the pixel itself is not counted.
					int blobNumber = pixelArray[i, j].blobNumber;
					int northDistance = 0;
					int southDistance = 0;
					int eastDistance = 0;
					int westDistance = 0;
					int northEastDistance = 0;
					int northWestDistance = 0;
					int southEastDistance = 0;
					int southWestDistance = 0;
					int _i = i - 1;
					int iP = i + 1;
					int _j = j - 1;
					int jP = j + 1;
					int _iW = i - 1;
					int _jW = j - 1;
					int _iNW = i - 1;
					int _jNW = j + 1;
					int _iNE = i + 1;
					int _jNW2 = j - 1;
					int _iNW2 = i + 1;
					int _jNE = j + 1;
					while(_i >= 0) {
						if(pixelArray[_i, j].blobNumber == blobNumber) {
							_i--;
							northDistance++;
						} else break;
					}
					while(iP < xie) {
						if(pixelArray[iP, j].blobNumber == blobNumber) {
							iP++;
							southDistance++;
						} else break;
					}
					while(_j >= 0) {
						if(pixelArray[i, _j].blobNumber == blobNumber) {
							_j--;
							eastDistance++;
						} else break;
					}
					while(jP < yor) {
						if(pixelArray[i, jP].blobNumber == blobNumber) {
							jP++;
							westDistance++;
						} else break;
					}
					while(_iW >= 0 && _jW >= 0) {
						if(pixelArray[_iW, _jW].blobNumber == blobNumber) {
							_iW--;
							_jW--;
							northEastDistance++;
						} else break;
					}
					while(_iNW >= 0 && _jNW < yor) {
						if(pixelArray[_iNW, _jNW].blobNumber == blobNumber) {
							_iNW--;
							_jNW++;
							northWestDistance++;
						} else break;
					}
					while(_iNE < xie && _jNW2 >= 0) {
						if(pixelArray[_iNE, _jNW2].blobNumber == blobNumber) {
							_iNE++;
							_jNW2--;
							southEastDistance++;
						} else break;
					}
					while(_iNW2 < xie && _jNE < yor) {
						if(pixelArray[_iNW2, _jNE].blobNumber == blobNumber) {
							_iNW2++;
							_jNE++;
							southWestDistance++;
						} else break;
					}
					int minNE_NW = Math.Min(northEastDistance, northWestDistance);
					int minDiagonal = Math.Min(Math.Min(southEastDistance, southWestDistance), minNE_NW);
					int minNS = Math.Min(northDistance, southDistance);
					int minEW = Math.Min(eastDistance, westDistance);
					int min = Math.Min(Math.Min(minNS, minEW), minDiagonal);
					// The integer part is the shortest run and the fraction is the sum of all
					// eight runs divided by 10000, which breaks ties. For example, a shortest run
					// of 2 with runs adding up to 32 gives 2.0032. The tie-break stays below 1
					// while the sum is under 10000.
					var value = (double)min + (((double)northDistance + (double)southDistance + (double)eastDistance + (double)westDistance + (double)northEastDistance + (double)northWestDistance + (double)southEastDistance + (double)southWestDistance) / 10000);
					newArray[i, j] = value;
				}//Loop thru j.
			}//Loop thru i.

			List<BlobDetail> blobList = new List<BlobDetail>();
			//Iterate through the pixelArray, looking for the greatest NEWS box for each blob.
			for(int i = 0; i < xie; i++) {
				for(int j = 0; j < yor; j++) {
					if(pixelArray[i, j].blobNumber == 0) {
						newArray[i, j] = 0;
						continue;
					}
					bool foundBlob = false;
					for(int k = 0; k < blobList.Count; k++) {
						if(blobList.ElementAt(k).BlobNumber == pixelArray[i, j].blobNumber) {
							//Blob found.
							foundBlob = true;
							// Strictly greater, so on an exact tie the first pixel in i-then-j
							// scan order is kept.
							if(blobList.ElementAt(k).MinNEWSDistanceInPixels < newArray[i, j]) {
								blobList.ElementAt(k).X = i;
								blobList.ElementAt(k).Y = j;
								blobList.ElementAt(k).MinNEWSDistanceInPixels = newArray[i, j];
							}
						} //Got coordinates of blob.
					} //Last blob in list.
					if(!foundBlob) {
						//First box found for this blob.
						BlobDetail tempBlob = new BlobDetail((int)pixelArray[i, j].blobNumber);
						tempBlob.X = i;
						tempBlob.Y = j;
						tempBlob.MinNEWSDistanceInPixels = newArray[i, j];
						blobList.Add(tempBlob);
					}
				}//Go to next blob.
			}//Go back to the top.
			// Blobs appear in the order in which each was first met in the i-then-j scan.
			return blobList;
		}

		/// <summary>
		/// Returns the blobs and the small-island cells without the labelled pixel array.
		/// </summary>
		public (List<RenraTec.Images.CRBlob>, List<GridPoint>) CalculateBlobsForAGivenZoneUsingHoshenKopelmanAlgorithmWithCoordinatesOfIslandsLessThanXPixels(int zone, int islandSize) {
			var res = CalculateBlobsForAGivenZoneUsingHoshenKopelmanAlgorithmWithCoordinatesOfIslandsLessThanXPixelsWithArray(zone, islandSize);
			var blobList = res.Item1;
			var blobListCoords = res.Item2;
			return (blobList, blobListCoords);
		}

		public (List<CRBlob>, List<GridPoint>, CR_RasterPixel[,]) CalculateBlobsForAGivenZoneUsingHoshenKopelmanAlgorithmWithCoordinatesOfIslandsLessThanXPixelsWithArray(int zone, int islandSize) {
			// Passing -1 as the override means zone bounds must already be in KMeansMax.
			return CalculateBlobsForAGivenZoneUsingHoshenKopelmanAlgorithmWithCoordinatesOfIslandsLessThanXPixelsWithArray(zone, islandSize, -1);
		}

		public (List<RenraTec.Images.CRBlob>, List<GridPoint>, CR_RasterPixel[,]) CalculateBlobsForAGivenZoneUsingHoshenKopelmanAlgorithmWithCoordinatesOfIslandsLessThanXPixelsWithArray(int zone, int islandSize, int ZoneOverride) {
			// An override from 0 to 10 skips the bounds check; the override is passed on to
			// WhatZoneIsThisPointIn.
			if(ZoneOverride < 0 || ZoneOverride > 10) {
				if(KMeansMax.Count == 0) throw new Exception("Bounds of the grid have not been calculated. You need to run grid.DetermineZoneBounds(grid), or the ADMS equivalent if you want ADMS bounds.");
			}
			// Replaces the shared pixels field; any cell without a grid point keeps default
			// values, so it is off.
			pixels = new CR_RasterPixel[XCols, YRows];
			foreach(var gridPoint in this.Points) { //Go through all boxes to find the cells that meet the criteria.

				//Box is NODATA not matching passed variable zone
				if(gridPoint.Value == floatNullValueForThisGrid) {
					pixels[gridPoint.XPos, gridPoint.YPos].row = gridPoint.XPos;
					pixels[gridPoint.XPos, gridPoint.YPos].col = gridPoint.YPos;
					pixels[gridPoint.XPos, gridPoint.YPos].On = false;
					pixels[gridPoint.XPos, gridPoint.YPos].boxsize = 0;
				} else if(Grid_Manager.WhatZoneIsThisPointIn(this, gridPoint.Value, ZoneOverride) == zone) {
					pixels[gridPoint.XPos, gridPoint.YPos].row = gridPoint.XPos;
					pixels[gridPoint.XPos, gridPoint.YPos].col = gridPoint.YPos;
					pixels[gridPoint.XPos, gridPoint.YPos].On = true;
					pixels[gridPoint.XPos, gridPoint.YPos].boxsize = (short)zone;
				} else {
					pixels[gridPoint.XPos, gridPoint.YPos].row = gridPoint.XPos;
					pixels[gridPoint.XPos, gridPoint.YPos].col = gridPoint.YPos;
					pixels[gridPoint.XPos, gridPoint.YPos].On = false;
					pixels[gridPoint.XPos, gridPoint.YPos].boxsize = 0;
				}
			}
			//The list here will contain the blobs, and we will sort that list and remove any elements
			//from the list that have a blob size of 0.
			var blobList = new List<RenraTec.Images.CRBlob>();

			// Slot 0 is a placeholder so that labelIndex[n] belongs to label n. This assumes the
			// list is empty on entry, which the Clear at the end of this method provides.
			labelIndex.Add(new SortedSet<int>());

			#region HOSHEN KOPELMAN ALGORITHM
			// Holds provisional labels during the first pass, with 0 for cells that are off.
			var output = new int[XCols, YRows];
			int currentLabel = 0;
			//Loop through all boxes converging where appropriate:
			for(int i = 0; i < XCols; i++) {
				for(int j = 0; j < YRows; j++) {
					output[i, j] = 0;

					//Check if there's a useful box there (NEWS in 2x2 terms):
					if(pixels[i, j].On) {
						// Only the i-1 and j-1 neighbours are checked, because with i as the outer
						// loop both have already been labelled. Diagonal neighbours therefore do
						// not join blobs.
						bool westPixelOn = i > 0 && pixels[i - 1, j].On;
						bool northPixelOn = j > 0 && pixels[i, j - 1].On;

						//if box to the NORTH and WEST are not part of the zone, we have a new blob.
						if(!westPixelOn && !northPixelOn) {
							//Add a new blob number to the blobToRootMap:
							currentLabel++;
							labelIndex.Add(new SortedSet<int>());
							labelIndex[currentLabel].Add(currentLabel);

							//Mark this box with a label:
							output[i, j] = currentLabel;
						} //There is the NORTH or WEST box is on (since it's a 2x2)
						else if(westPixelOn && !northPixelOn) {
							//Make the box have the same number as the already used number:
							int label = output[i - 1, j];
							output[i, j] = label;
						} else if(!westPixelOn && northPixelOn) {
							//Make the box have the same number as the already used number:
							int label = output[i, j - 1];
							output[i, j] = label;
						} //There are values in the NORTH and WEST that are both on (so we make a
						  //diff between the items, since we are in a 2x2).
						else {
							int westLabel = output[i - 1, j];
							int northLabel = output[i, j - 1];

							//The northLabel and westLabel are different, they are now connected:
							if(westLabel != northLabel) {
								// Records that the two labels are one blob; this cell takes the
								// west label, and the merge is resolved in the second pass.
								HoshenKopelmanLink(westLabel, northLabel);
							}

							output[i, j] = westLabel;
						}

					} //Iterate to next box in the 'On' grid.
				}
			}

			//Make a "CR_Blob" to hold the NODATA value:
			RenraTec.Images.CRBlob tempBlob = new RenraTec.Images.CRBlob();
			tempBlob.BlobNumber = 0;
			tempBlob.BlobSize = 0;
			blobList.Add(tempBlob);
			// Index 0 of blobList and passTwoFinalIndex stands for blank cells, so the index of
			// each entry equals its label.
			passTwoFinalIndex.Add(new List<int>());
			for(int i = 1; i <= currentLabel; i++) {
				RenraTec.Images.CRBlob tempBlob1 = new RenraTec.Images.CRBlob();
				passTwoFinalIndex.Add(new List<int>());
				var setItem = labelIndex[i];
				int min = int.MaxValue;

				// Finds the smallest label in the set of labels recorded as the same blob.
				for(int index = 0; index < setItem.Count; index++) {
					int value = setItem.ElementAt(index);
					if(value < min)
						min = value;
				}

				int actual = Int32.MaxValue;
				// Labels are resolved in ascending order, so passTwoFinalIndex[min] is already
				// final. For example, if cells (0,1), (1,0) and (1,1) are on, they get labels 1, 2
				// and then 1, with a link between 1 and 2. If that link has put 1 into label 2's
				// set, label 2 resolves to 1 and all three cells become blob 1 with size 3.
				if(min < i) {
					actual = passTwoFinalIndex[min][0];
				} else {
					actual = min;
				}

				tempBlob1.BlobNumber = i;
				blobList.Add(tempBlob1);
				passTwoFinalIndex[i].Add(actual);
			}

			//Iterate back through and update each label with the actual label.
			for(int i = 0; i < XCols; i++) {
				for(int j = 0; j < YRows; j++) {
					if(pixels[i, j].On) {
						// Sizes are added at blobList[actual], which works only because, before
						// sorting, each list index still equals its label.
						int actual = passTwoFinalIndex[output[i, j]][0];
						output[i, j] = actual;
						pixels[i, j].blobNumber = actual;
						blobList[output[i, j]].BlobSize = blobList[output[i, j]].BlobSize + 1;
					}
				}
			}

			//Sort blobList:
			blobList.Sort();

			//Remove any blobs from the blobList that don't exist anymore in the pixels array,
			//which would be blobs with size of 0 after being sorted descending.
			for(int i = (blobList.Count - 1); i >= 0 && blobList[i].BlobSize == 0; i--) {
				blobList.RemoveAt(i);
			}
			#endregion
			#region Collect coordinates of islands of islandSize pixels or fewer
			// Emptying the shared lists is what lets the next call start them again at slot 0.
			labelIndex.Clear();
			passTwoFinalIndex.Clear();

			//https://stackoverflow.com/questions/12672583/get-row-in-multidimensional-array
			int rank = output.Rank;
			int rowsCount = output.GetLength(0);
			int columnsCount = output.GetLength(1);
			List<GridPoint> gridPoints = new List<GridPoint>();
			for(int i = 0; i < rowsCount; i++) {
				for(int j = 0; j < columnsCount; j++) {
					// A label of 0 marks a cell that was off.
					if(output[i, j] == 0) continue; //NODATA value.
					// With islandSize 4, cells of blobs with 1 to 4 pixels are collected, and each
					// point's Value carries its blob number rather than a grid value.
					if(WhatIsBlobSizeForThisBlobNumber(output[i, j], blobList) <= islandSize) {
						GridPoint gp = new GridPoint();
						gp.XPos = i;
						gp.YPos = j;
						gp.Value = output[i, j]; //Retaining the blobNumber by keeping it in Value.
						gridPoints.Add(gp);
					}
				}
			}

			// The returned pixels have blobNumber set, which is the form DetermineCenterMassOfBlob
			// reads.
			return (blobList, gridPoints, pixels);
			#endregion
		}

		/// <summary>
		/// Builds the 2D value array from the grid and hands it to the overload.
		/// </summary>
		public void DebugPrint2DArray() {
			double[,] array = Make2DDoubleArrayFromGridParallel();
			DebugPrint2DArray(array);
		}

		public void DebugPrint2DArray(double[,] array) {
			Make2DDoubleArrayFromGridParallel();

			// Gets the array's length and height to bound the nested loops.
			var size = this.DimensionsOfThisArray(array);
			int arrayLength = size.Item1;
			int arrayHeight = size.Item2;

			for(int i = 0; i < arrayLength; i++) {
				for(int j = 0; j < arrayHeight; j++) {
					var val = array[i, j];
				}
			}
		}

		public void DebugPrintZonesOfGrid() {
			// Throws until zone bounds have been calculated into KMeansMax.
			if(KMeansMax.Count == 0) throw new Exception("Bounds of the grid have not been calculated. You need to run grid.DetermineZoneBounds(grid), or the ADMS equivalent if you want ADMS bounds.");

			double[,] array = Make2DDoubleArrayFromGridParallel();
			for(int i = 0; i < XCols; i++) {
				for(int j = 0; j < YRows; j++) {
					var v1 = array[i, j];
				}
			}
		}

		public void DebugPrintZoneRangesOfGrid() {
			if(KMeansMax.Count == 0) throw new Exception("Bounds of the grid have not been calculated. You need to run grid.DetermineZoneBounds(grid), or the ADMS equivalent if you want ADMS bounds.");

			// Makes one pass for each zone bound stored in KMeansMax.
			for(int i = 0; i < KMeansMax.Count; i++) {
			}
		}

		/// <summary>
		/// Don't confuse these values with the zone values that are calculated to make the blobs!
		/// </summary>
		public void DebugPrintValuesOfGrid() {
			double[,] array = Make2DDoubleArrayFromGridParallel();
			for(int i = 0; i < XCols; i++) {
				for(int j = 0; j < YRows; j++) {
					var v1 = array[i, j];
				}
			}
		}
	}
}
