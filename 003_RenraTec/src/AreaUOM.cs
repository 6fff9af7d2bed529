namespace RenraTec
{
    /// <summary>
    /// Units of an Area.
    /// </summary>
    public enum AreaUOM
    {
        Acres,
        Hectares
    }
}
