/*
 * Serializable records for blob analysis on a grid: BlobDetail holds one blob's measurements, and
 * CircularDetail groups blobs, grid points, a pixel array and blob details under one zone number.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using RenraTec.TD;
using RenraTec.Images;
using System.Xml.Serialization;
using RenraTec.Helper;
using SkiaSharp;

namespace RenraTec.GIS.SurferGrid
{
    [Serializable]
    public class BlobDetail
    {
        /// <summary>
        /// BlobNumber, BlobMaxElevation__m and BlobArea__m2 start at -1 until a caller assigns
        /// them; the other numeric fields start at 0.
        /// </summary>
        public int BlobNumber = -1;
        public int X;
        public int Y;
        public double BlobMaxElevation__m = -1;
        public double BlobVolume__m3;
        public double BlobArea__m2 = -1;
        public double MinNEWSDistanceInPixels;

        public BlobDetail()
        {

        }

        public BlobDetail(int Blob)
        {
            this.BlobNumber = Blob;
        }
    }

    [Serializable]
    public class CircularDetail
    {
        public List<CRBlob> blobs = new List<CRBlob>();
        public List<GridPoint> gridpoints = new List<GridPoint>();
        public CR_RasterPixel[,] pixelArray;
        public List<BlobDetail> blobDetail = new List<BlobDetail>();
        public int zone;
        public double subZoneResolution = 0.01;
        public double subZone;

        /// <summary>
        /// Stores the passed list and array references as given, so later changes made by the
        /// caller show through here; subZone stays 0 and subZoneResolution stays 0.01.
        /// </summary>
        public CircularDetail(List<CRBlob> Blobs, List<GridPoint> GridPoints, CR_RasterPixel[,] PixelArray, List<BlobDetail> BlobDetails, int Zone)
        {
            this.blobs = Blobs;
            this.gridpoints = GridPoints;
            this.pixelArray = PixelArray;
            this.blobDetail = BlobDetails;
            this.zone = Zone;
        }
    }
}
