/*
 * Shows one equipment record read-only, exposing the record as a bindable property along with a
 * display year string. The constructor keeps the passed record and the user database but loads
 * nothing. RefreshData replaces the record with a fresh read by its ID and recomputes Year. The
 * edit command passes the current record to the add/edit screen.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;


using BelroVan;

namespace BelroVan
{
    public class EquipmentViewOnly_ViewModel : ViewModel_Base
    {

        private EquipmentDB _equipmentDB;
        public EquipmentDB EquipmentDB
        {
            get
            {
                return this._equipmentDB;
            }

            set
            {
                this._equipmentDB = value;
                this.OnPropertyChanged("EquipmentDB");
            }
        }
        public string ScreenTitle
        {
            get
            {
                return "View Equipment";
            }
        }

        public string _UserID; 
        private string _year;
        public string Year
        {
            get
            {
                return _year;
            }

            set
            {
                _year = value;
                this.OnPropertyChanged("Year");
            }
        }

        private UserDatabase _UserDatabase;

        public EquipmentViewOnly_ViewModel(NavigationState navigationState, EquipmentDB _args) : base(navigationState)
        {
            // Starts as the empty GUID string and is then replaced by the client device user's
            // userid two lines below.
            _UserID = Guid.Empty.ToString();
            this.EquipmentDB = _args;
            _UserID = navigationState.ClientDeviceUserDB.userid.ToString();
            _UserDatabase = navigationState.userDatabase;
        }

        public override void RefreshData()
        {
            // Reads the record again by the ID of the record currently held, so the constructor's
            // argument must have a valid equipmentID.
            this.EquipmentDB = EquipmentDB_Manager.getEquipment(this.EquipmentDB.equipmentID, _UserDatabase);
            // A year of 0 becomes an empty string, and any other year gets a trailing space, so
            // 2015 becomes "2015 ".
            Year = (this.EquipmentDB.mfgYear.ToString(System.Globalization.CultureInfo.InvariantCulture).Equals("0")) ? "" : this.EquipmentDB.mfgYear.ToString(System.Globalization.CultureInfo.InvariantCulture) + " ";
        }

        public ICommand EditEquipmentPressed
        {
            get
            {
                return new Command<object>(async delegate (object Tag)
                {
                    await navigationState.navigationCoordinator.DisplayAddEditEquipmentScreen(this.EquipmentDB);
                });
            }
        }
    }
}
