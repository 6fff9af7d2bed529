/*
 * Builds the soil-test sample-name report: LoadSoilTestSampleNameReport fills a header, footer and
 * list of farms from the data context, and toXML writes them as one XML document. Loading turns
 * the consultant's logo into a temporary file path, then for each selected farm turns the
 * requested soil-test field-area names into column labels and IDs, picks the fields to include and
 * reads each field's sample name per area. Farm and field rows reuse the SoilTestIDReport model
 * classes. LoadSoilTestSampleNameReport must run before toXML, otherwise the farm list is empty.
 */
namespace RenraTec.Models
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	using RenraTec.Reports;
	public class SoilTestSampleNameReportXML : RenraTec.Reports.GenericReport
	{
		public SoilTestSampleNameReportHeader Header;
		public SoilTestSampleNameReportFooter Footer;
		public System.Collections.Generic.List<SoilTestIDReportFarm> Farms;
		/// <summary>
		/// Set from the data context during loading; GetField reads it, so GetField only works once
		/// LoadSoilTestSampleNameReport has set it.
		/// </summary>
		private IFieldRepository fieldRepository;
		public SoilTestSampleNameReportXML()
			: base()
		{
			this.Farms = new System.Collections.Generic.List<SoilTestIDReportFarm>();
			this.Header = new SoilTestSampleNameReportHeader();
			this.Footer = new SoilTestSampleNameReportFooter();
			this.xslFileName = "";
			this.ReportName = "SoilTestSampleNameReport";
			this.xslIsGenerated = false;
			this.xslFileResources.Add("SoilTestSampleNameReport/SoilTestSampleNameReport.xsl");
		}
		public override string toXML()
		{
			string i_Str;
			// Elements are written header, footer, then <Farms>, each farm in the order
			// LoadSoilTestSampleNameReport added it.
			i_Str = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>\r";
			i_Str += "<Report>\r";
			i_Str += this.Header.toXML();
			i_Str += this.Footer.toXML();
			i_Str += "<Farms>";
			foreach (SoilTestIDReportFarm farm in this.Farms)
			{
				i_Str += farm.toXML();
			}
			i_Str += "</Farms>";
			i_Str += "</Report>\r";
			return i_Str;
		}
		public void LoadSoilTestSampleNameReport(RenraTec.Models.ICRDataContext dataContext, System.Collections.Generic.List<RenraTec.Reports.SoilTestSampleNameReportFarmSelection> FarmSelections, RenraTec.Models.IClientDeviceUser clientDeviceUser)
		{
			this.DataContext = dataContext;
			this.fieldRepository = dataContext.GetFieldRepository();
			RenraTec.Models.IContact contact = clientDeviceUser.IContact();
			RenraTec.Models.IFileReference logo = contact.ILogoFileReference();
			if (logo != null && logo.ExistsInDatabase)
			{
				this.Header.ConsultantLogo = logo.CopyToTemporaryFile(base.TempDirectoryPath);
			}
			// Also covers the case where no logo was copied: ConsultantLogo is still null,
			// File.Exists returns false, and a placeholder JPG in the temp directory is used
			// instead.
			if (!System.IO.File.Exists(this.Header.ConsultantLogo))
			{
				this.Header.ConsultantLogo = RenraTec.Reports.ReportsHelper.GetPlaceholderJPG(new FilePathApp(base.TempDirectoryPath));
			}
			// Backslashes become forward slashes in the path written to the XML, e.g.
			// C:\tmp\logo.jpg becomes C:/tmp/logo.jpg.
			this.Header.ConsultantLogo = this.Header.ConsultantLogo.Replace("\\", "/");
			this.Footer.DatePrinted = System.DateTime.Now.ToLongDateString();
			this.Footer.ConsultantInfoLine1 = contact.FullName;
			this.Footer.ConsultantInfoLine2 = "cell:" + contact.Cellular;
			RenraTec.Models.IFarmRepository farmRepository = dataContext.GetFarmRepository();
			
			if (FarmSelections != null)
			{
				SoilTestIDReportFarm farmRpt;
				foreach (RenraTec.Reports.SoilTestSampleNameReportFarmSelection fs in FarmSelections)
				{
					System.Guid farmID = fs.FarmID;
					// Selections with an empty FarmID are skipped and add no farm block.
					if (farmID != System.Guid.Empty)
					{
						RenraTec.Models.IFarm farm = farmRepository.GetByID(farmID);
						
						farmRpt = new SoilTestIDReportFarm();
						farmRpt.FarmName = farm.FarmName;
						// The same area-name list drives both the sample-name lookups, as IDs, and
						// the column labels set just after.
						System.Collections.Generic.List<System.Guid> SoilTestFieldAreaIDS = this.GetSoilTestFieldAreaIDs(fs.SoilTestFieldAreas);
						this.SetFarmFieldAreas(farmRpt, fs.SoilTestFieldAreas);
						System.Collections.Generic.List<System.Guid> fieldsToInclude;
						// AllFields chooses between every field of the farm, optionally limited to
						// its most recent crop year, and the explicit FieldIDs in the selection.
						if (fs.AllFields)
						{
							if (fs.AllFieldsThisYearOnly)
							{
								fieldsToInclude = this.GetFieldsForFarmForThisYear(farm);
							}
							else
							{
								fieldsToInclude = this.GetFieldsForFarmAllYears(farm);
							}
						}
						else
						{
							fieldsToInclude = fs.FieldIDs;
						}
						foreach (System.Guid fieldID in fieldsToInclude)
						{
							SoilTestIDReportField field = this.GetField(fieldID, SoilTestFieldAreaIDS);
							farmRpt.Fields.Add(field);
						}
						this.Farms.Add(farmRpt);
					}
				}
			}
		}
		/// <summary>
		/// Resolves each area name to its ID through ISoilTestFieldArea_Manager, keeping input
		/// order; names that resolve to Guid.Empty are omitted, so the result can be shorter than
		/// the input.
		/// </summary>
		private System.Collections.Generic.List<System.Guid> GetSoilTestFieldAreaIDs(System.Collections.Generic.List<string> SoilTestFieldAreas)
		{
			System.Collections.Generic.List<System.Guid> retList = new System.Collections.Generic.List<System.Guid>();
			foreach (string SoilTestFieldArea in SoilTestFieldAreas)
			{
				System.Guid id = RenraTec.Models.ISoilTestFieldArea_Manager.GetSoilTestFieldAreaIDByName(this.DataContext, SoilTestFieldArea);
				if (id != System.Guid.Empty)
				{
					retList.Add(id);
				}
			}
			return retList;
		}
		/// <summary>
		/// Builds one field row: its name plus the sample name for each of the first five area IDs,
		/// in order; further IDs are ignored. With three IDs, SampleName1 to SampleName3 are filled
		/// and SampleName4 and 5 stay "".
		/// </summary>
		private SoilTestIDReportField GetField(System.Guid FieldID, System.Collections.Generic.List<System.Guid> SoilTestFieldAreaIDs)
		{
			SoilTestIDReportField retField = new SoilTestIDReportField();
			RenraTec.Models.IField field = this.fieldRepository.GetByID(FieldID);
			retField.FieldName = field.FieldName;
			if (SoilTestFieldAreaIDs != null)
			{
				if (SoilTestFieldAreaIDs.Count > 0)
				{
					retField.SampleName1 = field.ISoilTestSampleName(SoilTestFieldAreaIDs[0]).SoilTestSampleName;
				}
				if (SoilTestFieldAreaIDs.Count > 1)
				{
					retField.SampleName2 = field.ISoilTestSampleName(SoilTestFieldAreaIDs[1]).SoilTestSampleName;
				}
				if (SoilTestFieldAreaIDs.Count > 2)
				{
					retField.SampleName3 = field.ISoilTestSampleName(SoilTestFieldAreaIDs[2]).SoilTestSampleName;
				}
				if (SoilTestFieldAreaIDs.Count > 3)
				{
					retField.SampleName4 = field.ISoilTestSampleName(SoilTestFieldAreaIDs[3]).SoilTestSampleName;
				}
				if (SoilTestFieldAreaIDs.Count > 4)
				{
					retField.SampleName5 = field.ISoilTestSampleName(SoilTestFieldAreaIDs[4]).SoilTestSampleName;
				}
			}
			return retField;
		}
		/// <summary>
		/// Clears all five labels, then copies up to five area names. A slot holding exactly its
		/// own zone pair is shortened to its slot number: "zone 1,2" in the first slot becomes "1",
		/// but "zone 1,2" in the second slot stays as written. string.Compare is case-sensitive
		/// here, so "Zone 1,2" is not shortened.
		/// </summary>
		private void SetFarmFieldAreas(SoilTestIDReportFarm farm, System.Collections.Generic.List<string> SoilTestFieldAreas)
		{
			farm.FieldArea1 = "";
			farm.FieldArea2 = "";
			farm.FieldArea3 = "";
			farm.FieldArea4 = "";
			farm.FieldArea5 = "";
			if (SoilTestFieldAreas != null)
			{
				if (SoilTestFieldAreas.Count > 0)
				{
					farm.FieldArea1 = SoilTestFieldAreas[0];
					if (string.Compare(farm.FieldArea1, "zone 1,2") == 0)
					{
						farm.FieldArea1 = "1";
					}
				}
				if (SoilTestFieldAreas.Count > 1)
				{
					farm.FieldArea2 = SoilTestFieldAreas[1];
					if (string.Compare(farm.FieldArea2, "zone 3,4") == 0)
					{
						farm.FieldArea2 = "2";
					}
				}
				if (SoilTestFieldAreas.Count > 2)
				{
					farm.FieldArea3 = SoilTestFieldAreas[2];
					if (string.Compare(farm.FieldArea3, "zone 5,6") == 0)
					{
						farm.FieldArea3 = "3";
					}
				}
				if (SoilTestFieldAreas.Count > 3)
				{
					farm.FieldArea4 = SoilTestFieldAreas[3];
					if (string.Compare(farm.FieldArea4, "zone 7,8") == 0)
					{
						farm.FieldArea4 = "4";
					}
				}
				if (SoilTestFieldAreas.Count > 4)
				{
					farm.FieldArea5 = SoilTestFieldAreas[4];
					if (string.Compare(farm.FieldArea5, "zone 9,10") == 0)
					{
						farm.FieldArea5 = "5";
					}
				}
			}
		}
		/// <summary>
		/// Collects the distinct IDs of the fields returned by farm.IFieldsPlanted(true), keeping
		/// first-seen order; a field listed twice appears once.
		/// </summary>
		private System.Collections.Generic.List<System.Guid> GetFieldsForFarmAllYears(RenraTec.Models.IFarm farm)
		{
			System.Collections.Generic.List<System.Guid> i_List = new System.Collections.Generic.List<System.Guid>();
			foreach (RenraTec.Models.IField field in farm.IFieldsPlanted(true))
			{
				if (!i_List.Contains(field.FieldID))
				{
					i_List.Add(field.FieldID);
				}
			}
			return i_List;
		}
		/// <summary>
		/// Same as GetFieldsForFarmAllYears but restricted to the crop year returned by
		/// farm.IMostRecentCropYear(), not the calendar year.
		/// </summary>
		private System.Collections.Generic.List<System.Guid> GetFieldsForFarmForThisYear(RenraTec.Models.IFarm farm)
		{
			System.Collections.Generic.List<System.Guid> i_List = new System.Collections.Generic.List<System.Guid>();
			foreach (RenraTec.Models.IField field in farm.IFieldsPlanted(farm.IMostRecentCropYear(), true))
			{
				if (!i_List.Contains(field.FieldID))
				{
					i_List.Add(field.FieldID);
				}
			}
			return i_List;
		}
	}
}
