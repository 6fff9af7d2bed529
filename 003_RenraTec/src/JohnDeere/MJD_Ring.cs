using System.Collections.Generic;

namespace RenraTec.JohnDeere
{
    /// <summary>
    /// One ring of a polygon, with its type and passable flag.
    /// </summary>
    public class MJD_Ring
    {
        /* Classes for deserializing JD v3 API BoundaryResource response */

        public string Type { get; set; }
        
        public bool Passable { get; set; }

        public List<MJD_Point> Points { get; set; }
    }
}
