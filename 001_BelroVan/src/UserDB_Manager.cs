/*
 * Creates user rows in the current global database and looks up a user's contact. newUser stores
 * the output of PasswordHelper.sha256hash in the password field rather than the text passed in,
 * and returns the inserted object.
 */
using System;
using System.Collections.Generic;
using System.Json;

namespace BelroVan
{
    public static class UserDB_Manager
    {

        /// <summary>
        /// Adds the new user.
        /// </summary>
        /// <returns>The new user.</returns>
        /// <param name="userName">User name.</param>
        /// <param name="password">Password.</param>
        /// <param name="serverAddress">Server address.</param>
        public static UserDB newUser(string userName, string password, string serverAddress)
        {
            DatabaseWrapper dbconn = Global.navigationState.userDatabase.getCon();
            string passwordHash = PasswordHelper.sha256hash(password);

            UserDB userDB = new UserDB()
            {
                userName = userName,
                password = passwordHash,
                serverAddress = serverAddress
            };

            dbconn.Insert(userDB);
            return userDB;
        }

        /// <summary>
        /// Gets the contact.
        /// </summary>
        /// <returns>The contact.</returns>
        /// <param name="userDB">User.</param>
        [Obsolete("Replaced with ClientDeviceUserDB_Manager.ContactDB but kept around for the updater")]
        public static ContactDB ContactDB(this UserDB userDB)
        {
            // Opens a separate UserDatabase named by this user's userName instead of using the
            // global one, so the contact is read from that user's own store. Returns null unless
            // exactly one contact has this userID.
            UserDatabase db = new UserDatabase(userDB.userName, Global.navigationState, Global.dataDirectory);
            List<ContactDB> contactDB = db.getCon().Query<ContactDB>("select * from ContactDB where userID=?", userDB.userID);

            if (contactDB.Count == 1)
                return contactDB[0];

            return null;
        }
    }


}
