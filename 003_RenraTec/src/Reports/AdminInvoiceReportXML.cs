/*
 * Builds an invoicing report of acres per farm and field for a set of consultant groups, and
 * writes it either as XML through XmlSerializer or as CSV rows. LoadReport asks the
 * CropRecordsServer for each company's invoicing acres and turns every returned field into an
 * AdminInvoiceReportField. Each row goes into a flat AllFields list and is also filed under an
 * AdminInvoiceReportFarm matched by farm name. After loading, the flat list and each farm's list
 * are sorted, and totals and costs are computed at report and farm level from the per-acre prices.
 * Numbers live in double fields while string properties format them for output, so LoadReport must
 * run before toXML or ToCSV.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenraTec.Models;
using RenraTec.Sync;
using System.Xml.Serialization;

namespace RenraTec.Reports
{
    /// <summary>
    /// Groups the field rows that share one farm name and holds their summed acres and costs; the
    /// sums stay zero until CalculateTotals runs.
    /// </summary>
    [XmlType("Farm")]
    public class AdminInvoiceReportFarm : IComparable<AdminInvoiceReportFarm>
    {
        public string FarmName { get; set; } = "";
        public List<AdminInvoiceReportField> Fields { get; set; } = new List<AdminInvoiceReportField>();
        /// <summary>
        /// Each total is kept as a double for arithmetic and exposed as a formatted string
        /// property. The empty setters make those properties read/write, which XmlSerializer needs
        /// in order to write them, and anything it assigns when reading is discarded.
        /// </summary>
        public double farmGPSAcres = 0;
        /// <summary>
        /// "0.#" keeps at most one decimal and drops a trailing zero: 12.34 gives "12.3" and 12.0
        /// gives "12".
        /// </summary>
        public string FarmGPSAcres { get { return farmGPSAcres.ToString("0.#"); } set { } }
        public double farmNominalAcres = 0;
        public string FarmNominalAcres { get { return farmNominalAcres.ToString("0.#"); } set { } }
        public double farmScoutingAcres = 0;
        public string FarmScoutingAcres { get { return farmScoutingAcres.ToString("0.#"); } set { } }
        private double farmScoutingAcresCost = 0;
        /// <summary>
        /// "$ 0.00" shows two decimals after a literal dollar sign: 1234.5 gives "$ 1234.50".
        /// </summary>
        public string FarmScoutingAcresCost { get { return farmScoutingAcresCost.ToString("$ 0.00"); } set { } }
        public double farmNewVRAcres = 0;
        public string FarmNewVRAcres { get { return farmNewVRAcres.ToString("0.#"); } set { } }
        private double farmNewVRAcresCost = 0;
        public string FarmNewVRAcresCost { get { return farmNewVRAcresCost.ToString("$ 0.00"); } set { } }
        public double farmAnnualVRAcres = 0;
        public string FarmAnnualVRAcres { get { return farmAnnualVRAcres.ToString("0.#"); } set { } }
        private double farmAnnualVRAcresCost = 0;
        public string FarmAnnualVRAcresCost { get { return farmAnnualVRAcresCost.ToString("$ 0.00"); } set { } }

        /// <summary>
        /// Sums this farm's rows and multiplies each sum by the matching per-acre price, so the
        /// cost totals depend on the prices passed in.
        /// </summary>
        public void CalculateTotals(double scoutingAcresPrice, double newVRAcresPrice, double annualVRAcresPrice)
        {
            farmScoutingAcres = Fields.Select(x => x.scoutingAcres).Sum();
            farmScoutingAcresCost = farmScoutingAcres * scoutingAcresPrice;
            farmNewVRAcres = Fields.Select(x => x.newVRAcres).Sum();
            farmNewVRAcresCost = farmNewVRAcres * newVRAcresPrice;
            farmAnnualVRAcres = Fields.Select(x => x.annualVRAcres).Sum();
            farmAnnualVRAcresCost = farmAnnualVRAcres * annualVRAcresPrice;

            // Nominal and GPS acres are summed once per distinct farm, field and acre value,
            // because the same field can appear once per consultant company. Rows for Field 1 at
            // 80 acres twice and Field 2 at 40 give 120, not 200. Two rows for one field with
            // different acre values are both counted.
            farmNominalAcres = Fields.GroupBy(x => new { x.FarmName, x.FieldName, x.nominalAcres }).Distinct().Select(y => y.Key.nominalAcres).Sum();
            farmGPSAcres = Fields.GroupBy(x => new { x.FarmName, x.FieldName, x.gpsAcres }).Distinct().Select(y => y.Key.gpsAcres).Sum();
        }

        public int CompareTo(AdminInvoiceReportFarm other)
        {
            return FarmName.CompareTo(other.FarmName);
        }
    }

    /// <summary>
    /// One returned field row for one consultant company; the double fields carry the numbers and
    /// the string properties format them with "0.#" for output.
    /// </summary>
    [XmlType("Field")]
    public class AdminInvoiceReportField : IComparable<AdminInvoiceReportField>
    {
        public string FarmName { get; set; } = "";
        public string FieldName { get; set; } = "";
        public string ConsultantCompany { get; set; } = "";
        public string Scouting { get; set; } = "";
        public string ScoutingCompany { get; set; } = "";
        public double gpsAcres = 0;
        public string GPSAcres { get { return gpsAcres.ToString("0.#"); } set { } }
        public double nominalAcres = 0;
        public string NominalAcres { get { return nominalAcres.ToString("0.#"); } set { } }
        public double scoutingAcres = 0;
        public string ScoutingAcres { get { return scoutingAcres.ToString("0.#"); } set { } }
        public double newVRAcres = 0;
        public string NewVRAcres { get { return newVRAcres.ToString("0.#"); } set { } }
        public double annualVRAcres = 0;
        public string AnnualVRAcres { get { return annualVRAcres.ToString("0.#"); } set { } }

        public int CompareTo(AdminInvoiceReportField other)
        {
            // Orders rows by farm name, then by field name through Helper.StringLogicalComparer,
            // then by consultant company, so a field reported by several companies keeps its rows
            // together.
            int comparison = FarmName.CompareTo(other.FarmName);
            if (comparison != 0)
                return comparison;

            comparison = Helper.StringLogicalComparer.Compare(FieldName, other.FieldName);
            if (comparison != 0)
                return comparison;

            return ConsultantCompany.CompareTo(other.ConsultantCompany);
        }
    }

    /// <summary>
    /// The report root. XmlSerializer writes its public members, so the private AllFields list
    /// stays out of the XML and serves the totals and the CSV.
    /// </summary>
    [XmlType("Report")]
    public class AdminInvoiceReportXML : GenericReport
    {
        public CR_Report_Header ReportHeader { get; set; } = new CR_Report_Header();
        public CR_Page_Footer PageFooter { get; set; } = new CR_Page_Footer();
        private List<AdminInvoiceReportField> AllFields { get; set; } = new List<AdminInvoiceReportField>();
        public List<AdminInvoiceReportFarm> Farms { get; set; } = new List<AdminInvoiceReportFarm>();

        private CropRecordsServer server1;
        /// <summary>
        /// The three prices are overwritten by every non-null server result in the company loop, so
        /// the costs use the prices of the last such company.
        /// </summary>
        private double scoutingAcresPrice = 0.0f;
        public string ScoutingAcresPrice { get { return scoutingAcresPrice.ToString("0.00 $/ac"); } set { } }
        private double newVRAcresPrice = 0.0f;
        public string NewVRAcresPrice { get { return newVRAcresPrice.ToString("0.00 $/ac"); } set { } }
        private double annualVRAcresPrice = 0.0f;
        public string AnnualVRAcresPrice { get { return annualVRAcresPrice.ToString("0.00 $/ac"); } set { } }

        private double totalAcresGPS = 0.0f;
        public string TotalAcresGPS { get { return totalAcresGPS.ToString("0.#"); } set { } }
        private double totalAcresNominal = 0.0f;
        public string TotalAcresNominal { get { return totalAcresNominal.ToString("0.#"); } set { } }
        private double totalScoutingAcres = 0.0f;
        public string TotalScoutingAcres { get { return totalScoutingAcres.ToString("0.#"); } set { } }
        private double totalScoutingAcresCost = 0.0f;
        public string TotalScoutingAcresCost { get { return totalScoutingAcresCost.ToString("$ 0.00"); } set { } }
        private double totalNewVRAcres = 0.0f;
        public string TotalNewVRAcres { get { return totalNewVRAcres.ToString("0.#"); } set { } }
        private double totalNewVRAcresCost = 0.0f;
        public string TotalNewVRAcresCost { get { return totalNewVRAcresCost.ToString("$ 0.00"); } set { } }
        private double totalAnnualVRAcres = 0.0f;
        public string TotalAnnualVRAcres { get { return totalAnnualVRAcres.ToString("0.#"); } set { } }
        private double totalAnnualVRAcresCost = 0.0f;
        public string TotalAnnualVRAcresCost { get { return totalAnnualVRAcresCost.ToString("$ 0.00"); } set { } }

        public AdminInvoiceReportXML()
        {
            // Names the report and adds its stylesheet resource to the list the base class keeps.
            xslFileName = "";
            ReportName = "AdminInvoiceReport";
            xslIsGenerated = false;
            xslFileResources.Add("AdminInvoiceReport/AdminInvoiceReport.xsl");
        }

        public override string toXML()
        {
            // Serialization goes through GenericReport.SerializeObject with this type, so the
            // names given by the XmlType attributes apply to these types in the output.
            return SerializeObject(typeof(AdminInvoiceReportXML));
        }

        public void LoadReport(ICRDataContext dataContext, CropRecordsServer cropRecordsServer, IClientDeviceUser clientDeviceUser, List<ICompany> consultantGroups, DateTime startDate, DateTime endDate)
        {
            server1 = cropRecordsServer;
            DataContext = dataContext;

            // Load The contact info
            IContact Consultant = clientDeviceUser.IContact();
            LoadHeaderAndFooter(dataContext, clientDeviceUser, startDate, endDate);
            // The server call takes the range as separate year, month and day numbers, so any time
            // of day in the dates is not passed on.
            int startYear = startDate.Year;
            int startMonth = startDate.Month;
            int startDay = startDate.Day;
            int endYear = endDate.Year;
            int endMonth = endDate.Month;
            int endDay = endDate.Day;

            // Companies are queried one at a time. A null result skips the company, and a result
            // flagged with Errors adds no fields but still supplies prices.
            foreach (var selectedCompany in consultantGroups)
            {
                ConsultantGroupManagement_GetConsultantGroupInvoicingAcres_Result consultantGroupManagement_GetConsultantGroupInvoicingAcres_Result =
                    server1.ConsultantGroupManagement_GetConsultantGroupInvoicingAcres(
                        clientDeviceUser.UserID, clientDeviceUser.PasswordSHA256,
                        clientDeviceUser.ClientDeviceID.ToString(), dataContext.GetClientDeviceVersion(),
                        selectedCompany.CompanyID,
                        startYear, startMonth, startDay,
                        endYear, endMonth, endDay);

                if (consultantGroupManagement_GetConsultantGroupInvoicingAcres_Result != null)
                {
                    if (!consultantGroupManagement_GetConsultantGroupInvoicingAcres_Result.Errors)
                    {
                        foreach (var field in consultantGroupManagement_GetConsultantGroupInvoicingAcres_Result.Result.Fields)
                        {
                            AdminInvoiceReportField fieldRow = new AdminInvoiceReportField();
                            fieldRow.FarmName = field.FarmName;
                            fieldRow.FieldName = field.FieldName;
                            fieldRow.Scouting = "";
                            fieldRow.ConsultantCompany = consultantGroupManagement_GetConsultantGroupInvoicingAcres_Result.Result.CompanyName;
                            fieldRow.scoutingAcres = field.ScoutingAcres;
                            fieldRow.ScoutingCompany = "";
                            fieldRow.gpsAcres = field.AcresGPS;
                            fieldRow.nominalAcres = field.AcresNominal;
                            fieldRow.annualVRAcres = field.AnnualVRAcres;
                            fieldRow.newVRAcres = field.NewVRAcres;
                            AllFields.Add(fieldRow);

                            // Farms are matched by exact name across all companies, so fields with
                            // one farm name from different companies end up under one farm entry,
                            // kept in first-seen order.
                            AdminInvoiceReportFarm farm = Farms.FirstOrDefault(t => t.FarmName == fieldRow.FarmName);
                            if (farm == null)
                            {
                                farm = new AdminInvoiceReportFarm();
                                farm.FarmName = fieldRow.FarmName;
                                Farms.Add(farm);
                            }
                            farm.Fields.Add(fieldRow);
                        }
                    }
                    scoutingAcresPrice = consultantGroupManagement_GetConsultantGroupInvoicingAcres_Result.Result.ScoutingAcresPricing;
                    newVRAcresPrice = consultantGroupManagement_GetConsultantGroupInvoicingAcres_Result.Result.NewVRAcresPricing;
                    annualVRAcresPrice = consultantGroupManagement_GetConsultantGroupInvoicingAcres_Result.Result.AnnualVRAcresPricing;
                }
            }

            // Sorting happens after all companies are loaded, so the CSV lists rows grouped by
            // farm and field no matter which company returned them.
            AllFields.Sort();

            totalScoutingAcres = AllFields.Select(x => x.scoutingAcres).Sum();
            totalScoutingAcresCost = totalScoutingAcres * scoutingAcresPrice;
            totalNewVRAcres = AllFields.Select(x => x.newVRAcres).Sum();
            totalNewVRAcresCost = totalNewVRAcres * newVRAcresPrice;
            totalAnnualVRAcres = AllFields.Select(x => x.annualVRAcres).Sum();
            totalAnnualVRAcresCost = totalAnnualVRAcres * annualVRAcresPrice;

            // Same distinct-field rule as CalculateTotals, applied across all farms.
            totalAcresNominal = AllFields.GroupBy(x => new { x.FarmName, x.FieldName, x.nominalAcres }).Distinct().Select(y => y.Key.nominalAcres).Sum();
            totalAcresGPS = AllFields.GroupBy(x => new { x.FarmName, x.FieldName, x.gpsAcres }).Distinct().Select(y => y.Key.gpsAcres).Sum();


            // Each farm's rows are sorted and totalled with the final prices, which is why this
            // runs after the company loop and not inside it.
            foreach (var farm in Farms)
            {
                farm.Fields.Sort();
                farm.CalculateTotals(scoutingAcresPrice, newVRAcresPrice, annualVRAcresPrice);
            }

        }

        void LoadHeaderAndFooter(ICRDataContext dataContext, IClientDeviceUser clientDeviceUser, DateTime startDate, DateTime endDate)
        {
            // One date string is shared by the header and the page footer, so both show the same
            // generation date.
            string todayDate = DateTime.Now.ToLongDateString();

            IContact contactInfo = clientDeviceUser.IContact();
            ReportHeader.LoadWithCropRecordsLogo(dataContext, contactInfo, todayDate, "Invoicing", "", TempDirectoryPath);
            // Title2 holds the range as "MMM d, yyyy - MMM d, yyyy"; ToCSV reuses it for its Date
            // Range row.
            ReportHeader.Title2 = startDate.ToString("MMM d, yyyy") + " - " + endDate.ToString("MMM d, yyyy");
            PageFooter.Load(contactInfo, todayDate);
        }

        public CSV.CRCSV ToCSV()
        {
            // Writes a title row, the date range, column headings and one row per sorted field,
            // then rows for totals, per-acre prices and costs. These last three rows put their
            // numbers in the same column positions as the field rows, with "total" placed under
            // Consultant Company.
            var crCsv = new CSV.CRCSV();

            List<string> row = new List<string> { "CropRecords Invoicing" };
            crCsv.AddRows(row);
            row = new List<string> { "Date Range", ReportHeader.Title2 };
            crCsv.AddRows(row);

            row = new List<string> { "Farm Name", "Field Name", "GPS Acres", "Nominal Acres", "Consultant Company", "Scouting Acres", "New VR Acres", "Annual VR Acres" };
            crCsv.AddRows(row);
            foreach (var field in AllFields)
            {
                row = new List<string> { field.FarmName, field.FieldName, field.GPSAcres, field.NominalAcres, field.ConsultantCompany, field.ScoutingAcres, field.NewVRAcres, field.AnnualVRAcres };
                crCsv.AddRows(row);
            }
            row = new List<string> { "", "", TotalAcresGPS, TotalAcresNominal, "", TotalScoutingAcres, TotalNewVRAcres, TotalAnnualVRAcres };
            crCsv.AddRows(row);
            row = new List<string> { "", "", "", "", "", ScoutingAcresPrice, NewVRAcresPrice, AnnualVRAcresPrice };
            crCsv.AddRows(row);
            row = new List<string> { "", "", "", "", "total", TotalScoutingAcresCost, TotalNewVRAcresCost, TotalAnnualVRAcresCost };
            crCsv.AddRows(row);

            return crCsv;
        }
    }
}
