namespace BelroVan
{
    /// <summary>
    /// What the generic map's layer loaders (Generic_Map_Layer_*) have in common: each is made for a
    /// data context and draws one kind of file or point list on an ICRMapView through its own Display.
    /// </summary>
    public interface IGeneric_Map_Layer
    {
    }
}
