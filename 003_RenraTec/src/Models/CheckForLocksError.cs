/*
 * Lock-check errors; None is 0 and so is the default value.
 */
namespace RenraTec.Models
{
    public enum CheckForLocksError
    {
        None,
        DirectoryNotFound
    }
}
