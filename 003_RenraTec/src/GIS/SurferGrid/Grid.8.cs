/*
 * Provides the analysis routines of the partial `Grid` class: MATLAB script dumps, conversion of
 * the point list into 2D lookup arrays indexed by column and row, hole filling, masked min/max
 * search, overlay or merge of a mask grid onto a copy of a grid, and box smoothing with or without
 * a mask. Most operations first turn the point list into an `[XCols, YRows]` array, converting
 * sparse grids to full beforehand, so that neighbour and window access is by index. The lookup
 * builders are the shared base for the rest. Overlay/merge splits the point list across tasks that
 * write into one shared cloned grid. Methods returning a new grid recompute its Z range with
 * `UpdateZloAndZhi` before returning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Reflection;
using System.Diagnostics;
using System.IO;
using BitFaster.Caching.Lru;
using RenraTec.Helper;
using RenraTec.GIS;

namespace RenraTec.GIS.SurferGrid
{
    public partial class Grid
    {
        /// <summary>
        /// Writes a MATLAB script that defines the column vectors X, Y and Z, one entry per cell,
        /// and then calls `plotxyz` on them. X holds column indices, Y row indices and Z cell
        /// values, all in column-major order, so entry k of each vector describes the same cell.
        /// </summary>
        public void DebugMATLABLog2DDoubleArrayFromGrid(string filename)
        {
            double[,] lookupTable = null;
            lookupTable = Make2DDoubleArrayFromGridParallel();
            using (System.IO.StreamWriter sw = System.IO.File.CreateText(filename))
            {
                // For a grid of 2 columns and 3 rows, X becomes "0 0 0 1 1 1" and Y becomes "0 1 2
                // 0 1 2"; the trailing `]'` transposes each row vector into a column vector.
                sw.WriteLine("X = [ ");
                for (int i = 0; i < this.XCols; i++)
                {
                    for (int j = 0; j < this.YRows; j++)
                    {
                        sw.Write(" " + i.ToString());
                    }

                }
                sw.WriteLine("]';");

                sw.Write("Y = [ ");
                for (int i = 0; i < this.XCols; i++)
                {
                    for (int j = 0; j < this.YRows; j++)
                    {
                        sw.Write(" " + j.ToString());
                    }

                }
                sw.WriteLine("]';");

                sw.Write("Z = [ ");
                for (int i = 0; i < this.XCols; i++)
                {
                    for (int j = 0; j < this.YRows; j++)
                    {
                        // Cells holding this grid's null value are written as 0 so that the
                        // plotted surface has no gaps. A cell that no point filled is also 0,
                        // because a new double array starts at 0.0.
                        if (lookupTable[i, j] != this.floatNullValueForThisGrid)
                        { 
                            sw.Write(" " + lookupTable[i, j].ToString());
                        } 
                        else
                        {
                            sw.Write(" " + 0.ToString());
                        }
                    }

                }
                sw.WriteLine("]';");
                // Changes the MATLAB working directory before the call, so `plotxyz` is found
                // there; the output file name without its extension is passed as the fourth
                // argument.
                sw.WriteLine("cd c:");
                sw.WriteLine(@"cd \G\Data-Dalvoria\MATLAB\");
                sw.WriteLine("plotxyz(X,Y,Z,'"+Path.GetFileNameWithoutExtension(filename)+"');");

            }
        }//end DebugMATLABLog2DDoubleArrayFromGrid
        /// <summary>
        /// Writes a MATLAB script that builds one matrix of all cell values and shows it with
        /// `surf`, then `view(2)` turns it into a top-down view. Null cells are written as -5, so
        /// they are drawn at a fixed low level instead of being left out.
        /// </summary>
        public void DebugMATLABLog2DDoubleArrayFromGridMeshView(string filename)
        {
            double[,] lookupTable = null;
            lookupTable = Make2DDoubleArrayFromGridParallel();
            using (System.IO.StreamWriter sw = System.IO.File.CreateText(filename))
            {
                sw.Write("Mesh = [ ");
                for (int i = 0; i < this.XCols; i++)
                {
                    for (int j = 0; j < this.YRows; j++)
                    {
                        if (lookupTable[i, j] != this.floatNullValueForThisGrid)
                        {
                            sw.Write(" " + lookupTable[i, j].ToString());
                        }
                        else
                        {
                            sw.Write(" " + (-5).ToString());
                        }
                    }
                    // Each outer pass over a column ends with ";", so each grid column becomes one
                    // matrix row. The resulting literal is XCols by YRows.
                    sw.WriteLine(";");
                }
                // Transposes the XCols-by-YRows literal to YRows by XCols, so matrix rows match
                // grid rows in the surface plot.
                sw.WriteLine("]';");
                sw.WriteLine("figure;");
                sw.WriteLine("surf(Mesh, 'EdgeColor', 'None');");
                sw.WriteLine("view(2);");
            }
        }//end DebugMATLABLog2DDoubleArrayFromGridMeshView

        public void DebugPrint2DDoubleArrayFromGridMeshView()
        {
            double[,] lookupTable = null;
            lookupTable = Make2DDoubleArrayFromGridParallel();
            for (int i = 0; i < this.XCols; i++)
            {
                for (int j=0;j< this.YRows;j++ )
                {
                    double temp = lookupTable[i, j];
                    if (temp != this.floatNullValueForThisGrid)
                    {
                        //do nothing
                    }
                }
            }
        }//end DebugPrint2DDoubleArrayFromGridMeshView

        /// <summary>
        /// Builds a `[XCols, YRows]` array of values from the point list, with each point's value
        /// stored at its `XPos`/`YPos`. Cells that no point covers keep the default 0.0. The null
        /// value stays as it is, and callers compare against `floatNullValueForThisGrid`
        /// themselves.
        /// </summary>
        public double[,] Make2DDoubleArrayFromGridParallel()
        {
            Grid g;
            // A sparse grid is first converted to a full copy, so the array is sized and filled
            // from that copy; `this` is not modified.
            if(this.GridTypeSparse)
            {
                g = this.ConvertSparseGridToFull();

            }
            else
            {
                g = this;
            }
            double[,] lookupTable = new double[g.XCols, g.YRows];
            // The points are written in parallel without locks. This works because each point
            // targets its own cell. If two points share a position, whichever write happens last
            // is kept, in no fixed order.
            Parallel.ForEach(g.Points, p =>
            {
                lookupTable[p.XPos, p.YPos] = p.Value;

            });
            return lookupTable;
        }

        /// <summary>
        /// Returns an array of the grid's dimensions in which every cell is 0. The loop writes 0 at
        /// each point's position, which matches the default that uncovered cells already have.
        /// </summary>
        public double[,] Make2DDoubleArrayFromGridParallelWithZeroAsDefaultValue()
        {
            Grid g;
            if (this.GridTypeSparse)
            {
                g = this.ConvertSparseGridToFull();

            }
            else
            {
                g = this;
            }
            double[,] lookupTable = new double[g.XCols, g.YRows];
            Parallel.ForEach(g.Points, p =>
            {
                lookupTable[p.XPos, p.YPos] = 0;

            });
            return lookupTable;
        }

        /// <summary>
        /// Builds a `[XCols, YRows]` array that holds the grid's own `GridPoint` objects, so
        /// changing a value through the array changes the point in the list it came from. For a
        /// sparse grid, the objects come from the converted full copy instead. Cells that no point
        /// covers stay null.
        /// </summary>
        public GridPoint[,] Make2DPointArrayByReferenceFromGridParallel()
        {
            Grid g;
            if (this.GridTypeSparse)
            {
                g = this.ConvertSparseGridToFull();
            }
            else
            {
                g = this;
            }
            GridPoint[,] lookupTable = new GridPoint[g.XCols, g.YRows];
            Parallel.ForEach(g.Points, p =>
            {
                lookupTable[p.XPos, p.YPos] = p;
            });
            return lookupTable;
        }

        /// <summary>
        /// Same layout as the by-reference builder, but each cell holds the result of `p.Clone()`,
        /// so edits made through the array act on those clones and not on the grid's point list.
        /// </summary>
        public GridPoint[,] Make2DPointArrayByCloneFromGridParallel()
        {
            Grid g;
            if (this.GridTypeSparse)
            {
                g = this.ConvertSparseGridToFull();
            }
            else
            {
                g = this;
            }
            GridPoint[,] lookupTable = new GridPoint[g.XCols, g.YRows];
            Parallel.ForEach(g.Points, p =>
            {
                lookupTable[p.XPos, p.YPos] = p.Clone();
            });
            return lookupTable;
        }

        /// <summary>
        /// Clone-based lookup for a grid other than `this`. The clone of `gg` is used as it is when
        /// it is already full. Otherwise the converted full copy of `gg` is used, and that copy is
        /// built from `gg` itself rather than from the clone.
        /// </summary>
        public GridPoint[,] Make2DPointArrayByCloneFromGridParallel(Grid gg)
        {
            Grid g = gg.Clone();
            if (g.GridTypeSparse)
            {
                g = gg.ConvertSparseGridToFull();
            }
            GridPoint[,] lookupTable = new GridPoint[g.XCols, g.YRows];
            Parallel.ForEach(g.Points, p =>
            {
                lookupTable[p.XPos, p.YPos] = p.Clone();
            });
            return lookupTable;
        }

        /// <summary>
        /// Sequential by-reference lookup that uses `this` directly, without any sparse-to-full
        /// conversion. The array is sized by `XCols`/`YRows`, and cells without a point stay null.
        /// </summary>
        public GridPoint[,] Make2DPointArrayByReferenceFromGrid()
        {
            GridPoint[,] lookupTable = new GridPoint[this.XCols, this.YRows];
            foreach (GridPoint p in this.Points)
            {
                lookupTable[p.XPos, p.YPos] = p;
            }
            return lookupTable;
        }
        /// <summary>
        /// Sequential counterpart of the clone-based lookup. It does no sparse conversion, and each
        /// cell gets `p.Clone()` of the point at that position.
        /// </summary>
        public GridPoint[,] Make2DPointArrayByCloneFromGrid()
        {
            GridPoint[,] lookupTable = new GridPoint[this.XCols, this.YRows];
            foreach (GridPoint p in this.Points)
            {
                lookupTable[p.XPos, p.YPos] = p.Clone();
            }
            return lookupTable;
        }

        /// <summary>
        /// Fills empty cells (null in the lookup) from their four direct neighbours. Neighbours are
        /// always read from `lookupTableIn`, so a cell filled in this pass never feeds another cell
        /// in the same pass. Priority: the mean of all four; otherwise the mean of the cells above
        /// and below (y±1); otherwise the mean of the cells left and right (x±1). Anything else
        /// stays empty. Worked case: left 2, right 4, y-1 6, y+1 8 gives 20/4 = 5; with only y±1 it
        /// gives (6+8)/2 = 7.
        /// </summary>
        public void AverageInSinglePointsOrSingleLines()
        {
            GridPoint[,] lookupTableIn = this.Make2DPointArrayByReferenceFromGridParallel();
            // A second, separate array built over the same point objects receives the new points.
            // This keeps the read table unchanged while holes are filled.
            GridPoint[,] lookupTableOut = this.Make2DPointArrayByReferenceFromGridParallel();
            bool gridNeedsToBeUpdated = false;
            for (int x = 0; x < this.XCols; x++) //each column
            {
                for (int y = 0; y < this.YRows; y++) //each row
                {
                    if (lookupTableIn[x, y]==null)
                    {
                        int yPrev = 0;
                        int  yNext = 0;
                        int xPrev= 0;
                        int xNext= 0;
                        GridPoint p1 = null;
                        GridPoint p2 = null;
                        // set the previous and next y positions
                        yPrev = y - 1;
                        yNext = y + 1;
                        xPrev = x - 1;
                        xNext = x + 1;
                        //get points before and after row
                        if (x > 0)
                        {
                            GridPoint p3 = lookupTableIn[xPrev,y];
                            p2 = p3;
                        }
                        else
                        {
                            p2 = null;
                        }
                        // A neighbour index outside the grid counts as missing. So a corner cell,
                        // which lacks one x neighbour and one y neighbour, can never be filled.
                        if (xNext < this.XCols)
                        {
                            GridPoint p4 = lookupTableIn[xNext, y];
                            p1 = p4;
                        }
                        else
                        {
                            p1 = null;
                        }

                        //get points before and after column
                        GridPoint p1X = null;
                        GridPoint p2X = null;
                        if (yNext < this.YRows)
                        {
                            GridPoint p3X = lookupTableIn[x, yNext];
                            p1X = p3X;
                        }
                        else
                        {
                            p1X = null;
                        }
                        if (y > 0)
                        {
                            GridPoint p4X = lookupTableIn[x, yPrev];
                            p2X = p4X;
                        }
                        else
                        {
                            p2X = null;
                        }
                        if (p1X != null && p2X != null && p1 != null && p2 != null) //if all points are there
                        {
                            lookupTableOut[x, y] = new GridPoint();
                            lookupTableOut[x,y].XPos = x;
                            lookupTableOut[x, y].YPos = y;
                            // Neighbour values are used as stored. The new point gets only
                            // position and value set on a fresh `GridPoint`; its other fields keep
                            // their defaults.
                            lookupTableOut[x, y].Value = (p1X.Value + p2X.Value + p2.Value + p1.Value) / 4.0;
                            gridNeedsToBeUpdated = true;
                        }

                        
                        else if (p1X != null && p2X != null) //if column ones are there but not row ones
                        {
                            GridPoint p5X = new GridPoint();
                            lookupTableOut[x, y] = p5X;
                            lookupTableOut[x,y].XPos = x;
                            lookupTableOut[x, y].YPos = y;
                            lookupTableOut[x, y].Value = (p1X.Value + p2X.Value) / 2.0;
                            gridNeedsToBeUpdated = true;

                        }
                        else if (p1 != null && p2 != null) //if rows ones are there but not column ones
                        {
                            GridPoint p5 = new GridPoint();
                            lookupTableOut[x, y] = p5;
                            lookupTableOut[x,y].XPos = x;
                            lookupTableOut[x, y].YPos = y;
                            lookupTableOut[x, y].Value = (p1.Value + p2.Value) / 2.0;
                            gridNeedsToBeUpdated = true;
                        }
                    }//end if not in position (x,y)
                }//end for each y position
            }//end for each x position
            // The point list is rebuilt only when at least one cell was filled. The new list is in
            // row-major order (y outer, x inner) and leaves out every cell that is still null.
            if(gridNeedsToBeUpdated)
            {
                this.Points = new List<GridPoint>();
                for (int y = 0; y < this.YRows; y++) //each row
                {
                    for (int x = 0; x < this.XCols; x++) //each column
                    {
                        if(lookupTableOut[x,y]!=null)
                        { 
                            this.Points.Add(lookupTableOut[x, y]);
                        }
                    }
                }
            }
        }//end AverageInSinglePointsOrSingleLines
        
        /// <summary>
        /// Returns true when every point in the list holds `maskedGrid`'s null value, comparing
        /// exactly. An empty list also returns true.
        /// </summary>
        public bool areAllOfTheListedPointsNullValues(List<GridPoint> listPoints, Grid maskedGrid)
        {
            bool areAllTheSame = true;
            foreach (GridPoint p in listPoints)
            {
                if (p.Value != maskedGrid.floatNullValueForThisGrid)
                {
                    areAllTheSame = false;
                }
            }
            return areAllTheSame;

        }//end areAllOfTheListedPointsNullValues

        /// <summary>
        /// Overload that requires the two grids to have exactly the same column and row counts
        /// (drift 0).
        /// </summary>
        public double FindSmallestValueWithinMask(Grid mainGrid, Grid maskGrid)
        {
            return FindSmallestValueWithinMask(mainGrid, maskGrid, 0);
        }//end FindSmallestValueWithinMask

        public double FindLargestValueWithinMask(Grid mainGrid, Grid maskGrid)
        {
            return FindLargestValueWithinMask(mainGrid, maskGrid,0);
        }//end FindLargestValueWithinMask
        /// <summary>
        /// Returns the smaller of two ints; on a tie it returns `y`, which is the same value.
        /// </summary>
        public int minimum(int x, int y)
        {
            if(x<y)
            {
                return x;
            }
            return y;
        }
        /// <summary>
        /// Finds the smallest main-grid value over cells where neither the mask nor the main grid
        /// holds its null value. The mask's values only decide which cells count. The column and
        /// row counts may each differ by up to `allowableDriftInPixels`; otherwise it throws.
        /// </summary>
        public double FindSmallestValueWithinMask(Grid mainGrid, Grid maskGrid,
            int allowableDriftInPixels)
        {
            if (!AreDimensionsOfTheseGridsAreTheSame(mainGrid, maskGrid, allowableDriftInPixels))
            {
                throw new Exception("Error 9T5ARPtZaV467GoEr3t5: Dimensions of the two grids are not the same: main is(" + mainGrid.XCols.ToString() +
                                    "," + mainGrid.YRows.ToString() + ") and mask is (" + maskGrid.XCols.ToString() + "," + maskGrid.YRows.ToString() + ")," +
                                    " so mask should not be applied here.");
            }

            // Stays `double.MaxValue` and is returned as such when no cell qualifies, so callers
            // must check for that result.
            double minValue= double.MaxValue;
            // make 2D matrix of values based on current layer

            double[,] lookupTable = mainGrid.Make2DDoubleArrayFromGridParallel(); //lookup table of the main grid
            double[,] lookupTableMask = maskGrid.Make2DDoubleArrayFromGridParallel(); //lookup table of the masking grid

            // Only the overlap of the two grids is scanned. For example, a main grid of 100×80 and
            // a mask of 102×79 with drift 2 pass the check, and 100 columns by 79 rows are
            // visited.
            for (int yy = 0; yy < minimum(mainGrid.YRows, maskGrid.YRows); yy++)
            {
                for (int xx = 0; xx < minimum(mainGrid.XCols, maskGrid.XCols); xx++)
                {
                    // Cells no point filled are 0.0 in both arrays and are judged by
                    // `IsNullValueForThisGrid` like any stored value.
                    if (!maskGrid.IsNullValueForThisGrid(lookupTableMask[xx, yy]) &&
                            !mainGrid.IsNullValueForThisGrid(lookupTable[xx, yy]))
                    {
                        if (lookupTable[xx, yy] < minValue)
                        {
                            minValue = lookupTable[xx, yy];
                        }
                    }
                }
            }

            return (minValue);
        }//end FindSmallestValueWithinMask

        /// <summary>
        /// Mirror of the smallest-value search, using `&gt;` and a start of `double.MinValue`. It
        /// returns `double.MinValue` when no cell is valid in both grids.
        /// </summary>
        public double FindLargestValueWithinMask(Grid mainGrid, Grid maskGrid,
            int allowableDriftInPixels)
        {
            if (!AreDimensionsOfTheseGridsAreTheSame(mainGrid, maskGrid, allowableDriftInPixels))
            {
                throw new Exception("Error W6v6R4EnMmlrl7N9CN: Dimensions of the two grids are not the same: main is(" + mainGrid.XCols.ToString() +
                                    "," + mainGrid.YRows.ToString() + ") and mask is (" + maskGrid.XCols.ToString() + "," + maskGrid.YRows.ToString() + ")," +
                                    " so mask should not be applied here.");
            }

            double maxValue = double.MinValue;
            // make 2D matrix of values based on current layer

            double[,] lookupTable = mainGrid.Make2DDoubleArrayFromGridParallel(); //lookup table of the main grid
            double[,] lookupTableMask = maskGrid.Make2DDoubleArrayFromGridParallel(); //lookup table of the masking grid

            for(int yy=0;yy< minimum(mainGrid.YRows, maskGrid.YRows);yy++)
            { 
                for (int xx=0;xx< minimum(mainGrid.XCols, maskGrid.XCols);xx++)
                    { 
                    if (!maskGrid.IsNullValueForThisGrid(lookupTableMask[xx, yy]) &&
                            !mainGrid.IsNullValueForThisGrid(lookupTable[xx, yy]))
                    {
                        if (lookupTable[xx, yy] > maxValue)
                        {
                            maxValue = lookupTable[xx, yy];
                        }
                    }
                }
            }

            return (maxValue);
        }//end FindLargestValueWithinMask

        /// <summary>
        /// Returns a clone of `originalGrid`. When `enabled`, the clone's points are overwritten
        /// ("overlay") or blended ("merge") with the mask value found at each point's location.
        /// When `enabled` is false, the clone is returned unchanged. It throws when
        /// `Grid_Manager.OverlapsWith` reports that the grids do not overlap.
        /// </summary>
        public Grid OverlayOrMergeGridOntoAnother(Grid originalGrid, Grid gridMaskIn, 
            bool enabled, bool overlayNullValuesInOriginal,
            string overlayOrMergeOperation, double originalWeight, double maskWeight, bool twoLayerMerge)
        {
            Grid g3 = originalGrid.Clone();
            if (enabled)
            {
                if (!Grid_Manager.OverlapsWith(originalGrid, gridMaskIn))
                {
                    throw new Exception("Error w4TS29yVV9UPwJnAgg: Two grids do not overlap. Original grid is " + originalGrid.Xlo.ToString() + "," + originalGrid.Ylo.ToString() +
                        " to " + originalGrid.Xhi.ToString() + "," + originalGrid.Yhi.ToString() +
                        "\nand masking grid is\n" + gridMaskIn.Xlo.ToString() + "," + gridMaskIn.Ylo.ToString() + " to " + gridMaskIn.Xhi.ToString() + "," + gridMaskIn.Yhi.ToString());

                }


                Grid gridMask = gridMaskIn;
                // The mask must be full before its lookup is built, because `FindPointIn2DArray`
                // locates mask cells by index from the lookup's corner cell.
                if (!gridMask.GridTypeFull)
                {
                    gridMask = gridMaskIn.ConvertSparseGridToFull();
                }
                // WORKING MultiThreading>>
                int numLogicalProcessors = 1;
                // The mask lookup holds clones, so the workers read mask values without touching
                // the mask grid's own points.
                GridPoint[,] lookupTableOfMaskGrid = Make2DPointArrayByCloneFromGridParallel(gridMask);

                List<Task> tasks = new List<Task>();
                for (int i = 1; i <= numLogicalProcessors; i++)
                {
                    if (i <= numLogicalProcessors) //this ensures that no more than the logical processors of work is given to the computer.
                    {
                        // Copying the loop counter into a variable declared inside the loop gives
                        // each task lambda its own thread number. Capturing `i` directly would let
                        // every task see its final value.
                        int j = 0;
                        j = i;
                        Task t = Task.Factory.StartNew(() => {
                            OverlayOrMerge(g3, gridMask, j, numLogicalProcessors, overlayNullValuesInOriginal, lookupTableOfMaskGrid,
                            overlayOrMergeOperation, originalWeight, maskWeight, twoLayerMerge);
                        });
                        tasks.Add(t);
                    }
                }
                // Blocks until all workers have updated `g3`'s points. An exception thrown in a
                // worker surfaces here wrapped in an `AggregateException`.
                Task.WaitAll(tasks.ToArray());
                // The Z range is recomputed only after all workers finish, because the point
                // values change during the tasks.
                g3.UpdateZloAndZhi();
                // END WORKING MultiThreading<<

            }
            return g3;

        }//end OverlayOrMergeGridOntoAnother

        /// <summary>
        /// Same flow as `OverlayOrMergeGridOntoAnother`. In addition, a `Stopwatch` times the mask
        /// conversion, the lookup build and the tasks, and the elapsed milliseconds are written to
        /// the debug output.
        /// </summary>
        public Grid OverlayOrMerge(Grid originalGrid, Grid gridMaskIn, 
            bool enabled, bool overlayNullValuesInOriginal,
            string overlayOrMergeOperation, double originalWeight, double maskWeight, bool twoLayerMerge)
        {
            Grid g3 = originalGrid.Clone();
            if (enabled)
            {
                if (!Grid_Manager.OverlapsWith(originalGrid, gridMaskIn))
                {
                    throw new Exception("Error KXTjGekt68wXR47D94: Two grids do not overlap. Original grid is " + originalGrid.Xlo.ToString() + "," + originalGrid.Ylo.ToString() +
                        " to " + originalGrid.Xhi.ToString() + "," + originalGrid.Yhi.ToString() +
                        "\nand masking grid is\n" + gridMaskIn.Xlo.ToString() + "," + gridMaskIn.Ylo.ToString() + " to " + gridMaskIn.Xhi.ToString() + "," + gridMaskIn.Yhi.ToString());

                }
                

                Grid gridMask = gridMaskIn;
                if (!gridMask.GridTypeFull)
                {
                    gridMask = gridMaskIn.ConvertSparseGridToFull();
                }
               // WORKING MultiThreading>>
    int numLogicalProcessors = 1;
    // Timing starts after the mask conversion check, so the logged figure covers the lookup build
    // and the worker tasks.
    Stopwatch s2 = Stopwatch.StartNew();

                GridPoint[,] lookupTableOfMaskGrid = Make2DPointArrayByCloneFromGridParallel(gridMask);


            List<Task> tasks = new List<Task>();
            for (int i = 1; i <= numLogicalProcessors; i++)
            { 
                    if (i <= numLogicalProcessors) //this ensures that no more than the logical processors of work is given to the computer.
                    {
                        int j = 0;
                        j = i;
                        Task t = Task.Factory.StartNew(() => {
                                OverlayOrMerge(g3, gridMask, j, numLogicalProcessors, overlayNullValuesInOriginal, lookupTableOfMaskGrid,
                                overlayOrMergeOperation, originalWeight, maskWeight, twoLayerMerge);
                         });
                         tasks.Add(t);
                    }
                }
                System.Diagnostics.Debug.WriteLine("Waiting for "+tasks.Count().ToString()+" tasks to finish");
                Task.WaitAll(tasks.ToArray());
                s2.Stop();

                
                long l1 = s2.ElapsedMilliseconds;
                System.Diagnostics.Debug.WriteLine(System.Convert.ToString(l1));
                g3.UpdateZloAndZhi();


                // END WORKING MultiThreading<<

            }
            return g3;

        }//end OverlayOrMerge
        /// <summary>
        /// Worker that updates a contiguous slice of `originalGrid.Points` in place. Thread numbers
        /// are 1-based. Each point is matched to at most one mask point by location, and the mask
        /// value is then applied according to `overlayOrMergeOperation`. Points without a mask
        /// match are left unchanged, or set to null when `twoLayerMergeOnly` is true.
        /// </summary>
        public void OverlayOrMerge(Grid originalGrid, Grid maskGrid, int threadNum,
            int numLogicalProcessors, bool overlayNullValuesInOriginal, GridPoint[,] lookupTable,
            string overlayOrMergeOperation, double originalWeight, double maskWeight, bool twoLayerMergeOnly)
        {
            int thisStartX = 0;
            int thisEndX = originalGrid.XCols;
            int numberTotalPoints = originalGrid.Points.Count();
            // Slicing example: with 10 points and 3 threads, `pointsPerThread` is 3. Thread 1
            // takes 0–2, thread 2 takes 3–5, and the last thread takes 6–9, absorbing the
            // remainder. With one thread it covers 0 to `Count`-1.
            int pointsPerThread = numberTotalPoints / numLogicalProcessors;
            int startPointNum = (threadNum - 1) * pointsPerThread;
            int endPointNum = 0;
            // The weights are percentages. With `originalWeight` 70 and `maskWeight` 30, a merged
            // value is 0.7·original + 0.3·mask. The weights are not normalised, so weights that do
            // not add up to 100 scale the result.
            double originalWeightsFactoredOut = originalWeight * 0.01; //factor it out by 100
            double maskWeightFactoredOut = maskWeight * 0.01;
            //the last thread runs up to the last point
            if (threadNum == numLogicalProcessors)
            {
                endPointNum = numberTotalPoints - 1;
            }
            else
            {
                endPointNum = (threadNum * pointsPerThread) - 1;
            }

                int countTotal = 0;
                int countNULLValues = 0;
                int countGridIsNull = 0;
                int countPointIsNull = 0;
                int countPointInGrid = 0;
                for (int i = startPointNum; i <= endPointNum; i++)//each grid point
                {
                    GridPoint p = originalGrid.Points[i];
                    countTotal++;
                    // Points already holding the null value are skipped unless
                    // `overlayNullValuesInOriginal` is set. When it is set, a merge blends the
                    // null value itself as a number.
                    if (p.Value == originalGrid.floatNullValueForThisGrid && !overlayNullValuesInOriginal)
                    {
                        countNULLValues++;
                    }
                    else //if the mask is active, but we should overlay values even if there are null values in the original/mask grid
                    {
                        countPointInGrid++;
                        List<GridPoint> foundPoints = FindPointIn2DArray(p, maskGrid, lookupTable);
                        if (foundPoints.Count() > 0) //this means that a grid point has been found at this position
                        {
                            // The result is NaN when the found mask point holds the mask's null
                            // value (0/0 in `CalcWAMergeOrOverlay`), and the NaN checks below
                            // depend on this.
                            double weightedAverage = CalcWAMergeOrOverlay(p, foundPoints, maskGrid);
                            //if we are merging the value below into the grid
                            if (overlayOrMergeOperation == "overlay")
                            {
                                if (!double.IsNaN(weightedAverage))
                                {
                                    countGridIsNull++;
                                    p.Value = weightedAverage; //the new value
                                }

                                else
                                {
                                    //do nothing
                                }
                            }
                            else if (overlayOrMergeOperation == "merge")
                            {
                                if (!double.IsNaN(weightedAverage))
                                {
                                    countGridIsNull++;
                                    // Example: original 10, mask 20, weights 50/50 gives 10·0.5 +
                                    // 20·0.5 = 15.
                                    p.Value = ((p.Value * (originalWeightsFactoredOut)) + (weightedAverage * (maskWeightFactoredOut))); //the new value
                                }
                                else if((twoLayerMergeOnly))
                                {
                                    p.Value= originalGrid.floatNullValueForThisGrid;
                                }
                                else
                                {
                                    //do nothing
                                }

                            }
                            else
                            {
                                // The error is logged through NLog before it is thrown, so it is
                                // recorded even when the caller only sees the task's
                                // `AggregateException`.
                                string errorString = "WELSAREX ERROR: OverlayOrMerge: The operation on MergeOrOverlay is not correct. Should be 'merge' or 'overlay'."; 
                                NLog.LogManager.GetCurrentClassLogger().Error(errorString);
                                throw new Exception(errorString);
                            }
                    }
                        else //we did not find a point in the list for a mask
                        {
                            // Outside the mask's extent, two-layer mode also nulls the point,
                            // while other modes keep the original value.
                            if (twoLayerMergeOnly)
                            {
                                p.Value = originalGrid.floatNullValueForThisGrid;
                            }
                            else
                            {
                                countPointIsNull++;
                            }
                        }

                    }//end if value is not null



            }
        }//end OverlayOrMerge

        /// <summary>
        /// Returns the plain mean of the non-null values in `myPoints`, compared against `g`'s null
        /// value. Despite the name, no weights are applied. For example, values 4, null and 6 give
        /// 10/2 = 5.
        /// </summary>
        public double CalcWAMergeOrOverlay(GridPoint p, List<GridPoint> myPoints, Grid g)
        {
            double weightedMeanSoFar = 0;
            double totalWeightedMeanSoFar = 0;
            int countTotalPoints = myPoints.Count();
            foreach (GridPoint pt in myPoints)
            {
                if (pt.Value != g.floatNullValueForThisGrid)
                {
                    weightedMeanSoFar = weightedMeanSoFar + pt.Value;
                    totalWeightedMeanSoFar++;
                }
            }
            // When the list is empty or every value is null, this computes 0.0/0.0 and returns NaN
            // rather than throwing.
            return (weightedMeanSoFar / totalWeightedMeanSoFar);
        }//end of calcWAMergeOrOverlay

    /// <summary>
    /// Strict overload: the column and row counts must match exactly.
    /// </summary>
    public bool AreDimensionsOfTheseGridsAreTheSame(Grid g1, Grid g2)
    {
        return AreDimensionsOfTheseGridsAreTheSame(g1, g2, 0);
    }//end AreDimensionsOfTheseGridsAreTheSame
    /// <summary>
    /// Compares only cell counts, not extents or resolution. With drift 2, grids of 100×80 and
    /// 98×82 pass, and 100×80 against 97×80 fails.
    /// </summary>
    public bool AreDimensionsOfTheseGridsAreTheSame(Grid g1, Grid g2, int allowableDriftInPixels)
    {

        if(Math.Abs(g1.XCols- g2.XCols)  <= allowableDriftInPixels 
            && Math.Abs(g1.YRows-g2.YRows)<= allowableDriftInPixels)
        {
            return true;
        }
            else
{
            return false;
        }
    }//end AreDimensionsOfTheseGridsAreTheSame

        /// <summary>
        /// Box-smooths only the points whose location falls on a non-null mask cell. Points outside
        /// the mask, points on null mask cells and null points are copied through unchanged. Each
        /// smoothed point gets the mean of the non-null values in a window around it, or the null
        /// value when the window has none. It throws when the grids do not overlap.
        /// </summary>
        public Grid MaskedXByXSmooth(bool enabled, Grid maskGrid, double xRadius__m, double yRadius__m)
        {
            Grid outputGrid = this.Clone();
            Grid g2 = this.Clone();
            if (enabled)
            {
                if (!this.GridTypeFull) //if this grid is sparse, then convert it to full first
                {
                    outputGrid = this.ConvertSparseGridToFull();
                }


                if (!Grid_Manager.OverlapsWith(outputGrid, maskGrid))
                {
                    throw new Exception("Warning: Two grids do not overlap. Original grid is " + outputGrid.Xlo.ToString() + "," + outputGrid.Ylo.ToString() +
                        " to " + outputGrid.Xhi.ToString() + "," + outputGrid.Yhi.ToString() +
                        "\nand masking grid is\n" + maskGrid.Xlo.ToString() + "," + maskGrid.Ylo.ToString() + " to " + maskGrid.Xhi.ToString() + "," + maskGrid.Yhi.ToString());
                }

                // The mask lookup is built by reference, and `FindPointIn2DArray` uses its cell
                // [0,0] as the origin, so that cell must be occupied.
                GridPoint[,] lookupTable = maskGrid.Make2DPointArrayByReferenceFromGridParallel();
                GridPoint[,] lookupTable2 = g2.Make2DPointArrayByReferenceFromGridParallel();

                // The output list is rebuilt from `g2`'s points, so the output holds `g2`'s point
                // objects, and the smoothed values are written into those same objects.
                outputGrid.Points = new List<GridPoint>();
                foreach (GridPoint p in g2.Points)
                {
                    if (p.Value != g2.floatNullValueForThisGrid)
                    {
                        // a way to speed up the search for the
                        List<GridPoint> listOfPointsFound = FindPointIn2DArray(p, maskGrid, lookupTable);
                        if (listOfPointsFound.Count == 0)
                        {
                            outputGrid.Points.Add(p);
                        }
                        else if (areAllOfTheListedPointsNullValues(listOfPointsFound, maskGrid))
                        {
                            // A mask match whose value is null leaves the point as it is.
                            p.Value = p.Value;
                            outputGrid.Points.Add(p);
                        }
                        else
                        {
                            // The half-width in cells is round(radius × resolution / 4), and the
                            // window is clamped to the grid below. For example, radius 20 and
                            // resolution 1 give 5, so the window spans 11×11 cells. `Math.Round`
                            // rounds halves to even, so 2.5 becomes 2.
                            int thisStartX = p.XPos - (int)Math.Abs(Math.Round(xRadius__m * g2.XResolution/(double)2.0/(double)2.0));
                            int thisEndX = p.XPos + (int)Math.Abs(Math.Round(xRadius__m * g2.XResolution / (double)2.0 / (double)2.0));
                            int thisStartY = p.YPos - (int)Math.Abs(Math.Round(yRadius__m * g2.YResolution / (double)2.0 / (double)2.0));
                            int thisEndY = p.YPos + (int)Math.Abs(Math.Round(yRadius__m * g2.YResolution / (double)2.0 / (double)2.0));
                            if (thisStartX < 0)
                            {
                                thisStartX = 0;
                            }
                            if (thisStartY < 0)
                            {
                                thisStartY = 0;
                            }
                            if (thisEndX > g2.XCols - 1)
                            {
                                thisEndX = g2.XCols - 1;
                            }
                            if (thisEndY > g2.YRows - 1)
                            {
                                thisEndY = g2.YRows - 1;
                            }
                            double sum = 0;
                            double weights = 0;
                            for (int x = thisStartX; x <= thisEndX; x++)
                            {
                                for (int y = thisStartY; y <= thisEndY; y++)
                                {



                                    // Window cells are read through `lookupTable2`, so every cell
                                    // in the clamped window needs a point there; an empty cell
                                    // would throw on `.Value`.
                                    if (lookupTable2[x, y].Value != g2.floatNullValueForThisGrid)
                                    {
                                        sum = sum + (lookupTable2[x, y].Value);
                                        weights++;
                                    }
                                }
                            }


                            // A window containing only null values gives the point the null value
                            // instead of dividing by zero.
                            if (weights == 0)
                            {
                                p.Value = g2.floatNullValueForThisGrid;
                                outputGrid.Points.Add(p);
                            }
                            else
                            {
                                p.Value = (sum / weights);
                                outputGrid.Points.Add(p);
                            }


                        }
                    }
                    else
                    {
                        outputGrid.Points.Add(p);
                    }


                }
            }

            outputGrid.UpdateZloAndZhi();
            return outputGrid;

        }//end MaskedXByXSmooth

        /// <summary>
        /// Maps `p`'s map coordinates to a cell of `lookupTable`. The cell index is the offset from
        /// the corner cell [0,0] divided by `g`'s resolution and rounded. The cell is returned only
        /// if `p` lies inside that cell's ±`XRadius`/`YRadius` box. The result is either empty or a
        /// single point.
        /// </summary>
        public List<GridPoint> FindPointIn2DArray(GridPoint p, Grid g, GridPoint[,] lookupTable)
        {
            List<GridPoint> returnGridPoints = new List<GridPoint>();
            int xLength = lookupTable.GetLength(0);
            int yLength = lookupTable.GetLength(1);
            // Cell [0,0] serves as the origin. Columns grow with X, and rows grow as Y falls below
            // the origin's Y.
            GridPoint first = lookupTable[0, 0];
            GridPoint last = lookupTable[xLength - 1, yLength - 1];

            double totalWidth = p.X - first.X;
            double totalHeight = first.Y - p.Y;

            int xPos = 0;
            int yPos = 0;


            // Example: origin at (1000, 5000), resolution 10, `p` at (1034, 4978) gives xPos
            // round(3.4) = 3 and yPos round(2.2) = 2. Because of `Math.Abs`, offsets on the far
            // side of the origin map to the same indices as offsets on the near side.
            xPos = System.Convert.ToInt32(Math.Round(Math.Abs(totalWidth / g.XResolution)));

            yPos = System.Convert.ToInt32(Math.Round(Math.Abs(totalHeight / g.YResolution)));

            // Indices past the array end mean `p` is outside the lookup's extent, so an empty list
            // is returned instead of an index error.
            if (yPos >= yLength)
            {
                return (returnGridPoints); //since point is out of bounds
            }
            if (xPos >= xLength)
            {
                return (returnGridPoints); //since point is out of bounds
            }

            GridPoint gp = lookupTable[xPos, yPos];

            double gpX = gp.X;
            double gpY = gp.Y;

            // The radii are taken as absolute values, so their sign does not flip the bounds. The
            // radii are assumed to be half a cell in size.
            double gpXlo = gp.X - Math.Abs(gp.XRadius);
            double gpXhi = gp.X + Math.Abs(gp.XRadius);
            double gpYlo = gp.Y - Math.Abs(gp.YRadius);
            double gpYhi = gp.Y + Math.Abs(gp.YRadius);

            // The bounds test includes its edges, so a point exactly on a cell border still
            // matches the cell chosen by rounding.
            if (IsPointWithinBounds(gpXlo, gpXhi, gpYlo, gpYhi, p.X, p.Y))
            {
                returnGridPoints.Add(gp);
            }

            return returnGridPoints;
        }//end FindPointIn2DArray

        /// <summary>
        /// Returns true when (`newX`, `newY`) lies in the closed box; all four edges count as
        /// inside.
        /// </summary>
        public bool IsPointWithinBounds(double origXLo, double origXHi, double origYLo, double origYHi, double newX, double newY)
        {
            if (origXLo <= newX &&
                newX <= origXHi &&
                origYLo <= newY &&
                newY <= origYHi)
            {
                return true;
            }
            return false;
        }//end IsPointWithinBounds

        /// <summary>
        /// Works in cell-index space, not map coordinates: 0 ≤ x &lt; `XCols` and 0 ≤ y &lt;
        /// `YRows`. With 100 columns, 99.5 is accepted and 100 is rejected.
        /// </summary>
        public bool AreCoordinatesWithinBoundsOfThisGrid(double newX, double  newY)
        {
            if (newX >= 0 &&
              newX < this.XCols &&
              newY >= 0 &&
              newY < this.YRows)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Counts the points in the list whose value is not the null value. Cells that a sparse
        /// grid has no point for are not counted at all.
        /// </summary>
        public int NumberNonNullPixels()
        {
            int sum = 0;
            for (int i = 0; i< this.Points.Count; i++)
            {
                if (!this.IsNullValueForThisGrid(this.Points[i].Value))
                {
                    sum = sum + 1;
                }
            }
            return sum;
        }
        public void PrintInfoAboutGrid()
        {
            // Reflection provides the prefix "Namespace.Grid.PrintInfoAboutGrid" for each line, so
            // the log lines name their source without a hard-coded string.
            System.Reflection.MethodBase MethodBaseObj = System.Reflection.MethodBase.GetCurrentMethod();

            TimeStamped.WriteLine(MethodBaseObj.DeclaringType.FullName + "." + MethodBaseObj.Name + ": GRID INFO: Filename = " + this.FileName);
            TimeStamped.WriteLine(MethodBaseObj.DeclaringType.FullName + "." + MethodBaseObj.Name + ": GRID INFO: Xlo = " + this.Xlo.ToString() + ", Xhi = " + this.Xhi.ToString() + ", Ylo = " + this.Ylo.ToString() + ", Yhi = " + this.Yhi.ToString() + ", Zlo = "+this.Zlo.ToString()+", Zhi = " + this.Zhi.ToString());
            TimeStamped.WriteLine(MethodBaseObj.DeclaringType.FullName + "." + MethodBaseObj.Name + ": GRID INFO: Size: " + this.XCols.ToString() + " columns by " + this.YRows.ToString()+" rows.");
            TimeStamped.WriteLine(MethodBaseObj.DeclaringType.FullName + "." + MethodBaseObj.Name + ": GRID INFO: Full = " + this.GridTypeFull.ToString() + ", Grid Sparse = " + this.GridTypeSparse.ToString());
            TimeStamped.WriteLine(MethodBaseObj.DeclaringType.FullName + "." + MethodBaseObj.Name + ": GRID INFO: X Resolution = " + this.XResolution.ToString() + ", Grid Y resolution = " + this.YResolution.ToString());
            TimeStamped.WriteLine(MethodBaseObj.DeclaringType.FullName + "." + MethodBaseObj.Name + ": GRID INFO: Colormap " + this.ColorMap);
            TimeStamped.WriteLine(MethodBaseObj.DeclaringType.FullName + "." + MethodBaseObj.Name + ": GRID INFO: Non-Null Pixel count " + this.NumberNonNullPixels().ToString());

        }//end PrintInfoAboutGrid
        /// <summary>
        /// Prints the same report for another grid `g`. The prefix still names this method, because
        /// `GetCurrentMethod` reports the code that is running, not the grid.
        /// </summary>
        public void PrintInfoAboutGrid(Grid g)
        {
            System.Reflection.MethodBase MethodBaseObj = System.Reflection.MethodBase.GetCurrentMethod();

            TimeStamped.WriteLine(MethodBaseObj.DeclaringType.FullName + "." + MethodBaseObj.Name + ": GRID INFO: Filename = " + g.FileName);
            TimeStamped.WriteLine(MethodBaseObj.DeclaringType.FullName + "." + MethodBaseObj.Name + ": GRID INFO: Xlo = " + g.Xlo.ToString() + ", Xhi = " + g.Xhi.ToString() + ", Ylo = " + g.Ylo.ToString() + ", Yhi = " + g.Yhi.ToString() + ", Zlo = " + g.Zlo.ToString() + ", Zhi = " + g.Zhi.ToString());
            TimeStamped.WriteLine(MethodBaseObj.DeclaringType.FullName + "." + MethodBaseObj.Name + ": GRID INFO: Size: " + g.XCols.ToString() + " columns by " + g.YRows.ToString()+" rows.");
            TimeStamped.WriteLine(MethodBaseObj.DeclaringType.FullName + "." + MethodBaseObj.Name + ": GRID INFO: Full = " + g.GridTypeFull.ToString() + ", Grid Sparse = " + g.GridTypeSparse.ToString());
            TimeStamped.WriteLine(MethodBaseObj.DeclaringType.FullName + "." + MethodBaseObj.Name + ": GRID INFO: X Resolution = " + g.XResolution.ToString() + ", Grid Y resolution = " + g.YResolution.ToString());
            TimeStamped.WriteLine(MethodBaseObj.DeclaringType.FullName + "." + MethodBaseObj.Name + ": GRID INFO: Colormap " + g.ColorMap);
            TimeStamped.WriteLine(MethodBaseObj.DeclaringType.FullName + "." + MethodBaseObj.Name + ": GRID INFO: Non-Null Pixel count " + g.NumberNonNullPixels().ToString());

        }//end PrintInfoAboutGrid
    /// <summary>
    /// Returns a full copy of the grid in which every non-null point is replaced by the mean of the
    /// non-null values in a box around it. Null points stay null. When `enabled` is false, the full
    /// copy is returned unsmoothed, but its Z range is still updated.
    /// </summary>
    public Grid SmoothXByX(bool enabled, double xRadius__m, double yRadius__m )
    {
            Grid g1 = this.Clone();
            // A sparse grid is converted first so that every position in the window can be read
            // through the lookup array.
            if (!this.GridTypeFull) //if this grid is sparse, then convert it to full first
            {
                g1 = this.ConvertSparseGridToFull();
            }
            if (enabled)
        {
                // Values are copied into a separate array before the loop, so each window averages
                // the unsmoothed values even while points are being overwritten.
                double[,] lookupTable = g1.Make2DDoubleArrayFromGridParallel();

                double xResolution = g1.XResolution;
                double yResolution = g1.YResolution;
                foreach (GridPoint p in g1.Points)
        {
            if (p.Value != g1.floatNullValueForThisGrid)
            {
                        // Uses the same window rule as `MaskedXByXSmooth`: half-width round(radius
                        // × resolution / 4), clamped to 0…`XCols`-1 and 0…`YRows`-1.
                        int thisStartX = p.XPos - (int)Math.Abs(Math.Round(xRadius__m * xResolution / 2.0 / 2.0));
                        int thisEndX = p.XPos + (int)Math.Abs(Math.Round(xRadius__m * xResolution / 2.0 / 2.0));
                                int thisStartY = p.YPos - (int)Math.Abs(Math.Round(yRadius__m * yResolution / 2.0 / 2.0));
                        int thisEndY = p.YPos + (int)Math.Abs(Math.Round(yRadius__m * yResolution / 2.0 / 2.0));
                        if (thisStartX < 0)
                        {
                            thisStartX = 0;
                        }
                        if (thisStartY < 0)
                        {
                            thisStartY = 0;
                        }
                        if (thisEndX > g1.XCols - 1)
                        {
                            thisEndX = g1.XCols - 1;
                        }
                        if (thisEndY > g1.YRows - 1)
                        {
                            thisEndY = g1.YRows - 1;
                        }
                        double sum = 0;
                        double weights = 0;
                        for (int x = thisStartX; x <= thisEndX; x++)
                        {
                            for (int y = thisStartY; y <= thisEndY; y++)
                            {
                                if (lookupTable[x, y] != g1.floatNullValueForThisGrid)
                                {
                                    sum = sum + (lookupTable[x, y]);
                                    weights++;
                                }
                            }
                        }
                                // The window contains the point's own cell, which is non-null
                                // here, so `weights` is normally at least one when this divides.
                                p.Value = sum / weights;
                    }
                }
            }
            g1.UpdateZloAndZhi();
            return g1;

        }//end SmoothXByX

    }//end class

}//end namespace
