/*
 * Lists each farm's name with its soil-sampling prefix, taken from a server sync result and
 * serialized to XML. The constructor argument picks one of two report names, titles and layout XSL
 * resources, and the same master, header and footer resources are added in either case. LoadReport
 * fills the header and footer, then adds one farm entry per item of the ordered sequence it is
 * given. Row order is therefore whatever order the caller sorted the farms into.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RenraTec.Reports
{
    [XmlType("Farm")]
    public class CompanySoilSamplingPrefixReportFarm
    {
        public string FarmName { get; set; } = "";
        public string SoilSamplingPrefix { get; set; } = "";

        public void Load(Sync.ServerSync_GetSoilTestSampleNamesForAllFarmsResult_Farm_V1 farmFromServer)
        {
            FarmName = farmFromServer.FarmName;
            SoilSamplingPrefix = farmFromServer.SoilTestPrefix;
        }
    }

    [XmlType("Report")]
    public class CompanySoilSamplingPrefixReportXML : GenericReport
    {
        /// <summary>
        /// Readonly and private, so it is set only by the constructor, is not serialized, and is
        /// used as the header title.
        /// </summary>
        private readonly string reportTitle;

        public CR_Report_Header ReportHeader { get; set; } = new CR_Report_Header();
        public CR_Page_Footer PageFooter { get; set; } = new CR_Page_Footer();

        public List<CompanySoilSamplingPrefixReportFarm> Farms { get; set; } = new List<CompanySoilSamplingPrefixReportFarm>();

        public CompanySoilSamplingPrefixReportXML(string reportType)
        {
            // Only the exact, case-sensitive string "FarmPrefix" selects the farm-first layout.
            // Any other value, including null, selects the prefix-first layout.
            if (reportType == "FarmPrefix")
            {
                this.xslFileName = "";
                this.ReportName = "CompanyFarmSoilSamplingPrefixReport";
                this.reportTitle = "Farm-Soil Sampling Prefix Report";
                this.xslFileResources.Add("CompanySoilSamplingPrefixReport/CompanyFarmSoilSamplingPrefixReport.xsl");
            }
            else
            {
                this.xslFileName = "";
                this.ReportName = "CompanySoilSamplingPrefixReportFarm";
                this.reportTitle = "Soil Sampling Prefix-Farm Report";
                this.xslFileResources.Add("CompanySoilSamplingPrefixReport/CompanySoilSamplingPrefixFarmReport.xsl");
            }
            
            // These shared resources are added after the layout-specific one.
            this.xslFileResources.Add("Master.xsl");
            this.xslFileResources.Add("Header.xsl");
            this.xslFileResources.Add("Footer.xsl");

            this.xslIsGenerated = false;
        }

        /// <summary>
        /// Needed by XmlSerializer; objects built this way have a null reportTitle and no XSL
        /// resources.
        /// </summary>
        public CompanySoilSamplingPrefixReportXML()
        {
        }

        public void LoadReport(Models.ICRDataContext dataContext,
                Models.IContact contact,
                Models.ICompany company,
                System.Linq.IOrderedEnumerable<Sync.ServerSync_GetSoilTestSampleNamesForAllFarmsResult_Farm_V1> farms)
        {
            this.DataContext = dataContext;
            LoadHeaderAndFooter(dataContext, contact, company);

            // Farms is not cleared first, so loading twice on the same object appends a second
            // copy of the rows.
            foreach (Sync.ServerSync_GetSoilTestSampleNamesForAllFarmsResult_Farm_V1 farm in farms)
            {
                CompanySoilSamplingPrefixReportFarm r = new CompanySoilSamplingPrefixReportFarm();
                r.Load(farm);
                Farms.Add(r);
            }
        }

        private void LoadHeaderAndFooter(Models.ICRDataContext dataContext, Models.IContact contact, Models.ICompany company)
        {
            var reportDateString = System.DateTime.Now.ToLongDateString();

            this.ReportHeader.Load(dataContext, contact, reportDateString, reportTitle, company.CompanyName, this.TempDirectoryPath);
            this.PageFooter.Load(contact, reportDateString);
        }

        public override string toXML()
        {
            return SerializeObject(typeof(CompanySoilSamplingPrefixReportXML));
        }
    }
}
