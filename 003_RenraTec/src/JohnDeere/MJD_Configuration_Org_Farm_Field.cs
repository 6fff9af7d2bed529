using System;

namespace RenraTec.JohnDeere
{
	/// <summary>
	/// One tractor-maker field under an MJD_Configuration_Org_Farm, with the farm field it is
	/// linked to (Guid.Empty when unlinked).
	/// </summary>
	public class MJD_Configuration_Org_Farm_Field
	{
		private JDConnectionInfo connectionInfo;
		public Guid CompanyID { get; set; } = Guid.Empty;
		public string JDOrgID { get; set; } = "";
		public string JDFarmID { get; set; } = "";
		public string JDFieldID { get; set; } = "";
		public string JDFieldName { get; set; } = "";
		public Guid FarmID { get; set; } = Guid.Empty;
		public Guid FieldID { get; set; } = Guid.Empty;
		public string FieldName { get; set; } = "";

		public MJD_Configuration_Org_Farm_Field( JDConnectionInfo connectionInfo )
		{
			this.connectionInfo = connectionInfo;
		}
	}
}
