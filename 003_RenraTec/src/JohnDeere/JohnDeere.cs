/*
 * Wraps server calls for one user and company: the methods hand the credentials in a
 * JDConnectionInfo to the CropRecordsServer, and most copy the reply into this object's state. A
 * reply that is null or flagged with Errors leaves that state untouched. In that case the bool
 * methods return false and GetLoginURL returns an empty string. GetConfiguration builds a tree of
 * configuration objects that each keep the same JDConnectionInfo, so they can later send their own
 * updates. JDConnectionInfo's values are fixed once it is constructed.
 */
using RenraTec.Sync;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenraTec.JohnDeere
{
	public class JDConnection : ViewModelBase_Lite
	{
		public bool ValidToken { get; private set; }
		public string TokenExpiry { get; private set; } = "";
		private JDConnectionInfo connectionInfo;
		public List<MJD_Organization> Organizations { get; set; } = new List<MJD_Organization>();
		public MJD_Configuration Configuration { get; set; } = new MJD_Configuration();

		public JDConnection( JDConnectionInfo connectionInfo )
		{
			this.connectionInfo = connectionInfo;
		}

		/// <summary>
		/// Returns true when a status reply arrives without errors, which means ValidToken and
		/// TokenExpiry were refreshed; a true result does not by itself mean the token is valid.
		/// Exceptions from the server call are not caught here and reach the caller.
		/// </summary>
		public async Task<bool> CheckIfSetup()
		{
			var retval = false;
			var result = await connectionInfo.Server.JohnDeereGetStatus ( connectionInfo.UserID, connectionInfo.PasswordHash, connectionInfo.CompanyID );
			if ( result != null )
			{
				if ( !result.Errors )
				{
					TokenExpiry = result.TokenExpiry;
					ValidToken = result.ValidToken;
					retval = true;
				}
			}
			return retval;
		}

		/// <summary>
		/// Yields an empty string when the reply is null or carries errors.
		/// </summary>
		public async Task<string> GetLoginURL()
		{
			var retval = "";
			var result = await connectionInfo.Server.JohnDeereGetLoginURL ( connectionInfo.UserID, connectionInfo.PasswordHash, connectionInfo.CompanyID );
			if ( result != null )
			{
				if ( !result.Errors )
				{
					retval = result.LoginURL;
				}
			}
			return retval;
		}

		/// <summary>
		/// Sends no company ID and returns the server result as is, so null replies, error replies
		/// and exceptions all reach the caller unchecked.
		/// </summary>
		public async Task<JohnDeere_GetStatistics_Result> GetStatistics()
		{
			return await connectionInfo.Server.JohnDeereGetStatistics ( connectionInfo.UserID, connectionInfo.PasswordHash );
		}

		/// <summary>
		/// Returns true only for an error-free reply with a non-null Result; any exception is
		/// caught and reported as false. Each new organization is given the shared connection info.
		/// </summary>
		public async Task<bool> RefreshOrganizations()
		{
			var retval = false;
			try
			{
				var result = await connectionInfo.Server.JohnDeereGetOrganizations ( connectionInfo.UserID, connectionInfo.PasswordHash, connectionInfo.CompanyID ).ConfigureAwait ( true );
				if ( result != null )
				{
					if ( !result.Errors )
					{
						if ( result.Result != null )
						{
							// Cleared only after the reply is known to be good, so a failed call
							// keeps the previous list.
							Organizations.Clear();
							foreach ( var R in result.Result.Organizations )
							{
								MJD_Organization T = new MJD_Organization ( connectionInfo );
								T.OrgID = R.OrgID;
								T.Name = R.Name;
								T.Type = R.Type;
								T.Member = R.Member;
								Organizations.Add ( T );
							}
							retval = true;
						}
					}
				}
			}
			catch ( Exception )
			{
			}
			return retval;
		}
		/// <summary>
		/// Rebuilds Configuration as organizations holding farms, which hold fields. Organizations
		/// and farms also get a second list (CRFarms, CRFields), copied into WelteTo records that
		/// hold just a name and an ID. Success and exception handling match RefreshOrganizations.
		/// </summary>
		public async Task<bool> GetConfiguration()
		{
			var retval = false;
			try
			{
				var result = await connectionInfo.Server.JohnDeereGetConfiguration ( connectionInfo.UserID, connectionInfo.PasswordHash, connectionInfo.CompanyID, true ).ConfigureAwait ( true );
				if ( result != null )
				{
					if ( !result.Errors )
					{
						if ( result.Result != null )
						{
							Configuration.Organizations.Clear();
							Configuration.WelteToCompanies.Clear();
							foreach ( var org in result.Result.Organizations )
							{
								MJD_Configuration_Org T = new MJD_Configuration_Org(connectionInfo);
								T.JDOrgName = org.JDOrgName;
								T.CompanyName = org.CompanyName;
								T.CompanyID = org.CompanyID;
								T.JDOrgID = org.JDOrgID;
								foreach ( var farm in org.Farms )
								{
									MJD_Configuration_Org_Farm U = new MJD_Configuration_Org_Farm(connectionInfo);
									// Farms and fields take CompanyID from their organization
									// rather than from the connection, and SetNewFarmID later
									// sends this value to the server.
									U.CompanyID = org.CompanyID;
									U.JDFarmName = farm.JDFarmName;
									U.JDFarmID = farm.JDFarmID;
									U.JDOrgID = farm.JDOrgID;
									U.FarmID = farm.FarmID;
									U.FarmName = farm.FarmName;
									foreach ( var field in farm.Fields )
									{
										MJD_Configuration_Org_Farm_Field V = new MJD_Configuration_Org_Farm_Field(connectionInfo);
										V.JDFieldName = field.JDFieldName;
										V.CompanyID = org.CompanyID;
										V.JDOrgID = org.JDOrgID;
										V.JDFieldID = field.JDFieldID;
										V.JDFarmID = field.JDFarmID;
										// Taken from the enclosing farm rather than the field
										// reply, so each field's FarmID matches its parent's.
										V.FarmID = farm.FarmID;
										V.FieldName = field.FieldName;
										V.FieldID = field.FieldID;
										U.Fields.Add ( V );
									}
									foreach ( var field in farm.CRFields )
									{
										MJD_Configuration_WelteToField V = new MJD_Configuration_WelteToField();
										V.FieldID = field.FieldID;
										V.FieldName = field.FieldName;
										U.CRFields.Add ( V );
									}
									T.Farms.Add ( U );
								}
								foreach ( var farm in org.CRFarms )
								{
									MJD_Configuration_WelteToFarm U = new MJD_Configuration_WelteToFarm();
									U.FarmName = farm.FarmName;
									U.FarmID = farm.FarmID;
									T.WelteToFarms.Add ( U );
								}
								Configuration.Organizations.Add ( T );
							}
							foreach ( var company in result.Result.WelteToCompanies )
							{
								MJD_Configuration_WelteToCompany T = new MJD_Configuration_WelteToCompany();
								T.CompanyName = company.CompanyName;
								T.CompanyID = company.CompanyID;
								Configuration.WelteToCompanies.Add ( T );
							}
							retval = true;
						}
					}
				}
			}
			catch ( Exception )
			{
			}
			return retval;
		}
	}

	/// <summary>
	/// Shared by reference by a connection and every configuration node it creates; the private
	/// setters fix the values at construction.
	/// </summary>
	public class JDConnectionInfo
	{
		public CropRecordsServer Server { get; private set; }
		public Guid CompanyID { get; private set; } = Guid.Empty;
		public string UserID { get; private set; } = "";
		public string PasswordHash { get; private set; } = "";
		public JDConnectionInfo( CropRecordsServer server, Guid companyID, string userID, string passwordHash )
		{
			Server = server;
			CompanyID = companyID;
			UserID = userID;
			PasswordHash = passwordHash;
		}
	}
}
