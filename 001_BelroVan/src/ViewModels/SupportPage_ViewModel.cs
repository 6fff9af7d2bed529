/*
 * Backs a support screen. It shows the app version and device ID, offers commands that open info,
 * policy, video and web screens through the navigation coordinator, composes emails, and deletes
 * the app's data files. The seven navigation commands share the base class's
 * CommandHandlerIsRunning flag, so a tap made while one screen is still opening is ignored. Data
 * removal first asks for confirmation. It then deletes files on a background task while
 * IsDeletingData is true, and returns to the captured synchronization context to show a final
 * message whose callback stops the app.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using System.Windows.Input;

using CyvaVan;

using Xamarin.Essentials;
using Xamarin.Forms;
using System.IO;

using Newtonsoft.Json;

namespace BelroVan.ViewModels
{
	public class SupportPage_ViewModel : ViewModel_Base
	{
		string deviceID;
		public string DeviceID
		{
			get { return deviceID; }
			set { deviceID = value; OnPropertyChanged("DeviceID"); }
		}

		string programVersion;
		public string ProgramVersion
		{
			get { return programVersion; }
			set { programVersion = value; OnPropertyChanged("ProgramVersion"); }
		}

		bool isDeletingData;
		public bool IsDeletingData
		{
			get { return isDeletingData; }
			set { isDeletingData = value; OnPropertyChanged("IsDeletingData"); }
		}

		bool showEmailErrorLogsButton;
		public bool ShowEmailErrorLogsButton
		{
			get { return showEmailErrorLogsButton; }
			set { showEmailErrorLogsButton = value; OnPropertyChanged("ShowEmailErrorLogsButton"); }
		}


		/// <summary>
		/// Version and device ID are copied from Global once, here. ShowEmailErrorLogsButton starts
		/// true, and nothing in this class changes it.
		/// </summary>
		public SupportPage_ViewModel(NavigationState navigationState) : base(navigationState)
		{
			IsDeletingData = false;

			ShowEmailErrorLogsButton = true;

			ProgramVersion = Global.version;
			DeviceID = Global.UniqueDeviceID;
		}

		/// <summary>
		/// Only the consultant flag is recomputed on refresh; version and device ID keep their
		/// constructor values.
		/// </summary>
		public override void RefreshData()
		{
			IsConsultant = navigationState.IsConsultant();
		}


		public ICommand ShowAboutTheSystem
		{
			get
			{
				return new Command(async () =>
				{
					// The shared flag is set before the await and cleared after it. Until the
					// coordinator call completes, taps on this command or any other guarded one
					// return at once.
					if (CommandHandlerIsRunning) { return; }
					CommandHandlerIsRunning = true;
					await navigationState.navigationCoordinator.DisplayAboutCropRecordsSystemScreen();
					CommandHandlerIsRunning = false;
				});
			}
		}

		public ICommand DisplayReleaseNotes
		{
			get
			{
				return new Command(async () =>
				{
					if (CommandHandlerIsRunning) { return; }
					CommandHandlerIsRunning = true;
					await navigationState.navigationCoordinator.DisplayReleaseNotesScreen();
					CommandHandlerIsRunning = false;
				});
			}
		}

		public ICommand ShowAboutUs
		{
			get
			{
				return new Command(async () =>
				{
					if (CommandHandlerIsRunning) { return; }
					CommandHandlerIsRunning = true;
					await navigationState.navigationCoordinator.DisplayAboutUsScreen();
					CommandHandlerIsRunning = false;
				});
			}
		}

		public ICommand ShowAppPreviewVideo
		{
			get
			{
				return new Command(async () =>
				{
					if (CommandHandlerIsRunning) { return; }
					CommandHandlerIsRunning = true;
					await navigationState.navigationCoordinator.DisplayYouTubeVideo("jDFKmZbuEcU");
					CommandHandlerIsRunning = false;
				});
			}
		}

		public ICommand ShowGoogleMapsTermsOfService
		{
			get
			{
				return new Command(async () =>
				{
					if (CommandHandlerIsRunning) { return; }
					CommandHandlerIsRunning = true;
					await navigationState.navigationCoordinator.DisplayWebScreen("https://developers.google.com/maps/terms", true);
					CommandHandlerIsRunning = false;
				});
			}
		}

		public ICommand ShowPrivacyPolicy
		{
			get
			{
				return new Command(async () =>
				{
					if (CommandHandlerIsRunning) { return; }
					CommandHandlerIsRunning = true;
					await navigationState.navigationCoordinator.DisplayPrivacyPolicyScreen();
					CommandHandlerIsRunning = false;
				});
			}
		}

		public ICommand GoToSybebexAcademy
		{
			get
			{
				return new Command(async () =>
				{
					if (CommandHandlerIsRunning) { return; }
					CommandHandlerIsRunning = true;
					await navigationState.navigationCoordinator.DisplaySybebexAcademy();
					CommandHandlerIsRunning = false;
				});
			}
		}

		public ICommand SendEmail
		{
			get
			{
				// The parameter must be a string equal to one of the two literals, which differ
				// only in the subject passed on. Null, a non-string or any other address does
				// nothing.
				return new Command((address) =>
				{
					var emailAddress = address as string;
					if (emailAddress != null)
					{
						if (emailAddress == "support@fieldrecords.example")
						{
							navigationState.navigationCoordinator.DisplayEmail("support@fieldrecords.example", "", "Support Request", "");
						}
						if (emailAddress == "sales@fieldrecords.example")
						{
							navigationState.navigationCoordinator.DisplayEmail("sales@fieldrecords.example", "", "Sales Request", "");
						}
					}
				});
			}
		}

		public ICommand EmailErrorLogsCommand
		{
			get
			{
				return new Command(async () =>
				{
					try
					{
						// If the log is empty, no email is composed. Any failure in reading the
						// log or composing the message is caught and logged instead of leaving the
						// async lambda.
						string text = Global.Logger.GetDebugLogFileText();

						if (text.Length > 0)
						{
							List<string> recipientList = new List<string>() { "support@fieldrecords.example" };

							// ComposeAsync opens the platform mail composer with the log text as
							// the body; the user still chooses whether to send.
							await Email.ComposeAsync(new EmailMessage
							{
								Subject = "JalmeDor App Crash Logs",
								Body = text,
								To = recipientList
							});
						}
					}
					catch (Exception ex)
					{
						Global.Logger?.LogError($"SupportPage_ViewModel-->EmailErrorLogsCommand {ex}");
					}
				});
			}
		}


		public ICommand DeleteAllDataCommand
		{
			get
			{
				return new Command(async () =>
				{
					// Deletion starts only from the callback handed to the confirmation dialog,
					// never directly from the command.
					await navigationState.navigationCoordinator.DisplayMessage("Confirm?", "Are you sure you want to remove ALL data for the JalmeDor app? All data will be removed and any data that has not been sync'ed will be lost.",
						"OK", "CANCEL", () =>
						{
							RemoveAllData();
						});
				});
			}
		}

		/// <summary>
		/// Deletes a file, or a directory depth-first: its files, then each subdirectory
		/// recursively, then the emptied directory itself, because Directory.Delete without the
		/// recursive flag fails on a non-empty directory. A path that is neither is ignored. An
		/// exception ends this call and goes to the console, but deletions already made stay done.
		/// If a nested call fails, the parent's Directory.Delete then throws on the leftovers and
		/// is caught as well.
		/// </summary>
		void deleteRecursive(string directoryOrFileName)
		{
			try
			{
				if (Directory.Exists(directoryOrFileName))
				{
					Console.WriteLine(directoryOrFileName);
					foreach (string subFileStr in Directory.EnumerateFiles(directoryOrFileName))
					{
						if (File.Exists(subFileStr)) File.Delete(subFileStr);
					}
					foreach (string subDirStr in Directory.EnumerateDirectories(directoryOrFileName))
					{
						deleteRecursive(subDirStr);
					}
					Console.WriteLine("Deleting Directory: " + directoryOrFileName);
					Directory.Delete(directoryOrFileName);
				}
				else if (File.Exists(directoryOrFileName))
				{
					File.Delete(directoryOrFileName);
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message);
			}
		}

		void RemoveAllData()
		{
			// Setting the flag raises its change notification on the calling thread before any
			// work starts.
			IsDeletingData = true;

			// FromCurrentSynchronizationContext below captures the caller's context, so this
			// method must run on a thread that has one. The deletion itself runs on a separate
			// task.
			Task.Factory.StartNew(() =>
			{
				// Android removes only Global's data directory. Platforms other than Android and
				// iOS delete nothing but still show the closing message.
				if (Device.RuntimePlatform == Device.Android)
				{
					string tempDirectory = Global.dataDirectory;
					if (Directory.Exists(tempDirectory))
					{
						Console.WriteLine("Deleting " + tempDirectory.ToString());
						deleteRecursive(tempDirectory);
					}
				}
				else if (Device.RuntimePlatform == Device.iOS)
				{
					// On iOS, each subdirectory and file under the documents folder is deleted,
					// then the folder itself.
					foreach (var directoryStr in Directory.EnumerateDirectories(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments)))
					{
						if (Directory.Exists(directoryStr))
						{
							Console.WriteLine("Deleting " + directoryStr.ToString());
							deleteRecursive(directoryStr);
						}
					}
					foreach (var fileStr in Directory.EnumerateFiles(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments)))
					{
						if (File.Exists(fileStr))
						{
							Console.WriteLine("Deleting " + fileStr.ToString());
							deleteRecursive(fileStr);
						}
					}
					// Delete the actual MyDocuments folder as well.
					deleteRecursive(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments));

					// Clear out all Temp files.
					string TempDirectory = Global.TempDirectory;
					// Only files directly in the temp directory are removed; its subdirectories
					// are left in place.
					foreach (var filePath in Directory.EnumerateFiles(TempDirectory))
					{
						if (File.Exists(filePath))
						{
							Console.WriteLine("Deleting " + filePath.ToString());
							deleteRecursive(filePath);
						}
					}
				}
			}).ContinueWith(async (t) =>
			{
				// No continuation options are given, so this runs once the task ends, whether it
				// finished or faulted, and the fault is not inspected. It clears the busy flag,
				// then shows a message whose callback stops the app.
				IsDeletingData = false;
				await navigationState.navigationCoordinator.DisplayMessage("Complete",
						"The JalmeDor app will now be closed to finish the data removal process.",
						"OK", "", () =>
						{
							navigationState.navigationCoordinator.StopThisApplication();
						});
			}, TaskScheduler.FromCurrentSynchronizationContext());
		}
	}
}
