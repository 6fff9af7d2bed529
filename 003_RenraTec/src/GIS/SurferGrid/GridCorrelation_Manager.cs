using NLog;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace RenraTec.GIS.SurferGrid
{
	/// <summary>
	/// Grid correlation manager.
	/// https://www.geeksforgeeks.org/program-find-correlation-coefficient/
	/// LOOK -> Test: https://www.socscistatistics.com/tests/pearson/default2.aspx
	/// </summary>
	public static class GridCorrelation_Manager
	{

		/// <summary>
		/// Only cells that are non-null in both grids are used, so null markers do not distort the
		/// means.
		/// </summary>
		public static double PearsonCorrelation(Grid g1, Grid g2)
		{
			var g1Flattened = g1.Make2DDoubleArrayFromGridParallel();
			var g2Flattened = g2.Make2DDoubleArrayFromGridParallel();
			double[] sArr = FlattenArray(g1Flattened);
			double[] rArr = FlattenArray(g2Flattened);
			// Both grids must flatten to the same cell count so that index i refers to the same
			// cell in each.
			if (sArr.Length != rArr.Length)
			{
				var msg = "WELSAREX ERROR: Correlation: The Input vectors must be of the same size (i.e. both 420x2, or whatever) to perform a correlation calculation. They have different lengths of S=" + rArr.Length + " and R=" + sArr.Length;
				LogManager.GetCurrentClassLogger().Error(msg);
				throw new Exception(msg);
			}
			var n = 0;
			for (int i = 0; i < sArr.Length; i++)
			{
				if (sArr[i] != g1.floatNullValueForThisGrid && rArr[i] != g2.floatNullValueForThisGrid)
				{
					n++;
				}
			}
			var validLengthSarr = new double[n];
			var validLengthRarr = new double[n];
			var jj = 0;
			for (int i = 0; i < sArr.Length; i++)
			{
				double r = sArr[i];
				double s = rArr[i];
				if (r != g1.floatNullValueForThisGrid && s != g2.floatNullValueForThisGrid)
				{
					validLengthSarr[jj] = r;
					validLengthRarr[jj] = s;
					jj++;
				}
			}
			// Both filtered arrays are allocated with the same n, so this check always passes.
			if (validLengthSarr.Length != validLengthRarr.Length)
			{
				var msg = "WELSAREX ERROR: Correlation: The Input vectors must be of the same size (i.e. both 420x2, or whatever) to perform a correlation calculation. They have different lengths of P=" + validLengthSarr.Length + " and Q=" + validLengthRarr.Length;
				LogManager.GetCurrentClassLogger().Error(msg);
				throw new Exception(msg);
			}
			// Average throws when no cell is non-null in both grids.
			var avg1 = validLengthSarr.Average();
			var avg2 = validLengthRarr.Average();

			// Summation of AvgXA * AvgXB.
			var total = validLengthSarr.Zip(validLengthRarr, (x1, y1) => (x1 - avg1) * (y1 - avg2)).Sum();

			var sqrtXA = validLengthSarr.Sum(x => Math.Pow((x - avg1), 2));
			var sqrtXB = validLengthRarr.Sum(y => Math.Pow((y - avg2), 2));

			// Calculating correlation coefficient.
			return total / Math.Sqrt(sqrtXA * sqrtXB);
		}

		/// <summary>
		/// Fraction of cells whose values are exactly equal, with null matching null; for example 3
		/// equal cells out of 4 gives 0.75.
		/// </summary>
		public static double BinaryCorrelation(Grid g1, Grid g2)
		{
			var g1Flattened = g1.Make2DDoubleArrayFromGridParallel();
			var g2Flattened = g2.Make2DDoubleArrayFromGridParallel();
			var R = FlattenArray(g1Flattened);
			var S = FlattenArray(g2Flattened);
			// Each array of 2D Coordinates


			// Both 2D arrays must be of the same length when
			// flattened to one dimension
			if (R.Length != S.Length)
			{
				var msg = "WELSAREX ERROR: BinaryCorrelation: The Input vectors must be of the same size (i.e. both 420x2, or whatever) to perform a correlation calculation. They have different lengths of R=" + R.Length + " and S=" + S.Length;
				LogManager.GetCurrentClassLogger().Error(msg);
				throw new Exception(msg);
			}

			// Both as double as an additional step
			// If they were int they will still work but the
			// automatic data type conversion for some reason
			// gives a shitty rounded value.
			// Both are float an additional step
			double n =      0;
			double same =   0;
			double notSame= 0;

			// Calculate the number of items in each array
			for (int i = 0; i < R.Length; i++)
			{
				if (R[i] == S[i])
				{
					same++;
				}
				else
				{
					notSame++;
				}
				n++;
			}

			// Return the binary correlation results computation bitches!
			return same / n;
		}

		/// <summary>
		/// Copies in row-major order: element [i, j] goes to i * width + j.
		/// </summary>
		public static double[] FlattenArray(double[,] x)
		{
			// Up to 60% performance gain? 
			// https://www.codeproject.com/Articles/91796/Performance-issues-with-C-Multi-dimensional-Array
			int rows = x.GetLength(0);
			var width = x.GetLength(1);
			var oneDimensional = new double[width * rows];
			Parallel.For(0, rows, i =>
			{
				for (int j = 0; j < width; j++)
				{
					oneDimensional[i * width + j] = x[i, j];
				}
			});
			return oneDimensional;
		}
	}
}
