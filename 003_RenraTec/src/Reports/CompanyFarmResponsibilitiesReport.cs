/*
 * Builds an XML-serializable report of who holds each standard responsibility on each farm in a
 * season, filled either from local company data or from a server sync result. Each LoadReport
 * first sets DataContext and loads the header and footer, then adds one report operation per
 * standard group, then one farm entry per farm. Each farm entry holds one operation per group. The
 * Operation type is reused: in the report's list its Tag holds the group's tag, while in a farm's
 * list Tag holds the comma-joined names of the people responsible. toXML serializes the whole
 * object, and ToCSV flattens the same lists into a table.
 */
using RenraTec.Models;
using RenraTec.Sync;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RenraTec.Reports
{
    [XmlType("Farm")]
    public class CompanyFarmResponsibilitiesReportFarm
    {
        public string FarmName { get; set; } = "";
        public string Note { get; set; } = "";
        public string SeasonNote { get; set; } = "";
        public List<CompanyFarmResponsibilitiesReportOperation> Operations { get; set; } = new List<CompanyFarmResponsibilitiesReportOperation>();

        public CompanyFarmResponsibilitiesReportFarm()
        {

        }

        /// <summary>
        /// Walks the groups in the given order and adds one operation per group, even when no
        /// responsibilities are found, so every farm's list lines up with the report's heading
        /// list. Names are deduplicated by exact FullName and joined with a bare comma. For
        /// example, two records for "Ann" and one for "Bo" give "Ann,Bo".
        /// </summary>
        public void Load(ICompany company, IFarm farm, string season, List<CompanyFarmResponsibilityGroup> responsibilityGroups)
        {
            FarmName = farm.FarmName;

            // The first lookup passes an empty season string and the second passes the given
            // season. A null result from either leaves that note as an empty string rather than
            // null.
            var cfrNote = company.IGetCompanyFarmResponsibilityNotes(farm, "");
            Note = (cfrNote != null) ? cfrNote.Note : "";

            var cfrSeasonNote = company.IGetCompanyFarmResponsibilityNotes(farm, season);
            SeasonNote = (cfrSeasonNote != null) ? cfrSeasonNote.Note : "";

            foreach (CompanyFarmResponsibilityGroup responsibilityGroup in responsibilityGroups)
            {
                List<ICompanyFarmResponsibility> responsiblePeopleCFR = company.IGetResponsibilities(farm, season, responsibilityGroup.Tag);
                List<string> peopleResponsible = new List<string>();
                foreach (ICompanyFarmResponsibility cfr in responsiblePeopleCFR)
                {
                    var contact = cfr.IFarmContact.IContact;

                    if (peopleResponsible.Contains(contact.FullName) == false)
                    {
                        peopleResponsible.Add(contact.FullName);
                    }
                }
                // Title becomes OperationName and the joined names go into Tag, which is the value
                // ToCSV writes as a cell.
                Operations.Add(new CompanyFarmResponsibilitiesReportOperation().LoadData(responsibilityGroup.Title, string.Join(",", peopleResponsible.ToArray())));
            }
        }

        /// <summary>
        /// Copies the server values as they arrive. The number and order of operations come from
        /// the server and are not matched against the standard groups.
        /// </summary>
        public void Load(ServerSync_GetCompanyResponsibilitiesResultFarm_V1 farmFromServer)
        {
            FarmName = farmFromServer.FarmName;
            Note = farmFromServer.Note;
            SeasonNote = farmFromServer.SeasonNote;

            foreach (ServerSync_GetCompanyResponsibilitiesResultFarmOperation_V1 operation in farmFromServer.Operations)
            {
                Operations.Add(new CompanyFarmResponsibilitiesReportOperation().LoadData(operation.OperationName, operation.PeopleResponsible));
            }
        }
    }

    [XmlType("Operation")]
    public class CompanyFarmResponsibilitiesReportOperation
    {
        public string OperationName { get; set; } = "";
        public string Tag { get; set; } = "";

        public CompanyFarmResponsibilitiesReportOperation()
        {

        }

        /// <summary>
        /// Returns this, so a new operation can be built and filled inside a single Add call.
        /// </summary>
        public CompanyFarmResponsibilitiesReportOperation LoadData(string title, string tag)
        {
            OperationName = title;
            Tag = tag;

            return this;
        }
    }

    [XmlType("Report")]
    public class CompanyResponsibilitiesReportXML : GenericReport
    {
        public string Season { get; set; } = "";

        public CR_Report_Header ReportHeader { get; set; } = new CR_Report_Header();
        public CR_Page_Footer PageFooter { get; set; } = new CR_Page_Footer();

        public List<CompanyFarmResponsibilitiesReportOperation> Operations { get; set; } = new List<CompanyFarmResponsibilitiesReportOperation>();
        public List<CompanyFarmResponsibilitiesReportFarm> Farms { get; set; } = new List<CompanyFarmResponsibilitiesReportFarm>();

        /// <summary>
        /// The parameterless constructor also lets XmlSerializer create the type. It sets the
        /// report name and registers one XSL resource path.
        /// </summary>
        public CompanyResponsibilitiesReportXML()
        {
            this.xslFileName = "";
            this.ReportName = "CompanyResponsibilitiesReport";
            this.xslIsGenerated = false;
            this.xslFileResources.Add("CompanyResponsibilitiesReport/CompanyResponsibilitiesReport.xsl");            
        }

        public void LoadReport(ICRDataContext dataContext, 
                IClientDeviceUser clientDeviceUser,
                ICompany company,
                string season)
        {
            this.DataContext = dataContext;
            // DataContext is assigned first because LoadHeaderAndFooter passes it to the header.
            LoadHeaderAndFooter(clientDeviceUser, company, season);

            var responsibilityGroups = ICompanyFarmResponsibility_Manager.StandardResponsibilities();
            foreach (CompanyFarmResponsibilityGroup responsibilityGroup in responsibilityGroups)
            {
                Operations.Add(new CompanyFarmResponsibilitiesReportOperation().LoadData(responsibilityGroup.Title, responsibilityGroup.Tag));
            }

            // Clearing Farms before the loop means repeated loads do not carry over farm entries.
            Farms.Clear();
            var farms = clientDeviceUser.IFarms(true, false);
            foreach (IFarm farm in farms)
            {
                CompanyFarmResponsibilitiesReportFarm r = new CompanyFarmResponsibilitiesReportFarm();
                r.Load(company, farm, season, responsibilityGroups);
                Farms.Add(r);
            }
        }

        /// <summary>
        /// Takes farm rows from the server result instead of from the user's farms. The column
        /// headings still come from the local standard groups, so the CSV columns only line up if
        /// the server lists operations in the same order.
        /// </summary>
        public void LoadReport(ICRDataContext dataContext, 
                IClientDeviceUser clientDeviceUser,
                ICompany company,
                string season,
                ServerSync_GetCompanyResponsibilitiesResult_V1 companyResponsibilitiesFromServer)
        {
            this.DataContext = dataContext;
            LoadHeaderAndFooter(clientDeviceUser, company, season);

            var responsibilityGroups = ICompanyFarmResponsibility_Manager.StandardResponsibilities();
            foreach (CompanyFarmResponsibilityGroup responsibilityGroup in responsibilityGroups)
            {
                Operations.Add(new CompanyFarmResponsibilitiesReportOperation().LoadData(responsibilityGroup.Title, responsibilityGroup.Tag));
            }

            foreach(ServerSync_GetCompanyResponsibilitiesResultFarm_V1 farm in companyResponsibilitiesFromServer.Farms)
            {
                CompanyFarmResponsibilitiesReportFarm r = new CompanyFarmResponsibilitiesReportFarm();
                r.Load(farm);
                Farms.Add(r);
            }
        }

        /// <summary>
        /// The report date uses the current culture's long date format, and the header title is
        /// "Responsibilities " followed by the season.
        /// </summary>
        private void LoadHeaderAndFooter(IClientDeviceUser clientDeviceUser,
            ICompany company,
            string season)
        {
            var reportDateString = System.DateTime.Now.ToLongDateString();

            Season = season;

            var contact = clientDeviceUser.IContact();
            this.ReportHeader.Load(DataContext, contact, reportDateString, "Responsibilities " + season, company.CompanyName, this.TempDirectoryPath);
            this.PageFooter.Load(contact, reportDateString);
        }

        public override string toXML()
        {
            return SerializeObject(typeof(CompanyResponsibilitiesReportXML));
        }

        /// <summary>
        /// The heading row is "Farm" followed by each report operation name. Each data row is the
        /// farm name followed by each of that farm's operation Tags. With three standard groups,
        /// for example, every row has four cells.
        /// </summary>
        public CSV.CRCSV ToCSV()
        {
            var csv = new CSV.CRCSV();
            var headings = new List<string> { "Farm" };
            foreach (var op in Operations)
            {
                headings.Add(op.OperationName);
            }
            csv.AddHeadings(headings);

            foreach (var farm in Farms)
            {
                var cols = new List<string> { farm.FarmName };
                foreach (var op in farm.Operations)
                {
                    cols.Add(op.Tag);
                }
                csv.AddRows(cols);
            }

            return csv;
        }
    }
}
