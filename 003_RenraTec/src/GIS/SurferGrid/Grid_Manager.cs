/*
 * Extension methods on Grid that compare extents, make rescaled copies, sort zone-map values into
 * zones, turn zone maps into hydrology grids, and save grids to disk. In ConvertToHydrologyGrid,
 * DetermineZoneBounds fills KMeansMin, KMeansMax and KMeansMid from the colour table.
 * DetermineHydrologyBounds then fills HydrologyValueMin, Mid and Max from the soil data, and each
 * point is moved from its place in its zone's value band to the same relative place in that zone's
 * hydrology band. These lists live on the Grid itself, and zone lookup builds them on demand when
 * KMeansMax is empty. SaveGrid writes a binary grid, then a .COL_TAB file and a .gdw file beside
 * it.
 */
using System;
using ICSharpCode.SharpZipLib.Zip;
using System.Data;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.Threading.Tasks;
using RenraTec.WaterModel;
using NLog;

namespace RenraTec.GIS.SurferGrid
{
    public static class Grid_Manager
    {

        /// <summary>
        /// Axis-aligned box test on the two grids' extents; the comparisons are inclusive, so grids
        /// whose edges only touch still count as overlapping.
        /// </summary>
        public static bool OverlapsWith(this Grid g1, Grid g2)
        {
            double g1_Xlo = g1.Xlo;
            double g1_Xhi = g1.Xhi;
            double g1_Ylo = g1.Ylo;
            double g1_Yhi = g1.Yhi;

            double g2_Xlo = g2.Xlo;
            double g2_Xhi = g2.Xhi;
            double g2_Ylo = g2.Ylo;
            double g2_Yhi = g2.Yhi;

            //determine if g1 overlaps g2
            bool overlap = g2_Xhi >= g1_Xlo && g2_Xlo <= g1_Xhi && g2_Yhi >= g1_Ylo && g2_Ylo <= g1_Yhi;

            return overlap;
        }

        /// <summary>
        /// Treats the point as a box with half-widths |XRadius| and |YRadius| around (X, Y) and
        /// tests whether that box meets the grid extent. A point centred outside the grid can
        /// therefore still count: X 105 with XRadius 10 gives a low edge of 95, which is at or
        /// below an Xhi of 100.
        /// </summary>
        public static bool ContainsPoint(this Grid g, GridPoint p)
        {
            double gp_xLo = p.X - Math.Abs(p.XRadius);
            double gp_xHi = p.X + Math.Abs(p.XRadius);
            double gp_yLo = p.Y - Math.Abs(p.YRadius);
            double gp_yHi = p.Y + Math.Abs(p.YRadius);

            double grid_xLo = g.Xlo;
            double grid_xHi = g.Xhi;
            double grid_yLo = g.Ylo;
            double grid_yHi = g.Yhi;

            bool contains = gp_xHi >= grid_xLo && gp_xLo <= grid_xHi && gp_yHi >= grid_yLo && gp_yLo <= grid_yHi;

            return contains;
        }

        /// <summary>
        /// Moves each non-null value 95% of the way toward the grid's Zhi. With Zhi 100, a value of
        /// 40 becomes 100 - 60 * 0.05 = 97. Each parallel iteration writes only its own point and
        /// only reads Zhi and the null marker.
        /// </summary>
        public static Grid MakeE3BGrid(this Grid g, bool enabled)
        {
            Grid newGrid = g.Clone();
            Parallel.ForEach(newGrid.Points, p =>
            {
                if (p.Value != newGrid.floatNullValueForThisGrid)
                {
                    double diff = newGrid.Zhi - p.Value;
                    double diffy = diff * 0.05;
                    p.Value = newGrid.Zhi - diffy;
                }
            });
            newGrid.UpdateZloAndZhi();
            return newGrid;
        }

        /// <summary>
        /// Same as MakeE3BGrid but moves values 99% of the way, so with Zhi 100 a value of 40
        /// becomes 100 - 60 * 0.01 = 99.4. UpdateZloAndZhi runs before and after the change; when
        /// enabled is false the clone is returned as it is.
        /// </summary>
        public static Grid MakeE4BGrid(this Grid g, bool enabled)
        {
            Grid newGrid = g.Clone();
            if (enabled)
            {
                newGrid.UpdateZloAndZhi();
                Parallel.ForEach(newGrid.Points, p =>
                {
                    if (p.Value != newGrid.floatNullValueForThisGrid)
                    {
                        double diff = newGrid.Zhi - p.Value;
                        double diffy = diff * 0.01;
                        p.Value = newGrid.Zhi - diffy;
                    }
                });
                newGrid.UpdateZloAndZhi();
            }
            return newGrid;
        }

        /// <summary>
        /// Subtracts one amount from every non-null value so the minimum lands on lowestValue. With
        /// Zlo 12 and lowestValue 0, the amount is 12, so 12 becomes 0 and 30 becomes 18. A
        /// lowestValue above Zlo makes the amount negative and raises the whole grid.
        /// </summary>
        public static Grid MakeLowestValueBySubtractingValueFromAllGridPoints(this Grid g, bool enabled, double lowestValue)
        {
            Grid newGrid = g.Clone();
            if (enabled)
            {
                newGrid.UpdateZloAndZhi();
                double subtractionValue = newGrid.Zlo - lowestValue;
                Parallel.ForEach(newGrid.Points, p =>
                {
                    if (p.Value != newGrid.floatNullValueForThisGrid)
                    {
                        p.Value = p.Value - subtractionValue;
                    }
                });
                newGrid.UpdateZloAndZhi();
            }
            return newGrid;
        }

        /// <summary>
        /// Mirrors each non-null value within [Zlo, Zhi], and this loop runs one point at a time.
        /// </summary>
        public static Grid InvertRange(this Grid g, bool enabled)
        {
            Grid newGrid = g.Clone();
            if (enabled)
            {
                newGrid.UpdateZloAndZhi();
                double diff = Math.Abs(newGrid.Zhi - newGrid.Zlo);
                foreach (GridPoint p in newGrid.Points)
                {
                    if (p.Value != newGrid.floatNullValueForThisGrid)
                    {
                        // This reduces to Zhi + Zlo - value, so with Zlo 10 and Zhi 50 a value of
                        // 20 becomes 40; on a flat grid diff is 0 and 0 / 0 gives NaN.
                        p.Value = (1.0 - ((p.Value - newGrid.Zlo) / diff)) * diff + newGrid.Zlo;
                    }
                }
                newGrid.UpdateZloAndZhi();
            }
            return newGrid;
        }



        /// <summary>
        /// Builds the zone bands from COL_TAB_colors. Each colour run starts a new band, and a band
        /// ends where the colour differs from the run before it, so a colour that comes back later
        /// counts again. The boundary for a change at index i is Zlo + (Zhi - Zlo) * i / 255, and
        /// it becomes both the max of one band and the min of the next. KMeansMin starts at Zlo and
        /// KMeansMax ends at Zhi. COL_TAB_colors must not be empty, because index 0 seeds the first
        /// colour.
        /// </summary>
        public static void DetermineZoneBounds(this Grid g)
        {
            RGBAColor currentColor = new RGBAColor();
            currentColor.red = g.COL_TAB_colors[0].red;
            currentColor.green = g.COL_TAB_colors[0].green;
            currentColor.blue = g.COL_TAB_colors[0].blue;
            currentColor.alpha = g.COL_TAB_colors[0].alpha;
            int differentColors = 1;
            g.KMeansMax = new List<double>();
            g.KMeansMin = new List<double>();
            g.KMeansMin.Add(g.Zlo);
            // At index 0 the colour equals the seed, so the first boundary can only come from
            // index 1 onward.
            for (int i = 0; i < g.COL_TAB_colors.Count; i++)
            {
                if (g.COL_TAB_colors[i].red != currentColor.red || g.COL_TAB_colors[i].green != currentColor.green || g.COL_TAB_colors[i].blue != currentColor.blue || g.COL_TAB_colors[i].alpha != currentColor.alpha)
                {
                    currentColor.red = g.COL_TAB_colors[i].red;
                    currentColor.green = g.COL_TAB_colors[i].green;
                    currentColor.blue = g.COL_TAB_colors[i].blue;
                    currentColor.alpha = g.COL_TAB_colors[i].alpha;
                    differentColors++;
                    // Example: with Zlo 0 and Zhi 255, a colour change at index 26 ends the first
                    // band at 26 and starts the next band at 26.
                    double determinedBound = (((g.Zhi - g.Zlo) / 255.0) * i) + g.Zlo;
                    g.KMeansMax.Add(determinedBound);
                    g.KMeansMin.Add(determinedBound);
                }
            }
            g.KMeansMax.Add(g.Zhi);
            // The count must come to exactly 11 runs; if it doesn't, this throws after KMeansMin
            // and KMeansMax are already filled but before KMeansMid is built.
            if (differentColors != 11) throw new Exception("GRID ERROR: It doesn't look like the grid you supplied is a zone map grid (doesn't have 10 zones, it has " + differentColors + " zones). Can you check the grid? This algorithm must have a 10-zone grid supplied.");

            g.KMeansMid = new List<double>();
            for (int i = 0; i < g.KMeansMax.Count; i++)
            {
                // KMeansMid is the midpoint of each band; for band [0, 26] it is 13.
                g.KMeansMid.Add((g.KMeansMax[i] + g.KMeansMin[i]) / 2.0);
            }
        }


        /// <summary>
        /// Overload for types that need no zone. It rejects the percentage-available-water type,
        /// then passes int.MinValue and double.MinValue for the zone, available-water and daily-use
        /// arguments.
        /// </summary>
        public static void DetermineHydrologyBounds(this Grid g, HydrologyZoneDataPoints[] zoneDataPoints, HydrologyGridType hydrologyGridType, bool processAs5Pairs)
        {
            if (hydrologyGridType is HydrologyGridType_Static_PercentageAvailableWaterAtDay_Percentage)
            {
                throw new Exception("DetermineHydrologyBounds using PercentageAvailableWaterAtDayPercentage cannot be worked on without a defined zone.");
            }

            DetermineHydrologyBounds(g, zoneDataPoints, hydrologyGridType, processAs5Pairs, int.MinValue, double.MinValue, double.MinValue);
        }

        /// <summary>
        /// Works out one hydrology value per zone from that zone's soil data, then builds a min/max
        /// band around each value for use in ConvertToHydrologyGrid. The zone count is taken as
        /// KMeansMax.Count - 1, so DetermineZoneBounds must have run first, and zoneDataPoints
        /// needs at least that many entries. HydrologyValueMid is always rebuilt from scratch.
        /// </summary>
        public static void DetermineHydrologyBounds(this Grid g, HydrologyZoneDataPoints[] zoneDataPoints, HydrologyGridType hydrologyGridType, bool processAs5Pairs, int PercentAvailableWaterZone, double PercentAvailableWaterLKG, double PercentWaterUsedPerDay)
        {
            g.HydrologyValueMid = new List<double>();
            if (hydrologyGridType is HydrologyGridType_Static_PercentageAvailableWaterAtDay_Percentage)
            {

                // For the percentage-available-water type, the zone must be between 1 and 10 and
                // the available-water value must be set and not NaN; otherwise it throws before
                // any work is done.
                if (PercentAvailableWaterZone <= 0 || PercentAvailableWaterZone > 10) throw new Exception("Trying to determine Hydrology bounds for PercentageAvailableWaterAtDayPercentage BUT an invalid zone has been passed.");
                if (PercentAvailableWaterLKG == double.MinValue || double.IsNaN(PercentAvailableWaterLKG)) throw new Exception("Trying to determine Hydrology bounds for PercentageAvailableWaterAtDayPercentage BUT an invalid AvailableWater value has been passed.");
            }
            for (int i = 0; i < g.KMeansMax.Count - 1; i++) //was for (int i = 0; i < 11; i++) but doesn't work if not 10 zones
            {
                HydrologyZoneDataPoints d = zoneDataPoints[i];
                // A new model object is made for each zone, and soil characteristics come from
                // sand, clay, organic matter, gravel, density and salinity.
                HydrologyWaterModel calc = new HydrologyWaterModel();

                SoilWaterCharacteristics sw = calc.CalcSoilWaterCharacteristics(d.Sand__percentage, d.Clay__percentage, d.OrganicMatter__percentage, d.Gravels__percentage, d.DensityFactor__unitless, d.Salinity__DsPerM);
                //May be useful for debugging, although the data in here for ET1 might be the wrong zone - see the function!
                if (i == PercentAvailableWaterZone)
                {
                    var texture = sw.Texture;
                    double wciltPt = sw.WiltingPoint;
                    double fieldCapacity = sw.FieldCapacity; // v^fc
                    double saturation = sw.Saturation; // v^s
                    double availWater = sw.AvailableWater; // v^av
                    double satHydCond = sw.SaturatedHydraulicConductivityFromPaper; // K^s
                    double satHydCond2 = sw.SaturatedHydraulicConductivityFromProgram; // K^so
                    double bulkDensity = sw.MatricBulkDensity;
                }
                // Each type turns the soil characteristics, together with the available-water and
                // daily-use arguments, into the zone's mid value; Units is set to the type's units
                // on every pass.
                g.HydrologyValueMid.Add(hydrologyGridType.GetHydrologyValueMid(sw, PercentAvailableWaterLKG, PercentWaterUsedPerDay));
                g.Units = hydrologyGridType.GridUnits;
            }



            // Paired layout: zones (0,1), (2,3) and so on share soil data, so the bands reach
            // halfway toward the mids of neighbouring pairs, stepping by two. With mid[0] 10 and
            // mid[2] 20, max[0] is 15 and min[2] is 15. Min[0], min[1], max[8] and max[9] equal
            // their own mids. At least ten mids are needed, because indices 0 to 9 are read.
            if (processAs5Pairs == true)
            {
                g.HydrologyValueMin = new List<double>();
                g.HydrologyValueMin.Add(g.HydrologyValueMid[0]);
                g.HydrologyValueMin.Add(g.HydrologyValueMid[1]);
                g.HydrologyValueMin.Add(g.HydrologyValueMid[2] - ((g.HydrologyValueMid[2] - g.HydrologyValueMid[0]) / 2));
                g.HydrologyValueMin.Add(g.HydrologyValueMid[3] - ((g.HydrologyValueMid[3] - g.HydrologyValueMid[0]) / 2));
                g.HydrologyValueMin.Add(g.HydrologyValueMid[4] - ((g.HydrologyValueMid[4] - g.HydrologyValueMid[2]) / 2));
                g.HydrologyValueMin.Add(g.HydrologyValueMid[5] - ((g.HydrologyValueMid[5] - g.HydrologyValueMid[2]) / 2));
                g.HydrologyValueMin.Add(g.HydrologyValueMid[6] - ((g.HydrologyValueMid[6] - g.HydrologyValueMid[4]) / 2));
                g.HydrologyValueMin.Add(g.HydrologyValueMid[7] - ((g.HydrologyValueMid[7] - g.HydrologyValueMid[4]) / 2));
                g.HydrologyValueMin.Add(g.HydrologyValueMid[8] - ((g.HydrologyValueMid[8] - g.HydrologyValueMid[6]) / 2));
                g.HydrologyValueMin.Add(g.HydrologyValueMid[9] - ((g.HydrologyValueMid[9] - g.HydrologyValueMid[6]) / 2));

                g.HydrologyValueMax = new List<double>();
                g.HydrologyValueMax.Add(g.HydrologyValueMid[0] + ((g.HydrologyValueMid[2] - g.HydrologyValueMid[0]) / 2));
                g.HydrologyValueMax.Add(g.HydrologyValueMid[1] + ((g.HydrologyValueMid[2] - g.HydrologyValueMid[1]) / 2));
                g.HydrologyValueMax.Add(g.HydrologyValueMid[2] + ((g.HydrologyValueMid[4] - g.HydrologyValueMid[2]) / 2));
                g.HydrologyValueMax.Add(g.HydrologyValueMid[3] + ((g.HydrologyValueMid[4] - g.HydrologyValueMid[3]) / 2));
                g.HydrologyValueMax.Add(g.HydrologyValueMid[4] + ((g.HydrologyValueMid[6] - g.HydrologyValueMid[4]) / 2));
                g.HydrologyValueMax.Add(g.HydrologyValueMid[5] + ((g.HydrologyValueMid[6] - g.HydrologyValueMid[5]) / 2));
                g.HydrologyValueMax.Add(g.HydrologyValueMid[6] + ((g.HydrologyValueMid[8] - g.HydrologyValueMid[6]) / 2));
                g.HydrologyValueMax.Add(g.HydrologyValueMid[7] + ((g.HydrologyValueMid[8] - g.HydrologyValueMid[7]) / 2));
                g.HydrologyValueMax.Add(g.HydrologyValueMid[8]);
                g.HydrologyValueMax.Add(g.HydrologyValueMid[9]);

            }
            else //we assume the outlying zone mid values are not already at the edge of their bounds but are in fact closer to their middles, conforming to the even pattern used above for the bounds
            {
                // Each band reaches halfway to the neighbouring mids. The first min and the last
                // max equal their own mid, so points past the mid in those two outer zones get no
                // movement. With mids 10, 20 and 40, the mins are 10, 15, 30 and the maxes are 15,
                // 30, 40.
                g.HydrologyValueMin = new List<double>();
                g.HydrologyValueMin.Add(g.HydrologyValueMid[0]);
                for (int i = 1; i < g.KMeansMax.Count - 1; i++) //was for (int i = 1; i < 10; i++) but doesn't work if not 10 zones
                {
                    g.HydrologyValueMin.Add(g.HydrologyValueMid[i] - ((g.HydrologyValueMid[i] - g.HydrologyValueMid[i - 1]) / 2));
                }

                g.HydrologyValueMax = new List<double>();
                for (int i = 0; i < g.KMeansMax.Count - 2; i++) //was for (int i = 0; i < 9; i++) but doesn't work if not 10 zones
                {
                    g.HydrologyValueMax.Add(g.HydrologyValueMid[i] + ((g.HydrologyValueMid[i + 1] - g.HydrologyValueMid[i]) / 2));
                }
                g.HydrologyValueMax.Add(g.HydrologyValueMid[g.KMeansMax.Count - 2]);
            }
        }

        public static int WhatZoneIsThisPointIn(this Grid g, double value, int IWantToOverrideThisZone)
        {
            // An override from 0 to 10 inclusive is returned as it is without looking at value;
            // any other override, such as -1, falls through to lookup by band.
            if (IWantToOverrideThisZone >= 0 && IWantToOverrideThisZone <= 10) return IWantToOverrideThisZone;
            return g.WhatZoneIsThisPointInByUsingKNNBounds(value);
        }

        /// <summary>
        /// Returns the 1-based zone whose [KMeansMin, KMeansMax] band holds the value, building the
        /// bands first if KMeansMax is empty. Bands share their edges and are searched in order, so
        /// a value exactly on an edge goes to the lower zone. A value outside every band, or NaN,
        /// throws.
        /// </summary>
        public static int WhatZoneIsThisPointInByUsingKNNBounds(this Grid g, double value)
        {

            if (g.KMeansMax.Count == 0)
            {
                g.DetermineZoneBounds();
            }

            for (int z = 0; z < g.KMeansMin.Count; z++)
            {
                if (g.KMeansMin[z] <= value && value <= g.KMeansMax[z])
                {
                    return 1 + z; //indices derived from zone map start at 0 not zone, so add 1
                }
            }
            throw new Exception("GRID ERROR: WhatZoneIsThisPointIn: Zone classification failed for value " + value);
        }



        /// <summary>
        /// Turns a clone of the zone map into a hydrology grid in which every non-null point keeps
        /// its relative position inside its zone. zoneDataPoints needs at least ten entries,
        /// because the pair check reads indices 0 to 9.
        /// </summary>
        public static Grid ConvertToHydrologyGrid(this Grid zoneMapGrid, HydrologyZoneDataPoints[] zoneDataPoints,
                                                  HydrologyGridType hydrologyGridType, int PercentAvailableWaterZone, double PercentAvailableWaterLKG,
                                                  double PercentWaterUsedPerDay)
        {
            Grid hydrologyGrid = zoneMapGrid.Clone(); //so that we can keep the zone map visible
            hydrologyGrid.DetermineZoneBounds(); //will search the zoneMapGrid. Will calculate the mins and maxs etc etc

            // checks for wether pairs of Zones have the same soil data so they will be processes as a single point
            bool processAs5Pairs = false;
            // Only sand and clay are compared; when both match within each of the pairs (0,1),
            // (2,3), (4,5), (6,7) and (8,9), the paired band layout is used.
            if (zoneDataPoints[0].Sand__percentage == zoneDataPoints[1].Sand__percentage
                && zoneDataPoints[0].Clay__percentage == zoneDataPoints[1].Clay__percentage
                && zoneDataPoints[2].Sand__percentage == zoneDataPoints[3].Sand__percentage
                && zoneDataPoints[2].Clay__percentage == zoneDataPoints[3].Clay__percentage
                && zoneDataPoints[4].Sand__percentage == zoneDataPoints[5].Sand__percentage
                && zoneDataPoints[4].Clay__percentage == zoneDataPoints[5].Clay__percentage
                && zoneDataPoints[6].Sand__percentage == zoneDataPoints[7].Sand__percentage
                && zoneDataPoints[6].Clay__percentage == zoneDataPoints[7].Clay__percentage
                && zoneDataPoints[8].Sand__percentage == zoneDataPoints[9].Sand__percentage
                && zoneDataPoints[8].Clay__percentage == zoneDataPoints[9].Clay__percentage)
            {
                processAs5Pairs = true;
            }


            hydrologyGrid.DetermineHydrologyBounds(zoneDataPoints, hydrologyGridType, processAs5Pairs, PercentAvailableWaterZone, PercentAvailableWaterLKG, PercentWaterUsedPerDay);

            foreach (GridPoint p in hydrologyGrid.Points)
            {
                if (p.Value != hydrologyGrid.floatNullValueForThisGrid)
                {
                    int myZone = hydrologyGrid.WhatZoneIsThisPointInByUsingKNNBounds(p.Value) - 1; //-1 because zone 1 is at index[0]

                    
                    // percentActualMovement is the signed fraction of the distance from the zone's
                    // mid to its edge. Values above the mid are divided by the mid-to-max half
                    // band, and values at or below it by the mid-to-min half band, which gives a
                    // range of -1 to 1.
                    double valueMid = hydrologyGrid.KMeansMid[myZone];
                    double multiplier = 1;
                    if (p.Value <= valueMid) multiplier = -1;
                    double valueActualDiff = Math.Abs(p.Value - valueMid);
                    double divisor = 0;
                    if (multiplier == 1) divisor = hydrologyGrid.KMeansMax[myZone] - hydrologyGrid.KMeansMid[myZone];
                    else divisor = hydrologyGrid.KMeansMid[myZone] - hydrologyGrid.KMeansMin[myZone];
                    double percentActualMovement = (valueActualDiff / divisor) * multiplier;

                    double hydrologyDiff = 0;
                    if (multiplier == 1) hydrologyDiff = hydrologyGrid.HydrologyValueMax[myZone] - hydrologyGrid.HydrologyValueMid[myZone];
                    else hydrologyDiff = hydrologyGrid.HydrologyValueMid[myZone] - hydrologyGrid.HydrologyValueMin[myZone];
                    // Example: a band of 0 to 10 (mid 5) and hydrology min/mid/max of 20/30/50. A
                    // value of 8 gives +0.6 and 30 + 0.6 * 20 = 42; a value of 2 gives -0.6 and 30
                    // - 0.6 * 10 = 24.
                    double displaceAmount = hydrologyDiff * percentActualMovement;
                    double newVal = hydrologyGrid.HydrologyValueMid[myZone] + displaceAmount;
                    p.Value = newVal;




                }
            }

            //below line may not be necessary since its done by the process assuming a fixed PercentAvailableWaterAtDay
            hydrologyGrid.Units = hydrologyGridType.GridUnits; //convert units to a recognised hydrology-specific unit (from zone map units)

            return hydrologyGrid;
        }

        //for when we don't have a zone etc
        public static Grid ConvertToHydrologyGrid(this Grid zoneMapGrid, HydrologyZoneDataPoints[] zoneDataPoints, HydrologyGridType hydrologyGridType)
        {
            // Overload with no zone or daily-use arguments. The three types that need them throw a
            // message about the missing input, and every other type is converted using
            // int.MinValue and double.MinValue for those arguments.
            if (!(hydrologyGridType is HydrologyGridType_Static_PercentageAvailableWaterAtDay_Percentage) &&
                !(hydrologyGridType is HydrologyGridType_Dynamic_DaysUntilWiltingPointAssumingFullFieldCapacity_Days) &&
                !(hydrologyGridType is HydrologyGridType_Dynamic_DaysUntilWiltingPoint_300mm_Days))
            {
                return zoneMapGrid.ConvertToHydrologyGrid(zoneDataPoints, hydrologyGridType, int.MinValue, double.MinValue, double.MinValue);
            }
            if (hydrologyGridType is HydrologyGridType_Static_PercentageAvailableWaterAtDay_Percentage)
                throw new Exception("Cannot work on a PercentageAvailableWaterAtDayinPercentage grid without a Zone.");
            if (hydrologyGridType is HydrologyGridType_Dynamic_DaysUntilWiltingPointAssumingFullFieldCapacity_Days)
                throw new Exception("Cannot work on a PercentageAvailableWaterAtDayinPercentage grid without a PercentWaterUsedPerDay.");
            if (hydrologyGridType is HydrologyGridType_Dynamic_DaysUntilWiltingPoint_300mm_Days)
                throw new Exception("Cannot work on a PercentageAvailableWaterAtDayinPercentage grid without a PercentWaterUsedPerDay.");

            throw new Exception("Cannot work on a " + hydrologyGridType.ToString() + " grid without a Zone and/or PercentWaterUsedPerDay.");
        }

        //hydrology grid will be in terms of APSim Zone
        public static Grid GenerateDynamicHydrologyGrid(this Grid zoneMapGrid, VwcZoneDataPoints[] vzdp, HydrologyGridType hydrologyGridType, int PercentAvailableWaterZone, double PercentAvailableWaterLKG, double PercentWaterUsedPerDay)
        {
            // Sets each non-null point to one value per zone, worked out from that zone's
            // evapotranspiration data. vzdp needs at least ten entries, and each is stamped with
            // zone i + 1 before use. The type must have evapotranspiration configured, or it
            // throws at the first zone.
            Grid g = zoneMapGrid.Clone();
            double[] waterModelValues = new double[10];
            int waterModelValuesTotalValues = int.MinValue;

            for (int i = 0; i < 10; i++)
            {
                // Each zone passes the count of its own weather records, not a shared total.
                waterModelValuesTotalValues = vzdp[i].et.weatherDetails.Count;
                vzdp[i].zone = i + 1;
                vzdp[i].et.Zone = i + 1;
                if (hydrologyGridType.EvapoTranspirationConfigured == true)
                {

                    waterModelValues[i] = hydrologyGridType.GetWaterModelValuesFromEvapoTranspiration(vzdp[i].et, waterModelValuesTotalValues);
                    g.Units = hydrologyGridType.GridUnits; //convert units to a recognised hydrology-specific unit (from zone map units)
                }
                else
                {
                    throw new Exception("The type of hydrology grid reqested has not been configured. Type = " + hydrologyGridType.ToString() + ".");
                }
            }

            // By this point waterModelValues is only read, and each iteration writes only its own
            // point. The 1-based zone found for the value picks its entry after subtracting one.
            Parallel.ForEach(g.Points, p =>
            {
                if (p.Value != g.floatNullValueForThisGrid)
                {
                    int thisZone = g.GetZoneOfThisValueWithinTheGridAsIfItWereAZoneMap(p.Value); //will find zone using KNN map of zones in grid

                    p.Value = waterModelValues[thisZone - 1];
                }
            });
            g.Units = hydrologyGridType.GridUnits; //convert units to a recognised hydrology-specific unit (from zone map units)
            g.UpdateZloAndZhi();
            return g;
        }

        /// <summary>
        /// Does nothing when enabled is false, and throws on a null grid. A blank filename reports
        /// a warning only if a warning delegate is supplied, and then returns without writing
        /// anything. Sparse grids are turned into full grids first, so every cell is written.
        /// </summary>
        public static void SaveGrid(Grid suppliedGrid, bool enabled, string filename, bool warnOverwrite, SaveGridPromptBeforeOverwritingDelegate promptBeforeOverwritingDelegate, ShowWarningDelegate saveGridShowWarningDelegate)
        {
            if (enabled)
            {
                if (suppliedGrid == null)
                {
                    throw new Exception("Can't save a null grid.");
                }
                if (string.IsNullOrWhiteSpace(filename))
                {
                    if (saveGridShowWarningDelegate != null)
                    {
                        saveGridShowWarningDelegate("Save grid filename is empty - not saving.");
                    }
                    return;
                }
                if (warnOverwrite)
                {
                    if (File.Exists(filename))
                    {
                        // An existing file is kept only when a prompt delegate is supplied and
                        // returns false; with no delegate the file is overwritten.
                        if (promptBeforeOverwritingDelegate != null && promptBeforeOverwritingDelegate(filename) == false) return;
                    }
                }
                Grid gridToSave;
                if (suppliedGrid.GridTypeSparse)
                {
                    gridToSave = suppliedGrid.ConvertSparseGridToFull();
                }
                else
                {
                    gridToSave = suppliedGrid;
                }

                MakeFoldersIfTheyDontExist(filename);


                gridToSave.UpdateZloAndZhi();
                List<byte> bytesToWrite = new List<byte>();
                byte[] arrayToWrite;
                // FileMode.Create replaces any existing file, and the bytes are gathered in memory
                // and written in a single call.
                FileStream fs = new FileStream(filename, FileMode.Create);
                // Header order: Id as UTF-8 bytes with no length prefix; XCols and YRows as 16-bit
                // ints (Convert.ToInt16 throws above 32767); then Xlo, Xhi, Ylo, Yhi, Zlo and Zhi
                // as 8-byte doubles, all in the machine's byte order from BitConverter.
                arrayToWrite = Encoding.UTF8.GetBytes(gridToSave.Id).ToArray();
                bytesToWrite.AddRange(arrayToWrite);
                arrayToWrite = BitConverter.GetBytes(Convert.ToInt16(gridToSave.XCols)).ToArray();
                bytesToWrite.AddRange(arrayToWrite);
                arrayToWrite = BitConverter.GetBytes(Convert.ToInt16(gridToSave.YRows)).ToArray();
                bytesToWrite.AddRange(arrayToWrite);
                arrayToWrite = BitConverter.GetBytes(gridToSave.Xlo).ToArray();
                bytesToWrite.AddRange(arrayToWrite);
                arrayToWrite = BitConverter.GetBytes(gridToSave.Xhi).ToArray();
                bytesToWrite.AddRange(arrayToWrite);
                arrayToWrite = BitConverter.GetBytes(gridToSave.Ylo).ToArray();
                bytesToWrite.AddRange(arrayToWrite);
                arrayToWrite = BitConverter.GetBytes(gridToSave.Yhi).ToArray();
                bytesToWrite.AddRange(arrayToWrite);
                arrayToWrite = BitConverter.GetBytes(gridToSave.Zlo).ToArray();
                bytesToWrite.AddRange(arrayToWrite);
                arrayToWrite = BitConverter.GetBytes(gridToSave.Zhi).ToArray();
                bytesToWrite.AddRange(arrayToWrite);

                // Every cell is filled first with the null value, then overwritten from Points.
                // Cells with no point are therefore written as null, and a point whose XPos or
                // YPos is outside XCols or YRows throws.
                double[,] points = new double[gridToSave.XCols, gridToSave.YRows];
                for (int j = gridToSave.YRows - 1; j >= 0; j--)
                {
                    for (int i = 0; i < gridToSave.XCols; i++)
                    {
                        //gridToSave.floatNullValueForThisGrid may have been changed after the thisGrid->Points was generated, 
                        //this may have happened after creating a gridGenerationParameterString, 
                        //so better to set everything that isn't set to the current value for floatNullValue
                        points[i, j] = (float)gridToSave.floatNullValueForThisGrid;
                    }
                }
                foreach (GridPoint p in gridToSave.Points)
                {
                    points[p.XPos, p.YPos] = p.Value;
                }
                // Rows are written from the top row (YRows - 1) down to row 0, with columns left
                // to right within each row. Each value is a 4-byte float, so double values lose
                // precision here.
                for (int j = gridToSave.YRows - 1; j >= 0; j--)
                {
                    for (int i = 0; i < gridToSave.XCols; i++)
                    {
                        arrayToWrite = BitConverter.GetBytes(((float)points[i, j])).ToArray();
                        bytesToWrite.AddRange(arrayToWrite);
                    }
                }
                points = null;
                fs.Write(bytesToWrite.ToArray(), 0, bytesToWrite.Count);
                fs.Close();
                fs.Dispose();


                // The companion paths replace every ".grd" in the path, including any inside
                // folder names, with ".COL_TAB" and ".gdw".
                string saveLocation = filename; saveLocation = saveLocation.Replace(".grd", ".COL_TAB");
                gridToSave.SaveCol_Tab(gridToSave, saveLocation, gridToSave.ColorMap);

                string saveLocationGDW = filename; saveLocationGDW = saveLocationGDW.Replace(".grd", ".gdw");
                gridToSave.SaveGDW(gridToSave, saveLocationGDW);
            }
        }

        /// <summary>
        /// Splits the path on backslashes only and creates each parent folder in turn, treating the
        /// last segment as the file name. For C:\a\b\f.grd it checks C:\, C:\a\ and C:\a\b\, while
        /// a path with no backslash creates nothing. If a folder is still missing after creation,
        /// the error is logged and thrown.
        /// </summary>
        private static void MakeFoldersIfTheyDontExist(string filename)
        {
            string[] foldersPlusFilename = filename.Split('\\');

            int splitCount = foldersPlusFilename.Count();

            string progressiveFolderPath = "";
            for (int i = 0; i < splitCount - 1; i++)
            {
                string part = foldersPlusFilename[i];
                progressiveFolderPath = progressiveFolderPath + part + @"\";
                if (!Directory.Exists(progressiveFolderPath))
                {
                    Directory.CreateDirectory(progressiveFolderPath);
                    if (!Directory.Exists(progressiveFolderPath))
                    {

                        string error = "WELSAREX ERROR: Cannot make folder " + progressiveFolderPath;
                        NLog.LogManager.GetCurrentClassLogger().Error(error);
                        throw new Exception(error);
                    }
                }
            }
        }


        /// <summary>
        /// Sets every non-null value of a full-grid copy to the single value homogenize, so the
        /// grid keeps its footprint but becomes flat.
        /// </summary>
        public static Grid Homogenize(this Grid g, double homogenize)
        {
            Grid newGrid = g.CloneAndConvertToFullGrid();
            foreach (GridPoint p in newGrid.Points)
            {
                if (p.Value != newGrid.floatNullValueForThisGrid)
                {
                    p.Value = homogenize;
                }
            }
            newGrid.UpdateZloAndZhi();
            return newGrid;
        }

        public static Grid CloneAndConvertToFullGrid(this Grid g)
        {
            Grid newGrid = g.Clone();
            // For a grid that isn't full, the clone is dropped and the result is converted from
            // the original g instead.
            if (!g.GridTypeFull) newGrid = g.ConvertSparseGridToFull();
            newGrid.UpdateZloAndZhi();
            return newGrid;
        }

        /// <summary>
        /// Keeps points whose value is at least threshold, rebuilt as new GridPoint objects. The
        /// null marker is compared like any other value, so null points stay whenever the marker is
        /// at or above the threshold.
        /// </summary>
        public static Grid CloneAndRemoveLessThan(this Grid g, double threshold)
        {
            Grid newGrid = g.Clone();
            newGrid.Points = new List<GridPoint>();
            foreach (GridPoint p in g.Points)
            {
                if (p.Value >= threshold)
                {
                    newGrid.Points.Add(new GridPoint(p.X, p.Y, p.Value, p.Value, p.XPos, p.YPos, p.XRadius, p.YRadius));
                }
            }
            newGrid.UpdateZloAndZhi();
            return newGrid;
        }

        /// <summary>
        /// Keeps points strictly below threshold; a value equal to threshold lands only in
        /// CloneAndRemoveLessThan's result, so the two methods split a grid with no overlap.
        /// </summary>
        public static Grid CloneAndRemoveGreaterThan(this Grid g, double threshold)
        {
            Grid newGrid = g.Clone();
            List<GridPoint> ptz = new List<GridPoint>();
            newGrid.Points = ptz;
            foreach (GridPoint p in g.Points)
            {
                if (p.Value < threshold)
                {
                    newGrid.Points.Add(new GridPoint(p.X, p.Y, p.Value, p.Value, p.XPos, p.YPos, p.XRadius, p.YRadius));
                }
            }
            newGrid.UpdateZloAndZhi();
            return newGrid;
        }

        /// <summary>
        /// Takes the median over non-null values only, so a grid with none of them throws.
        /// </summary>
        public static double MedianOfGrid(this Grid g)
        {
            List<double> nonNullGridPointValues = new List<double>();
            foreach (GridPoint p in g.Points)
            {
                if (p.Value != g.floatNullValueForThisGrid)
                {
                    nonNullGridPointValues.Add(p.Value);
                }
            }
            return CalculateMedian(nonNullGridPointValues.ToArray());
        }
        /// <summary>
        /// Sorts a copy, leaving the caller's array in its original order. An even count averages
        /// the two middle values: {1, 3, 4, 9} gives (3 + 4) / 2 = 3.5. An odd count takes the
        /// middle value: {5, 1, 3} gives 3.
        /// </summary>
        private static double CalculateMedian(double[] sourceNumbers)
        {
            if (sourceNumbers == null || sourceNumbers.Length == 0) throw new Exception("Median of empty array not defined.");
            double[] sortedPNumbers = (double[])sourceNumbers.Clone();
            Array.Sort(sortedPNumbers);
            int size = sortedPNumbers.Length;
            int mid = size / 2;
            if (size % 2 == 0)
                return ((double)sortedPNumbers[mid] + (double)sortedPNumbers[mid - 1]) / 2;
            else
                return (double)sortedPNumbers[mid];
        }




    }
}
