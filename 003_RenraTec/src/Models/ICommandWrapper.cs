namespace RenraTec.Models
{
    /// <summary>
    /// The database command a fast insert is written through; each app supplies its own.
    /// </summary>
    public interface ICommandWrapper
    {
    }
}
