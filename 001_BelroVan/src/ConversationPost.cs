/*
 * Wraps one ConversationPostDB row, a post inside a conversation, and maps its columns to typed
 * properties. Guid properties are stored as strings and parsed on every read. The three
 * constructors produce a blank row, an already-fetched row taken as stored, or a lookup by
 * conversationPostID through Load. If that lookup does not find exactly one row, Load builds a new
 * row carrying only the ID. Save upserts by conversationPostID and Delete removes the row. Both
 * report the post ID together with its conversation ID to the event source, when one is attached.
 */
using System;
using System.Collections.Generic;
using SQLite;
using Newtonsoft.Json;
using RenraTec.Models.Messaging;
using RenraTec.Helper;

namespace BelroVan
{
    public class ConversationPost : IConversationPost
    {
        /// <summary>
        /// Source of UserDatabase; every query and update below uses its getCon() connection.
        /// </summary>
        CRDataContext dataContext;
        /// <summary>
        /// Backing row that all properties read and write; nothing reaches the table until Save.
        /// </summary>
        ConversationPostDB conversationPostDB;
        public Guid UniqueRowID => _UniqueRowID;
        /// <summary>
        /// Fresh Guid per instance that is not part of the row, so it does not identify the post
        /// across loads.
        /// </summary>
        Guid _UniqueRowID = Guid.NewGuid();

        /* ********************************************************************** */

        public ConversationPost(CRDataContext dataContext)
        {
            this.dataContext = dataContext;
            // The blank row has no conversationPostID yet, and Save keys both its lookup and its
            // update on it, so ConversationPostID should be set first.
            conversationPostDB = new ConversationPostDB();
        }

        public ConversationPost(CRDataContext dataContext, ConversationPostDB conversationPostDB)
        {
            this.dataContext = dataContext;
            this.conversationPostDB = conversationPostDB;
            // The row is assumed to come from a query, so it is marked as stored without checking.
            _ExistsInDatabase = true;
        }

        public ConversationPost(CRDataContext dataContext, Guid conversationPostID)
        {
            // Load sets dataContext as well as the row and the existence flag.
            Load(dataContext, conversationPostID);
        }

        /* ********************************************************************** */

        bool Load(CRDataContext dataContext, Guid conversationPostID)
        {
            this.dataContext = dataContext;
            List<ConversationPostDB> records = dataContext.UserDatabase.getCon().Query<ConversationPostDB>("select * from ConversationPostDB where conversationPostID=?", conversationPostID.ToString());
            // A single match is required; no match or duplicate IDs both yield a new row holding
            // only the requested ID, with ExistsInDatabase false.
            if (records.Count == 1)
            {
                conversationPostDB = records[0];
                _ExistsInDatabase = true;
            }
            else
            {
                conversationPostDB = new ConversationPostDB
                {
                    conversationPostID = conversationPostID.ToString()
                };
                _ExistsInDatabase = false;
            }
            // The result is true either way; ExistsInDatabase is what tells a found row from a new
            // one.
            return true;
        }

        public bool Reload()
        {
            // Reloading by the current ID drops unsaved edits on this instance.
            return Load(dataContext, this.ConversationPostID);
        }

        /* ********************************************************************** */

        public Guid ConversationPostID
        {
            // Parsed from the stored string on each read, so an invalid value throws here rather
            // than when the row was loaded.
            get { return new Guid(conversationPostDB.conversationPostID); }
            set { conversationPostDB.conversationPostID = value.ToString(); }
        }

        public Guid ConversationID
        {
            // Parent conversation; Delete and Save pass it to the event source together with the
            // post ID.
            get { return new Guid(conversationPostDB.conversationID); }
            set { conversationPostDB.conversationID = value.ToString(); }
        }

        public long DateChangedTicks
        {
            get { return conversationPostDB.dateChangedTicks; }
            set { conversationPostDB.dateChangedTicks = value; }
        }

        public Guid ContactID
        {
            // Like the other Guid properties, reading it calls new Guid on the stored string, so
            // the column has to hold a parsable Guid whenever this is read.
            get { return new Guid(conversationPostDB.contactID); }
            set { conversationPostDB.contactID = value.ToString(); }
        }
        public string CreatedBy
        {
            get { return conversationPostDB.createdBy; }
            set { conversationPostDB.createdBy = value; }
        }
        public long PostTimeStampTicks
        {
            get { return conversationPostDB.postTimeStampTicks; }
            set { conversationPostDB.postTimeStampTicks = value; }
        }

        public Guid FileReferenceID
        {
            // Parsed like ContactID; the stored string must be a valid Guid for this getter to
            // succeed.
            get { return new Guid(conversationPostDB.fileReferenceID); }
            set { conversationPostDB.fileReferenceID = value.ToString(); }
        }

        public string PostText
        {
            get { return conversationPostDB.postText; }
            set { conversationPostDB.postText = value; }
        }

        public bool Deleted
        {
            get { return conversationPostDB.deleted; }
            set { conversationPostDB.deleted = value; }
        }

        public bool Read
        {
            get { return conversationPostDB.read; }
            set { conversationPostDB.read = value; }
        }

        public bool Unsent
        {
            get { return conversationPostDB.unsent; }
            set { conversationPostDB.unsent = value; }
        }

        public string Sha1Checksum
        {
            get { return conversationPostDB.sha1checksum; }
            set { conversationPostDB.sha1checksum = value; }
        }

        public long FileSize
        {
            get { return conversationPostDB.filesize; }
            set { conversationPostDB.filesize = value; }
        }

        public string FileName
        {
            get { return conversationPostDB.filename; }
            set { conversationPostDB.filename = value; }
        }

        public bool Modified
        {
            get { return conversationPostDB.modified; }
            set { conversationPostDB.modified = value; }
        }

        bool _ExistsInDatabase = false;
        /// <summary>
        /// Kept in memory by the constructors, Load, Save and Delete; callers may also overwrite
        /// it, and it is not re-checked.
        /// </summary>
        public bool ExistsInDatabase
        {
            get => _ExistsInDatabase;
            set => _ExistsInDatabase = value;
         }

        /* ********************************************************************** */

        public void Delete()
        {
            UserDatabase userDatabase = dataContext.UserDatabase;
            DatabaseWrapper con = userDatabase.getCon();
            // Both IDs are read before the delete so the Destroy event can carry them.
            Guid conversationPostID = ConversationPostID;
            Guid conversationID = ConversationID;

            // Deletes by the row's string ID; the list returned by Query is discarded.
            con.Query<ConversationPostDB>("delete from ConversationPostDB where conversationPostID=?", conversationPostDB.conversationPostID);
            _ExistsInDatabase = false;
            // No event is raised when CREventSource is null.
            userDatabase.CREventSource?.ConversationPost_Changed(conversationPostID, conversationID, CREventTypeVerb.Destroy);
        }
        public void Save()
        {
            UserDatabase userDatabase = dataContext.UserDatabase;
            DatabaseWrapper con = userDatabase.getCon();
            bool Update_Occured = false;
            // The table is queried instead of using _ExistsInDatabase, which decides between
            // update and insert.
            List<ConversationPostDB> records = con.Query<ConversationPostDB>("select * from ConversationPostDB where conversationPostID=?", conversationPostDB.conversationPostID);
            if (records != null && records.Count > 0)
            {
                con.Update(conversationPostDB, conversationPostDB.GetType());
                Update_Occured = true;
                // Update event for an existing row; otherwise the next branch inserts and raises
                // Create, so each Save raises one event when a source exists.
                userDatabase.CREventSource?.ConversationPost_Changed(this.ConversationPostID, this.ConversationID, CREventTypeVerb.Update);
            }
            if (!Update_Occured)
            {
                con.Insert(conversationPostDB, conversationPostDB.GetType());
                userDatabase.CREventSource?.ConversationPost_Changed(this.ConversationPostID, this.ConversationID, CREventTypeVerb.Create);
            }
            // The row is now stored on either path.
            _ExistsInDatabase = true;
        }

        public string TableName => "ConversationPostDB";

        public int CompareTo(RenraTec.Models.IBaseRow_FastUpdate baserow2)
        {
            // Ordering uses the table name alone, so all posts compare equal to one another.
            return StringLogicalComparer.Compare(this.TableName, baserow2.TableName);
        }

        public int CompareTo(RenraTec.Models.IBaseRow_FastUpdate3 baserow2)
        {
            return StringLogicalComparer.Compare(this.TableName, baserow2.TableName);
        }

        public void FastInsert2(RenraTec.Models.ICommandWrapper commandWrapper, bool ReuseCommand)
        {
            // Arguments are unused; this is the same select-then-update-or-insert as Save.
            this.Save();
        }

        public void FastInsert3(RenraTec.Models.ICommandWrapper commandWrapper, bool CreateParameters)
        {
            // CreateParameters is ignored as well; behaviour matches FastInsert2.
            this.Save();
        }

        /* ********************************************************************** */
    }
}
