/*
 * Builds the Crop Intelligence settings screen's state. It looks up the company that owns the
 * current farm and builds a CropIntelligenceConnection from the server, company ID, user ID and
 * stored password held in navigation state. It then asks the server, without waiting, whether a
 * link is set up and whether its token is still usable, and publishes status text and flags for
 * the page to bind to. A command fetches a login URL from the server and opens it. The connection
 * class wraps each server call and yields false or an empty string when the reply is null or
 * reports errors.
 */
using System;
using Xamarin.Forms;
using System.Linq;
using RenraTec;
using RenraTec.Sync;
using System.Windows.Input;
using System.Threading.Tasks;
using System.Data.SqlTypes;


namespace BelroVan.Views
{
	public class CropIntelligenceSettingsPage_ViewModel : ViewModel_Base
	{

		/// <summary>
		/// Assigned in LoadScreen; the status check and the login command both call through it.
		/// </summary>
		public CropIntelligenceConnection CropIntelligenceConnection { get; set; }

		string companyName = "";
		public string CompanyName //THE NAME OF THE CROP CONSULTAING COMPANY THE CURRENT USER WORKS FOR
		{
			get{ return companyName; }
			set 
			{ 
				companyName = value;
				this.OnPropertyChanged ("CompanyName");
			}				
		}


		/// <summary>
		/// Shown until the status check finishes; the setter raises change notification only when
		/// the text actually differs.
		/// </summary>
		string cropIntelligenceStatus = "Checking for Crop Intelligence link...";

		public string CropIntelligenceStatus
		{
			get 
			{ 
				return cropIntelligenceStatus; 
			}
			set 
			{ 
				if (cropIntelligenceStatus != value) {
					cropIntelligenceStatus = value;
					this.OnPropertyChanged ("CropIntelligenceStatus");
				}
			}
		}


		/// <summary>
		/// The login command reads this backing field to decide whether to ask before refreshing an
		/// existing connection.
		/// </summary>
		private bool cropIntelligenceTokenExists = false;
		public bool CropIntelligenceTokenExists
		{
			get 
			{
				return cropIntelligenceTokenExists;
			}
			set 
			{
				cropIntelligenceTokenExists = value;
				this.OnPropertyChanged ("CropIntelligenceTokenExists");
			}
		}

		private bool cropIntelligenceConfigurationExists = false;
		public bool CropIntelligenceConfigurationExists
		{
			get 
			{
				return cropIntelligenceConfigurationExists;
			}
			set 
			{
				cropIntelligenceConfigurationExists = value;
				this.OnPropertyChanged ("CropIntelligenceConfigurationExists");
			}
		}


		/// <summary>
		/// Starts true and is cleared only after CheckIfSetup returns true; if that check fails it
		/// stays true.
		/// </summary>
		private bool screenLoading = true;
		public bool ScreenLoading
		{
			get 
			{
				return screenLoading;
			}
			set 
			{
				screenLoading = value;
				this.OnPropertyChanged ("ScreenLoading");
			}
		}




		public CropIntelligenceSettingsPage_ViewModel (NavigationState navigationState) : base(navigationState)
		{
			// The status check started here is not awaited, so the constructor returns before the
			// server replies.
			LoadScreen();
		}


		private void LoadScreen()
		{
			//GET THE INFORMATION NEEDED.
			ContactDB Contact = FarmContactDB_Manager.ContactDB(navigationState.theFarmContact);
			string theFarmCompany = navigationState.theFarm.ownedByCompanyID;
			// Guid.Parse below throws FormatException if companyID is not GUID text, which stops
			// the screen load.
			CompanyDB company = CompanyDB_Manager.getCompany(Global.navigationState.userDatabase, theFarmCompany);
			CompanyName = company.companyName;

			CropRecordsServer server = navigationState.CropRecordsServer;
			// The stored password is passed as the passwordHash argument.
			string password = navigationState.ClientDeviceUserDB.password;
			CropIntelligenceConnection = new CropIntelligenceConnection (
				new CropIntelligenceConnectionInfo (
					server: server,
					companyID: Guid.Parse(company.companyID),
					userID : navigationState.ClientDeviceUserDB.userid.ToString(),
					passwordHash: password)
			);

			//KICK OFF AN ASYNC TO CHECK FOR A CONNECTION.
			CheckCropIntelligenceStatus();


		}

		/// <summary>
		/// Being async void, callers cannot await it; the properties change whenever the server
		/// reply arrives.
		/// </summary>
		private async void CheckCropIntelligenceStatus()
		{
			
			if (await CropIntelligenceConnection.CheckIfSetup() == true) {
				//SEE IF WE HAVE A VALID TOKEN
				if (CropIntelligenceConnection.ValidToken) {

					DateTime ts;
					// If TokenExpiry does not parse, ts stays DateTime.MinValue, so even after
					// adding 30 days it falls into the expired branch.
					DateTime.TryParse(CropIntelligenceConnection.TokenExpiry, out ts);
					//add 30 days to token since when they login we can provide them a device access lasting 30 days.
					ts = ts.AddDays(30);
					// Example: an expiry 5 days ahead becomes 35 days ahead, which is past
					// tomorrow, so the link counts as found; an expiry 40 days ago becomes 10 days
					// ago, so it counts as expired.
					if (ts > DateTime.UtcNow.AddDays(1))
					{
						//good; we have a token that expires a day from now both on the server and Crop Records
						CropIntelligenceStatus = string.Format("Crop Intelligence Connection found");
						CropIntelligenceTokenExists = true;
						CropIntelligenceConfigurationExists = true;

					}
					else
					{
						//no, the users token has expired.
						CropIntelligenceStatus = "Your Crop Intelligence connection has expired. Please re-connect.";
						CropIntelligenceTokenExists = false;
						CropIntelligenceConfigurationExists = false;
					}
				} else {
					CropIntelligenceStatus = "No Crop Intelligence Connection Found";
					CropIntelligenceTokenExists = false;
					CropIntelligenceConfigurationExists = false;
				}

				// Reached only when the server answered without errors; otherwise the initial
				// status text stays on screen.
				ScreenLoading = false;
			}
		}


		public ICommand LoginToCropIntelligenceCommand
		{
			get {
				// A new Command is built each time the property is read.
				return new Command(async () => {
					try
					{
						bool okToGetToken = true;
						if (cropIntelligenceTokenExists)
						{
							// The action passed to this prompt clears okToGetToken, which skips
							// fetching the login URL.
							await navigationState.navigationCoordinator.DisplayMessage("A valid connection already exists", "Are you sure you want to refresh your Crop Intelligence connection?", "No", "Yes", ()=>{okToGetToken = false;}, null);
						}

						if (okToGetToken == true)
						{
							if (cropIntelligenceTokenExists == false)
							{
								await navigationState.navigationCoordinator.DisplayMessage("Crop Intelligence Linking","Once you have signed in to Crop Intelligence it will take a moment to connect JalmeDor to Crop Intelligence. The Browse button will be enabled once the connection is established.", "Ok", null, null, null);
							}
									// An empty string means the reply was null or reported errors,
									// so nothing is opened.
									var LoginURL = await CropIntelligenceConnection.GetLoginURL();
									if (LoginURL != "")
									{
										//present the login page
										System.Diagnostics.Process.Start(LoginURL);
									}
						}

					} catch (Exception Ex)
					{
						// Catches failures from the prompts, the URL fetch and the process start
						// alike, shows one generic message, and logs the details.
						await navigationState.navigationCoordinator.DisplayMessage("Crop Intelligence Linking","An error occurred connecting to Crop Intelligence. Please try again later.", "Ok", null, null, null);
						Global.Logger.LogError("CropRecordsServer-Login Error:" + Ex.ToString());
					}

				});
			}
		}

		
	}

	
	/// <summary>
	/// Each call sends the stored user ID, password hash and company ID to the server.
	/// </summary>
	public class CropIntelligenceConnection
	{
		public bool ValidToken { get; private set; }
		public string TokenExpiry { get; private set; } = "";

		CropIntelligenceConnectionInfo connectionInfo;
		public CropIntelligenceConnection(CropIntelligenceConnectionInfo connectionInfo)
		{
			this.connectionInfo = connectionInfo;
		}

		/// <summary>
		/// Updates TokenExpiry and ValidToken only on an error-free reply; otherwise their previous
		/// values remain, initially false and "".
		/// </summary>
		public async Task<bool> CheckIfSetup()
		{
			var retval = false;
			var CropIntelligence_GetStatus_Result = await connectionInfo.Server.CropIntelligenceGetStatus(connectionInfo.UserID, connectionInfo.PasswordHash, connectionInfo.CompanyID);
			if (CropIntelligence_GetStatus_Result != null)
			{
				if (CropIntelligence_GetStatus_Result.Errors == false)
				{
					TokenExpiry = CropIntelligence_GetStatus_Result.TokenExpiry;
					ValidToken = CropIntelligence_GetStatus_Result.ValidToken;
					retval = true;
				}
			}
			return retval;
		}

		public async Task<string> GetLoginURL()
		{
			var retval = "";
			var CropIntelligence_CropIntelligenceGetLoginURL_Result = await connectionInfo.Server.CropIntelligenceGetLoginURL(connectionInfo.UserID, connectionInfo.PasswordHash, connectionInfo.CompanyID);
			if (CropIntelligence_CropIntelligenceGetLoginURL_Result != null)
			{
				if (CropIntelligence_CropIntelligenceGetLoginURL_Result.Errors == false)
				{
					retval = CropIntelligence_CropIntelligenceGetLoginURL_Result.LoginURL;
				}
			}
			return retval;
		}

		/// <summary>
		/// Returns the server's Zones text unchanged, or "" when the reply is null or reports
		/// errors.
		/// </summary>
		public async Task<String> GetZonesAsync()
		{
			var retval = "";
			var result = await connectionInfo.Server.CropIntelligenceGetZones(connectionInfo.UserID, connectionInfo.PasswordHash, connectionInfo.CompanyID);

			if (result != null)
			{
				if (result.Errors == false)
				{
					retval = result.Result.Zones;
				}
			}

			return retval;

		}

		/// <summary>
		/// Same pattern as GetZonesAsync, for the single zone named by zoneID.
		/// </summary>
		public async Task<String> GetZoneAsync(string zoneID)
		{
			var retval = "";
			var result = await connectionInfo.Server.CropIntelligenceGetZone(connectionInfo.UserID, connectionInfo.PasswordHash, connectionInfo.CompanyID, zoneID);

			if (result != null)
			{
				if (result.Errors == false)
				{
					retval = result.Result.Zone;
				}
			}

			return retval;
		}

	}
		

	/// <summary>
	/// Private setters mean these values are fixed once the constructor has run.
	/// </summary>
	public class CropIntelligenceConnectionInfo
	{
		public CropRecordsServer Server { get; private set; }
		public Guid CompanyID { get; private set; } = Guid.Empty;

		public string UserID { get; private set;  } = "";
		public string PasswordHash { get; private set; } = "";

		public CropIntelligenceConnectionInfo(CropRecordsServer server, Guid companyID, string userID, string passwordHash)
		{
			this.Server = server;
			this.CompanyID = companyID;
			this.UserID = userID;
			this.PasswordHash = passwordHash;
		}


	}
}
