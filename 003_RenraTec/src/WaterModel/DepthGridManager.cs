/*
 * Merges four depth layers of a Surfer grid into one total grid, cell by cell, by scaled sum,
 * scaled average or first layer only. DepthGrid pairs a layer's depth label with its grid, an
 * optional tracked grid and a scale factor. CombineDepthGrids applies the same operation to the
 * tracked grids when the first layer has one and returns both totals as a tuple.
 */
using System;
using System.Collections.Generic;
using RenraTec.GIS.SurferGrid;

namespace RenraTec.WaterModel
{
    public class DepthGrid
    {
        public string Depth;
        public RenraTec.GIS.SurferGrid.Grid Grid = null;
        public RenraTec.GIS.SurferGrid.Grid TrackedGrid = null;

        /// <summary>
        /// Multiplies this layer's cell values during combining; 1.0 leaves them unchanged.
        /// </summary>
        public double ScaleFactor = 1.0;

        public DepthGrid(string depth) { Depth = depth; }

        public DepthGrid(string depth, double scaleFactor) { Depth = depth; ScaleFactor = scaleFactor; }
    }
    public static class DepthGrid_Manager // This is for multi-level grids such as water content
    {
        /// <summary>
        /// Reads exactly the first four entries, ignoring any beyond; each needs a grid with at
        /// least as many points as the first, in the same order, since cells are matched purely by
        /// index.
        /// </summary>
        public static (RenraTec.GIS.SurferGrid.Grid Grid_TOTAL, RenraTec.GIS.SurferGrid.Grid TrackedGrid_TOTAL) CombineDepthGrids(List<DepthGrid> depthGrids, TotalGridOperation totalGridOperation, HydrologyGridType hydrologyGrid)
        {
            

            RenraTec.GIS.SurferGrid.Grid grid_A = (RenraTec.GIS.SurferGrid.Grid) depthGrids[0].Grid.Clone();
            // Whether tracked grids are combined depends only on the first layer; when it has one,
            // layers two to four must have one too.
            bool wasTracked = false; if (depthGrids[0].TrackedGrid != null) { wasTracked = true;  } 
            RenraTec.GIS.SurferGrid.Grid grid_B = new Grid();
            // When nothing is tracked, the second tuple item is the grid built by new Grid(),
            // returned without being filled.
            if (wasTracked) { grid_B = (RenraTec.GIS.SurferGrid.Grid)depthGrids[0].TrackedGrid.Clone(); }

            RenraTec.GIS.SurferGrid.GridPoint[] arrayA = depthGrids[0].Grid.Points.ToArray();
            RenraTec.GIS.SurferGrid.GridPoint[] arrayB = depthGrids[1].Grid.Points.ToArray();
            RenraTec.GIS.SurferGrid.GridPoint[] arrayC = depthGrids[2].Grid.Points.ToArray();
            RenraTec.GIS.SurferGrid.GridPoint[] arrayD = depthGrids[3].Grid.Points.ToArray();

            RenraTec.GIS.SurferGrid.GridPoint[] arrayA_tracked = null;
            RenraTec.GIS.SurferGrid.GridPoint[] arrayB_tracked = null;
            RenraTec.GIS.SurferGrid.GridPoint[] arrayC_tracked = null;
            RenraTec.GIS.SurferGrid.GridPoint[] arrayD_tracked = null;

            if (wasTracked) { arrayA_tracked = depthGrids[0].TrackedGrid.Points.ToArray();
                arrayB_tracked = depthGrids[1].TrackedGrid.Points.ToArray();
                arrayC_tracked = depthGrids[2].TrackedGrid.Points.ToArray();
                arrayD_tracked = depthGrids[3].TrackedGrid.Points.ToArray();
            }

            double scaleFactorA = depthGrids[0].ScaleFactor;
            double scaleFactorB = depthGrids[1].ScaleFactor;
            double scaleFactorC = depthGrids[2].ScaleFactor;
            double scaleFactorD = depthGrids[3].ScaleFactor;
            // The tracked layers reuse the same scale factors as the main layers.
            double scaleFactorA_tracked = depthGrids[0].ScaleFactor;
            double scaleFactorB_tracked = depthGrids[1].ScaleFactor;
            double scaleFactorC_tracked = depthGrids[2].ScaleFactor;
            double scaleFactorD_tracked = depthGrids[3].ScaleFactor;
            // The output keeps the cloned grid's other settings, including its null value, while
            // its point list is rebuilt from the arrays captured above.
            grid_A.Points.Clear();
            if (wasTracked) { grid_B.Points.Clear(); }
            
            for (int i = 0; i < depthGrids[0].Grid.Points.Count; i++)
            {
                RenraTec.GIS.SurferGrid.GridPoint pa = (RenraTec.GIS.SurferGrid.GridPoint)arrayA[i].Clone();
                RenraTec.GIS.SurferGrid.GridPoint pa_tracked = new GridPoint();
                if (wasTracked) { pa_tracked = (RenraTec.GIS.SurferGrid.GridPoint)arrayA_tracked[i].Clone(); }
                // A cell whose first-layer value equals the grid's null marker is copied through
                // unscaled, and its tracked cell likewise; the other layers are not compared with
                // the marker.
                if (pa.Value != grid_A.floatNullValueForThisGrid)
                {
                    if (totalGridOperation == TotalGridOperation.Sum)
                    {
                        // Example: values 10, 20, 30, 40 with scale factors 1, 1, 1, 0.5 give 10 +
                        // 20 + 30 + 20 = 80.
                        pa.Value = (pa.Value * scaleFactorA) + (arrayB[i].Value * scaleFactorB) + (arrayC[i].Value * scaleFactorC) + (arrayD[i].Value * scaleFactorD);
                        if (wasTracked)
                        {
                            pa_tracked.Value = (pa_tracked.Value * scaleFactorA_tracked) + (arrayB_tracked[i].Value * scaleFactorB_tracked) + (arrayC_tracked[i].Value * scaleFactorC_tracked) + (arrayD_tracked[i].Value * scaleFactorD_tracked);
                        }
                    }
                    else if (totalGridOperation == TotalGridOperation.Average)
                    {
                        // Same weighted sum divided by a fixed 4, so the earlier example gives 20.
                        pa.Value = ((pa.Value * scaleFactorA) + (arrayB[i].Value * scaleFactorB) + (arrayC[i].Value * scaleFactorC) + (arrayD[i].Value * scaleFactorD)) / 4.0;

                        if (wasTracked)
                        {
                            pa_tracked.Value = ((pa_tracked.Value * scaleFactorA_tracked) + (arrayB_tracked[i].Value * scaleFactorB_tracked) + (arrayC_tracked[i].Value * scaleFactorC_tracked) + (arrayD_tracked[i].Value * scaleFactorD_tracked)) / 4.0;
                        }
                    }
                    else if (totalGridOperation == TotalGridOperation.FirstLayerOnly)
                    {
                        pa.Value = pa.Value * scaleFactorA;
                        if (wasTracked)
                        {
                            pa_tracked.Value = pa_tracked.Value * scaleFactorA_tracked;
                        }
                    }
                    else
                    {
                        // Any other operation throws, but only on reaching a non-null cell, so a
                        // grid with no data cells returns without error.
                        throw new Exception("Selected Grid type (" + hydrologyGrid.Title + ") has not been determined if it should sum or average the grids. You need to set this operation.");
                    }
                }
                grid_A.Points.Add(pa);
                if (wasTracked) { grid_B.Points.Add(pa_tracked); }
            }
            
            return (grid_A, grid_B);
        }
    }


}
