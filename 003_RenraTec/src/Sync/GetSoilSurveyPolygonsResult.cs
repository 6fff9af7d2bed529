using System.Collections.Generic;


namespace RenraTec.Sync
{
    /// <summary>
    /// Boilerplate class for PCL-BSD Synchronous Methods
    /// </summary>
    public class GetSoilSurveyPolygonsResult
    {
        public bool Errors;
        public bool Success;
        public string ErrorMessage = "";
        public int PolyID;
        /// <summary>
        /// No initializer, so this stays null unless it is set.
        /// </summary>
        public List<SoilSurvey_Polygon_Only_Obj_V1> Polygons { get; set; }
    }
}
