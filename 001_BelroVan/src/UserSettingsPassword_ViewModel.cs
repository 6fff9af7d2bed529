/*
 * Backs the change-password screen, with three bound password fields, a cancel command that goes
 * back, and a save command. SaveCommand checks the fields locally before passing the old and new
 * passwords to ChangePasswordLogic.accept.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using RenraTec;
using System.Threading.Tasks; // for Task()

namespace BelroVan
{
	public class UserSettingsPassword_ViewModel : ViewModel_Base
	{
		public string OriginalPassword {
			get {
				return originalPassword;
			}

			set {
				originalPassword = value;
				OnPropertyChanged("OriginalPassword");
			}
		}
		string originalPassword;

		public string NewPassword {
			get {
				return newPassword;
			}

			set {
				newPassword = value;
				OnPropertyChanged("NewPassword");
			}
		}
		string newPassword;

		public string ConfirmNewPassword {
			get {
				return confirmNewPassword;
			}

			set {
				confirmNewPassword = value;
				OnPropertyChanged("ConfirmNewPassword");
			}
		}
		string confirmNewPassword;

		public string ScreenTitle { get { return "Change Password"; } }

		/// <summary>
		/// The fields start null, so saving reports missing values until the user types them in.
		/// </summary>
		public UserSettingsPassword_ViewModel(NavigationState navigationState, UserSettingsPassword_Args _args) : base(navigationState) 
		{
		}


		public ICommand CancelCommand
		{
			get {
				return new Command
						(() =>
							{
								this.navigationState.navigationCoordinator.Back();
							}
						);
			}
		}

		public ICommand SaveCommand
		{
            get
            {
                return new Command(async () =>
                            {
                                // Only the original and new passwords are tested for null or
                                // empty. An empty confirmation fails the match check below
                                // instead, since NewPassword is non-empty by then.
                                if( String.IsNullOrEmpty(OriginalPassword) || String.IsNullOrEmpty(NewPassword) )
                                {
                                    await this.navigationState.navigationCoordinator.DisplayMessage("Error", "Please enter a value for all fields", "Ok", "", null, null);
                                }
                                else
                                if (NewPassword != ConfirmNewPassword)
                                {
                                    await this.navigationState.navigationCoordinator.DisplayMessage("Error", "Passwords don't match!", "Ok", "", null, null);
                                }
                                else
                                {
                                    // A null or empty result means success. Any other returned
                                    // string is treated as failure, and its text is not shown to
                                    // the user.
                                    var result = ChangePasswordLogic.accept(OriginalPassword, NewPassword);

                                    if( String.IsNullOrEmpty(result))
                                    {
                                        // Goes back only through the callback given with the "Ok"
                                        // button of the success message.
                                        await this.navigationState.navigationCoordinator.DisplayMessage("Success!", "Updated password!", "Ok", "",
                                            delegate(){
                                                navigationState.navigationCoordinator.Back();
                                            },
                                            null
                                        );
                                    }else
                                    {
                                        await navigationState.navigationCoordinator.DisplayMessage("Error", "Failed To Change Password!", "Ok", "", null, null);
                                    }
                                }
                            }
                        );
            }
		}
	}
}
