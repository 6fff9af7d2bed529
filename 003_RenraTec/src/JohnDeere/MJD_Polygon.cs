using System.Collections.Generic;

namespace RenraTec.JohnDeere
{
    /// <summary>
    /// A polygon made up of rings.
    /// </summary>
    public class MJD_Polygon
    {
        /* Classes for deserializing JD v3 API BoundaryResource response */

        public List<MJD_Ring> Rings { get; set; }
    }
}
