/*
 * Declares CreateNew, the only member, returning a new IStorageLocation.
 */
namespace RenraTec.Models.Inventory
{
    public interface IStorageLocationRepository
    {
        IStorageLocation CreateNew();
    }
}
