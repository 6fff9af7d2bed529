using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using System.Text.RegularExpressions;
using RenraTec.Images;
using RenraTec.Helper;
using System.Reflection;

namespace RenraTec.GIS.SurferGrid
{
    public partial class Grid
    {
        /// <summary>
        /// Classifies the grid into zones based on elevation and then puts points into the zones.
        /// </summary>
        /// <param name="maxSamples">The maximum number of samples you would like. Will not go any higher than this or lower than minSamplesOfZone</param>
        /// <param name="minSamplesOfZone">Minimum number of samples within each zone.</param>
        /// <param name="maxSamplesOfZone">Max amount of samples you will allow within each zone. that are this size or larger will be gotten rid of.</param>
        /// <param name="radius">Radius in map units</param>
        /// <returns>Two grids, the first is the zoning of the field relative to ascending and decending elevation. The second grid is points to sample of the zones.</returns>
        public (Grid,Grid) CircularlyClassifyGrid(int maxSamples, int minSamplesOfZone, int maxSamplesOfZone, double radius)
        {
            // Three independent copies are made. target keeps the original values, so the radius
            // lookups can compare point values against zone numbers. The other two copies are
            // rewritten as outputs.
            Grid answerGrid = Clone();
            Grid sampleLocationsGrid = Clone();
            Grid target = Clone();


            //Only zeros or null values with valid values. used to pass through a binary filter
            answerGrid = answerGrid.SetAllNonNullPixelsToValue((float)0.0);

            //Within the answer grid zero will be used for non-valid null values, 1 - 10 will be zones
            sampleLocationsGrid = sampleLocationsGrid.SetAllNonNullPixelsToValue(sampleLocationsGrid.floatNullValueForThisGrid);

            // The samples are worked out on 2D arrays and written back into the grids only at the
            // end.
            double[,] answer2DArray = answerGrid.Make2DDoubleArrayFromGridParallel();
            double[,] sampleLocations2DArray = sampleLocationsGrid.Make2DDoubleArrayFromGridParallel();

            //if you consider a blob with less than half a square meter bulls eye to be noise, and this is the minumum threshold for using it to determine a zone.
            int blobMinSize = 10;


            //Get blobs for each zone

            var ans = CalculateBlobsForAGivenZoneUsingHoshenKopelmanAlgorithmWithCoordinatesOfIslandsLessThanXPixelsWithArray(1, blobMinSize);
            List<CRBlob> lb_1 = ans.Item1;
            List<GridPoint> lglb_1 = ans.Item2;
            var fullArray1 = ans.Item3;


            var ans2 = CalculateBlobsForAGivenZoneUsingHoshenKopelmanAlgorithmWithCoordinatesOfIslandsLessThanXPixelsWithArray(2, blobMinSize);
            List<CRBlob> lb_2 = ans2.Item1;
            List<GridPoint> lglb_2 = ans2.Item2;
            var fullArray2 = ans2.Item3;

            var ans3 = CalculateBlobsForAGivenZoneUsingHoshenKopelmanAlgorithmWithCoordinatesOfIslandsLessThanXPixelsWithArray(3, blobMinSize);
            List<CRBlob> lb_3 = ans3.Item1;
            List<GridPoint> lglb_3 = ans3.Item2;
            var fullArray3 = ans3.Item3;
            var ans4 = CalculateBlobsForAGivenZoneUsingHoshenKopelmanAlgorithmWithCoordinatesOfIslandsLessThanXPixelsWithArray(4, blobMinSize);
            List<CRBlob> lb_4 = ans4.Item1;
            List<GridPoint> lglb_4 = ans4.Item2;
            var fullArray4 = ans4.Item3;

            var ans5 = CalculateBlobsForAGivenZoneUsingHoshenKopelmanAlgorithmWithCoordinatesOfIslandsLessThanXPixelsWithArray(5, blobMinSize);
            List<CRBlob> lb_5 = ans5.Item1;
            List<GridPoint> lglb_5 = ans5.Item2;
            var fullArray5 = ans5.Item3;
            var ans6 = CalculateBlobsForAGivenZoneUsingHoshenKopelmanAlgorithmWithCoordinatesOfIslandsLessThanXPixelsWithArray(6, blobMinSize);
            List<CRBlob> lb_6 = ans6.Item1;
            List<GridPoint> lglb_6 = ans6.Item2;
            var fullArray6 = ans6.Item3;

            var ans7 = CalculateBlobsForAGivenZoneUsingHoshenKopelmanAlgorithmWithCoordinatesOfIslandsLessThanXPixelsWithArray(7, blobMinSize);
            List<CRBlob> lb_7 = ans7.Item1;
            List<GridPoint> lglb_7 = ans7.Item2;
            var fullArray7 = ans7.Item3;
            var ans8 = CalculateBlobsForAGivenZoneUsingHoshenKopelmanAlgorithmWithCoordinatesOfIslandsLessThanXPixelsWithArray(8, blobMinSize);
            List<CRBlob> lb_8 = ans8.Item1;
            List<GridPoint> lglb_8 = ans8.Item2;
            var fullArray8 = ans8.Item3;

            var ans9 = CalculateBlobsForAGivenZoneUsingHoshenKopelmanAlgorithmWithCoordinatesOfIslandsLessThanXPixelsWithArray(9, blobMinSize);
            List<CRBlob> lb_9 = ans9.Item1;
            List<GridPoint> lglb_9 = ans9.Item2;
            var fullArray9 = ans9.Item3;
            var ans10 = CalculateBlobsForAGivenZoneUsingHoshenKopelmanAlgorithmWithCoordinatesOfIslandsLessThanXPixelsWithArray(10, blobMinSize);
            List<CRBlob> lb_10 = ans10.Item1;
            List<GridPoint> lglb_10 = ans10.Item2;
            var fullArray10 = ans10.Item3;


            //We also need to determine the blobs center of mass
            List<BlobDetail> blobDetail1 = DetermineCenterMassOfBlob(fullArray1);

            //We also need to determine the blobs center of mass
            List<BlobDetail> blobDetail2 = DetermineCenterMassOfBlob(fullArray2);

            //We also need to determine the blobs center of mass
            List<BlobDetail> blobDetail3 = DetermineCenterMassOfBlob(fullArray3);

            //We also need to determine the blobs center of mass
            List<BlobDetail> blobDetail4 = DetermineCenterMassOfBlob(fullArray4);

            //We also need to determine the blobs center of mass
            List<BlobDetail> blobDetail5 = DetermineCenterMassOfBlob(fullArray5);

            //We also need to determine the blobs center of mass
            List<BlobDetail> blobDetail6 = DetermineCenterMassOfBlob(fullArray6);

            //We also need to determine the blobs center of mass
            List<BlobDetail> blobDetail7 = DetermineCenterMassOfBlob(fullArray7);

            //We also need to determine the blobs center of mass
            List<BlobDetail> blobDetail8 = DetermineCenterMassOfBlob(fullArray8);

            //We also need to determine the blobs center of mass
            List<BlobDetail> blobDetail9 = DetermineCenterMassOfBlob(fullArray9);

            //We also need to determine the blobs center of mass
            List<BlobDetail> blobDetail10 = DetermineCenterMassOfBlob(fullArray10);


            // Each CircularDetail keeps its blobs list and its blobDetail list in step. The offset
            // found in blobs is used to index blobDetail, so the two lists must stay in the same
            // order.
            CircularDetail lcd1 = new CircularDetail(lb_1, lglb_1, fullArray1, blobDetail1, 1);
            CircularDetail lcd2 = new CircularDetail(lb_2, lglb_2, fullArray2, blobDetail2, 2);
            CircularDetail lcd3 = new CircularDetail(lb_3, lglb_3, fullArray3, blobDetail3, 3);
            CircularDetail lcd4 = new CircularDetail(lb_4, lglb_4, fullArray4, blobDetail4, 4);
            CircularDetail lcd5 = new CircularDetail(lb_5, lglb_5, fullArray5, blobDetail5, 5);
            CircularDetail lcd6 = new CircularDetail(lb_6, lglb_6, fullArray6, blobDetail6, 6);
            CircularDetail lcd7 = new CircularDetail(lb_7, lglb_7, fullArray7, blobDetail7, 7);
            CircularDetail lcd8 = new CircularDetail(lb_8, lglb_8, fullArray8, blobDetail8, 8);
            CircularDetail lcd9 = new CircularDetail(lb_9, lglb_9, fullArray9, blobDetail9, 9);
            CircularDetail lcd10 = new CircularDetail(lb_10, lglb_10, fullArray10, blobDetail10, 10);

            // The list order must match the zone numbers, because FindBlobCenterMassCoordinates
            // looks a zone up at lcd[zone - 1]. Zone 1 has to sit at index 0 and zone 10 at index
            // 9.
            var lc = new List<CircularDetail>
            {
                lcd1,
                lcd2,
                lcd3,
                lcd4,
                lcd5,
                lcd6,
                lcd7,
                lcd8,
                lcd9,
                lcd10
            };



            int sampleCount = 0;

            //Sample the minimum zone wide.
            for (int minS = 0; minS < minSamplesOfZone; minS++)
            {        
                foreach (CircularDetail dbc in lc)
                {
                    // In round minS, each zone gives up its blob at index minS. A zone with minS
                    // or fewer blobs is skipped in that round, so the rounds can add fewer than
                    // minSamplesOfZone samples for it.
                    if (dbc.blobs.Count > minS)
                    {
                        // subZone rises by subZoneResolution for every sample taken in this zone.
                        // The value written is zone + subZone, so each sample in a zone gets its
                        // own label. For example, with a resolution of 0.1, zone 3 gives 3.1, then
                        // 3.2, and so on.
                        dbc.subZone = dbc.subZone + dbc.subZoneResolution;
                        answer2DArray = MarkUpDestinationArrayValuesWhenValueMatchesOnSourceArray(answer2DArray, dbc.pixelArray, dbc.blobs[minS].BlobNumber, dbc.zone, dbc.subZone);

                        // The centre is looked up by blob number and size together. If no entry
                        // matches both, findBlobOffsetWithThisBlobNumberAndSize throws.
                        var center = FindBlobCenterMassCoordinates(lc, dbc.zone, dbc.blobs[minS].BlobNumber, dbc.blobs[minS].BlobSize);

                        sampleLocations2DArray[center.Item1, center.Item2] = dbc.zone + dbc.subZone;

                        TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": Center mass for " + (dbc.zone + dbc.subZone).ToString() + " is located (" + center.Item1.ToString() + "," + center.Item2.ToString() + ").");

                        //What blobs are within the circular detail?

                        var listOfGridPoints = target.GetListOfPointsWithinARadiusOfAPoint(center.Item1, center.Item2, radius);

                        // Every point within the radius whose value equals this zone pulls its
                        // whole blob into the same label and marks it processed. This stops later
                        // passes from choosing a blob that already lies under this circle.
                        foreach (GridPoint gp in listOfGridPoints)
                        {
                            if (gp.Value == dbc.zone)
                            {
                                //Now we record the answer, need to get the blob

                                var blobNumber = dbc.pixelArray[gp.XPos, gp.YPos].blobNumber;
                                // A blob number of 0 means the pixel belongs to no blob, so there
                                // is nothing to mark.
                                if (blobNumber != 0)
                                {
                                    TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": This blob (" + blobNumber.ToString() + ") is within zone " + dbc.zone.ToString() + " and is within the radius, update the answer to include this.");
                                    MarkUpThatThisBlobHasBeenProcessed(dbc.blobs, blobNumber);
                                    answer2DArray = MarkUpDestinationArrayValuesWhenValueMatchesOnSourceArray(answer2DArray, dbc.pixelArray, blobNumber, dbc.zone, dbc.subZone);


                                }
                            }
                        }



                        TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": circle calc.");

                        // The seed blob is marked after the radius pass. This covers the case
                        // where its own pixels did not fall on a matching point inside the circle.
                        dbc.blobs[minS].Processed = true;
                        sampleCount++;

                    }

                }

            }
            

            // The maximum pass continues the count from the minimum pass. If the minimum pass
            // already reached maxSamples, the loop below does not run and no extra samples are
            // added.
            int nextSortOrder = sampleCount;

            //Sample through the maximum number of samples.
            for (int on = nextSortOrder; on < maxSamples; on++)
            {
                // Each call labels one more blob plus its neighbours inside the radius. It returns
                // the arrays so they can be fed into the next call.
                var ans11 = processNextLargestBlob(lc, on, maxSamples, answer2DArray, sampleLocations2DArray, target, radius);
                answer2DArray = ans11.Item1;
                sampleLocations2DArray = ans11.Item2;
                
            }



            //Need to create a new grid.
            answerGrid = answerGrid.ReplaceGridValuesWithThis2DArray(answer2DArray);
            // Cells that were never given a sample keep the grid's null value, set above.
            sampleLocationsGrid = sampleLocationsGrid.ReplaceGridValuesWithThis2DArray(sampleLocations2DArray);



            return (answerGrid, sampleLocationsGrid);
        }



        /// <summary>
        /// Flags the first blob in the list with this number as processed. A blob number of 0 is
        /// ignored. Any other number that is not in the list throws, so the caller must pass the
        /// same zone's list that produced the number.
        /// </summary>
        public void MarkUpThatThisBlobHasBeenProcessed(List<CRBlob> blobs, int blobNumber)
        {

            if (blobNumber == 0)
            {
                return;
            }

            foreach (var blob in blobs)
            {
                if (blob.BlobNumber == blobNumber)
                {
                    blob.Processed = true;
                    return;
                }


            }

            throw new Exception("Error 29234987427. Didn't find a blob to mark processed.");
        }

        /// <summary>
        /// Picks the largest unprocessed blob across all zones and gives it the next sub-zone label
        /// and a sample point. Blobs within the radius in the same zone are then absorbed into it.
        /// The minS and maxSamples parameters are only used in the log text.
        /// </summary>
        public (double[,], double[,]) processNextLargestBlob(List<CircularDetail> lcd, int minS, int maxSamples, double[,] answer2DArray, double[,] sampleLocations2DArray, Grid zoneGrid, double radius) {
            // This starts at 0, so blob sizes are assumed positive. Once every blob is processed
            // it stays 0. The search below then only matches a zero-size blob, and otherwise the
            // method ends in the exception at the bottom.
            int largestBlobSofar = 0;

            foreach (var hm in lcd)
            {


                foreach (var blb in hm.blobs)
                {

                    TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": Inspecting zone " + hm.zone.ToString() + " blob " + blb.BlobNumber.ToString() + ", size " + blb.BlobSize.ToString() + ". Processed = " + blb.Processed.ToString());

                    if (blb.BlobSize > largestBlobSofar && blb.Processed == false)
                    {

                        TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": New largest blob = " + blb.BlobSize.ToString());
                        largestBlobSofar = blb.BlobSize;
                    }
             

                }

            }

            TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": The next largest blob (run " + minS.ToString() + " of " + maxSamples.ToString() + ") is " + largestBlobSofar.ToString());


            foreach (var blobCollection in lcd)
            {
                foreach (var blob in blobCollection.blobs)
                {

                    // The blob is matched by size alone. The first blob in zone order whose size
                    // equals the largest found is the one that gets processed.
                    if (blob.BlobSize == largestBlobSofar)
                    {
                        blobCollection.subZone = blobCollection.subZone + blobCollection.subZoneResolution;
                        TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name  + ": Processing blob " + blob.BlobNumber.ToString() + ", size " + blob.BlobSize.ToString() + " in zone " + blobCollection.zone.ToString());
                        answer2DArray = MarkUpDestinationArrayValuesWhenValueMatchesOnSourceArray(answer2DArray, blobCollection.pixelArray, blob.BlobNumber, blobCollection.zone, blobCollection.subZone);

                        var center = FindBlobCenterMassCoordinates(blobCollection, blobCollection.blobs, blob.BlobNumber, blob.BlobSize);

                        sampleLocations2DArray[center.Item1, center.Item2] = blobCollection.zone + blobCollection.subZone;
                        blob.Processed = true;


                        TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": Center mass for " + (blobCollection.zone + blobCollection.subZone).ToString() + " is located (" + center.Item1.ToString() + "," + center.Item2.ToString() + ").");

                        //What blobs are within the circular detail?

                        var listOfGridPoints = zoneGrid.GetListOfPointsWithinARadiusOfAPoint(center.Item1, center.Item2, radius);

                        // The index starts at -1, so the first point counts as 0. It is used only
                        // in log output.
                        int index = 0 - 1;
                        foreach (GridPoint gp in listOfGridPoints)
                        {
                            index = index + 1;
                            if (gp.Value == blobCollection.zone)
                            {
                                //Now we record the answer, need to get the blob

                                var blobNumber = blobCollection.pixelArray[gp.XPos, gp.YPos].blobNumber;

                                TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": This blob (" + blobCollection.zone.ToString() + "), (" + gp.XPos.ToString() + "," + gp.YPos.ToString() + "), blob number (" + blobNumber.ToString() + ") is within the radius, update the answer to include this.");
                                if (index == 20 && blobCollection.zone == 8)
                                {
                                    TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": break.");
                                }
                                TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": Marking up blob " + blobNumber.ToString() + " as processed.");
                                
                                MarkUpThatThisBlobHasBeenProcessed(blobCollection.blobs, blobNumber);


                                TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": index is " + index.ToString());
                                // The bounds are checked before the fixed cells below are read, so
                                // smaller arrays do not throw here.
                                if (answer2DArray.GetLength(0) > 198 && answer2DArray.GetLength(1) > 107)
                                {
                                    TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": [198,99] is " + answer2DArray[198, 99].ToString());
                                    TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": [198,100] is " + answer2DArray[198, 100].ToString());
                                    TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": [198,107] is " + answer2DArray[198, 107].ToString());
                                }

                                answer2DArray = MarkUpDestinationArrayValuesWhenValueMatchesOnSourceArray(answer2DArray, blobCollection.pixelArray, blobNumber, blobCollection.zone, blobCollection.subZone);

  
                            }
                        }

                        // Only one blob is handled per call. The method returns as soon as that
                        // blob is done.
                        return (answer2DArray, sampleLocations2DArray);

                    }

                }

            }

            throw new Exception("Error 384756383. Something is wrong.");
        }


        /// <summary>
        /// Gets the centre of mass for a blob in a given zone. zone must be between 1 and
        /// lcd.Count, or the index throws.
        /// </summary>
        public (int,int) FindBlobCenterMassCoordinates(List<CircularDetail> lcd, int zone, int blobNumber, int blobSize)
        {
            var listEntry = lcd[zone - 1];
            var blobs = listEntry.blobs;
            var offset = findBlobOffsetWithThisBlobNumberAndSize(blobs, blobNumber, blobSize);
            return (listEntry.blobDetail[offset].X, listEntry.blobDetail[offset].Y);
        }

        public (int, int) FindBlobCenterMassCoordinates(CircularDetail cd, List<CRBlob> blobs, int blobNumber, int blobSize)
        {
    
            var offset = findBlobOffsetWithThisBlobNumberAndSize(blobs, blobNumber, blobSize);
            return (cd.blobDetail[offset].X, cd.blobDetail[offset].Y);
        }


        /// <summary>
        /// Returns the position of the first blob that matches both number and size. This position
        /// is also the index into the matching blobDetail list.
        /// </summary>
        public int findBlobOffsetWithThisBlobNumberAndSize(List<CRBlob> blobs, int blobNumber, int blobSize)
        {
            int offset = 0;
            foreach (var blob in blobs)
            {
                if (blob.BlobNumber == blobNumber && blob.BlobSize == blobSize)
                {
                    return offset;
                }
                offset++;
            }
            throw new Exception("Error 9383727347. Went through the list of blobs and didn't find a match.");
        }


        /// <summary>
        /// Writes zone + subZone into every cell whose source pixel carries this blob number. The
        /// target array is changed in place and also returned. For example, zone 4 and subZone 0.2
        /// give 4.2.
        /// </summary>
        public double[,] MarkUpDestinationArrayValuesWhenValueMatchesOnSourceArray(double[,] target2DArray, CR_RasterPixel[,] sourceArray, int blobNumber, int zone, double subZone)
        {


            var x = sourceArray.GetLength(0);
            var y = sourceArray.GetLength(1);

            double newZone = zone + subZone;
            int updates = 0;
            TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": Marking up blob " + blobNumber.ToString() + " to zone " + newZone.ToString());
            for (int xcount = 0; xcount < x; xcount++)
            {
                for  (int ycount = 0; ycount < YRows; ycount++)
                {
                    if (sourceArray[xcount,ycount].blobNumber == blobNumber)
                    {
                        //Let's make sure we aren't overwriting something else.
                        if (sourceArray[xcount, ycount].blobNumber == blobNumber && target2DArray[xcount, ycount] != 0 && target2DArray[xcount,ycount] != newZone)
                        {
                            TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": SourceArray [" + xcount.ToString() + "," + ycount.ToString() + "] matches blob number " + blobNumber.ToString() + ", setting targetArray value to " + newZone.ToString() + ". Current value of targetArray is " + target2DArray[xcount, ycount].ToString() );
                        }

                        target2DArray[xcount, ycount] = newZone;
                        updates++;
                    }
                   
                }
            }


            // Only larger updates are logged, which keeps the log short.
            if (updates > 50)
            {
                TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": " + updates.ToString() + " pixels updated.");
            }
            
            return target2DArray;

        }




        /// <summary>
        /// Sets all values that are not equal to the floatNullValueForThisGrid
        /// </summary>
        /// <param name="value">The value that you wish to set to</param>
        /// <returns>A grid where all non null values are the same value.</returns>
        public Grid SetAllNonNullPixelsToValue(Double value)
        {
            // The work is done on a clone, so this grid is left unchanged. Null cells keep their
            // null value.
            Grid g = Clone();

            foreach (GridPoint p in g.Points)
            {
                if (!(IsNullValueForThisGrid(p.Value)))
                {
                    p.Value = (Double)value;
                }
            }
            return g;
        }

        /// <summary>
        /// Sets all values that are not equal to the floatNullValueForThisGrid
        /// </summary>
        /// <param name="value">The value that you wish to set to</param>
        /// <returns>A grid where all non null values are the same value.</returns>
        public Grid SetAllNonNullPixelsToValue(float value)
        {
            Grid g = Clone();

            foreach (GridPoint p in g.Points)
            {
                if (!(IsNullValueForThisGrid(p.Value)))
                {
                    p.Value = (Double)value;
                }
            }
            return g;
        }


        /// <summary>
        /// Sets all values to a value
        /// </summary>
        /// <param name="value">The value that you wish to set to</param>
        /// <returns>A grid where all values are the same value.</returns>
        public Grid SetAllPixelsToValue(Double value)
        {
            Grid g = Clone();

            foreach (GridPoint p in g.Points)
            {
               
                    p.Value = (Double)value;
                
            }
            return g;
        }



        /// <summary>
        /// Converts a point cloud to a grid without spreading the points.
        /// </summary>
        /// <param name="points">Point cloud of points.</param>
        /// <param name="pixelResolution">Typically set to 0.5</param>
        /// <returns>A grid made from the points.</returns>
        public static Grid MakeGridFromPointCloudWithNoSpreadingAtAllOfPoints(List<GridPoint> points, double pixelResolution)
        {

            // A spread of 0 with PointSpreadType.Point puts each point into a single cell only.
            return MakeGridFromPointCloud(points, pixelResolution, 0, PointSpreadType.Point);
        }



        /// <summary>
        /// Copies the lidar files over to the MobileApp folder.
        /// </summary>
        /// <param name="basePath"></param>
        public static void MoveElevationGridToMobileAppsFolderIfDoesntAlreadyExist(string basePath)
        {
            // Both spellings of the file name are checked. An existing copy in either spelling
            // stops the method, so a file that is already there is never replaced.
            string elevationPathFirst = basePath + "\\MobileApp\\Elevation.grd";
            string elevationPathSecond = basePath + "\\MobileApp\\elevation.grd";
            if (File.Exists(elevationPathFirst))
            {
                return;
                
            }

            if (File.Exists(elevationPathSecond))
            {
                return;
                
            }

            // Sources are tried in this order: Elevation, then elevation, then Lidar, then lidar.
            // Only the first one that exists is used.
            string lidarPathFirst = "MapdData\\Elevation.grd";
            if (File.Exists(basePath + "\\" + lidarPathFirst))
            {
                MoveElevationGridToMobileAppsFolderIfDoesntAlreadyExist(basePath, lidarPathFirst);
                return;
            
            }

            string lidarPathSecond = "MapdData\\elevation.grd";
            if (File.Exists(basePath + "\\" + lidarPathSecond))
            {
                MoveElevationGridToMobileAppsFolderIfDoesntAlreadyExist(basePath, lidarPathSecond);
                return;

            }


            string lidarPathThird = "MapdData\\Lidar.grd";
            if (File.Exists(basePath + "\\" + lidarPathThird))
            {
                MoveElevationGridToMobileAppsFolderIfDoesntAlreadyExist(basePath, lidarPathThird);
                return;

            }


            string lidarPathFourth = "MapdData\\lidar.grd";
            if (File.Exists(basePath + "\\" + lidarPathFourth))
            {
                MoveElevationGridToMobileAppsFolderIfDoesntAlreadyExist(basePath, lidarPathFourth);
                
            }





        }

        /// <summary>
        /// Copies the grid together with its .gdw and .COL_TAB companions only when all three
        /// exist. The copies always get the name Elevation, whatever the source was called.
        /// </summary>
        public static void MoveElevationGridToMobileAppsFolderIfDoesntAlreadyExist(string basePath, string lidarPath)
        {
            string elevationPathFirst = basePath + "\\MobileApp\\Elevation.grd";
            string elevationPathSecond = basePath + "\\MobileApp\\elevation.grd";
            if (File.Exists(elevationPathFirst))
            {
                return;

            }

            if (File.Exists(elevationPathSecond))
            {
                return;

            }


            // The .grd ending is swapped case-insensitively. For example, MapdData\Lidar.grd
            // becomes MapdData\Lidar.gdw and MapdData\Lidar.COL_TAB.
            string pathFirst = Regex.Replace(lidarPath, ".grd$", ".gdw", RegexOptions.IgnoreCase);
            string pathSecond = Regex.Replace(lidarPath, ".grd$", ".COL_TAB", RegexOptions.IgnoreCase);

            if (File.Exists(basePath + "\\" + lidarPath) && File.Exists(basePath + "\\" + pathFirst) && File.Exists(basePath + "\\" + pathSecond))
            {
                // File.Copy here does not overwrite, so it throws if a target file already exists.
                // The check above only covers the .grd file.
                File.Copy(basePath + "\\" + lidarPath, basePath + "\\MobileApp\\Elevation.grd");
                File.Copy(basePath + "\\" + pathFirst, basePath + "\\MobileApp\\Elevation.gdw");
                File.Copy(basePath + "\\" + pathSecond, basePath + "\\MobileApp\\Elevation.COL_TAB");
            }




        }


        public string JSONSerializeObject(Grid g)
        {
            return JsonConvert.SerializeObject(g);

        }

        public Grid homogenizeGridValues(Grid g, double homogenize)
        {
            // The grid is converted to a full grid first, so every cell is present before the
            // values are set.
            Grid returnGrid = Grid_Manager.CloneAndConvertToFullGrid(g);

            foreach (GridPoint p in returnGrid.Points)
            {
                if (p.Value != returnGrid.floatNullValueForThisGrid)
                {
                    p.Value = homogenize;
                }
            }


            // Zlo and Zhi are refreshed because every valid value has changed.
            returnGrid.UpdateZloAndZhi();
            return returnGrid;
        }


        /// <summary>
        /// Sets ColorMap to the one known scheme that matches COL_TAB_colors. It keeps narrowing
        /// four candidates entry by entry and stops as soon as exactly one is left.
        /// </summary>
        public void DetermineColormapFromCOL_TAB()
        {

            //A color Map is a list of different colors in the grid.
            bool desert = true;
            bool RedYellowGreen = true;
            bool Rainbow = true;
            bool BlackAndWhite = true;


            for (int i = 0; i < COL_TAB_colors.Count; i++)
            {

                // Setting offset.
                var redByteNo = ((i + 1) * 4);
                var greenByteNo = ((i + 1) * 4) + 1;
                var blueByteNo = ((i + 1) * 4) + 2;
                var alphaByteNo = ((i + 1) * 4) + 3;


                //No more potental options
                if (BlackAndWhite == true)
                {
                    if (COL_TAB_colors[i].red != ColorArrays.BlackAndWhite[redByteNo])
                    {
                        BlackAndWhite = false;
                    }

                    if (COL_TAB_colors[i].green != ColorArrays.BlackAndWhite[greenByteNo])
                    {
                        BlackAndWhite =  false;
                    }
                        
                    if (COL_TAB_colors[i].blue != ColorArrays.BlackAndWhite[blueByteNo])
                    {
                        BlackAndWhite =  false;
                    }
                
                    if (COL_TAB_colors[i].alpha != ColorArrays.BlackAndWhite[alphaByteNo])
                    {
                        BlackAndWhite = false;
                    }
                }


                //No more potential options
                if (desert == true)
                {
                    if (COL_TAB_colors[i].red != ColorArrays.Desert[redByteNo])
                    {
                        desert = false;
                    }

                    if (COL_TAB_colors[i].green != ColorArrays.Desert[greenByteNo])
                    {
                        desert = false;
                    }

                    if (COL_TAB_colors[i].blue != ColorArrays.Desert[blueByteNo])
                    {
                        desert = false;
                    }

                    if (COL_TAB_colors[i].alpha != ColorArrays.Desert[alphaByteNo])
                    {
                        desert = false;
                    }
                }

                //No more options
                if (RedYellowGreen == true)
                {
                    if (COL_TAB_colors[i].red != ColorArrays.RedYellowGreen[redByteNo])
                    {
                        RedYellowGreen = false;
                    }

                    if (COL_TAB_colors[i].green != ColorArrays.RedYellowGreen[greenByteNo])
                    {
                        RedYellowGreen = false;
                    }

                    if (COL_TAB_colors[i].blue != ColorArrays.RedYellowGreen[blueByteNo])
                    {
                        RedYellowGreen = false;
                    }

                    if (COL_TAB_colors[i].alpha != ColorArrays.RedYellowGreen[alphaByteNo])
                    {
                        RedYellowGreen = false;
                    }
                }
                //No more options
                if (Rainbow == true)
                {
                    if (COL_TAB_colors[i].red != ColorArrays.Rainbow[redByteNo])
                    {
                        Rainbow = false;
                    }

                    if (COL_TAB_colors[i].green != ColorArrays.Rainbow[greenByteNo])
                    {
                        Rainbow = false;
                    }

                    if (COL_TAB_colors[i].blue != ColorArrays.Rainbow[blueByteNo])
                    {
                        Rainbow = false;
                    }

                    if (COL_TAB_colors[i].alpha != ColorArrays.Rainbow[alphaByteNo])
                    {
                        Rainbow = false;
                    }
                }
                    

                //If only one option left, return it


                if (desert == true && Rainbow == false && RedYellowGreen == false && BlackAndWhite == false)
                {
                    ColorMap = "Desert";
                    return;
                }

                if (desert == false && Rainbow == true && RedYellowGreen == false && BlackAndWhite == false)
                {
                    ColorMap = "Rainbow";
                    return;
                }

                if (desert == false && Rainbow == false && RedYellowGreen == true && BlackAndWhite == false)
                {
                    ColorMap = "Red - Yellow - Green";
                    return;
                }

                if (desert == false && Rainbow == false && RedYellowGreen == false && BlackAndWhite == true)
                {
                    ColorMap = "BlackAndWhite";
                    return;
                }

                //This should never happen 
                if (desert == false && Rainbow == false && RedYellowGreen == false && BlackAndWhite == false)
                {
                    throw new Exception("It looks like a new color map has been made, but it isn't part of the list of valid colormaps, and should be added.");
                }


                   

            }

            

            //Invalid, because one should be found before the for loop is over
            throw new Exception("It looks like a new color map has been made, but it isn't part of the list of valid colormaps, and should be added.");



        }


        /// <summary>
        /// The hash covers the JSON text of the value array. Any change to the array's shape or to
        /// the serializer settings changes the hash.
        /// </summary>
        public string Double2DArraySHA256Hash()
        {
            var array = Make2DDoubleArrayFromGridParallel();
            var json = JsonConvert.SerializeObject(array);
            var arrayHash = Hash.ComputeSha256Hash(json);
            return arrayHash;
        }


        /// <summary>
        /// Same as above but over the point array, so the JSON of every point field feeds into the
        /// hash.
        /// </summary>
        public string Point2DArraySHA256Hash()
        {
            var array = Make2DPointArrayByReferenceFromGridParallel();
            var json = JsonConvert.SerializeObject(array);
            var arrayHash = Hash.ComputeSha256Hash(json);
            return arrayHash;
        }


        /// <summary>
        /// Removes all grid points that are greater than specified value
        /// </summary>
        /// <param name="g">The grid you would like to edit.</param>
        /// <param name="removeGreaterThan">The value that you want to remove values that are greater than, but keeps the matching values that are the same or less than.</param>
        /// <returns>A grid where all values that are greater than the removeGreaterThan value are removed.</returns>
        public Grid RemoveGreaterThan(Grid g, bool enabled, double removeGreaterThan)
        {

            return RemoveGreaterThan(g, enabled, removeGreaterThan, false);
        }


        /// <summary>
        /// Removes all grid points that are less than specified value
        /// </summary>
        /// <param name="g">The grid you would like to edit.</param>
        /// <param name="removeLessThan">The value that you want to remove values that are less than, but keeps the matching values that are the same or greater than.</param>
        /// <returns>A grid where all values that are less than the removeLessThan value are removed.</returns>
        public Grid RemoveLessThan(Grid g, bool enabled, double removeLessThan)
        {

            return RemoveLessThan(g, enabled, removeLessThan, false);
        }
        /// <summary>
        /// Removes all grid points that are less than specified value
        /// </summary>
        /// <param name="g">The grid you would like to edit.</param>
        /// <param name="removeLessThan">The value that you want to remove values that are less than, but keeps the matching values that are the same or greater than.</param>
        /// <returns>A grid where all values that are less than the removeLessThan value are removed.</returns>
        public Grid RemoveLessThan(Grid g, double removeLessThan)
        {

            return RemoveLessThan(g, true, removeLessThan, false);
        }


        public Grid RemoveLessThan(double removeLessThan)
        {

            // Works on this grid. Filtering is always on, and an empty result throws.
            return RemoveLessThan(this, true,removeLessThan, false);
        }

        /// <summary>
        /// Removes all grid points that are greater than specified value
        /// </summary>
        /// <param name="g">The grid you would like to edit.</param>
        /// <param name="removeGreaterThan">The value that you want to remove values that are greater than, but keeps the matching values that are the same or less than.</param>
        /// <param name="ignoreWarningIfTheGridIsFinallyEmpty">For some grids, such as the controller algorithm I do not know were in the field to expect the grid to live. If this is the case and it is empty after removing everything there is not a good way to abort the indexing process. A better fix would be to define a seperate method that does not throw an exception, but you do not care about removing all points and having an empty grid.</param>
        /// <returns>A grid where all values that are greater than the removeGreaterThan value are removed.</returns>
        public Grid RemoveGreaterThan(Grid g, bool enabled, double removeGreaterThan, bool ignoreWarningIfTheGridIsFinallyEmpty)
        {
            // The result is a full grid. When enabled is false, it is returned with all its
            // points, and the emptiness check below still applies.
            Grid returnGrid = g.Clone();

            if (!(g.GridTypeFull))
            {
                returnGrid = g.ConvertSparseGridToFull();
            }

            if (enabled == true)
            {


                var newPoints = new List<GridPoint>();
                returnGrid.Points = newPoints;

                // The points are read from the source grid g. Only values strictly below
                // removeGreaterThan are kept, so a value equal to the limit is dropped.
                foreach (GridPoint p in g.Points)
                {
                    if (p.Value < removeGreaterThan)
                    {
                        returnGrid.Points.Add(new GridPoint(p.X, p.Y, p.Value, p.Value, p.XPos, p.YPos, p.XRadius, p.YRadius));
                    }
                }
            }
            // Zlo and Zhi are recomputed because the point set may have shrunk.
            returnGrid.UpdateZloAndZhi();

            if (ignoreWarningIfTheGridIsFinallyEmpty == false)
            {
                // An empty result throws unless the caller has asked to allow it.
                if (returnGrid.Points.Count() < 1)
                {
                    throw new Exception("There are no points left within this grid after removing all points greater than " + removeGreaterThan.ToString() + ". Stopping here.");
                }
            }

            return returnGrid;
        }



        /// <summary>
        /// Removes all grid points that are less than specified value
        /// </summary>
        /// <param name="g">The grid you would like to edit.</param>
        /// <param name="removeLessThan">The value that you want to remove values that are less than, but keeps the matching values that are the same or greater than.</param>
        /// <param name="ignoreWarningIfTheGridIsFinallyEmpty">For some grids, such as the controller algorithm I do not know were in the field to expect the grid to live. If this is the case and it is empty after removing everything there is not a good way to abort the indexing process. A better fix would be to define a seperate method that does not throw an exception, but you do not care about removing all points and having an empty grid.</param>
        /// <returns>A grid where all values that are less than the removeLessThan value are removed.</returns>
        public Grid RemoveLessThan(Grid g, bool enabled, double removeLessThan, bool ignoreWarningIfTheGridIsFinallyEmpty)
        {
            Grid returnGrid = g.Clone();

            if (!(g.GridTypeFull))
            {
                returnGrid = g.ConvertSparseGridToFull();
            }
            if (enabled == true)
            {

                var newPoints = new List<GridPoint>();
                returnGrid.Points = newPoints;

                // Only values strictly above removeLessThan are kept, so a value equal to the
                // limit is dropped.
                foreach (GridPoint p in g.Points)
                {
                    if (p.Value > removeLessThan)
                    {
                        returnGrid.Points.Add(new GridPoint(p.X, p.Y, p.Value, p.Value, p.XPos, p.YPos, p.XRadius, p.YRadius));
                    }
                }
            }
            // Zlo and Zhi are recomputed because the point set may have shrunk.
            returnGrid.UpdateZloAndZhi();

            if (ignoreWarningIfTheGridIsFinallyEmpty == false)
            {
                // An empty result throws unless the caller has asked to allow it.
                if (returnGrid.Points.Count() < 1)
                {
                    throw new Exception("There are no points left within this grid after removing all points greater than " + removeLessThan.ToString() + ". Stopping here.");
                }
            }

            return returnGrid;
        }




    }
}
