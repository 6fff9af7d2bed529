/*
 * Finds the soil survey polygons that fields refer to but that have no row in the local polygon
 * cache. It compares the polygon IDs on FieldDB rows with those in SoilSurveyPolygonCacheDB.
 */
using BelroVan;
using CyvaVan;
using RenraTec.Models;
using RenraTec.Sync;
using Newtonsoft.Json;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace BelroVan
{
    public static class SoilSurvey_Manager
    {

        /// <summary>
        /// Returns each distinct non-zero soilSurveyPolygonID with no cache row. For example,
        /// fields using 100, 200 and 300 with only 200 cached give 100 and 300. Each used ID is
        /// checked against every cached one.
        /// </summary>
        public static List<long> GetPolygonsNotDownloaded(UserDatabase userDatabase)
        {
            List<long> ret = new List<long>();

            List<PolygonIDClass> cachedPolygons = new List<PolygonIDClass>();
            List<PolygonIDClass> usedPolygons = new List<PolygonIDClass>();

            DatabaseWrapper con = userDatabase.getCon();

            cachedPolygons = con.Query<PolygonIDClass>("select distinct(polyid) as polyid2 from SoilSurveyPolygonCacheDB");
            usedPolygons = con.Query<PolygonIDClass>("select distinct(soilSurveyPolygonID) as polyid2 from FieldDB where FieldDB.soilSurveyPolygonID != 0");

            foreach(PolygonIDClass polygon in usedPolygons)
            {
                if (!cachedPolygons.Any(t => t.polyid2 == polygon.polyid2))
                {
                    ret.Add(polygon.polyid2);
                }
            }
            return ret;
        }

        /// <summary>
        /// Row shape for both queries. Each query aliases its column to polyid2, so the results map
        /// onto this one property.
        /// </summary>
        private class PolygonIDClass
        {
            public PolygonIDClass()
            {
                this.polyid2 = 0;
            }
            public Int64 polyid2 { get; set; }
        }
    }
}
