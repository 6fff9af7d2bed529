/*
 * Describes a file's metadata record: name, size, MD5 and SHA-1 checksums, and created and changed
 * dates. Each date is held both as a DateTime and as ticks, with a read-only string form. The
 * record also lists its stored copies and can copy the file out to a temporary location.
 */
using System;
using System.Collections.Generic;

namespace RenraTec.Models
{
    public interface IFileReference
    {
        DateTime FileDateChanged { get; set; }
        string FileDateChangedString { get; }
        long FileDateChangedTicks { get; set; }
        DateTime FileDateCreated { get; set; }
        string FileDateCreatedString { get; }
        long FileDateCreatedTicks { get; set; }
        string FileName { get; set; }
        Guid FileReferenceID { get; set; }
        long FileSize { get; set; }
        string Md5checksum { get; set; }
        bool Obsolete { get; set; }
        string SHA1checksum { get; set; }

        bool Delete();
        bool Save();
        bool ExistsInDatabase { get; set; }
        List<IFileInstance> IFileInstances(bool OnlyCompleted);
        ICRDataContext CRDataContext { get; }

        /// <summary>
        /// The second overload takes the target directory. Both return a string to the caller.
        /// </summary>
        string CopyToTemporaryFile();
        string CopyToTemporaryFile(string tempDirectoryPath);
    }
}
