/*
 * Holds the app's session state: server address, signed-in device user, databases, selected farm
 * and file-sync client. Its setters rebuild the objects that depend on them. Setting
 * ClientDeviceUserDB creates the user and file-sync databases, a data context and a server object
 * from the current ServerAddress, so ServerAddress and globalDatabase should be set first. Setting
 * theGlobalFarm looks up the local farm, which resolves the current user's farm contact that
 * IsAdmin and IsConsultant read. GetFileSyncClient builds the sync client from that data context,
 * so a device user must already be set.
 */
using RenraTec.Models;
using RenraTec.Sync;
using BelroVan;
using System;
using System.Threading.Tasks;
using RenraTec.FileSync;
using MiveNex.Models;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BelroVan
{
    public class NavigationState
    {
        private string _ServerAddress = "";

        public string ServerAddress
        {
            get { return _ServerAddress; }
            set { _ServerAddress = value; }
        }

        private NavigationCoordinator _navigationCoordinator = null;
        public NavigationCoordinator navigationCoordinator
        {
            get { return _navigationCoordinator; }
            set { _navigationCoordinator = value; }
        }


        private CropRecordsUser _cropRecordsUser = null;
        public CropRecordsUser cropRecordsUser
        {
            get { return _cropRecordsUser; }
            set { _cropRecordsUser = value; }
        }

        private GlobalDatabase _globalDatabase = null;
        public GlobalDatabase globalDatabase
        {
            get { return _globalDatabase; }
            set { _globalDatabase = value; }
        }

        private DatabaseWrapper _filesyncdb = null;
        public DatabaseWrapper filesyncdb
        {
            get { return _filesyncdb; }
            set { _filesyncdb = value; }
        }

        private ClientDeviceUserDB _clientDeviceUserDb = null;
        public ClientDeviceUserDB ClientDeviceUserDB
        {
            get { return _clientDeviceUserDb; }
            set
            {
                _clientDeviceUserDb = value;
                if (_clientDeviceUserDb != null)
                {
                    // Both databases receive this state object and the data directory.
                    // createDatabase runs before the data context is given the file-sync database.
                    _userDatabase = new UserDatabase(_clientDeviceUserDb, this,Global.dataDirectory);
                    _fileSyncDatabase = new FileSyncDatabase(_clientDeviceUserDb, this,Global.dataDirectory);
                    _fileSyncDatabase.createDatabase();

                    // The context captures _globalDatabase as it stands at this moment, so
                    // globalDatabase must be assigned before the device user or the context gets
                    // null.
                    _dataContext = new CRDataContext(_globalDatabase, _clientDeviceUserDb.clientdeviceuserid,_userDatabase,_fileSyncDatabase);

                    ServerInfo si = new ServerInfo("https://" + ServerAddress);
                    cropRecordsServer = new CropRecordsServer(_dataContext, si);

                    // Dropping the sync client makes the next GetFileSyncClient call build one for
                    // the new user. Dropping the status makes the FileSyncStatus getter supply a
                    // fresh one.
                    _filesyncclient = null;
                    _fileSyncStatus = null;
                }
                else
                {
                    // Clearing the user discards every object derived from it, including the
                    // server.
                    _userDatabase = null;
                    _fileSyncDatabase = null;
                    _dataContext = null;
                    cropRecordsServer = null;

                    _filesyncclient = null;
                    _fileSyncStatus = null;
                }
            }
        }



        CRDataContext _dataContext = null;

        public CRDataContext DataContext
        {
            get { return _dataContext; }
        }

        /// <summary>
        /// Backing field for the property below, whose getter fills it with a fallback when it is
        /// null.
        /// </summary>
        CropRecordsServer cropRecordsServer = null;
        public CropRecordsServer CropRecordsServer
        {
            get
            {
                // added for safety in case we don't have it
                if (cropRecordsServer == null)
                {
                    // The fallback context uses Guid.Empty as the user id and whatever user and
                    // file-sync databases exist. It reads the address from Global.navigationState
                    // rather than from this instance.
                    CRDataContext dataContext = new CRDataContext(_globalDatabase, Guid.Empty, _userDatabase,_fileSyncDatabase);
                    ServerInfo si = new ServerInfo("https://" + Global.navigationState.ServerAddress);
                    cropRecordsServer = new CropRecordsServer(dataContext, si);
                }
                return cropRecordsServer;
            }
        }


        private UserDatabase _userDatabase = null;

        public UserDatabase userDatabase
        {
            get { return _userDatabase; }
        }

        private FileSyncDatabase _fileSyncDatabase = null;
        public FileSyncDatabase fileSyncDatabase
        {
            get { return _fileSyncDatabase; }
        }

        private FarmContactDB _theFarmContact = null;

        public FarmContactDB theFarmContact
        {
            get { return _theFarmContact; }
            set { _theFarmContact = value; }
        }

        private GlobalFarmDB _theGlobalFarm = null;

        public GlobalFarmDB theGlobalFarm
        {
            get { return _theGlobalFarm; }
            set
            {
                _theGlobalFarm = value;
                // Clearing the global farm clears the farm and contact fields directly, without
                // going through the theFarm setter.
                if (_theGlobalFarm == null)
                {
                    _theFarm = null;
                    _theFarmContact = null;
                }
                else
                {
                    // Assigns through the theFarm setter so the farm contact is recomputed. This
                    // uses _userDatabase, which exists only after a device user has been set.
                    theFarm = _userDatabase.getFarmDB(_theGlobalFarm.FarmID);
                }
            }
        }

        private FarmDB _theFarm = null;

        public FarmDB theFarm
        {
            get { return _theFarm; }
            set {
                _theFarm = value;

                if (_theFarm != null)
                {
                    // Resolves the current device user as a contact. If no contact is found, the
                    // farm contact is cleared instead of looked up.
                    ContactDB currentUserAsContactDB = BelroVan.ClientDeviceUserDB_Manager.ContactDB(_clientDeviceUserDb, _userDatabase);
                    if (currentUserAsContactDB != null)
                    {
                        _theFarmContact = BelroVan.FarmDB_Manager.FarmContactDB(_theFarm, userDatabase, currentUserAsContactDB);
                    }
                    else
                    {
                        _theFarmContact = null;
                    }
                }
                else
                {
                    _theFarmContact = null;
                }
            }
        }


        /// <summary>
        /// The getter below replaces a null with a new status built with false, so readers never
        /// get null.
        /// </summary>
        private FileSyncStatusStruct _fileSyncStatus = new FileSyncStatusStruct(false);
        public FileSyncStatusStruct FileSyncStatus
        {
            get
            {
                if (_fileSyncStatus == null)
                {
                    _fileSyncStatus = new FileSyncStatusStruct(false);
                }
                return _fileSyncStatus;
            }
            set { _fileSyncStatus = value; }
        }

        private CRFileSyncClient _filesyncclient = null;
        public CRFileSyncClient FileSyncClient
        {
            get { return _filesyncclient; }
            set { _filesyncclient = value; }
        }

        /// <summary>
        /// Builds a client only when none exists or reset is true. Reset also replaces the status
        /// object, and that same instance is handed to the new client.
        /// </summary>
        public async Task GetFileSyncClient(bool reset)
        {
            if(reset) { FileSyncStatus = new FileSyncStatusStruct(false); }

            if ((_filesyncclient == null) || (reset))
            {
                CRFileSyncClientOptions options = new CRFileSyncClientOptions();
                // Any platform other than Android is treated as iOS.
                options.ClientType = (Device.RuntimePlatform == Device.Android) ? CRFileSyncClientType.Android : CRFileSyncClientType.iOS;
                options.CanSetFileDates = false;
                options.Trace = false;
                options.TraceProcessLocalChanges2 = true;

                // Rebuilds the Guid from the user id's string form. This needs both
                // ClientDeviceUserDB and _dataContext to be non-null.
                IClientDeviceUser itemClientDeviceUser = _dataContext.GetClientDeviceUserRepository().GetByID(new Guid( this.ClientDeviceUserDB.clientdeviceuserid.ToString()));

                _filesyncclient = new CRFileSyncClient(itemClientDeviceUser, FileSyncStatus, null, _dataContext, options,Global.version);
                // Setup finishes before this method completes. ConfigureAwait(false) means the
                // rest may not run on the UI thread.
                await FileSyncClient.Setup().ConfigureAwait(false);

            }
        }

        /// <summary>
        /// True when the farm contact is a consultant or a farmer. With no farm contact, the result
        /// is false.
        /// </summary>
        public bool IsAdmin()
        {
            bool isAdmin = false;

            if (theFarmContact != null)
            {
                if ((theFarmContact.isConsultant == true) || (theFarmContact.isFarmer == true))
                {
                    isAdmin = true;
                }
            }

            return isAdmin;
        }

        /// <summary>
        /// Checks only the consultant flag, so a contact who is only a farmer gives false.
        /// </summary>
        public bool IsConsultant()
        {
            bool isConsultant = false;

            if (theFarmContact != null)
            {
                if (theFarmContact.isConsultant == true)
                    isConsultant = true;
            }

            return isConsultant;
        }

    }
}
