
/*
 * Declares an empty class with no members or behavior of its own.
 */
namespace RenraTec.Models
{
    public class BaseRow
    {
    }
}
