/*
 * Offers a debug command that saves the current user database as the default database and then
 * reports success or failure in a message dialog.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Newtonsoft.Json;
using System.IO.Compression;
using System.Dynamic;
using BelroVan;

namespace BelroVan
{
    public class DebugPage_ViewModel: ViewModel_Base
    {
        public DebugPage_ViewModel(NavigationState navigationState) : base(navigationState)
        {

        }

		/// <summary>
        /// User pressed the CreateDefaultDB button - create a copy of the user DB
        /// </summary>
		public System.Windows.Input.ICommand CreateDefaultDBPressed
		{
			get
			{
				return new Command(async delegate()
				{
                    // Only the boolean returned here chooses the title and message shown to the
                    // user.
                    bool success = navigationState.userDatabase.SaveAsDefaultDB(Global.navigationState.ClientDeviceUserDB);
					var title = success ? "Success" : "Error";
					var msg = success ? "Exported Default Database" : "Failed To Export Default Database";
					await navigationState.navigationCoordinator.DisplayMessage(title, msg, "Ok", "", null, null);
				});
			}
		}


    }
}
