/*
 * Wraps one ConversationDB row and exposes its columns as typed properties; the Guid properties
 * are parsed from and written back as strings. An instance starts in one of three ways: a blank
 * row, a row already fetched by a query (taken as stored), or a lookup by ID through Load. If the
 * lookup finds no single match, Load falls back to a new row that holds only the ID. Property
 * setters change only the in-memory row. Save writes it with a select-then-update-or-insert on
 * conversationID, and Delete removes it; both raise a change event when an event source is
 * attached.
 */
using System;
using System.Collections.Generic;
using SQLite;
using Newtonsoft.Json;
using RenraTec.Models.Messaging;
using RenraTec.Helper;

namespace BelroVan
{
    public class Conversation : IConversation
    {
        /// <summary>
        /// Provides UserDatabase, whose getCon() connection every query in this class goes through.
        /// </summary>
        CRDataContext dataContext;
        /// <summary>
        /// Backing row for every property; edits made through properties reach the database only
        /// when Save is called.
        /// </summary>
        ConversationDB conversationDB;
        public Guid UniqueRowID => _UniqueRowID;
        /// <summary>
        /// Generated per instance and never stored, so two instances loaded for the same
        /// conversation get different values.
        /// </summary>
        Guid _UniqueRowID = Guid.NewGuid();

        /* ********************************************************************** */

        public Conversation(CRDataContext dataContext)
        {
            this.dataContext = dataContext;
            // The blank row has no conversationID yet; Save looks the row up by that column, so
            // ConversationID needs to be set before saving.
            conversationDB = new ConversationDB();
        }

        public Conversation(CRDataContext dataContext, ConversationDB conversationDB)
        {
            this.dataContext = dataContext;
            this.conversationDB = conversationDB;
            // The row is taken as already stored, typically because a query just returned it, so
            // the database is not checked here.
            _ExistsInDatabase = true;
        }

        public Conversation(CRDataContext dataContext, Guid conversationID)
        {
            // Load also assigns dataContext, which is why this constructor does not set it itself.
            Load(dataContext, conversationID);
        }

        /* ********************************************************************** */

        bool Load(CRDataContext dataContext, Guid conversationID)
        {
            this.dataContext = dataContext;
            // The Guid is bound as its string form because the column holds text and the
            // properties convert with ToString.
            List<ConversationDB> records = dataContext.UserDatabase.getCon().Query<ConversationDB>("select * from ConversationDB where conversationID=?", conversationID.ToString());
            // Only exactly one match counts as found; zero matches, or two rows sharing the ID,
            // both lead to a fresh row marked as not existing.
            if (records.Count == 1)
            {
                conversationDB = records[0];
                _ExistsInDatabase = true;
            }
            else
            {
                conversationDB = new ConversationDB
                {
                    conversationID = conversationID.ToString()
                };
                _ExistsInDatabase = false;
            }
            // Returns true on both branches, so the result does not say whether the row was found;
            // read ExistsInDatabase for that.
            return true;
        }

        public bool Reload()
        {
            // Re-reads by the current ID and replaces conversationDB, which discards any property
            // changes that have not been saved.
            return Load(dataContext, this.ConversationID);
        }

        /* ********************************************************************** */

        public Guid ConversationID
        {
            // Parses on every read; a stored string that is not a valid Guid makes this getter
            // throw.
            get { return new Guid(conversationDB.conversationID); }
            set { conversationDB.conversationID = value.ToString(); }
        }

        public long DateChangedTicks
        {
            get { return conversationDB.dateChangedTicks; }
            set { conversationDB.dateChangedTicks = value; }
        }

        public bool Deleted
        {
            get { return conversationDB.deleted; }
            set { conversationDB.deleted = value; }
        }

        public string Description
        {
            get { return conversationDB.description; }
            set { conversationDB.description = value; }
        }

        public long DateCreatedTicks
        {
            get { return conversationDB.dateCreatedTicks; }
            set { conversationDB.dateCreatedTicks = value; }
        }

        public bool Archived
        {
            get { return conversationDB.archived; }
            set { conversationDB.archived = value; }
        }

        public bool Locked
        {
            get { return conversationDB.locked; }
            set { conversationDB.locked = value; }
        }

        public string ConversationType
        {
            get { return conversationDB.conversationType; }
            set { conversationDB.conversationType = value; }
        }

        public long PostTicks
        {
            get { return conversationDB.postTicks; }
            set { conversationDB.postTicks = value; }
        }

        public bool UnreadPosts
        {
            get { return conversationDB.unreadPosts; }
            set { conversationDB.unreadPosts = value; }
        }

        bool _ExistsInDatabase = false;
        /// <summary>
        /// Set by the constructors, Load, Save and Delete, and also writable by callers; it is
        /// never re-checked against the table.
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

            // ID and description are captured before the delete so the Destroy event can still
            // report them.
            Guid conversationID = ConversationID;
            string description = Description;

            // The raw DELETE runs through Query because the row is removed by key; its returned
            // list is ignored.
            con.Query<ConversationDB>("delete from ConversationDB where conversationID=?", conversationDB.conversationID);
            _ExistsInDatabase = false;
            // The event is raised only when CREventSource is set; otherwise the delete happens
            // silently.
            userDatabase.CREventSource?.Conversation_Changed(conversationID, description, CREventTypeVerb.Destroy);
        }
        public void Save()
        {
            UserDatabase userDatabase = dataContext.UserDatabase;
            DatabaseWrapper con = userDatabase.getCon();
            bool Update_Occured = false;
            // Existence is checked against the table rather than trusting _ExistsInDatabase, so a
            // flag that has drifted cannot cause a duplicate insert.
            List<ConversationDB> records = con.Query<ConversationDB>("select * from ConversationDB where conversationID=?", conversationDB.conversationID);
            if (records != null && records.Count > 0)
            {
                con.Update(conversationDB, conversationDB.GetType());
                Update_Occured = true;
                // An Update event follows a successful lookup; when no row matched, the branch
                // below inserts and raises Create instead, so exactly one event is raised per
                // Save.
                userDatabase.CREventSource?.Conversation_Changed(this.ConversationID, this.Description, CREventTypeVerb.Update);
            }
            if (!Update_Occured)
            {
                con.Insert(conversationDB, conversationDB.GetType());
                userDatabase.CREventSource?.Conversation_Changed(this.ConversationID, this.Description, CREventTypeVerb.Create);
            }
            // After either path the row is stored, so the flag is set unconditionally.
            _ExistsInDatabase = true;
        }

        public string TableName => "ConversationDB";

        /// <summary>
        /// Plain auto-property that is not part of conversationDB, so Save does not persist it and
        /// Reload does not reset it.
        /// </summary>
        public bool Channel { get; set; }

        public int CompareTo(RenraTec.Models.IBaseRow_FastUpdate baserow2)
        {
            // Compares only table names, so any two Conversation instances compare as 0 and sort
            // together with other rows of the same table.
            return StringLogicalComparer.Compare(this.TableName, baserow2.TableName);
        }

        public int CompareTo(RenraTec.Models.IBaseRow_FastUpdate3 baserow2)
        {
            return StringLogicalComparer.Compare(this.TableName, baserow2.TableName);
        }

        public void FastInsert2(RenraTec.Models.ICommandWrapper commandWrapper, bool ReuseCommand)
        {
            // The command wrapper and flag are ignored; Save runs its own select and then update
            // or insert.
            this.Save();
        }

        public void FastInsert3(RenraTec.Models.ICommandWrapper commandWrapper, bool CreateParameters)
        {
            this.Save();
        }

        /* ********************************************************************** */
    }
}
