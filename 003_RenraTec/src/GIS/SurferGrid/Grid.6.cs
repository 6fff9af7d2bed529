/*
 * Cleans up and transforms a zoned grid held in Points, and writes it to disk. A blob-labelling
 * pass first finds small single-zone blobs. IsThisAnIsland then checks that a blob borders at most
 * one other zone and averages that zone's bordering values. RemoveTinyKMeansedIslands writes those
 * averages over the blob's cells and rebuilds Points. Rescaling and colour lookup depend on Zlo
 * and Zhi, so UpdateZloAndZhi is called around them, and zone classification needs
 * DetermineZoneBounds to have run. SaveGrid writes a binary grid plus COL_TAB and gdw companions,
 * which DeleteGrid removes together.
 */
using RenraTec.Helper;
using RenraTec.Images;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace RenraTec.GIS.SurferGrid
{
    public partial class Grid
    {
        /// <summary>
        /// // Step 1 calcualte if this point is an island (or an edge island or a corner island)
        // with zone checking, to see if this point is an island
        // then calculate the average of the surrounding points
        // and return that typically, otherwise return NaN, Nan.
        // Note: Grid should be float grid after a pre-process operation.
        /// </summary>
        public (bool, double) IsThisAnIsland(List<GridPoint> lgp, int blobNumber, GridPoint[,] lookupXY)
        {
            // Zone of the blob itself, taken from the first blob member whose cell in lookupXY is
            // not the grid's null value; int.MaxValue means it has not been found yet.
            var zoneOfFirst = int.MaxValue;
            // Zone of the single outside zone the blob may border; the first 4-neighbour found
            // whose zone differs from zoneOfFirst sets it, and it stays int.MaxValue while none
            // has been seen.
            var zoneOfSecond = int.MaxValue;
            // Sum and count of the distinct bordering cells that lie in zoneOfSecond; their
            // quotient becomes the replacement value.
            double runningTotalPixels = 0;
            double runningCounterOfPixels = 0;
            // Marks cells already accounted for. Blob members are marked as they are visited, and
            // counted border cells are marked so a cell touching several blob members is summed
            // once. Example: a border cell at (5,3) next to blob cells (4,3) and (5,2) is added
            // only the first time.
            bool[,] lookup = new bool[XCols, YRows];
            // lgp holds every labelled cell for the zone, with the blob label in Value, so only
            // entries equal to blobNumber are processed; the whole list is scanned on every call.
            for (var i = 0; i < lgp.Count; i++)
            {
                if (lgp[i].Value == blobNumber)
                {
                    // Zone tests read the real values in lookupXY, not the labels stored in lgp.
                    if (zoneOfFirst == int.MaxValue && lookupXY[lgp[i].XPos, lgp[i].YPos].Value != floatNullValueForThisGrid)
                    {
                        // If the first member's cell is null, a later member sets the zone
                        // instead; until then zoneOfFirst stays int.MaxValue, so every neighbour
                        // zone counts as different from it.
                        zoneOfFirst = Grid_Manager.WhatZoneIsThisPointInByUsingKNNBounds(this, lookupXY[lgp[i].XPos, lgp[i].YPos].Value);
                    }

                    // Neighbours are tried in the order x+1, y+1, x-1, y-1. The first one that is
                    // in range, non-null and in a different zone sets zoneOfSecond, and the later
                    // checks are skipped once it is set.
                    if (zoneOfSecond == int.MaxValue && isValid2DLookupReference(lgp[i].XPos + 1, lgp[i].YPos) && lookupXY[lgp[i].XPos + 1, lgp[i].YPos].Value != floatNullValueForThisGrid && Grid_Manager.WhatZoneIsThisPointInByUsingKNNBounds(this, lookupXY[lgp[i].XPos + 1, lgp[i].YPos].Value) != zoneOfFirst)
                    {
                        zoneOfSecond = Grid_Manager.WhatZoneIsThisPointInByUsingKNNBounds(this, lookupXY[lgp[i].XPos + 1, lgp[i].YPos].Value);
                    }

                    if (zoneOfSecond == int.MaxValue && isValid2DLookupReference(lgp[i].XPos, lgp[i].YPos + 1) && lookupXY[lgp[i].XPos, lgp[i].YPos + 1].Value != floatNullValueForThisGrid && Grid_Manager.WhatZoneIsThisPointInByUsingKNNBounds(this, lookupXY[lgp[i].XPos, lgp[i].YPos + 1].Value) != zoneOfFirst)
                    {
                        zoneOfSecond = Grid_Manager.WhatZoneIsThisPointInByUsingKNNBounds(this, lookupXY[lgp[i].XPos, lgp[i].YPos + 1].Value);
                    }

                    if (zoneOfSecond == int.MaxValue && isValid2DLookupReference(lgp[i].XPos - 1, lgp[i].YPos) && lookupXY[lgp[i].XPos - 1, lgp[i].YPos].Value != floatNullValueForThisGrid && Grid_Manager.WhatZoneIsThisPointInByUsingKNNBounds(this, lookupXY[lgp[i].XPos - 1, lgp[i].YPos].Value) != zoneOfFirst)
                    {
                        zoneOfSecond = Grid_Manager.WhatZoneIsThisPointInByUsingKNNBounds(this, lookupXY[lgp[i].XPos - 1, lgp[i].YPos].Value);
                    }

                    if (zoneOfSecond == int.MaxValue && isValid2DLookupReference(lgp[i].XPos, lgp[i].YPos - 1) && lookupXY[lgp[i].XPos, lgp[i].YPos - 1].Value != floatNullValueForThisGrid && Grid_Manager.WhatZoneIsThisPointInByUsingKNNBounds(this, lookupXY[lgp[i].XPos, lgp[i].YPos - 1].Value) != zoneOfFirst)
                    {
                        zoneOfSecond = Grid_Manager.WhatZoneIsThisPointInByUsingKNNBounds(this, lookupXY[lgp[i].XPos, lgp[i].YPos - 1].Value);
                    }

                    // The member is marked before its neighbours are examined, so a later member
                    // never counts it as border.
                    lookup[lgp[i].XPos, lgp[i].YPos] = true;

                    // Each in-range neighbour must be non-null and lie in zoneOfFirst or
                    // zoneOfSecond, or the test ends with (false, NaN). A blob touching a null
                    // cell or two different outside zones is left alone. Neighbours outside the
                    // grid are skipped, so blobs on an edge or corner can still qualify.
                    if (isValid2DLookupReference(lgp[i].XPos + 1, lgp[i].YPos))
                    {
                        var valueOnLeft = lookupXY[lgp[i].XPos + 1, lgp[i].YPos].Value;
                        // A null neighbour means the blob touches missing data, so it is not
                        // treated as an island.
                        if (valueOnLeft == floatNullValueForThisGrid) { return (false, double.NaN); }
                        // Neighbour zones come from the same Grid_Manager classifier used for
                        // zoneOfFirst and zoneOfSecond, so all comparisons use one set of bounds.
                        var valueOnLeftZone = Grid_Manager.WhatZoneIsThisPointInByUsingKNNBounds(this, valueOnLeft);
                        if (valueOnLeftZone == zoneOfFirst || valueOnLeftZone == zoneOfSecond)
                        {
                            // Only unvisited neighbours in zoneOfSecond feed the average;
                            // neighbours in zoneOfFirst pass the test but are not summed.
                            if (lookup[lgp[i].XPos + 1, lgp[i].YPos] == false && valueOnLeftZone == zoneOfSecond)
                            {
                                runningTotalPixels = runningTotalPixels + valueOnLeft;
                                runningCounterOfPixels = runningCounterOfPixels + 1;
                                lookup[lgp[i].XPos + 1, lgp[i].YPos] = true;
                            }

                        }
                        else { return (false, double.NaN); }
                    }
                    // Same test for the x-1 neighbour.
                    if (isValid2DLookupReference(lgp[i].XPos - 1, lgp[i].YPos))
                    {
                        var valueOnRight = lookupXY[lgp[i].XPos - 1, lgp[i].YPos].Value;
                        if (valueOnRight == floatNullValueForThisGrid) { return (false, double.NaN); }
                        var valueOnRightZone = Grid_Manager.WhatZoneIsThisPointInByUsingKNNBounds(this, valueOnRight);
                        if (valueOnRightZone == zoneOfFirst || valueOnRightZone == zoneOfSecond)
                        {
                            if (lookup[lgp[i].XPos - 1, lgp[i].YPos] == false && valueOnRightZone == zoneOfSecond)
                            {
                                runningTotalPixels = runningTotalPixels + valueOnRight;
                                runningCounterOfPixels = runningCounterOfPixels + 1;
                                lookup[lgp[i].XPos - 1, lgp[i].YPos] = true;
                            }
                        }
                        else { return (false, double.NaN); }
                    }
                    // Same test for the y-1 neighbour.
                    if (isValid2DLookupReference(lgp[i].XPos, lgp[i].YPos - 1))
                    {
                        var valueAbove = lookupXY[lgp[i].XPos, lgp[i].YPos - 1].Value;
                        if (valueAbove == floatNullValueForThisGrid) { return (false, double.NaN); }
                        var valueAboveZone = Grid_Manager.WhatZoneIsThisPointInByUsingKNNBounds(this, valueAbove);
                        if (valueAboveZone == zoneOfFirst || valueAboveZone == zoneOfSecond)
                        {
                            if (lookup[lgp[i].XPos, lgp[i].YPos - 1] == false && valueAboveZone == zoneOfSecond)
                            {
                                runningTotalPixels = runningTotalPixels + valueAbove;
                                runningCounterOfPixels = runningCounterOfPixels + 1;
                                lookup[lgp[i].XPos, lgp[i].YPos - 1] = true;
                            }

                        }
                        else { return (false, double.NaN); }
                    }
                    // Same test for the y+1 neighbour; the failure return is written in block form
                    // but behaves the same.
                    if (isValid2DLookupReference(lgp[i].XPos, lgp[i].YPos + 1))
                    {
                        var valueBelow = lookupXY[lgp[i].XPos, lgp[i].YPos + 1].Value;
                        if (valueBelow == floatNullValueForThisGrid) { return (false, double.NaN); }
                        var valueBelowZone = Grid_Manager.WhatZoneIsThisPointInByUsingKNNBounds(this, valueBelow);
                        if (valueBelowZone == zoneOfFirst || valueBelowZone == zoneOfSecond)
                        {
                            if (lookup[lgp[i].XPos, lgp[i].YPos + 1] == false && valueBelowZone == zoneOfSecond)
                            {
                                runningTotalPixels = runningTotalPixels + valueBelow;
                                runningCounterOfPixels = runningCounterOfPixels + 1;
                                lookup[lgp[i].XPos, lgp[i].YPos + 1] = true;
                            }

                        }
                        else
                        {
                            return (false, double.NaN);
                        }
                    }
                }
            }

            // No border cell was counted. This happens when no in-range neighbour in another zone
            // was found. The blob is still reported as an island, with replacement value 0.
            if (runningCounterOfPixels == 0)
            {
                return (true, 0);
            }

            // Example: border cells 40, 44 and 48 give 132 / 3 = 44.
            var averageOfStuffSurroundingThisIsland = runningTotalPixels / runningCounterOfPixels;
            // The mean of values from one zone is classified again, because it can land outside
            // that zone's bounds.
            var checkZone = Grid_Manager.WhatZoneIsThisPointInByUsingKNNBounds(this, averageOfStuffSurroundingThisIsland);
            if (checkZone != zoneOfSecond)
            {
                // A mean in a lower-numbered zone is raised to MinValueForZone of zoneOfSecond;
                // otherwise it is lowered to MaxValueForZone. Either way the replacement is pinned
                // to a bound of zoneOfSecond.
                if (checkZone < zoneOfSecond)
                {
                    var minValue = MinValueForZone(this, zoneOfSecond);
                    return (true, minValue);
                }
                var maxValue = MaxValueForZone(this, zoneOfSecond);
                return (true, maxValue);



            }
            // The mean already classifies as zoneOfSecond and is used as is.
            return (true, averageOfStuffSurroundingThisIsland);
        }





        /// <summary>
        /// Scales a Grid using the Z bounds
        /// </summary>
        /// <param name="lowerValue"></param>
        /// <param name="upperValue"></param>
        public void ScaleGrid(double lowerValue, double upperValue)
        {
            // Zlo and Zhi are refreshed first because the mapping below is taken from the current
            // value range.
            UpdateZloAndZhi();
            // Equal bounds are rejected too, so the target range is always positive.
            if (upperValue <= lowerValue)
            {
                throw new Exception("ScaleGrid: Upper Value is not more than lowerValue.");
            }

            // Linear map: v becomes (v - Zlo) / (Zhi - Zlo) * (upper - lower) + lower. Example:
            // Zlo 10, Zhi 30 and target 0..100 send v = 20 to 0.5 * 100 + 0 = 50.
            var currentRange = this.Zhi - this.Zlo;
            var desiredRange = upperValue - lowerValue;

            foreach (var v in Points)
            {
                // Null cells keep the null marker, so they are not turned into ordinary values.
                if (v.Value != floatNullValueForThisGrid)
                {
                    var valueMinusZlo = v.Value - this.Zlo;
                    var scaledValue = valueMinusZlo / currentRange;
                    v.Value = scaledValue * desiredRange + lowerValue;
                }
            }
            // The stored range and mean are recomputed once every cell has moved.
            UpdateZloAndZhi();
            UpdateGridMean();
        }



        /// <summary>
        /// Scales a Grid using the Z bounds rounding to an integer
        /// </summary>
        /// <param name="lowerValue"></param>
        /// <param name="upperValue"></param>
        public void IntegerScaleGrid(double lowerValue, double upperValue)
        {
            // Same linear map as ScaleGrid; the only difference is the rounding of each result.
            UpdateZloAndZhi();
            if (upperValue <= lowerValue)
            {
                throw new Exception("ScaleGrid: Upper Value is not more than lowerValue.");
            }

            // currentRange comes from the Zlo and Zhi refreshed just above.
            var currentRange = this.Zhi - this.Zlo;
            var desiredRange = upperValue - lowerValue;

            foreach (var v in Points)
            {
                if (v.Value != floatNullValueForThisGrid)
                {
                    var valueMinusZlo = v.Value - this.Zlo;
                    var scaledValue = valueMinusZlo / currentRange;
                    // Math.Round with 0 digits uses banker's rounding, so 2.5 becomes 2 and 3.5
                    // becomes 4. Example: Zlo 0, Zhi 10 and target 0..254 send v = 5 to 127.
                    v.Value = Math.Round(scaledValue * desiredRange + lowerValue, 0);
                }
            }
            // Zlo maps to lowerValue and Zhi to upperValue, but the range and mean are still
            // recomputed from the rounded cells.
            UpdateZloAndZhi();
            UpdateGridMean();
        }



        /// <summary>
        /// Replaces each small blob in zones 1 to 10 that borders at most one other zone with a
        /// value from that zone. It then rebuilds Points and returns this same grid instance. Blobs
        /// are considered when BlobSize is no more than maximumIslandSize.
        /// </summary>
        public Grid RemoveTinyKMeansedIslands(int maximumIslandSize, bool make256Colors)
        {
            // Scaling to whole numbers 0..254 before DetermineZoneBounds means the zone bounds are
            // computed on that scale.
            if (make256Colors)
            {
                IntegerScaleGrid(0, 254);
            }

            // Zone bounds must exist before the blob and island steps below, which classify every
            // value by zone.
            DetermineZoneBounds();



            if (make256Colors)
            {
                // The grid is scaled again after DetermineZoneBounds, and the KMeans bound lists
                // are rounded to whole numbers to match integer cell values.
                IntegerScaleGrid(0, 254);
                for (int i = 0; i < this.KMeansMax.Count; i++)
                {
                    KMeansMax[i] = Math.Round(KMeansMax[i], 0);
                }
                for (int i = 0; i < this.KMeansMin.Count; i++)
                {
                    KMeansMin[i] = Math.Round(KMeansMin[i], 0);
                }
                for (int i = 0; i < this.KMeansMid.Count; i++)
                {
                    // Each midpoint is recomputed from the already rounded min and max, so
                    // KMeansMid must have no more entries than KMeansMin and KMeansMax. Example:
                    // min 20 and max 45 give 32.5, which banker's rounding turns into 32.
                    KMeansMid[i] = Math.Round((KMeansMin[i] + KMeansMax[i]) / 2, 0);
                }
            }

            


            // This loop body runs once, with zoneToFix = 1; the zone numbers inside are written
            // out explicitly.
            for (int zoneToFix = 1; zoneToFix <= 1; zoneToFix++)
            {
                //Step 1: Calculate Zone 1

                (var theBlobNumberArrayForZone1, var listOfCoordinates_GridPoint_ForZone1) = this.CalculateBlobsForAGivenZoneUsingHoshenKopelmanAlgorithmWithCoordinatesOfIslandsLessThanXPixels(1, maximumIslandSize);

                //Step 2: Calculate Zone 2
                (var theBlobNumberArrayForZone2, var listOfCoordinates_GridPoint_ForZone2) = this.CalculateBlobsForAGivenZoneUsingHoshenKopelmanAlgorithmWithCoordinatesOfIslandsLessThanXPixels(2, maximumIslandSize);

                //Step 3: Calculate Zone 3
                (var theBlobNumberArrayForZone3, var listOfCoordinates_GridPoint_ForZone3) = this.CalculateBlobsForAGivenZoneUsingHoshenKopelmanAlgorithmWithCoordinatesOfIslandsLessThanXPixels(3, maximumIslandSize);

                //Step 4: Calculate Zone 4
                (var theBlobNumberArrayForZone4, var listOfCoordinates_GridPoint_ForZone4) = this.CalculateBlobsForAGivenZoneUsingHoshenKopelmanAlgorithmWithCoordinatesOfIslandsLessThanXPixels(4, maximumIslandSize);

                //Step 5: Calculate Zone 5
                (var theBlobNumberArrayForZone5, var listOfCoordinates_GridPoint_ForZone5) = this.CalculateBlobsForAGivenZoneUsingHoshenKopelmanAlgorithmWithCoordinatesOfIslandsLessThanXPixels(5, maximumIslandSize);

                //Step 6: Calculate Zone 6
                (var theBlobNumberArrayForZone6, var listOfCoordinates_GridPoint_ForZone6) = this.CalculateBlobsForAGivenZoneUsingHoshenKopelmanAlgorithmWithCoordinatesOfIslandsLessThanXPixels(6, maximumIslandSize);

                //Step 7: Calculate Zone 7
                (var theBlobNumberArrayForZone7, var listOfCoordinates_GridPoint_ForZone7) = this.CalculateBlobsForAGivenZoneUsingHoshenKopelmanAlgorithmWithCoordinatesOfIslandsLessThanXPixels(7, maximumIslandSize);

                //Step 8: Calculate Zone 8
                (var theBlobNumberArrayForZone8, var listOfCoordinates_GridPoint_ForZone8) = this.CalculateBlobsForAGivenZoneUsingHoshenKopelmanAlgorithmWithCoordinatesOfIslandsLessThanXPixels(8, maximumIslandSize);

                //Step 9: Calculate Zone 9
                (var theBlobNumberArrayForZone9, var listOfCoordinates_GridPoint_ForZone9) = this.CalculateBlobsForAGivenZoneUsingHoshenKopelmanAlgorithmWithCoordinatesOfIslandsLessThanXPixels(9, maximumIslandSize);

                //Step 10: Calculate Zone 10
                (var theBlobNumberArrayForZone10, var listOfCoordinates_GridPoint_ForZone10) = this.CalculateBlobsForAGivenZoneUsingHoshenKopelmanAlgorithmWithCoordinatesOfIslandsLessThanXPixels(10, maximumIslandSize);


                //Now redistribute them based on zone 1..10 calculations.
                var ListOfIslandsToFix = listOfCoordinates_GridPoint_ForZone1;

                // arrForFast2DAccess supplies the values that IsThisAnIsland classifies;
                // replacements are written through arrForFast2DAccessCopy, from which Points is
                // rebuilt later.
                var arrForFast2DAccess = Make2DPointArrayByReferenceFromGridParallel();
                var arrForFast2DAccessCopy = Make2DPointArrayByReferenceFromGridParallel();



                //Work on zone 1
                for (int blob = 0; blob < theBlobNumberArrayForZone1.Count; blob++)
                {
                    // Only blobs no larger than maximumIslandSize are tested; the limit is
                    // inclusive.
                    if (theBlobNumberArrayForZone1[blob].BlobSize <= maximumIslandSize)
                    {
                        (bool wasIslandCalculableAndTrue, double IslandReplacementValue) = IsThisAnIsland(ListOfIslandsToFix, theBlobNumberArrayForZone1[blob].BlobNumber, arrForFast2DAccess);
                        // On success every cell carrying this blob label in the zone's list is
                        // overwritten; on failure the blob keeps its values.
                        if (wasIslandCalculableAndTrue == true)
                        {
                            for (int item = 0; item < ListOfIslandsToFix.Count; item++)
                            {
                                // Each blob rescans the full zone list, so the work grows with the
                                // number of blobs times the list length.
                                if (ListOfIslandsToFix[item].Value == theBlobNumberArrayForZone1[blob].BlobNumber)
                                {
                                    arrForFast2DAccessCopy[ListOfIslandsToFix[item].XPos, ListOfIslandsToFix[item].YPos].Value = IslandReplacementValue;
                                }
                            }
                        }
                    }
                }



                //Work on zone 2
                for (int blob = 0; blob < theBlobNumberArrayForZone2.Count; blob++)
                {
                    // Zones 2 to 10 repeat the zone 1 steps, each with its own blob list and
                    // labelled coordinates.
                    if (theBlobNumberArrayForZone2[blob].BlobSize <= maximumIslandSize)
                    {
                        (bool wasIslandCalculableAndTrue, double IslandReplacementValue) = IsThisAnIsland(listOfCoordinates_GridPoint_ForZone2, theBlobNumberArrayForZone2[blob].BlobNumber, arrForFast2DAccess);
                        if (wasIslandCalculableAndTrue == true)
                        {
                            for (int item = 0; item < listOfCoordinates_GridPoint_ForZone2.Count; item++)
                            {
                                if (listOfCoordinates_GridPoint_ForZone2[item].Value == theBlobNumberArrayForZone2[blob].BlobNumber)
                                {
                                    arrForFast2DAccessCopy[listOfCoordinates_GridPoint_ForZone2[item].XPos, listOfCoordinates_GridPoint_ForZone2[item].YPos].Value = IslandReplacementValue;
                                }
                            }
                        }
                    }
                }



                //Work on zone 3
                for (int blob = 0; blob < theBlobNumberArrayForZone3.Count; blob++)
                {
                    if (theBlobNumberArrayForZone3[blob].BlobSize <= maximumIslandSize)
                    {
                        (bool wasIslandCalculableAndTrue, double IslandReplacementValue) = IsThisAnIsland(listOfCoordinates_GridPoint_ForZone3, theBlobNumberArrayForZone3[blob].BlobNumber, arrForFast2DAccess);
                        if (wasIslandCalculableAndTrue == true)
                        {
                            for (int item = 0; item < listOfCoordinates_GridPoint_ForZone3.Count; item++)
                            {
                                if (listOfCoordinates_GridPoint_ForZone3[item].Value == theBlobNumberArrayForZone3[blob].BlobNumber)
                                {
                                    arrForFast2DAccessCopy[listOfCoordinates_GridPoint_ForZone3[item].XPos, listOfCoordinates_GridPoint_ForZone3[item].YPos].Value = IslandReplacementValue;
                                }
                            }
                        }
                    }
                }



                //Work on zone 4
                for (int blob = 0; blob < theBlobNumberArrayForZone4.Count; blob++)
                {
                    if (theBlobNumberArrayForZone4[blob].BlobSize <= maximumIslandSize)
                    {
                        (bool wasIslandCalculableAndTrue, double IslandReplacementValue) = IsThisAnIsland(listOfCoordinates_GridPoint_ForZone4, theBlobNumberArrayForZone4[blob].BlobNumber, arrForFast2DAccess);
                        if (wasIslandCalculableAndTrue == true)
                        {
                            for (int item = 0; item < listOfCoordinates_GridPoint_ForZone4.Count; item++)
                            {
                                if (listOfCoordinates_GridPoint_ForZone4[item].Value == theBlobNumberArrayForZone4[blob].BlobNumber)
                                {
                                    arrForFast2DAccessCopy[listOfCoordinates_GridPoint_ForZone4[item].XPos, listOfCoordinates_GridPoint_ForZone4[item].YPos].Value = IslandReplacementValue;
                                }
                            }
                        }
                    }
                }



                //Work on zone 5
                for (int blob = 0; blob < theBlobNumberArrayForZone5.Count; blob++)
                {
                    if (theBlobNumberArrayForZone5[blob].BlobSize <= maximumIslandSize)
                    {
                        (bool wasIslandCalculableAndTrue, double IslandReplacementValue) = IsThisAnIsland(listOfCoordinates_GridPoint_ForZone5, theBlobNumberArrayForZone5[blob].BlobNumber, arrForFast2DAccess);
                        if (wasIslandCalculableAndTrue == true)
                        {
                            for (int item = 0; item < listOfCoordinates_GridPoint_ForZone5.Count; item++)
                            {
                                if (listOfCoordinates_GridPoint_ForZone5[item].Value == theBlobNumberArrayForZone5[blob].BlobNumber)
                                {
                                    arrForFast2DAccessCopy[listOfCoordinates_GridPoint_ForZone5[item].XPos, listOfCoordinates_GridPoint_ForZone5[item].YPos].Value = IslandReplacementValue;
                                }
                            }
                        }
                    }
                }



                //Work on zone 6
                for (int blob = 0; blob < theBlobNumberArrayForZone6.Count; blob++)
                {
                    if (theBlobNumberArrayForZone6[blob].BlobSize <= maximumIslandSize)
                    {
                        (bool wasIslandCalculableAndTrue, double IslandReplacementValue) = IsThisAnIsland(listOfCoordinates_GridPoint_ForZone6, theBlobNumberArrayForZone6[blob].BlobNumber, arrForFast2DAccess);
                        if (wasIslandCalculableAndTrue == true)
                        {
                            for (int item = 0; item < listOfCoordinates_GridPoint_ForZone6.Count; item++)
                            {
                                if (listOfCoordinates_GridPoint_ForZone6[item].Value == theBlobNumberArrayForZone6[blob].BlobNumber)
                                {
                                    arrForFast2DAccessCopy[listOfCoordinates_GridPoint_ForZone6[item].XPos, listOfCoordinates_GridPoint_ForZone6[item].YPos].Value = IslandReplacementValue;
                                }
                            }
                        }
                    }
                }



                //Work on zone 7
                for (int blob = 0; blob < theBlobNumberArrayForZone7.Count; blob++)
                {
                    if (theBlobNumberArrayForZone7[blob].BlobSize <= maximumIslandSize)
                    {
                        (bool wasIslandCalculableAndTrue, double IslandReplacementValue) = IsThisAnIsland(listOfCoordinates_GridPoint_ForZone7, theBlobNumberArrayForZone7[blob].BlobNumber, arrForFast2DAccess);
                        if (wasIslandCalculableAndTrue == true)
                        {
                            for (int item = 0; item < listOfCoordinates_GridPoint_ForZone7.Count; item++)
                            {
                                if (listOfCoordinates_GridPoint_ForZone7[item].Value == theBlobNumberArrayForZone7[blob].BlobNumber)
                                {
                                    arrForFast2DAccessCopy[listOfCoordinates_GridPoint_ForZone7[item].XPos, listOfCoordinates_GridPoint_ForZone7[item].YPos].Value = IslandReplacementValue;
                                }
                            }
                        }
                    }
                }



                //Work on zone 8
                for (int blob = 0; blob < theBlobNumberArrayForZone8.Count; blob++)
                {
                    if (theBlobNumberArrayForZone8[blob].BlobSize <= maximumIslandSize)
                    {
                        (bool wasIslandCalculableAndTrue, double IslandReplacementValue) = IsThisAnIsland(listOfCoordinates_GridPoint_ForZone8, theBlobNumberArrayForZone8[blob].BlobNumber, arrForFast2DAccess);
                        if (wasIslandCalculableAndTrue == true)
                        {
                            for (int item = 0; item < listOfCoordinates_GridPoint_ForZone8.Count; item++)
                            {
                                if (listOfCoordinates_GridPoint_ForZone8[item].Value == theBlobNumberArrayForZone8[blob].BlobNumber)
                                {
                                    arrForFast2DAccessCopy[listOfCoordinates_GridPoint_ForZone8[item].XPos, listOfCoordinates_GridPoint_ForZone8[item].YPos].Value = IslandReplacementValue;
                                }
                            }
                        }
                    }
                }



                //Work on zone 9
                for (int blob = 0; blob < theBlobNumberArrayForZone9.Count; blob++)
                {
                    if (theBlobNumberArrayForZone9[blob].BlobSize <= maximumIslandSize)
                    {
                        (bool wasIslandCalculableAndTrue, double IslandReplacementValue) = IsThisAnIsland(listOfCoordinates_GridPoint_ForZone9, theBlobNumberArrayForZone9[blob].BlobNumber, arrForFast2DAccess);
                        if (wasIslandCalculableAndTrue == true)
                        {
                            for (int item = 0; item < listOfCoordinates_GridPoint_ForZone9.Count; item++)
                            {
                                if (listOfCoordinates_GridPoint_ForZone9[item].Value == theBlobNumberArrayForZone9[blob].BlobNumber)
                                {
                                    arrForFast2DAccessCopy[listOfCoordinates_GridPoint_ForZone9[item].XPos, listOfCoordinates_GridPoint_ForZone9[item].YPos].Value = IslandReplacementValue;
                                }
                            }
                        }
                    }
                }



                //Work on zone 10
                for (int blob = 0; blob < theBlobNumberArrayForZone10.Count; blob++)
                {
                    // Zone 10 is the last zone handled; no higher zone number is examined here.
                    if (theBlobNumberArrayForZone10[blob].BlobSize <= maximumIslandSize)
                    {
                        (bool wasIslandCalculableAndTrue, double IslandReplacementValue) = IsThisAnIsland(listOfCoordinates_GridPoint_ForZone10, theBlobNumberArrayForZone10[blob].BlobNumber, arrForFast2DAccess);
                        if (wasIslandCalculableAndTrue == true)
                        {
                            for (int item = 0; item < listOfCoordinates_GridPoint_ForZone10.Count; item++)
                            {
                                if (listOfCoordinates_GridPoint_ForZone10[item].Value == theBlobNumberArrayForZone10[blob].BlobNumber)
                                {
                                    arrForFast2DAccessCopy[listOfCoordinates_GridPoint_ForZone10[item].XPos, listOfCoordinates_GridPoint_ForZone10[item].YPos].Value = IslandReplacementValue;
                                }
                            }
                        }
                    }
                }





                // Points is replaced with a new list built from the 2D array. A foreach over a
                // rectangular array walks the last index fastest, so the new order is (0,0),
                // (0,1), ... and then (1,0).
                this.Points = new List<GridPoint>();

                foreach (var pt in arrForFast2DAccessCopy)
                {
                    Points.Add(pt);
                }

                // A third rescale puts the replaced values back onto the whole-number 0..254
                // scale, since averages and zone bounds need not be integers.
                if (make256Colors)
                {
                    IntegerScaleGrid(0, 254);
                }

            }

            // The same instance is returned, so calls can be chained; no new grid is made.
            return this;

        }



        /// <summary>
        /// Mirrors cells top-to-bottom by setting YPos to (YRows - 1) - YPos; values and other
        /// fields are untouched. Example: with YRows 5, row 0 becomes 4 and row 2 stays 2. Running
        /// it twice restores the original rows.
        /// </summary>
        public void VerticallyFlipFieldJustXColsAndYRowsDoNotAlterNorthingEastingLocations()
        {
            foreach (var v in Points)
            {
                var orig = v.YPos;
                var delta = (YRows - 1) - orig;
                v.YPos = delta;
            }
        }

        /// <summary>
        /// Mirrors cells left-to-right by setting XPos to (XCols - 1) - XPos. Example: with XCols
        /// 4, column 1 becomes 2 and column 0 becomes 3. Like the vertical flip, it expects every
        /// XPos to lie in 0..XCols-1.
        /// </summary>
        public void HorizontallyFlipFieldJustXColsAndYRowsDoNotAlterNorthingEastingLocations()
        {
            foreach (var v in Points)
            {
                var orig = v.XPos;
                var delta = (XCols - 1) - orig;
                v.XPos = delta;
            }
        }

    
    
    
        /// <summary>
        /// Deletes the Grid, COL_TAB and gdw file that are associated with this type of file.
        /// </summary>
        /// <param name="grdFileName"></param>
        public void DeleteGrid(string grdFileName)
        {
            // Blank names are refused before any file is touched.
            if (string.IsNullOrWhiteSpace(grdFileName))
            {
                throw new Exception("Delete grid filename is empty - not deleting.");
            }



            //Delete the Grid itself
            if (File.Exists(grdFileName))
            {
                // The grid file goes first; if it is missing, the method throws and nothing else
                // is deleted.
                File.Delete(grdFileName);
            }
            else
            {
                throw new Exception("File (" + grdFileName + ") does not exist to delete.");
            }



            // Companion names are built from the grid's directory and base name plus a fixed
            // extension, joined with a backslash.
            var filenameNoGrd = Path.GetDirectoryName(grdFileName) + @"\" + Path.GetFileNameWithoutExtension(grdFileName) + ".gdw";

            //Delete the file
            if (File.Exists(filenameNoGrd))
            {
                File.Delete(filenameNoGrd);
            }
            else
            {
                // Each companion must exist. A missing gdw throws after the grid file is already
                // gone, and a missing COL_TAB throws after both are gone, with no undo.
                throw new Exception("File (" + filenameNoGrd + ") does not exist to delete.");
            }





            var filenameNoGrd2 = Path.GetDirectoryName(grdFileName) + @"\" + Path.GetFileNameWithoutExtension(grdFileName) + ".COL_TAB";

            //Delete the file
            if (File.Exists(filenameNoGrd2))
            {
                File.Delete(filenameNoGrd2);
            }
            else
            {
                throw new Exception("File (" + filenameNoGrd2 + ") does not exist to delete.");
            }



        }


        /// <summary>
        /// Saves the grid using its current Zlo and Zhi values for the 
        /// COL_TAB
        /// </summary>
        /// <param name="filename"></param>
        public void SaveGrid(string filename)
        {
            // Saves this grid with the range refreshed from its points before the header and
            // colour table are written.
            SaveGrid(this, filename, true);
        }


        /// <summary>
        /// Saves the grid and (allows you to not update the grid's Zlo and Zhi based on the points in the grid and use the current settings for the Zlo and Zhi when 
        /// creating the [COL_TAB|
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="updateZHiAndZLoRange"></param>
        public void SaveGrid(string filename, bool updateZHiAndZLoRange)
        {
            // Passing false keeps the stored Zlo and Zhi for the header and the companion files.
            SaveGrid(this, filename, updateZHiAndZLoRange);
        }

        /// <summary>
        /// Save the supplied grid
        /// </summary>
        public void SaveGrid(Grid suppliedGrid, string filename)
        {
            // Saves the supplied grid with its range refreshed.
            SaveGrid(suppliedGrid, filename, true);
        }


        /// <summary>
        /// Save the supplied grid, and optionally update its Zlo and Zhi
        /// before writing the color map
        /// </summary>
        public void SaveGrid(Grid suppliedGrid, string filename, bool updateZHiAndZLoRange)
        {
            // An empty name fails before any folder or file is created.
            if (string.IsNullOrWhiteSpace(filename))
            {
                throw new Exception("Save grid filename is empty - not saving.");
            }

            Grid gridToUse;

            // Sparse grids are written from the result of ConvertSparseGridToFull; the rest of the
            // method uses only gridToUse.
            if (suppliedGrid.GridTypeSparse)
            {
                gridToUse = suppliedGrid.ConvertSparseGridToFull();
            }
            else
            {
                gridToUse = suppliedGrid;
            }


            // Missing folders on the path are created so the FileStream below can open the file.
            Helper.FilePaths_Helper.MakeFoldersIfTheyDontExist(filename);
            if (updateZHiAndZLoRange)
            {
                gridToUse.UpdateZloAndZhi();
            }
            List<byte> arrayToSave = new List<byte>();
            byte[] bArray;
            byte[] tmpArray;
            // FileMode.Create truncates any existing file of the same name.
            FileStream stream = new FileStream(filename, FileMode.Create);
            // The Id text is written raw as UTF-8 with no length prefix, so a reader must know its
            // byte length.
            tmpArray = Encoding.UTF8.GetBytes(gridToUse.Id).ToArray();
            arrayToSave.AddRange(tmpArray);





            // Convert.ToInt16 throws OverflowException if XCols or YRows exceeds 32767.
            tmpArray = BitConverter.GetBytes(Convert.ToInt16(gridToUse.XCols)).ToArray();
            arrayToSave.AddRange(tmpArray);

            tmpArray = BitConverter.GetBytes(Convert.ToInt16(gridToUse.YRows)).ToArray();
            arrayToSave.AddRange(tmpArray);

            // Six doubles follow in the order Xlo, Xhi, Ylo, Yhi, Zlo, Zhi; BitConverter writes
            // them in the machine's byte order.
            tmpArray = BitConverter.GetBytes((double)gridToUse.Xlo).ToArray();
            arrayToSave.AddRange(tmpArray);

            tmpArray = BitConverter.GetBytes((double)gridToUse.Xhi).ToArray();
            arrayToSave.AddRange(tmpArray);

            tmpArray = BitConverter.GetBytes((double)gridToUse.Ylo).ToArray();
            arrayToSave.AddRange(tmpArray);

            tmpArray = BitConverter.GetBytes((double)gridToUse.Yhi).ToArray();
            arrayToSave.AddRange(tmpArray);

            // These are gridToUse's Zlo and Zhi, refreshed above only when updateZHiAndZLoRange is
            // true.
            tmpArray = BitConverter.GetBytes((double)gridToUse.Zlo).ToArray();
            arrayToSave.AddRange(tmpArray);

            tmpArray = BitConverter.GetBytes((double)gridToUse.Zhi).ToArray();
            arrayToSave.AddRange(tmpArray);

            // Dense staging map indexed [x, y], so the output row order is fixed whatever order
            // Points is in.
            var localMap = new double[gridToUse.XCols, gridToUse.YRows];

            for (int y = gridToUse.YRows - 1; y >= 0; y--)
            {
                for (int x = 0; x < gridToUse.XCols; x++)
                {
                    // Cells with no GridPoint keep the null value in the output.
                    localMap[x, y] = (float)gridToUse.floatNullValueForThisGrid;
                }
            }

            foreach (GridPoint gp in gridToUse.Points)
            {
                // A point outside 0..XCols-1 or 0..YRows-1 throws IndexOutOfRangeException; for a
                // duplicate position the later point wins.
                localMap[gp.XPos, gp.YPos] = gp.Value;
            }



            // Rows are written from y = YRows - 1 down to 0, each row from x = 0 upward, at 4
            // bytes per cell, so the data is XCols * YRows * 4 bytes. Example: a 3 by 2 grid
            // writes row 1's three cells, then row 0's.
            for (int y = gridToUse.YRows - 1; y >= 0; y--)
            {
                for (int x = 0; x < gridToUse.XCols; x++)
                {
                    bArray = BitConverter.GetBytes((float)localMap[x, y]);
                    arrayToSave.AddRange(bArray);
                }
            }

            localMap = null;

            // The whole buffer is built in memory and written in one call.
            stream.Write(arrayToSave.ToArray(), 0, arrayToSave.Count);
            stream.Close();
            stream.Dispose();
            var col_tab_filename = filename;
            // The COL_TAB name is made by replacing the ".grd" text in filename, so it shares the
            // grid's base name.
            col_tab_filename = col_tab_filename.Replace(".grd", ".COL_TAB");



            // The colour table is written from gridToUse and its ColorMap after the grid file is
            // closed.
            SaveCol_Tab(gridToUse, col_tab_filename, gridToUse.ColorMap);




            var gdw_filename = filename;
            gdw_filename = gdw_filename.Replace(".grd", ".gdw");
            // The gdw companion is named the same way and written last.
            SaveGDW(gridToUse, gdw_filename);
        }





        /// <summary>
        /// Gets the color of a given value rounded off within this grid.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public (int red, int green, int blue) GetColorOfThisValueWithinTheGrid(double value)
        {
            // Refreshes Zlo and Zhi before the lookup.
            return GetColorOfThisValueWithinTheGrid(value, true);
        }


        /// <summary>
        /// Gets the color of a given value rounded off within this grid showing the shading from zlo to zhi.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public (int red, int green, int blue) GetColorOfThisValueWithinTheGrid(double value, bool updateZloAndZhi)
        {
            // Passing false uses the stored range, which must already cover value.
            if (updateZloAndZhi)
            {
                UpdateZloAndZhi();
            }

            // Values outside Zlo..Zhi throw rather than being clamped.
            if (value > this.Zhi)
            {
                throw new Exception("Error kGvn79UCRAvU8CG2JJru. Value " + value.ToString() + " is too high for the range of this grid, which has a max value of " + Zhi.ToString());
            }
            if (value < this.Zlo)
            {
                throw new Exception("Error 4DXepyl296YTwSKlK5A3. Value " + value.ToString() + " is too low for the range of this grid, which has a min value of " + Zlo.ToString());
            }





            // The range is split into 255 equal steps. Example: Zlo 0 and Zhi 510 give steps of 2,
            // so value 101 gives colorSplit 50.5.
            var steps = (Zhi - Zlo) / 255;
            var valueMinusTheZlo = (value - Zlo);
            var colorSplit = valueMinusTheZlo / steps; //This value is between 0 and 255


            // This only logs; the band is still computed and clamped below.
            if (colorSplit > 256)
            {
                TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": " + string.Format("Steps are {0}.",colorSplit));
            }

            // Floor plus one shifts the band up, so Zlo uses index 1. Zhi, whose split is 255,
            // would reach 256 and is clamped to 255. In the example, 50.5 gives band 51. Index 0
            // is never chosen.
            var colorBand = Convert.ToInt32(Math.Floor(colorSplit));
            colorBand++;
            if (colorBand > 255)
            {
                colorBand = 255;
            }

            // Returns the channels of the chosen COL_TAB_colors entry; the table needs at least
            // 256 entries.
            return (COL_TAB_colors[colorBand].red, COL_TAB_colors[colorBand].green, COL_TAB_colors[colorBand].blue);
        }



        /// <summary>
        /// Takes an Cropcore or autosteer corrected zone 1 map and makes it a zone 1 map, while taking a
        /// KMeans normal colours and making it a KMeans grid based on a manual 10 zones.  Note if the given
        /// colour does not belong to KMeans10, it should throw an error.
        /// </summary>
        public int GetZoneOfThisValueWithinTheGridAsIfItWereAZoneMap(double value)
        {
            // The stored Zlo and Zhi are used as is; a value outside them throws from the colour
            // lookup.
            var colorOfValue = GetColorOfThisValueWithinTheGrid(value, false);

            int red = colorOfValue.red;
            int green = colorOfValue.green;
            int blue = colorOfValue.blue;

            // Only these exact RGB triples are recognised, each mapping to a zone from 1 to 10.
            // Pure white also maps to 10, and any other colour throws.
            if (red == 236 && green == 52 && blue == 0)       { return 1; }
            else if (red == 241 && green == 107 && blue == 0) { return 2; }
            else if (red == 247 && green == 164 && blue == 0) { return 3; }
            else if (red == 252 && green == 224 && blue == 0) { return 4; }
            else if (red == 255 && green == 255 && blue == 0) { return 5; }
            else if (red == 176 && green == 227 && blue == 0) { return 6; }
            else if (red == 110 && green == 199 && blue == 0) { return 7; }
            else if (red == 82  && green == 184 && blue == 0) { return 8; }
            else if (red == 35  && green == 156 && blue == 0) { return 9; }
            else if (red == 0   && green == 128 && blue == 0) { return 10; }
            else if (red == 255 && green == 255 && blue == 255) { return 10; }
            else { throw new Exception("Color RGB (" + red.ToString() + "," + green.ToString() + "," + blue.ToString() + ") not defined."); }
        }




        /// <summary>
        /// Give a weather station location, get the actual ppg measurement underneath it.
        /// </summary>
        /// <param name="lat"></param>
        /// <param name="lon"></param>
        /// <returns></returns>
        public double WhatIsThePixelValueOfThisGPSLocationWithinThisGrid(double lat, double lon)
        {
            (int x,int y) =  CalcXYUsingLatLongPoint(lat, lon, this.XloGPS, this.XhiGPS, this.YloGPS, this.YhiGPS);

            // The whole grid is converted to a 2D array on every call just to read one cell; x and
            // y must fall inside it or indexing throws.
            var arr = this.Make2DDoubleArrayFromGridParallel();
            var point = arr[x,y];
            // A null cell means there is no measured value at that position, so it raises an error
            // instead of returning the null marker.
            if (IsNullValueForThisGrid(point))
            {
                throw new Exception("Error Sw3r79Ft5845WjrcR9: The lat/lon of the weather station is not actually located inside a portion of the field that is being measured (either outside the boundary or in a hole). Change the GPS coordinates of the weather station to be inside the grid in a measured area.");
            }
            return point;
        }

    }
}
