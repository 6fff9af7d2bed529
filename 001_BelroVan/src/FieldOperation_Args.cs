namespace BelroVan
{
}
