using System;
using RenraTec.Models;
using RenraTec.Geo;
using RenraTec.Models.VarietyBlending;
using RenraTec.Models.OGF;

namespace RenraTec.TD
{
    /// <summary>
    /// The tag is the object linked to the polygon that was pressed.
    /// </summary>
    public delegate void PolygonPressedEvent(Object tag);
}
