/*
 * Result type returned by the grain move methods; it carries no data.
 */
namespace RenraTec.Models.Inventory
{
    public class GrainMoveResult
    {

    }
}
