/*
 * Describes one conversation post: its contact, author, timestamp and text. It carries a file
 * reference with checksum, size and name, and read, unsent, deleted and modified flags. It uses
 * synchronous Save, Delete and Reload.
 */
using System;

namespace RenraTec.Models.Messaging
{
    // what a conversation post looks like
    public interface IConversationPost
    {
        Guid ConversationPostID { get; set; }
        Guid ConversationID { get; set; }
        long DateChangedTicks { get; set; }
        Guid ContactID { get; set; }
        String CreatedBy { get; set; }
        long PostTimeStampTicks { get; set; }
        Guid FileReferenceID { get; set; }
        String PostText { get; set; }
        bool Deleted { get; set; }

        bool ExistsInDatabase { get; set; }
        bool Read { get; set; }

        void Save();
        void Delete();
        bool Reload();

        Boolean Unsent { get; set; }
        String Sha1Checksum { get; set; }
        long FileSize { get; set; }
        String FileName { get; set; }

        Boolean Modified { get; set; }
    }
}
