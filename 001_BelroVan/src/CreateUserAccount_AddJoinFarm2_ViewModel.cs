using BelroVan;
using System;
using Xamarin.Forms;

namespace BelroVan
{
    //these args are Invalidated as soon as the view model is created
    public class CreateUserAccount_AddJoinFarm2_ViewModel_Args
    {

        public CreateUserAccount_AddJoinFarm2_ViewModel_Args()
        {
            //everything is set up elsewhere.  None presently.
        }

    }

    public class CreateUserAccount_AddJoinFarm2_ViewModel : ViewModel_Base
    {

        public String ScreenTitle
        {
            get
            {
                return "Add/Join Farm";
            }
        }

        public CreateUserAccount_AddJoinFarm2_ViewModel(NavigationState navigationState) : base(navigationState)
        {
        }

        //I'll still use resetdata as way to clear when we do user login
        public void ResetData()
        {

        }

        //this way we can add/remove cells
        public override void RefreshData()
        {

            CRCell_MenuButton myCell = new CRCell_MenuButton();
            myCell.ButtonText = "Add New Farm";
            myCell.onButtonPressed += AddNewFarmButton_onButtonPressed;
            _cells.Add(myCell);
        }

        private void AddNewFarmButton_onButtonPressed()
        {

        }

        public void OnAcceptPressed(object tag)
        {

        }

        public void BackButtonPressed()
        {

        }



    }

}
