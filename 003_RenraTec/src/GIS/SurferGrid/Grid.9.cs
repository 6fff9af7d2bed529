/*
 * Produces new Grid copies rather than changing the one called on. It smooths a grid with a box
 * average, expands a sparse point list into a full row-major raster, converts units, marks two
 * null pixels with custom range values and maps zone numbers to per-zone values. Smoothing and the
 * sparse-to-full conversions share a pattern: a lookup table or 2D array is built first, and
 * Points is then rewritten or changed from it. Each method that changes values calls
 * UpdateZloAndZhi before returning, so the grid's value range matches its points.
 */
using System;
using System.Collections.Generic;
using RenraTec.Helper;
using System.Reflection;
using System.Threading.Tasks;
using System.Linq;
using RenraTec.Images;

namespace RenraTec.GIS.SurferGrid
{
	public partial class Grid
	{
		/// <summary>
		/// Returns a full-grid copy even when enabled is false, so callers always get a dense grid
		/// back.
		/// </summary>
		public Grid SmoothXByXAndExcludeZeroValues(bool enabled, double xRadius__m, double yRadius__m)
		{
			Grid smoothedGrid = this.Clone();
			// Smoothing walks neighbouring cells by index, so a sparse grid is first expanded into
			// a grid that has a point for every cell.
			if (!GridTypeFull)
			{
				smoothedGrid = this.ConvertSparseGridToFull();
			}
			if (enabled)
			{
				// Neighbours are read from this snapshot rather than from Points, so points that
				// were already smoothed don't feed into later averages.
				double[,] fullDoubleArrayGrid = smoothedGrid.Make2DDoubleArrayFromGridParallel();
				double xResolution = smoothedGrid.XResolution;
				double yResolution = smoothedGrid.YResolution;
				foreach (GridPoint p in smoothedGrid.Points)
				{
					// Null and zero centre points are left unchanged, but zero neighbours still
					// count toward the average.
					if (p.Value != smoothedGrid.floatNullValueForThisGrid && p.Value != 0)
					{
						// The half-width in cells is radius × resolution / 4, rounded to even. For
						// example, 20 m at 0.5 gives 2.5, which rounds to 2, so the window runs
						// from XPos−2 to XPos+2.
						int leftX = p.XPos - (int)Math.Abs(Math.Round(xRadius__m * xResolution / 2 / 2));
						int rightX = p.XPos + (int)Math.Abs(Math.Round(xRadius__m * xResolution / 2 / 2));
						int bottomY = p.YPos - (int)Math.Abs(Math.Round(yRadius__m * yResolution / 2 / 2));
						int topY = p.YPos + (int)Math.Abs(Math.Round(yRadius__m * yResolution / 2 / 2));
						// Near the edges the window is clipped to the grid, so border cells
						// average fewer neighbours.
						if (leftX < 0)
						{
							leftX = 0;
						}
						if (bottomY < 0)
						{
							bottomY = 0;
						}
						if (rightX > smoothedGrid.XCols - 1)
						{
							rightX = smoothedGrid.XCols - 1;
						}
						if (topY > smoothedGrid.YRows - 1)
						{
							topY = smoothedGrid.YRows - 1;
						}

						double total = 0;
						double count = 0;
						for (int x = leftX; x <= rightX; x++)
						{
							for (int y = bottomY; y <= topY; y++)
							{
								// Only null cells are excluded, which makes count the number of
								// non-null cells in the window.
								if (fullDoubleArrayGrid[x, y] != smoothedGrid.floatNullValueForThisGrid)
								{
									total = total + fullDoubleArrayGrid[x, y];
									count++;
								}
							}
						}
						p.Value = total / count;
					}
				}
			}
			smoothedGrid.UpdateZloAndZhi();
			return smoothedGrid;
		}

		public Grid ConvertSparseGridToFull()
		{
			/// This method makes a new grid containing GridPoint with null values automatically based on the existing data points in the sparse matrix. 
			/// This isn't the most effecient, but it works.
			Grid sparseGrid = this.Clone();
			// Each cell is first filled with a null-valued point, so any cell without a source
			// point stays null.
			GridPoint[,] lookupTable = new GridPoint[sparseGrid.XCols, sparseGrid.YRows];
			for (int i = 0; i < sparseGrid.XCols * sparseGrid.YRows; i++)
			{
				(double x, double y, int xPosition, int yPosition, double xPositionWithNoOffset, double yPositionWithNoOffset) = CalcXY(i, sparseGrid.XCols, sparseGrid.YRows, sparseGrid.Xlo, sparseGrid.Xhi, sparseGrid.Ylo, sparseGrid.Yhi);
				lookupTable[xPosition, yPosition] = new GridPoint(x, y, sparseGrid.floatNullValueForThisGrid, sparseGrid.floatNullValueForThisGrid, xPosition, yPosition, sparseGrid.XResolution, sparseGrid.YResolution);
			}
			// Existing points are copied in by position. If two points share a cell, the later one
			// wins.
			foreach (GridPoint p in this.Points)
			{
				GridPoint gp = lookupTable[p.XPos, p.YPos];
				gp.Value = p.Value;
				gp.Z = p.Value;
				lookupTable[p.XPos, p.YPos] = gp;
			}

			var points = new List<GridPoint>();
			sparseGrid.Points = points;
			// Points is rebuilt with y in the outer loop and x in the inner one, which gives
			// row-major order starting at row 0.
			for (int i = 0; i < sparseGrid.YRows; i++)
			{
				for (int j = 0; j < sparseGrid.XCols; j++)
				{
					sparseGrid.Points.Add(lookupTable[j, i]);
				}
			}
			sparseGrid.UpdateZloAndZhi();
			return sparseGrid;
		}

		public Grid ConvertSparseGridToEmptyFull()
		{
			/// This method makes a new grid containing GridPoint with null values automatically based on the existing data points in the sparse matrix. 
			/// This isn't the most effecient, but it works.
			Grid fullGrid = this.Clone();
			GridPoint[,] lookupTable = new GridPoint[fullGrid.XCols, fullGrid.YRows];

			TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": Allocating points.");
			// Each iteration fills the cell for one linear index, so the cells can be built in
			// parallel.
			Parallel.For(0, fullGrid.XCols * fullGrid.YRows, i =>
			{
				(double x, double y, int xPosition, int yPosition, double xPositionWithNoOffset, double yPositionWithNoOffset) = CalcXY(i, fullGrid.XCols, fullGrid.YRows, fullGrid.Xlo, fullGrid.Xhi, fullGrid.Ylo, fullGrid.Yhi);
				lookupTable[xPosition, yPosition] = new GridPoint(x, y, fullGrid.floatNullValueForThisGrid, fullGrid.floatNullValueForThisGrid, xPosition, yPosition, fullGrid.XResolution, fullGrid.YResolution);

				// Easting and northing are converted to latitude and longitude using this grid's
				// UTM zone. Every point gets GPS coordinates even though its value stays null.
				CRLatLon crll = UTMPoint_Manager.ToCRLatLon(new UTMPoint() { Northing = lookupTable[xPosition, yPosition].Y, Easting = lookupTable[xPosition, yPosition].X, ZoneNumber = this.UTMZone, ZoneLetter = this.UTMZoneLetter });
				lookupTable[xPosition, yPosition].XGPS = crll.Lon;
				lookupTable[xPosition, yPosition].YGPS = crll.Lat;
			});
			TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": Allocating points done.");

			var points = new List<GridPoint>();
			fullGrid.Points = points;
			for (int i = 0; i < fullGrid.YRows; i++)
			{
				for (int j = 0; j < fullGrid.XCols; j++)
				{
					fullGrid.Points.Add(lookupTable[j, i]);
				}
			}
			fullGrid.UpdateZloAndZhi();
			return fullGrid;
		}

		public Grid ConvertGridUnits(Grid g, string fromUnits, string toUnits)
		{
			Grid convertedUnitsGrid = g.Clone();
			// When the clone already carries toUnits, it only has GDW_units set and is returned
			// with its values unchanged.
			if (convertedUnitsGrid.Units == toUnits)
			{
				convertedUnitsGrid.GDW_units = toUnits;
				return convertedUnitsGrid;
			}
			convertedUnitsGrid.Points = new List<GridPoint>();
			foreach (GridPoint gp in g.Points)
			{
				GridPoint newGp = gp.Clone();
				// Null values are copied as they are, so the null marker is never passed to the
				// conversion.
				if (newGp.Value != convertedUnitsGrid.floatNullValueForThisGrid)
				{
					newGp.Value = UnitConversion.ConvertUnits(gp.Value, fromUnits, toUnits);
				}
				convertedUnitsGrid.Points.Add(newGp);
			}
			convertedUnitsGrid.Units = toUnits;
			convertedUnitsGrid.GDW_units = toUnits;
			return convertedUnitsGrid;
		}
		public Grid SetLowerAndUpperRangeOnGridByPixel(Grid h, double lowerRange, double upperRange)
		{
			Grid g = h.Clone();
			double[,] fullDoubleArrayGrid = g.Make2DDoubleArrayFromGridParallel();
			(int lowX, int lowY, int highX, int HighY) = GiveMeTheCoordinatesOfTwoNullPixelsInThisGrid(fullDoubleArrayGrid);
			if (lowX == int.MinValue || lowY == int.MinValue || highX == int.MinValue || HighY == int.MinValue)
			{
				throw new Exception("Could not find two null pixels in this grid to assign upper and lower range values to.");
			}
			g.customLowerPixelValue = lowerRange;
			g.customLowerPixelValueXLocation = lowX;
			g.customLowerPixelValueYLocation = lowY;
			fullDoubleArrayGrid[g.customLowerPixelValueXLocation, g.customLowerPixelValueYLocation] = lowerRange;
			g.customUpperPixelValue = upperRange;
			g.customUpperPixelValueXLocation = highX;
			g.customUpperPixelValueYLocation = HighY;
			fullDoubleArrayGrid[g.customUpperPixelValueXLocation, g.customUpperPixelValueYLocation] = upperRange;
			// The custom fields and flag record where the range values were placed.
			g.customPixelValuesSet = true;
			{
				bool sethighXlowXAlreadyChanged = false;
				bool sethighYlowYAlreadyChanged = false;
				// Points is searched from the end. The loop stops once both target positions have
				// been found and set.
				for (Int32 i = g.Points.Count - 1; i > 0; i--)
				{
					if (g.Points[i].XPos == lowX && g.Points[i].YPos == lowY)
					{
						g.Points[i].Value = lowerRange;
						sethighXlowXAlreadyChanged = true;
					}

					if (g.Points[i].XPos == highX && g.Points[i].YPos == HighY)
					{
						g.Points[i].Value = upperRange;
						sethighYlowYAlreadyChanged = true;
					}
					if (sethighXlowXAlreadyChanged & sethighYlowYAlreadyChanged)
					{
						break;
					}
				}
			}
			g.UpdateZloAndZhi();
			return g;
		}

		public (int lowX, int lowY, int highX, int HighY) GiveMeTheCoordinatesOfTwoNullPixelsInThisGrid(double[,] doubleArray)
		{
			// The first array dimension is treated as rows (y) and the second as columns (x).
			var nrows = doubleArray.GetLength(0);
			var ncols = doubleArray.GetLength(1);

			// Iterate by y, and get the first x pixel a climb down the corners and collect
			for (Int32 y = nrows - 1; y >= 0; y--)
			{
				var x = ncols - 1;
				for (; y >= 0; y--)
				{
					// Only the last column and the one before it are tested, row by row from the
					// bottom up. The x > 1 test means at least three columns are needed. The first
					// row where both cells are null is returned.
					if (x > 1 && doubleArray[y, x] == this.floatNullValueForThisGrid && doubleArray[y, x - 1] == this.floatNullValueForThisGrid)
					{
						return (y, x, y, x - 1);
					}
				}
			}

			// This is reached when no such pair exists, for example when the last two columns
			// always hold at least one non-null value.
			throw new Exception("Could not find two null pixels in this grid to assign upper and lower range values to.");
		}



		public Grid ConvertEachZoneToDefinedValue(Grid g, double[] zoneValues, string unitsForGrid)
		{
			Grid convertedGrid = g.Clone();
			foreach (GridPoint p in convertedGrid.Points)
			{
				if (p.Value != g.floatNullValueForThisGrid)
				{
					var currentZone = Grid_Manager.WhatZoneIsThisPointInByUsingKNNBounds(convertedGrid, p.Value);
					// Zone numbers start at 1, so zone 2 reads zoneValues[1].
					p.Value = zoneValues[currentZone - 1]; // convert from a zone value, to a yield value in tonnes, bu-A, etc.
				}
				else
				{
					p.Value = g.floatNullValueForThisGrid; // These are null values
				}
			}

			convertedGrid.Units = unitsForGrid;

			return convertedGrid; // And yeah, you have to return the grid, not the image, jackass.
		}


	}
}
