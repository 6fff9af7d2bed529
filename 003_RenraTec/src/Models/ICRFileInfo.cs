/*
 * Describes one file: its length, FilePathApp full path, name, extension, settable UTC timestamps,
 * existence and a SHA-1 checksum string.
 */
using System;

namespace RenraTec.Models
{
    public interface ICRFileInfo
    {
        long Length { get; }

        FilePathApp FullName { get; }

        string Name { get; }

        string Extension { get; }

        DateTime LastWriteTimeUtc { get; set; }

        DateTime CreationTimeUtc { get; set; }

        bool Exists { get; }

        string ComputeSHA1Checksum();
    }
}
