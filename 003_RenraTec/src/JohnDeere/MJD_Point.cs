using System;

namespace RenraTec.JohnDeere
{
    /// <summary>
    /// One boundary vertex. Altitude may be absent and is null then.
    /// </summary>
    public class MJD_Point
    {
        /* Classes for deserializing JD v3 API BoundaryResource response */

        public Double Lat { get; set; }

        public Double Lon { get; set; }

        public MJD_AbstractMeasurement Altitude { get; set; }
    }
}
