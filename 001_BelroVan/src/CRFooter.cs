namespace BelroVan
{
    /// <summary>
    /// Specialized footer
    /// </summary>
    public class CRFooter
    {
    }
}
