/*
 * Keeps a local cache of soil survey polygons keyed by polyid, each row holding the polygon
 * serialised as JSON. CachePolygon checks the cache through GetSoilSurveyPolygonCacheDB and stores
 * a polygon only when none is cached yet. FromJson turns stored JSON back into a polygon object.
 * Unlike the field records, these writes stamp no dateChanged and queue nothing for upload.
 */
using RenraTec.Models;
using RenraTec.Sync;
using System;
using System.Collections.Generic;

namespace BelroVan
{
    public static class SoilSurveyPolygonCache_Manager
    {
        /// <summary>
        /// Updates the row when one with this polyid already exists, otherwise inserts it.
        /// </summary>
        public static bool Save(this SoilSurveyPolygonCacheDB soilSurveyPolygonCacheDB, UserDatabase userDatabase)
        {
            DatabaseWrapper con = userDatabase.getCon();
            bool ret = false;

            List<SoilSurveyPolygonCacheDB> list;
            if ((list = con.Query<SoilSurveyPolygonCacheDB>("select * from SoilSurveyPolygonCacheDB where polyid=?", soilSurveyPolygonCacheDB.polyid)) != null && list.Count > 0)
            {
                con.Update(soilSurveyPolygonCacheDB);
                ret = true;
            }
            if (!ret)
            {
                con.Insert(soilSurveyPolygonCacheDB);
            }

            return true;
        }

        public static void Delete(this SoilSurveyPolygonCacheDB soilSurveyPolygonCacheDB, UserDatabase userDatabase)
        {
            userDatabase.getCon().Query<SoilSurveyPolygonCacheDB>("delete from SoilSurveyPolygonCacheDB where polyid=?", soilSurveyPolygonCacheDB.polyid);
        }

        /// <summary>
        /// Returns null instead of throwing when the JSON can't be deserialised.
        /// </summary>
        public static SoilSurvey_Polygon_Obj_V1 FromJson(String Json)
        {
            SoilSurvey_Polygon_Obj_V1 ret = null;
            try
            {
                ret = Newtonsoft.Json.JsonConvert.DeserializeObject<SoilSurvey_Polygon_Obj_V1>(Json);
            }
            catch
            {
                ret = null;
            }
            return ret;
        }

        /// <summary>
        /// A polyID of 0 returns null without a query. 0 is also the value the field query in
        /// SoilSurvey_Manager excludes. When several rows share a polyid, the first is returned.
        /// </summary>
        public static SoilSurveyPolygonCacheDB GetSoilSurveyPolygonCacheDB(Int64 polyID, UserDatabase userDatabase)
        {
            SoilSurveyPolygonCacheDB soilSurveyPolygonCacheDB = null;
            if (polyID != 0)
            {
                List<SoilSurveyPolygonCacheDB> soilSurveyPolygonCacheDBs = new List<SoilSurveyPolygonCacheDB>();

                DatabaseWrapper con = userDatabase.getCon();

                soilSurveyPolygonCacheDBs = con.Query<SoilSurveyPolygonCacheDB>("SELECT * " + 
                                                                                "FROM SoilSurveyPolygonCacheDB " +
                                                                                "WHERE polyid=?", polyID);
                if (soilSurveyPolygonCacheDBs.Count > 0)
                {
                    soilSurveyPolygonCacheDB = soilSurveyPolygonCacheDBs[0];
                }
            }
            return soilSurveyPolygonCacheDB;
        }

        /// <summary>
        /// Clears the whole cache table.
        /// </summary>
        public static void DeleteAllSoilSurveyPolygonCacheDBs(UserDatabase userDatabase)
        {
            userDatabase.getCon().Query<FieldDB>("delete from SoilSurveyPolygonCacheDB");
        }

        /// <summary>
        /// An already cached polygon is left as it is, so a later copy with the same polyid does
        /// not replace it.
        /// </summary>
        public static void
        CachePolygon(
        UserDatabase userDatabase,
        SoilSurvey_Polygon_Obj_V1 polygonObj
        )
        {
            if (SoilSurveyPolygonCache_Manager.GetSoilSurveyPolygonCacheDB(polygonObj.PolyID, userDatabase) == null)
            {
                SoilSurveyPolygonCacheDB soilSurveyPolygonCacheDB = new SoilSurveyPolygonCacheDB();

                soilSurveyPolygonCacheDB.polyid = polygonObj.PolyID;
                soilSurveyPolygonCacheDB.polygonjson = Newtonsoft.Json.JsonConvert.SerializeObject(polygonObj);

                soilSurveyPolygonCacheDB.Save(userDatabase);
            }
        }
    }
}
