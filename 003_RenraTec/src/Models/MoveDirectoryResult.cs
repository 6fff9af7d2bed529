using System.Collections.Generic;

namespace RenraTec.Models
{
    /// <summary>
    /// The outcome of ICRDirectoryIO.MoveDirectory; FileMoveErrors lists the files left behind.
    /// </summary>
    public class MoveDirectoryResult
    {
        public bool Success;
        public MoveDirectoryError ErrorCode;
        public List<FileMoveError> FileMoveErrors = new List<FileMoveError>();
    }

    public class FileMoveError
    {
        public string SourceFilePath;
        public string DestinationFilePath;
    }
}
