/*
 * Lists the outcomes of a directory move: None as 0, then three failure reasons numbered 1 to 3.
 */
using RenraTec;

namespace RenraTec.Models
{
    public enum MoveDirectoryError
    {
        None                        = 0,
        SourceDirectoryNotFound     = 1,
        SourceSameAsDestination     = 2,
        DestinationPathEmpty        = 3
    }
}
