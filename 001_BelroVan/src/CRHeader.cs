/*
 * Empty base type that CRHeader_Messaging extends with its header text and events.
 */
namespace BelroVan
{
    public class CRHeader
    {
    }
}
