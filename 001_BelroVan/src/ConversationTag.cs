using RenraTec.Models;
using RenraTec.Models.Messaging;
using System;
using System.Collections.Generic;
using RenraTec.Helper;

namespace BelroVan
{
    /// <summary>
    /// Wraps one ConversationTagDB row, keyed by conversation, referenced row and row type, and
    /// raises a change event whenever it is saved or deleted.
    /// </summary>
    public class ConversationTag : IConversationTag
    {
        // The database and data objects
        private CRDataContext dataContext;
        /// <summary>
        /// Every property reads and writes this row object directly, so an instance must never be
        /// used without it being assigned.
        /// </summary>
        ConversationTagDB conversationTagDB;
        private bool _ExistsInDatabase;

        public Guid UniqueRowID { get { return _UniqueRowID; } }
        /// <summary>
        /// This is a per-instance identity, new on every construction, and it is not stored in the
        /// database.
        /// </summary>
        Guid _UniqueRowID = Guid.NewGuid();

        /// <summary>
        /// Starts a blank tag. ConversationID and RowID cannot be read until they are set, because
        /// the getters parse null strings.
        /// </summary>
        public ConversationTag(CRDataContext dataContext)
        {
            this.dataContext = dataContext;
            conversationTagDB = new ConversationTagDB();
        }

        /// <summary>
        /// Wraps a row already read from the database, so the tag is marked as existing without a
        /// query.
        /// </summary>
        public ConversationTag(CRDataContext dataContext, ConversationTagDB conversationTagDB)
        {
            this.dataContext = dataContext;
            this.conversationTagDB = conversationTagDB;
            this._ExistsInDatabase = true;
        }

        /// <summary>
        /// Load an existing Conversation Tag
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="conversationID"></param>
        /// <param name="rowID"></param>
        /// <param name="rowType"></param>
        public ConversationTag(CRDataContext dataContext, Guid conversationID, Guid rowID, string rowType)
        {
            // Load always assigns the row, so this constructor never leaves the tag without data.
            Load(dataContext, conversationID, rowID, rowType);
        }

        /// <summary>
        /// Internal use only
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="conversationID"></param>
        /// <param name="rowID"></param>
        /// <param name="rowType"></param>
        /// <returns></returns>
        bool Load(CRDataContext dataContext, Guid conversationID, Guid rowID, string rowType)
        {
            this.dataContext = dataContext;
            // The three key parts are bound as strings, so stored IDs must use the same
            // Guid.ToString() format ("D") or they will not match.
            List<ConversationTagDB> dbRows = (dataContext.UserDatabase.getCon().Query<ConversationTagDB>("select * from ConversationTagDB where conversationID=? and rowID=? and rowType=?", conversationID.ToString(), rowID.ToString(), rowType));
            // Only an exact single match counts as found. Zero rows, or duplicate rows under one
            // key, both give a fresh unsaved row that keeps only the key.
            if (dbRows.Count == 1)
            {
                conversationTagDB = dbRows[0];
                this._ExistsInDatabase = true;
            }
            else
            {
                // A fresh row drops any description, deleted or unsent state held before a reload.
                conversationTagDB = new ConversationTagDB();
                conversationTagDB.conversationID = conversationID.ToString();
                conversationTagDB.rowID = rowID.ToString();
                conversationTagDB.rowType = rowType;
                this._ExistsInDatabase = false;
            }
            return true;
        }

        /// <summary>
        /// Public method to reload the conversation tag from the database
        /// </summary>
        /// <returns></returns>
        public bool Reload()
        {
            // Reloading with changed key properties loads the row under the new key, not the old
            // one.
            return Load(this.dataContext, ConversationID, RowID, RowType);
        }

        /// <summary>
        /// A conversation tag is defined by the combination of:
        ///     The conversation the tag belongs to, 
        ///     the row that is being referenced, and 
        ///     the type of row that is being referenced 
        /// </summary>
        public Guid ConversationID
        {
            // Throws if the stored string is null or not a valid Guid.
            get { return new Guid(conversationTagDB.conversationID); }
            set { conversationTagDB.conversationID = value.ToString(); }
        }
        public Guid RowID
        {
            get { return new Guid(conversationTagDB.rowID); }
            set { conversationTagDB.rowID = value.ToString(); }
        }
        public string RowType
        {
            get { return conversationTagDB.rowType; }
            set { conversationTagDB.rowType = value; }
        }


        /// <summary>
        /// A conversation tag needs a description, so that it can be shown in the GUI
        /// This field should contain the description of what is being referenced
        /// </summary>
        public string Description
        {
            get { return conversationTagDB.description; }
            set { conversationTagDB.description = value; }
        }

        /// <summary>
        /// Has this conversation tag been deleted?
        /// </summary>
        public bool Deleted
        {
            get { return conversationTagDB.deleted; }
            set { conversationTagDB.deleted = value; }
        }

        /// <summary>
        /// This field is set on the device once the user uses the app to add a new conversation tag for this user
        /// </summary>
        public bool Unsent     // True means will be sent to server, but hasn't been yet
        {
            get { return conversationTagDB.unsent; }
            set { conversationTagDB.unsent = value; }
        }

        /// <summary>
        /// When was the last time this conversation tag was changed?
        /// Stored as a long because ticks is a 64bit number (Int64 in swift) and exceeds 32bits (Int in swift)
        /// </summary>
        public long DateChangedTicks
        {
            get
            {
                return conversationTagDB.dateChangedTicks;
            }
            set
            {
                conversationTagDB.dateChangedTicks = value;
            }
        }

        /// <summary>
        /// Does this conversation tag exist in the database?
        /// </summary>
        public bool ExistsInDatabase { get => _ExistsInDatabase; set => _ExistsInDatabase = value; }

        public void Delete()
        {
            UserDatabase userDatabase = dataContext.UserDatabase;
            var db = userDatabase.getCon();
            // The key values are copied before the delete so the event can still report which tag
            // went away.
            Guid tempRowID = RowID;
            Guid cropRecordsConversationID = this.ConversationID;
            // Query is used for a statement that returns no rows. It deletes every row with this
            // key, including duplicates.
            db.Query<ConversationTagDB>("delete from ConversationTagDB where conversationID=? and rowID=? and rowType=?", conversationTagDB.conversationID, conversationTagDB.rowID, conversationTagDB.rowType);
            this._ExistsInDatabase = false;
            // Destroy events always report Deleted as true, whatever the flag on the row is.
            userDatabase.CREventSource?.ConversationTag_Changed(tempRowID, cropRecordsConversationID, true, CREventTypeVerb.Destroy);
        }

        /// <summary>
        /// If this conversation tag exists in the database, then update it's attributes
        ///
        /// If this conversation does not exist in the database, then add it into the database
        /// </summary>
        public void Save()
        {
            UserDatabase userDatabase = dataContext.UserDatabase;
            var db = userDatabase.getCon();
            Boolean found = false;
            // The row is looked up again here rather than trusting ExistsInDatabase, so a stale
            // flag cannot cause a duplicate insert.
            List<ConversationTagDB> dbRows = db.Query<ConversationTagDB>("select * from ConversationTagDB where conversationID=? and rowID=? and rowType=?", conversationTagDB.conversationID, conversationTagDB.rowID, conversationTagDB.rowType);
            if (dbRows != null && dbRows.Count > 0)
            {
                // Update matches on the table's primary key, not on the three-part key used in the
                // lookup above.
                db.Update(conversationTagDB, conversationTagDB.GetType());
                found = true;
                userDatabase.CREventSource?.ConversationTag_Changed(this.RowID, this.ConversationID, this.Deleted, CREventTypeVerb.Update);
            }
            if (found == false)
            {
                db.Insert(conversationTagDB, conversationTagDB.GetType());
                userDatabase.CREventSource?.ConversationTag_Changed(this.RowID, this.ConversationID, this.Deleted, CREventTypeVerb.Create);
            }
            // The event is raised before this flag is set, so handlers that check ExistsInDatabase
            // still see the earlier value.
            this._ExistsInDatabase = true;
        }

        public string TableName
        {
            get
            {
                return "ConversationTagDB";
            }
        }

        /// <summary>
        /// Orders rows only by table name, so all tags compare as equal to one another.
        /// </summary>
        public int CompareTo(IBaseRow_FastUpdate baserow2)
        {
            return StringLogicalComparer.Compare(this.TableName, baserow2.TableName);
        }
        public int CompareTo(IBaseRow_FastUpdate3 baserow2)
        {
            return StringLogicalComparer.Compare(this.TableName, baserow2.TableName);
        }

        /// <summary>
        /// Saves the conversation tag
        /// </summary>
        /// <param name="commandWrapper"></param>
        /// <param name="ReuseCommand"></param>
        public void FastInsert2(ICommandWrapper commandWrapper, Boolean ReuseCommand)
        {
            // Both fast-insert paths ignore the command wrapper and do a normal save with its
            // query and event.
            this.Save();
        }
        public void FastInsert3(ICommandWrapper commandWrapper, bool CreateParameters)
        {
            this.Save();
        }

    }
}
