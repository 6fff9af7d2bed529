/*
 * Wraps one ConversationShareDB row, which links a conversation to a company, and identifies it by
 * the pair conversationID and companyID. Properties map the row's columns, and the two Guids are
 * parsed from strings on each read. The constructors give a blank row, a fetched row taken as
 * stored, or a lookup by both IDs through Load. If that lookup does not find exactly one match,
 * Load falls back to a new row preset with both IDs. Save upserts on the key pair and Delete
 * removes the row. Each raises a change event that reports the company, the conversation and a
 * deleted flag.
 */
using System;
using System.Collections.Generic;
using SQLite;
using Newtonsoft.Json;
using RenraTec.Models.Messaging;
using RenraTec.Helper;


namespace BelroVan
{
    public class ConversationShare : IConversationShare
    {
        /// <summary>
        /// Gives access to UserDatabase, whose connection runs every statement in this class.
        /// </summary>
        CRDataContext dataContext;
        /// <summary>
        /// The row behind all properties; changes stay in memory until Save.
        /// </summary>
        ConversationShareDB conversationShareDB;
        public Guid UniqueRowID => _UniqueRowID;
        /// <summary>
        /// Per-instance Guid, unrelated to the row's key and not persisted.
        /// </summary>
        Guid _UniqueRowID = Guid.NewGuid();

        /* ********************************************************************** */

        public ConversationShare(CRDataContext dataContext)
        {
            this.dataContext = dataContext;
            // Both key columns are unset; Save matches on conversationID and companyID, so both
            // should be assigned before saving.
            conversationShareDB = new ConversationShareDB();
        }

        public ConversationShare(CRDataContext dataContext, ConversationShareDB conversationShareDB)
        {
            this.dataContext = dataContext;
            this.conversationShareDB = conversationShareDB;
            // Taken as stored because it is expected to come from a query result.
            _ExistsInDatabase = true;
        }

        public ConversationShare(CRDataContext dataContext, Guid conversationID, Guid companyID)
        {
            // Load assigns dataContext, the row and the existence flag.
            Load(dataContext, conversationID, companyID);
        }

        /* ********************************************************************** */

        bool Load(CRDataContext dataContext, Guid conversationID, Guid companyID)
        {
            this.dataContext = dataContext;
            List<ConversationShareDB> records = dataContext.UserDatabase.getCon().Query<ConversationShareDB>("select * from ConversationShareDB where conversationID=? and companyID=?", conversationID.ToString(), companyID.ToString());
            // Found only when exactly one row has this pair; none or duplicates produce a new row
            // with both IDs set and ExistsInDatabase false.
            if (records.Count == 1)
            {
                conversationShareDB = records[0];
                _ExistsInDatabase = true;
            }
            else
            {
                conversationShareDB = new ConversationShareDB
                {
                    conversationID = conversationID.ToString(),
                    companyID = companyID.ToString()
                };
                _ExistsInDatabase = false;
            }
            // Always true, so ExistsInDatabase is the only sign of whether a row was found.
            return true;
        }

        public bool Reload()
        {
            // Reloads by the current key pair and discards unsaved changes.
            return Load(dataContext, this.ConversationID, this.CompanyID);
        }

        /* ********************************************************************** */
        public Guid ConversationID
        {
            get { return new Guid(conversationShareDB.conversationID); }
            set { conversationShareDB.conversationID = value.ToString(); }
        }

        public Guid CompanyID
        {
            // Parsed from text on every read; an unparsable stored value throws.
            get { return new Guid(conversationShareDB.companyID); }
            set { conversationShareDB.companyID = value.ToString(); }
        }

        public string CompanyName
        {
            get { return conversationShareDB.companyName; }
            set { conversationShareDB.companyName = value; }
        }

        public bool Deleted
        {
            get { return conversationShareDB.deleted; }
            set { conversationShareDB.deleted = value; }
        }

        public long DateChangedTicks
        {
            get { return conversationShareDB.dateChangedTicks; }
            set { conversationShareDB.dateChangedTicks = value; }
        }

        public bool Unsent
        {
            get { return conversationShareDB.unsent; }
            set { conversationShareDB.unsent = value; }
        }

        bool _ExistsInDatabase = false;
        /// <summary>
        /// Maintained by the constructors, Load, Save and Delete, and settable from outside; not
        /// verified against the table.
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
            // Key values are read before the delete so the event can still report them.
            Guid companyID = CompanyID;
            Guid conversationID = ConversationID;

            con.Query<ConversationShareDB>("delete from ConversationShareDB where conversationID=? and companyID=?", conversationShareDB.conversationID, conversationShareDB.companyID);
            _ExistsInDatabase = false;
            // The Destroy event reports deleted as true whatever the row's Deleted column held.
            userDatabase.CREventSource?.ConversationShare_Changed(companyID, conversationID, true, CREventTypeVerb.Destroy);
        }
        public void Save()
        {
            UserDatabase userDatabase = dataContext.UserDatabase;
            DatabaseWrapper con = userDatabase.getCon();
            bool Update_Occured = false;
            // The key pair is checked against the table rather than the cached flag, which decides
            // between update and insert.
            List<ConversationShareDB> records = con.Query<ConversationShareDB>("select * from ConversationShareDB where conversationID=? and companyID=?", conversationShareDB.conversationID, conversationShareDB.companyID);
            if (records != null && records.Count > 0)
            {
                con.Update(conversationShareDB, conversationShareDB.GetType());
                Update_Occured = true;
                // Save passes the row's own Deleted value, so a share marked deleted and saved
                // raises Update with deleted true rather than Destroy.
                userDatabase.CREventSource?.ConversationShare_Changed(this.CompanyID, this.ConversationID, this.Deleted, CREventTypeVerb.Update);
            }
            if (!Update_Occured)
            {
                con.Insert(conversationShareDB, conversationShareDB.GetType());
                userDatabase.CREventSource?.ConversationShare_Changed(this.CompanyID, this.ConversationID, this.Deleted, CREventTypeVerb.Create);
            }
            // Set on both paths because the row now exists.
            _ExistsInDatabase = true;
        }

        public string TableName => "ConversationShareDB";

        public int CompareTo(RenraTec.Models.IBaseRow_FastUpdate baserow2)
        {
            // Compares only table names, so every share compares as 0 with every other share.
            return StringLogicalComparer.Compare(this.TableName, baserow2.TableName);
        }

        public int CompareTo(RenraTec.Models.IBaseRow_FastUpdate3 baserow2)
        {
            return StringLogicalComparer.Compare(this.TableName, baserow2.TableName);
        }

        public void FastInsert2(RenraTec.Models.ICommandWrapper commandWrapper, bool ReuseCommand)
        {
            // The command wrapper is unused; this performs a normal Save.
            this.Save();
        }

        public void FastInsert3(RenraTec.Models.ICommandWrapper commandWrapper, bool CreateParameters)
        {
            // Same as FastInsert2: the arguments are ignored and Save runs.
            this.Save();
        }

        /* ********************************************************************** */
    }
}
