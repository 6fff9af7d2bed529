/*
 * Abstract base for soil-characteristic grid types; it sets DynamicGrid to false before any
 * subclass constructor runs.
 */
namespace RenraTec.WaterModel
{
    public abstract class HydrologyGridType_Static : HydrologyGridType
    {
        public HydrologyGridType_Static() : base()
        {
            this.DynamicGrid = false;
        }
    }
}
