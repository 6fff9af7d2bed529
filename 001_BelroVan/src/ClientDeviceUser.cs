/*
 * Wraps one ClientDeviceUserDB row from the global database, identified by the ID given to the
 * constructor, which loads the row immediately. When the query does not return exactly one match,
 * Load substitutes a blank row and records that in ExistsInDatabase. Most properties read and
 * write only the in-memory row. The Initialized and UserID setters instead pass the row to
 * ClientDeviceUserDB_Manager along with the global database. IContact looks up the row's contact
 * in the user database.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenraTec.Models;

namespace BelroVan
{
    public class ClientDeviceUser : IClientDeviceUser
    {
        private CRDataContext dataContext;
        public global::RenraTec.Models.ICRDataContext DataContext()
        {
            return dataContext;
        }

        /// <summary>
        /// Starts as a blank row, so properties always have a row to read, including after a failed
        /// lookup.
        /// </summary>
        public ClientDeviceUserDB clientDeviceUserDB = new ClientDeviceUserDB();
        System.Guid clientDeviceUserID = System.Guid.Empty;
        System.Guid clientDeviceID = System.Guid.Empty;

        public ClientDeviceUser(CRDataContext dataContext, System.Guid clientDeviceUserID)
        {
            this.dataContext = dataContext;
            this.clientDeviceUserID = clientDeviceUserID;
            Load();
        }

        public bool Reload()
        {
            Load();

            return true;
        }

        void Load()
        {
            // The ID is bound to the ? placeholder in its string form.
            var searchResults = dataContext.GlobalDatabase.getGlobalConnection().Query<ClientDeviceUserDB>("select * from ClientDeviceUserDB where clientdeviceuserid=?", clientDeviceUserID.ToString());

            // Zero matches and several matches are both treated as not found.
            if (searchResults.Count == 1)
            {
                clientDeviceUserDB = searchResults[0];
                _ExistsInDatabase = true;
            }
            else
            {
                clientDeviceUserDB = new ClientDeviceUserDB();
                _ExistsInDatabase = false;
            }

            // Copied out of the row; ClientDeviceID returns this copy.
            clientDeviceID = clientDeviceUserDB.clientdeviceid;

            // Kept in the field, but the Initialized getter reads haveregistered from the row
            // directly.
            initialized = (clientDeviceUserDB.haveregistered == 1 ? true : false);
        }

        public System.Guid ClientDeviceID
        {
            get { return clientDeviceID; }
            // Writes are discarded; this value changes only when Load runs.
            set { }
        }
        public System.Guid ClientDeviceUserID
        {
            // Read from the loaded row rather than from the ID passed to the constructor, so after
            // a failed lookup it holds the blank row's value.
            get { return clientDeviceUserDB.clientdeviceuserid; }
            set { }
        }

        public System.Guid ContactID
        {
            get { return clientDeviceUserDB.contactid; }
            // Changes only the in-memory row; IContact uses the new ID on its next call.
            set { clientDeviceUserDB.contactid = value; }
        }

        bool initialized = false;
        public bool Initialized
        {
            get
            {
                if (clientDeviceUserDB.haveregistered != 1) // SQLite version of boolean
                    return false;
                else
                    return true;
            }
            set
            {
                // Writes go through the manager with the global database. The getter shows the
                // change only if the manager updates this same row object.
                ClientDeviceUserDB_Manager.setDeviceRegistered(clientDeviceUserDB, dataContext.GlobalDatabase, value);
            }
        }
        public bool IsAdministrator
        {
            get
            {
                return false;
            }
            set { }
        }
        public string PasswordSHA256
        {
            get
            {
                return clientDeviceUserDB.password;
            }
        }
        public string ServerName
        {
            get
            {
                return "https://" + clientDeviceUserDB.servername;
            }
            set
            {
                clientDeviceUserDB.servername = value.Replace("https://", "");
            }
        }

        public bool SyncAllFarms
        {
            get
            {
                return false;
            }
            set { }
        }
        public bool ExistsInDatabase
        {
            get
            {
                return _ExistsInDatabase;
            }
            set
            {
                _ExistsInDatabase =  value;
            }
        }
        bool _ExistsInDatabase;

        public string UserDescription
        {
            get
            {
                return "";
            }
            set { }
        }
        public System.Guid UserID
        {
            get
            {
                return clientDeviceUserDB.userid;
            }
            set
            {
                // Same hand-off to the manager as the Initialized setter.
                ClientDeviceUserDB_Manager.setUserID(clientDeviceUserDB, dataContext.GlobalDatabase, value);
            }
        }

        public string UserName
        {
            get
            {
                return clientDeviceUserDB.username;
            }
            set
            {
                clientDeviceUserDB.username = value;
            }
        }
        public string UserTimeZone
        {
                get { return ""; }
                set { }
        }

        public string Password
        {
            set { throw new NotImplementedException(); }
        }

        public byte[] PasswordBytes
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public void Save()
        {
            throw new NotImplementedException();
        }

        public void Delete()
        {
            throw new NotImplementedException();
        }

        public List<IFarm> IFarms(bool onlySubscribedOrNewFarms, bool includeObsolete)
        {
            throw new NotImplementedException();
        }

        public bool SetQueueSeq(string QueueSeq)
        {
            throw new NotImplementedException();
        }

        public Task<List<ISybebexBox>> ISybebexBoxes()
        {
            throw new NotImplementedException();
        }

        public IContact IContact()
        {
            Contact pcontact = null;

            // Queries the user database rather than the global one, keyed by the row's contactid.
            var searchResults = dataContext.UserDatabase.getCon().Query<ContactDB>("select * from ContactDB where contactID=?", clientDeviceUserDB.contactid.ToString());

            // Returns null unless exactly one contact matches.
            if (searchResults.Count == 1)
            {
                ContactDB contactDB = searchResults[0];
                pcontact = new Contact(dataContext, contactDB);
            }

            return pcontact;
        }
    }
}
