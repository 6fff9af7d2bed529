/*
 * Wraps one ConversationUserDB row, keyed by conversation ID and contact ID, and exposes its
 * columns as typed properties with Guids stored as strings. An instance starts from an empty row,
 * from a row already read, or from Load, which queries the user database and records whether the
 * row exists. Save upserts by that key and Delete removes it, and each raises
 * ConversationUser_Changed on the database's event source when one is set. FastInsert2 and
 * FastInsert3 ignore their arguments and just call Save.
 */
using System;
using System.Collections.Generic;
using RenraTec.Models;
using RenraTec.Models.Messaging;
using RenraTec.Helper;

namespace BelroVan
{
    public class ConversationUser : IConversationUser
    {
        // The database and data objects
        private CRDataContext dataContext;
        /// <summary>
        /// Every property reads and writes this row object; nothing reaches the database until
        /// Save.
        /// </summary>
        ConversationUserDB conversationUserDB;
        /// <summary>
        /// Only recorded, never consulted: Save checks the table itself to choose between update
        /// and insert.
        /// </summary>
        private bool _ExistsInDatabase;

        public Guid UniqueRowID { get { return _UniqueRowID; } }
        Guid _UniqueRowID = Guid.NewGuid();

        /// <summary>
        /// Starts with an empty row and ExistsInDatabase false; set the key properties before Save.
        /// </summary>
        public ConversationUser(CRDataContext dataContext)
        {
            this.dataContext = dataContext;
            conversationUserDB = new ConversationUserDB();
        }

        /// <summary>
        /// Used for a row already read from the database, so it is marked as existing without a
        /// query.
        /// </summary>
        public ConversationUser(CRDataContext dataContext, ConversationUserDB conversationUserDB)
        {
            this.dataContext = dataContext;
            this.conversationUserDB = conversationUserDB;
            this._ExistsInDatabase = true;
        }

        /// <summary>
        /// Load an existing ConversationUser object
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="conversationID"></param>
        /// <param name="contactID"></param>
        public ConversationUser(CRDataContext dataContext, Guid conversationID, Guid contactID)
        {
            // Load always returns true; ExistsInDatabase tells a found row from a new one.
            Load(dataContext, conversationID, contactID);
        }

        /// <summary>
        /// Internal use only
        /// </summary>
        /// <param name="dataContext"></param>
        /// <param name="conversationID"></param>
        /// <param name="contactID"></param>
        /// <returns></returns>
        bool Load(CRDataContext dataContext, Guid conversationID, Guid contactID)
        {
            this.dataContext = dataContext;
            List<ConversationUserDB> dbRows = (dataContext.UserDatabase.getCon().Query<ConversationUserDB>("select * from ConversationUserDB where conversationID=? and contactID=?", conversationID.ToString(), contactID.ToString()));
            // Only exactly one match counts as found; zero or several matches give a new row
            // holding just the two keys.
            if (dbRows.Count == 1)
            {
                conversationUserDB = dbRows[0];
                this._ExistsInDatabase = true;
            }
            else
            {
                conversationUserDB = new ConversationUserDB();
                conversationUserDB.conversationID = conversationID.ToString();
                conversationUserDB.contactID = contactID.ToString();
                this._ExistsInDatabase = false;
            }
            return true;
        }

        /// <summary>
        /// Reload the conversation user from the database
        /// </summary>
        public bool Reload()
        {
            return Load(this.dataContext, ConversationID, UserID);
        }
        public Guid ConversationID
        {
            // The Guid getters parse the stored string on every read, so a null or malformed value
            // throws here.
            get { return new Guid(conversationUserDB.conversationID); }
            set { conversationUserDB.conversationID = value.ToString(); }
        }
        public Guid UserID
        {
            get { return new Guid(conversationUserDB.userID); }
            set { conversationUserDB.userID = value.ToString(); }
        }
        public Guid ContactID
        {
            get { return new Guid(conversationUserDB.contactID); }
            set { conversationUserDB.contactID = value.ToString(); }
        }
        public String FullName
        {
            get { return conversationUserDB.fullName; }
            set { conversationUserDB.fullName = value; }
        }
        public bool Deleted
        {
            get { return conversationUserDB.deleted; }
            set { conversationUserDB.deleted = value; }
        }
        public long DateChangedTicks
        {
            get
            {
                return conversationUserDB.dateChangedTicks;
            }
            set
            {
                conversationUserDB.dateChangedTicks = value;
            }
        }
        public bool Unsent     // True means will be sent to server, but hasn't been yet
        {
            get { return conversationUserDB.unsent; }
            set { conversationUserDB.unsent = value; }
        }
        public bool ExistsInDatabase { get => _ExistsInDatabase; set => _ExistsInDatabase = value; }

        public void Delete()
        {
            UserDatabase userDatabase = dataContext.UserDatabase;
            var db = userDatabase.getCon();
            // The keys are read before the delete so the event can carry them; the event always
            // reports deleted as true.
            Guid tempContactID = ContactID;
            Guid cropRecordsConversationID = this.ConversationID;
            // Matches on conversation and contact only; the wrapper keeps its values after the row
            // is gone.
            db.Query<ConversationUserDB>("delete from ConversationUserDB where conversationID=? and contactID=?", conversationUserDB.conversationID, conversationUserDB.contactID);
            this._ExistsInDatabase = false;
            userDatabase.CREventSource?.ConversationUser_Changed(tempContactID, cropRecordsConversationID, true, CREventTypeVerb.Destroy);
        }

        public void Save()
        {
            UserDatabase userDatabase = dataContext.UserDatabase;
            var db = userDatabase.getCon();
            Boolean found = false;
            // Looks for an existing row by conversation and contact to choose between update and
            // insert.
            List<ConversationUserDB> dbRows = db.Query<ConversationUserDB>("select * from ConversationUserDB where conversationID=? and contactID=?", conversationUserDB.conversationID, conversationUserDB.contactID);
            if (dbRows != null && dbRows.Count > 0)
            {
                db.Update(conversationUserDB, conversationUserDB.GetType());
                found = true;
                // The event carries the current Deleted flag, so setting Deleted and saving
                // reaches listeners as an Update, not a Destroy.
                userDatabase.CREventSource?.ConversationUser_Changed(this.ContactID, this.ConversationID, this.Deleted, CREventTypeVerb.Update);
            }
            if (found == false)
            {
                // No row matched, so the row is inserted and a Create event is raised instead.
                db.Insert(conversationUserDB, conversationUserDB.GetType());
                userDatabase.CREventSource?.ConversationUser_Changed(this.ContactID, this.ConversationID, this.Deleted, CREventTypeVerb.Create);
            }
            this._ExistsInDatabase = true;
        }
        public string TableName 
        {
            get
            {
                return "ConversationUserDB";
            }
        }
        /// <summary>
        /// Both CompareTo overloads order rows by table name only, using the logical string
        /// comparer.
        /// </summary>
        public int CompareTo(IBaseRow_FastUpdate baserow2)
        {
            return StringLogicalComparer.Compare(this.TableName, baserow2.TableName);
        }
        public int CompareTo(IBaseRow_FastUpdate3 baserow2)
        {
            return StringLogicalComparer.Compare(this.TableName, baserow2.TableName);
        }
        public void FastInsert2(ICommandWrapper commandWrapper, Boolean ReuseCommand)
        {
            this.Save();
        }
        public void FastInsert3(ICommandWrapper commandWrapper, bool CreateParameters)
        {
            this.Save();
        }
    }
}
