/*
 * Holds the configuration tree that JDConnection.GetConfiguration fills: an MJD_Configuration root
 * with organizations and companies, organizations with farms, and farms with fields, plus plain
 * name-and-ID records on the WelteTo side. Organization and farm nodes keep the shared
 * JDConnectionInfo, so each can send its own update call and then rewrite its own children from
 * the reply. These updates replace child lists in place and do not touch the node's parent or
 * siblings.
 */
using System;
using System.Threading.Tasks;

namespace RenraTec.JohnDeere
{
	public class MJD_Configuration
	{
		public System.Collections.Generic.List<MJD_Configuration_Org> Organizations { get; set; } = new System.Collections.Generic.List<MJD_Configuration_Org>();
		public System.Collections.Generic.List<MJD_Configuration_WelteToCompany> WelteToCompanies { get; set; } = new System.Collections.Generic.List<MJD_Configuration_WelteToCompany>();
	}

	public class MJD_Configuration_Org
	{
		private JDConnectionInfo connectionInfo;
		public string JDOrgName { get; set; } = "";
		public string JDOrgID { get; set; } = "";
		private string companyName = "";
		public string CompanyName { get { return companyName; } set { companyName = value; } }
		private Guid companyID = Guid.Empty;
		public Guid CompanyID { get { return companyID; } set { companyID = value; } }
		public System.Collections.Generic.List<MJD_Configuration_Org_Farm> Farms { get; set; } = new System.Collections.Generic.List<MJD_Configuration_Org_Farm>();
		public System.Collections.Generic.List<MJD_Configuration_WelteToFarm> WelteToFarms { get; set; } = new System.Collections.Generic.List<MJD_Configuration_WelteToFarm>();
		public MJD_Configuration_Org( JDConnectionInfo connectionInfo )
		{
			this.connectionInfo = connectionInfo;
		}

		/// <summary>
		/// Asks the server to link this organization's JDOrgID to newCompanyID, sending the
		/// connection's company ID alongside it. Returns true whenever a non-null, error-free
		/// Result arrives, even if Result.Success is false. Only on Success are the company fields,
		/// Farms and WelteToFarms replaced. Exceptions are swallowed and give false.
		/// </summary>
		public async Task<bool> SetNewCompanyID( Guid newCompanyID )
		{
			var retval = false;
			try
			{
				var result = await connectionInfo.Server.JohnDeereSetJDOrgSettings ( connectionInfo.UserID, connectionInfo.PasswordHash, connectionInfo.CompanyID, JDOrgID, newCompanyID ).ConfigureAwait ( true );
				if ( result != null )
				{
					if ( !result.Errors )
					{
						if ( result.Result != null )
						{
							if ( result.Result.Success )
							{
								// CompanyID is updated before the farm loop, so each new farm node
								// receives the new company rather than the old one.
								CompanyName = result.Result.CompanyName;
								CompanyID = result.Result.CompanyID;
								// The rebuilt farm nodes are not given any fields here; their
								// Fields and CRFields lists start empty.
								Farms.Clear();
								foreach ( var farm in result.Result.Farms )
								{
									MJD_Configuration_Org_Farm T = new MJD_Configuration_Org_Farm(connectionInfo);
									T.FarmID = farm.FarmID;
									T.FarmName = farm.FarmName;
									T.CompanyID = companyID;
									T.JDFarmID = farm.JDFarmID;
									T.JDFarmName = farm.JDFarmName;
									T.JDOrgID = JDOrgID;
									Farms.Add ( T );
								}
								WelteToFarms.Clear();
								foreach ( var Farm in result.Result.CRFarms )
								{
									MJD_Configuration_WelteToFarm R = new MJD_Configuration_WelteToFarm();
									R.FarmID = Farm.FarmID;
									R.FarmName = Farm.FarmName;
									WelteToFarms.Add ( R );
								}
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
	public class MJD_Configuration_Org_Farm
	{
		private JDConnectionInfo connectionInfo;
		private Guid companyID = Guid.Empty;
		public Guid CompanyID { get { return companyID; } set { companyID = value; } }

		private string jdOrgID = "";
		public string JDOrgID { get { return jdOrgID; } set { jdOrgID = value; } }

		private string jdFarmID = "";
		public string JDFarmID { get { return jdFarmID; } set { jdFarmID = value; } }

		private string jdFarmName = "";
		public string JDFarmName { get { return jdFarmName; } set { jdFarmName = value; } }

		private Guid farmID = Guid.Empty;
		public Guid FarmID { get { return farmID; } set { farmID = value; } }

		private string farmName = "";
		public string FarmName { get { return farmName; } set { farmName = value; } }

		public System.Collections.Generic.List<MJD_Configuration_Org_Farm_Field> Fields { get; set; } = new System.Collections.Generic.List<MJD_Configuration_Org_Farm_Field>();
		public System.Collections.Generic.List<MJD_Configuration_WelteToField> CRFields { get; set; } = new System.Collections.Generic.List<MJD_Configuration_WelteToField>();

		public MJD_Configuration_Org_Farm( JDConnectionInfo connectionInfo )
		{
			this.connectionInfo = connectionInfo;
		}

		/// <summary>
		/// Sends this farm's own companyID, whereas SetNewCompanyID sends the connection's company
		/// ID. Returns true for any non-null, error-free Result, whether or not Success is set.
		/// </summary>
		public async Task<bool> SetNewFarmID( Guid newFarmID )
		{
			var retval = false;
			try
			{
				var result = await connectionInfo.Server.JohnDeereSetJDOrgFarmSettings ( connectionInfo.UserID, connectionInfo.PasswordHash, companyID, JDOrgID, jdFarmID, newFarmID ).ConfigureAwait ( true );
				if ( result != null )
				{
					if ( !result.Errors )
					{
						if ( result.Result != null )
						{
							if ( result.Result.Success )
							{
								// An empty farm name from the server is stored as "(Unlinked)";
								// any other name is kept as sent.
								FarmName = result.Result.Farm.FarmName != "" ? result.Result.Farm.FarmName : "(Unlinked)";
								FarmID = result.Result.Farm.FarmID;
							}
							// Fields and CRFields are rebuilt from Result.Farm even when Success
							// is false, so a rejected change still refreshes both field lists.
							Fields.Clear();
							foreach ( var field in result.Result.Farm.Fields )
							{
								MJD_Configuration_Org_Farm_Field T = new MJD_Configuration_Org_Farm_Field(connectionInfo);
								T.CompanyID = CompanyID;
								T.JDOrgID = JDOrgID;
								T.JDFieldID = field.JDFieldID;
								T.JDFieldName = field.JDFieldName;
								T.JDFarmID = field.JDFarmID;
								// FarmID has just been updated when Success is true; otherwise it
								// is still the farm's previous ID.
								T.FarmID = FarmID;
								T.FieldName = field.FieldName;
								T.FieldID = field.FieldID;
								Fields.Add ( T );
							}
							CRFields.Clear();
							foreach ( var field in result.Result.Farm.CRFields )
							{
								MJD_Configuration_WelteToField T = new MJD_Configuration_WelteToField();
								T.FieldID = field.FieldID;
								T.FieldName = field.FieldName;
								CRFields.Add ( T );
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
	/// Plain name-and-ID record with no connection info, so it cannot send updates; its values
	/// default to an empty string and Guid.Empty.
	/// </summary>
	public class MJD_Configuration_WelteToCompany
	{
		private string companyName = "";
		public string CompanyName { get { return companyName; } set { companyName = value; } }
		private Guid companyID = Guid.Empty;
		public Guid CompanyID { get { return companyID; } set { companyID = value; } }
	}
	public class MJD_Configuration_WelteToFarm
	{
		private string farmName = "";
		public string FarmName { get { return farmName; } set { farmName = value; } }
		private Guid farmID = Guid.Empty;
		public Guid FarmID { get { return farmID; } set { farmID = value; } }
	}
	public class MJD_Configuration_WelteToField
	{
		private string fieldName = "";
		public string FieldName { get { return fieldName; } set { fieldName = value; } }
		private Guid fieldID = Guid.Empty;
		public Guid FieldID { get { return fieldID; } set { fieldID = value; } }
	}

	//============================================================================================================

	public class MJD_AbstractMeasurement : MJD_Resource
	{
		public string VRDomainId { get; set; }
		public string Unit { get; set; }
	}

	public class MJD_Client : MJD_Resource
	{
		public string name = "";
	}
}
