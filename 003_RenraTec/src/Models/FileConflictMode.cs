/*
 * Overwrite choices for files; DontOverwrite is 0, so it is the default value.
 */
namespace RenraTec.Models
{
    public enum FileConflictMode
    {
        DontOverwrite,
        OverwriteIfNewer,
        Overwrite
    }
}
