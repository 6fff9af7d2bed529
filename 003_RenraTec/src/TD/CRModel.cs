/*
 * Urho Model subclass adding a caller-set Tag and a PolygonPressedEvent, both null initially.
 */
using Urho;
using Urho.Gui;
using Urho.Physics;

namespace RenraTec.TD
{
    public class CRModel : Model
    {
        public object Tag { get; set; } = null;
        public PolygonPressedEvent PolygonPressedEvent { get; set; } = null;
    }
}
