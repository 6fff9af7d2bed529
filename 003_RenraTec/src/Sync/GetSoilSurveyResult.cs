/*
 * Holds the outcome of a soil survey lookup: error and success flags, the polygon ID, a message
 * and the polygons, where Polygons stays null until assigned.
 */
using System.Collections.Generic;

namespace RenraTec.Sync
{
    public class GetSoilSurveyResult
    {
        public bool Errors = false;
        public bool Success = false;
        public int PolyID = 0;

        public List<SoilSurvey_Polygon_Obj_V1> Polygons { get; set; }

        public string ErrorMessage = "";
    }
}
