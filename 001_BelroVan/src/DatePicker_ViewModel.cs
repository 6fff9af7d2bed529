/*
 * Backs a single-cell date picker screen. RefreshData adds the picker cell and seeds the title and
 * date from the args. Accept passes the cell's date to the caller's callback and then navigates
 * back.
 */
using RenraTec;
using RenraTec.Models;
using RenraTec.Helper;
using ImageCircle.Forms.Plugin.Abstractions;

namespace BelroVan
{
    public class DatePicker_ViewModel : ViewModel_Base
    {
        private DatePicker_Args args;

        public string ScreenTitle
        {
            get => _ScreenTitle;
        }
        private string _ScreenTitle = "Select Date";

        private CRCell_DatePicker datepickercell = new CRCell_DatePicker();

        public DatePicker_ViewModel(NavigationState navigationState, DatePicker_Args _args) : base(navigationState)
        {
            args = _args;
        }

        public override void RefreshData()
        {
            _cells.Add(datepickercell);
            if (args != null)
            {
                _ScreenTitle = args.ScreenTitle;
                datepickercell.date = args.selectedDateTime;
            }
        }


        private void AcceptButtonPressed(object tag)
        {
            if(args != null &&args.callback != null)
            {
                // Navigation back happens only when a callback exists, so without args or a
                // callback, accept leaves the screen open.
                args.callback(datepickercell.date);
                navigationState.navigationCoordinator.Back();
            }

        }


        private void CancelButtonPressed(object tag)
        {
            // Leaves without calling the callback, so the caller's date stays as it was.
            navigationState.navigationCoordinator.Back();
        }
    }
}
