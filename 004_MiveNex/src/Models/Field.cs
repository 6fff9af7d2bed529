/*
 * Plain data holder for one field: an ID plus name, location, acreage and flags, all defaulting to
 * empty, zero or false, never null.
 */
using System;

namespace MiveNex.Models
{
    public class Field
    {
        public Guid FieldID { get; set; } = Guid.Empty;
        public string FieldName { get; set; } = "";
        public string LandLocation { get; set; } = "";
        public int AcresNominal { get; set; } = 0;
        public double AcresGPS { get; set; } = 0.0;
        public bool TestField { get; set; } = false;
        public string LandForms { get; set; } = "";
    }
}
