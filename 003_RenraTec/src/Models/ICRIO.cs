/*
 * Bundles the file, directory and path abstractions into one object for callers.
 */
namespace RenraTec.Models
{
    public interface ICRIO
    {
        ICRFileIO File { get; }
        ICRDirectoryIO Directory { get; }
        ICRPathIO Path { get; }
    }
}
