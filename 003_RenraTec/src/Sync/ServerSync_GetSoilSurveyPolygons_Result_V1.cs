/*
 * Returns polygon shapes without soil component data: a success flag plus a list that starts
 * empty, so JSON lacking Polygons yields an empty list, not null. The element class has no
 * JsonObject attribute, so Json.NET writes all its public properties.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Web;

namespace RenraTec.Sync
{
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_GetSoilSurveyPolygons_Result_V1
    {
        [JsonProperty]
        public bool Success { get; set; }
        [JsonProperty]
        public List<SoilSurvey_Polygon_Only_Obj_V1> Polygons { get; set; } = new List<SoilSurvey_Polygon_Only_Obj_V1>();
    }

    public class SoilSurvey_Polygon_Only_Obj_V1
    {
        public int PolyID { get; set; }
        public string Shape { get; set; } = "";
    }
}
