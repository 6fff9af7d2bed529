/*
 * Backs a screen with two menu buttons, one for farm membership requests and one for farm
 * permission requests. At construction it caches the farm, user ID, farm contact and admin flag
 * from navigation state.
 */
using System;

namespace BelroVan
{
    public class FarmUserManagement_ViewModel : ViewModel_Base
    {
        private FarmDB _FarmDB;
        private string _UserID = Guid.Empty.ToString();
        private FarmContactDB _FarmContactDB;
        private bool _IsAdministrator;
        private bool UserIsAdministrator
        {
            get
            {
                return (_FarmContactDB != null) && (_FarmContactDB.isFarmer || _FarmContactDB.isConsultant);
            }
        }

        /// <summary>
        /// The admin flag is read from Global.navigationState, not from the argument passed in;
        /// every other cached value comes from the argument.
        /// </summary>
        public FarmUserManagement_ViewModel(NavigationState navigationState) : base (navigationState)
        {
            _FarmDB = navigationState.theFarm;
            _UserID = navigationState.ClientDeviceUserDB.userid.ToString();
            _FarmContactDB = navigationState.theFarmContact;
            _IsAdministrator = Global.navigationState.IsAdmin();
        }

        public string ScreenTitle
        {
            get
            {
                return "Farm User Management"; 
            }
        }

        /// <summary>
        /// The constructor does not call this, so the two buttons appear only once RefreshData
        /// runs. Each button's onButtonPressed event is wired to the matching handler method below.
        /// </summary>
        public override void RefreshData()
        {
            CRCell_MenuButton membershipRequestsButton = new CRCell_MenuButton("Farm Membership Requests");
            membershipRequestsButton.onButtonPressed += FarmMembershipRequestsButtonPressed;
            _cells.Add(membershipRequestsButton);

            CRCell_MenuButton permissionRequestsButton = new CRCell_MenuButton("Farm Permission Requests");
            permissionRequestsButton.onButtonPressed += FarmPermissionRequestsButtonPressed;
            _cells.Add(permissionRequestsButton);
        }

        public void FarmMembershipRequestsButtonPressed()
        {

        }

        public void FarmPermissionRequestsButtonPressed()
        {

        }
    }
}
