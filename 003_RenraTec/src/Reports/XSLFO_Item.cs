/*
 * Has one member, ToString, redeclared on the interface from object.
 */
namespace RenraTec.Reports
{
    public interface XSLFO_Item
    {
        string ToString();
    }
}
