/*
 * Handles sign-in. Init loads the global database and publishes it and the server address on
 * Global.navigationState, and login reads that database, so Init must finish first. login checks
 * the password hash locally, falls back to the server, picks a contact, then stores the resulting
 * client device user on the navigation state. SignInToMiveNex separately connects to that service
 * when internet access is available.
 */
using RenraTec.Sync;
using MiveNex;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace BelroVan
{
    public class LoginLogic
    {
        private ServerSync_GetUserContacts_Contact_V1 selectedLoginContact;

        public LoginLogic()
        {
        }

        /// <summary>
        /// Declared async void, so the call returns at the first await. globalDatabase is set only
        /// after init completes and the server address has been read.
        /// </summary>
        public async void Init(bool UpdateDatabases)
        {
            GlobalDatabase globaldb = new GlobalDatabase();

            await globaldb.init(UpdateDatabases);

            Global.navigationState.ServerAddress = globaldb.getServerAddress();

            Global.navigationState.globalDatabase = globaldb;
        }

        /// <summary>
        /// Tries only when the device reports internet access, and it swallows connection errors so
        /// sign-in can continue either way.
        /// </summary>
        public static async Task SignInToMiveNex(string userName, string password)
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                try
                {
                    await CropRecordsConnectionManager.ConnectWithPassword(userName, password);
                }
                catch (Exception ex)
                {
                    // Prevent crashing if there's a connection error, even if we consider them signed in
                }
            }
        }

        

        public async Task<LoginResult> login(string userName, string password, bool hashed)
        {
            LoginResult retval = new LoginResult();

            // When hashed is true the caller already supplies the SHA-256 hash; otherwise the
            // plain password is hashed here.
            string passwordHash = hashed? password: PasswordHelper.sha256hash(password);

            GlobalDatabase dbglobal = Global.navigationState.globalDatabase;

            bool validPassword = true;

            // The server is contacted only when the local check fails, so a user with a matching
            // local hash can sign in offline.
            if (dbglobal.CheckClientDeviceUserPassword(userName, passwordHash))
            {
                // local password is correct
                validPassword = true;
            }
            else
            {
                var loginResult = Global.navigationState.CropRecordsServer.LogIn2(userName, passwordHash, Global.version, 5000);

                validPassword = loginResult.ResultStatus == RenraTec.Sync.LoginResultEnum.Success;
            }

            // A failure is reported as an incorrect password if a local client device user with
            // this name exists; otherwise it is reported as user not found.
            if (validPassword == false)
            {
                retval.Failed = true;

                if (dbglobal.ClientDeviceUserExistsWithThisUserName(userName))
                {
                    retval.IncorrectPassword = true;
                }
                else
                {
                    retval.UserNotFound = true;
                }

                return retval;
            }

            // With more than one contact the user picks one on the select-company screen, which is
            // then dismissed. With exactly one, it is used directly. With none,
            // selectedLoginContact keeps whatever value the field already held.
            var validContacts = GetUsersContacts(userName, passwordHash);
            
            if (validContacts.Count > 1)
            {
                selectedLoginContact = await Global.navigationState.navigationCoordinator.DisplaySelectCompanyScreen(validContacts);

                await Global.navigationState.navigationCoordinator.PopModal();
            }
            else if (validContacts.Count == 1)
            {
                selectedLoginContact = validContacts[0];
            }

            dbglobal.setPreviousUser(userName);

            var clientDeviceUserDB = ClientDeviceUserDB_Manager.getClientDeviceUserDB(dbglobal, userName, password, Global.navigationState.ServerAddress, true, selectedLoginContact.ContactID);
            retval.ClientDeviceUserDB = clientDeviceUserDB;

            // Stores the new hash locally so that the next login can succeed through the local
            // check, without the server.
            if (clientDeviceUserDB.password != passwordHash)
            {
                clientDeviceUserDB.password = passwordHash;

                dbglobal.getGlobalConnection().Update(clientDeviceUserDB);
            }

            Global.navigationState.ClientDeviceUserDB = clientDeviceUserDB;

            retval.Success = true;

            return retval;
        }

        /// <summary>
        /// Returns the server's contacts for this user. An unsuccessful result or any exception
        /// gives an empty list.
        /// </summary>
        private System.Collections.Generic.List<ServerSync_GetUserContacts_Contact_V1> GetUsersContacts(string userName, string passwordHash)
        {
            var context = Global.navigationState.DataContext;

            var server = Global.navigationState.CropRecordsServer;

            System.Collections.Generic.List<ServerSync_GetUserContacts_Contact_V1> retval = new System.Collections.Generic.List<ServerSync_GetUserContacts_Contact_V1>();

            try
            {
                var ret = server.GetUserContacts(userName, passwordHash, Global.version);

                if (ret.Success == true)
                {
                    if (ret.result.Contacts.Count == 1)
                    {
                        var contact = ret.result.Contacts[0];

                        var id = contact.ContactID;

                        retval.Add(contact);


                    }
                    else if (ret.result.Contacts.Count > 1)
                    {
                        retval.Clear();

                        ServerSync_GetUserContacts_Contact_V1 ib = ret.result.Contacts[0];

                        var id = ib.ContactID;

                        foreach (var contact in ret.result.Contacts)
                        {
                            retval.Add(contact);
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                
            }

            return retval;
        }
    }

    /// <summary>
    /// Filled in by login: Success is set on a good sign-in, and Failed is set together with
    /// exactly one of UserNotFound or IncorrectPassword.
    /// </summary>
    public class LoginResult
    {
        public bool Success;

        public bool Failed;

        public bool UserNotFound;

        public bool IncorrectPassword;

        public bool TermsOfUseAccepted;

        public int NumberOfFarms;

        public ClientDeviceUserDB ClientDeviceUserDB;

    }

}
