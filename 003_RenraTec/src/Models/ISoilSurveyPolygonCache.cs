/*
 * Caches a soil survey polygon keyed by an int PolyID, held both as JSON text and as a typed
 * object.
 */
namespace RenraTec.Models
{
    public interface ISoilSurveyPolygonCache
    {
        bool ExistsInDatabase { get; set; }
        string PolygonJson { get; set; }
        int PolyID { get; set; }
        Sync.SoilSurvey_Polygon_Obj_V1 SoilSurvey_Polygon_Obj_V1 { get; set; }

        void Delete();
        bool Load(int polyID);
        void Save();
    }
}
