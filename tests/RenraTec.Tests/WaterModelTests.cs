// These tests run the GIS and water-model jobs. The files they call build only together with
// ICRDataContext/IField (RenraTec core) and CRGeometries.cs (3D viewer issue); until those are
// in the build the tests are compiled out. Remove the #if when they are.
#if GIS_JOBS_BUILT
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RenraTec.GIS.SurferGrid;
using RenraTec.WaterModel;
using Xunit;

namespace RenraTec.Tests
{
    public class WaterModelTests : IDisposable
    {
        readonly string dir = Directory.CreateTempSubdirectory("water").FullName;

        public void Dispose() => Directory.Delete(dir, true);

        // Ten zones, sandy in zone 1 to clayey in zone 10.
        static HydrologyZoneDataPoints[] Soils() => Enumerable.Range(0, 10).Select(z => new HydrologyZoneDataPoints
        {
            Sand__percentage = 85 - 7 * z, Clay__percentage = 5 + 4 * z, OrganicMatter__percentage = 2.5,
            Gravels__percentage = 0, DensityFactor__unitless = 1, Salinity__DsPerM = 0, SoilClassification = "Loam"
        }).ToArray();

        // A zone map saved and loaded as the generator does: values 1 to 10 with a 10-zone colour table.
        Grid ZoneMap()
        {
            List<GridPoint> points = Enumerable.Range(0, 10).Select(i => new GridPoint(-106.0 + i * 0.0002, 52.0 + (i % 2) * 0.0002, i + 1)).ToList();
            Grid zones = Grid.MakeGridFromPointCloud(points, 5, 12, PointSpreadType.Circle);
            zones.ColorMap = "kmeans10";
            zones.KMeansMin = Enumerable.Range(0, 10).Select(z => z + 0.5).ToList();
            zones.KMeansMax = Enumerable.Range(0, 10).Select(z => z + 1.5).ToList();
            string path = Path.Combine(dir, "zones.grd");
            zones.SaveGrid(path, false);
            return Grid.LoadGrid(path);
        }

        [Fact]
        public void ZoneMapBecomesFieldCapacityGridFromEachZonesSoil()
        {
            HydrologyZoneDataPoints[] soils = Soils();
            Grid zoneMap = ZoneMap();
            Grid water = zoneMap.ConvertToHydrologyGrid(soils, new HydrologyGridType_Static_FieldCapacity_PercentageVolume());

            double sandy = new HydrologyWaterModel().CalcSoilWaterCharacteristics(85, 5, 2.5, 0, 1, 0).FieldCapacity * 100;
            double clayey = new HydrologyWaterModel().CalcSoilWaterCharacteristics(22, 41, 2.5, 0, 1, 0).FieldCapacity * 100;
            List<double> values = water.Points.Where(p => !water.IsNullValueForThisGrid(p.Value)).Select(p => p.Value).ToList();
            Assert.Equal(zoneMap.Points.Count, water.Points.Count);
            Assert.InRange(values.Min(), sandy - 0.5, sandy + 5);
            Assert.InRange(values.Max(), clayey - 5, clayey + 0.5);
            Assert.Equal("%Vol", water.Units);
        }

        [Fact]
        public void SaxtonRawlsLoamHasItsPublishedWaterContents()
        {
            SoilWaterCharacteristics loam = new HydrologyWaterModel().CalcSoilWaterCharacteristics(40, 20, 2.5, 0, 1, 0);
            Assert.Equal("Loam", loam.Texture);
            Assert.Equal(0.14, loam.WiltingPoint, 2);
            Assert.Equal(0.28, loam.FieldCapacity, 2);
            Assert.Equal(0.46, loam.Saturation, 2);
            Assert.InRange(loam.SaturatedHydraulicConductivityFromPaper, 14, 17);
            // gravel takes volume, so less water is held
            Assert.True(new HydrologyWaterModel().CalcSoilWaterCharacteristics(40, 20, 2.5, 30, 1, 0).AvailableWater < loam.AvailableWater);
        }

        [Fact]
        public void ZoneWithOutOfRangeSoilStopsTheRun()
        {
            HydrologyZoneDataPoints[] soils = Soils();
            soils[3].Sand__percentage = double.NaN;
            List<HydrologyMaps_Error> errors = new List<HydrologyMaps_Error>();

            bool ok = HydrologyMaps_Generator.GenerateSingleGrid_CheckForAllRequiredInformation(errors, new HydrologyGridType_Static_FieldCapacity_PercentageVolume(),
                null, null, null, DateTime.Today, "zones.grd", DateTime.MinValue, 0, soils, "12");

            Assert.False(ok);
            Assert.Contains(errors, e => e.ErrorType == HydrologyMaps_Error_Type.Error && e.Message.StartsWith("Zone 4's values"));
        }
    }
}
#endif
