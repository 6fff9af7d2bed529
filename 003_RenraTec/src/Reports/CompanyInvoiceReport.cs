/*
 * Models an invoice report with per-field acreage rows grouped into farms, per-farm totals and
 * costs, and report-wide prices and totals, all serialized to XML for an XSL resource. Each number
 * is kept in a double and exposed through a string property that formats it and has an empty
 * setter. XmlSerializer only writes public properties that have both get and set, so it writes the
 * formatted text and discards it on read. Farms are combined from fields by CalculateTotals, and
 * both row types sort by farm name. LoadReport stores the server and data context, then fills the
 * header and footer.
 */
using System.Xml.Serialization;

using System;
using System.Linq;
using System.Collections.Generic;

namespace RenraTec.Reports
{
    [XmlType("Farm")]
    public class CompanyInvoiceReportFarm: IComparable<CompanyInvoiceReportFarm>
    {
        public string FarmName { get; set; } = "";
        public List<CompanyInvoiceReportField> Fields { get; set; } = new List<CompanyInvoiceReportField>();

        /// <summary>
        /// This is a public field, so XmlSerializer writes the raw double alongside the formatted
        /// string property.
        /// </summary>
        public double farmGPSAcres;
        public string FarmGPSAcres
        {
            // "0.#" keeps at most one decimal and drops a trailing zero: 12.34 gives "12.3" and
            // 12.0 gives "12".
            get => farmGPSAcres.ToString("0.#");
            set { }
        }

        public double farmNominalAcres;
        public string FarmNominalAcres
        {
            get => farmNominalAcres.ToString("0.#");
            set { }
        }

        public double farmScoutingAcres;
        public string FarmScoutingAcres
        {
            get => farmScoutingAcres.ToString("0.#");
            set { }
        }
        private double farmScoutingAcresCost;
        public string FarmScoutingAcresCost
        {
            // "$ 0.00" always shows two decimals after a literal "$ ", so 5 gives "$ 5.00".
            get => farmScoutingAcresCost.ToString("$ 0.00");
            set { }
        }

        public double farmNewVRAcres;
        public string FarmNewVRAcres
        {
            get => farmNewVRAcres.ToString("0.#");
            set { }
        }
        private double farmNewVRAcresCost;
        public string FarmNewVRAcresCost
        {
            get => farmNewVRAcresCost.ToString("$ 0.00");
            set { }
        }

        public double farmAnnualVRAcres;
        public string FarmAnnualVRAcres
        {
            get => farmAnnualVRAcres.ToString("0.#");
            set { }
        }
        private double farmAnnualVRAcresCost;
        public string FarmAnnualVRAcresCost
        {
            get => farmAnnualVRAcresCost.ToString("$ 0.00");
            set { }
        }

        /// <summary>
        /// Scouting, new VR and annual VR acres are summed over every field row, and each cost is
        /// acres times the matching price. For example, rows of 10 and 5.5 scouting acres at 2.00
        /// give 15.5 acres and "$ 31.00". Nominal and GPS acres are instead grouped by farm name,
        /// field name and acreage. A field repeated with the same acreage, such as two consultant
        /// rows of 40 nominal acres, therefore counts 40 and not 80.
        /// </summary>
        public void CalculateTotals(double scoutingAcresPrice, double newVRAcresPrice, double annualVRAcresPrice)
        {
            farmScoutingAcres = Fields.Select(x => x.scoutingAcres).Sum();
            farmScoutingAcresCost = farmScoutingAcres * scoutingAcresPrice;
            farmNewVRAcres = Fields.Select(x => x.newVRAcres).Sum();
            farmNewVRAcresCost = farmNewVRAcres * newVRAcresPrice;
            farmAnnualVRAcres = Fields.Select(x => x.annualVRAcres).Sum();
            farmAnnualVRAcresCost = farmAnnualVRAcres * annualVRAcresPrice;

            this.farmNominalAcres = Fields.GroupBy(x => new { x.FarmName, x.FieldName, x.nominalAcres }).Distinct().Select(y => y.Key.nominalAcres).Sum();
            this.farmGPSAcres = Fields.GroupBy(x => new { x.FarmName, x.FieldName, x.gpsAcres }).Distinct().Select(y => y.Key.gpsAcres).Sum();
        }

        /// <summary>
        /// Orders by farm name alone using the culture-sensitive string comparison. Two farms with
        /// equal names compare as 0, and other must not be null.
        /// </summary>
        public int CompareTo(CompanyInvoiceReportFarm other)
        {
            int value;

            value = FarmName.CompareTo(other.FarmName);
            if (value != 0)
            {
                return value;
            }

            return 0;
        }
    }

    [XmlType("Field")]
    public class CompanyInvoiceReportField : IComparable<CompanyInvoiceReportField>
    {
        public string FarmName { get; set; } = "";
        public string FieldName { get; set; } = "";
        public string ConsultantCompany { get; set; } = "";
        public string Scouting { get; set; } = "";
        public string ScoutingCompany { get; set; } = "";

        public double gpsAcres;
        public string GPSAcres
        {
            get => gpsAcres.ToString("0.#");
            set { }
        }

        public double nominalAcres;
        public string NominalAcres
        {
            get => nominalAcres.ToString("0.#");
            set { }
        }

        public double scoutingAcres;
        public string ScoutingAcres
        {
            get => scoutingAcres.ToString("0.#");
            set { }
        }

        public double newVRAcres;
        public string NewVRAcres
        {
            get => newVRAcres.ToString("0.#");
            set { }
        }

        public double annualVRAcres;
        public string AnnualVRAcres
        {
            get => annualVRAcres.ToString("0.#");
            set { }
        }

        /// <summary>
        /// Sorts by farm name first, then by field name through Helper.StringLogicalComparer, then
        /// by consultant company.
        /// </summary>
        public int CompareTo(CompanyInvoiceReportField other)
        {
            int value;

            value = FarmName.CompareTo(other.FarmName);
            if (value != 0)
            {
                return value;
            }

            value = Helper.StringLogicalComparer.Compare(FieldName, other.FieldName);
            if (value != 0)
            {
                return value;
            }

            return ConsultantCompany.CompareTo(other.ConsultantCompany);
        }
    }

    [XmlType("Report")]
    public class CompanyInvoiceReportXML : GenericReport
    {
        public CR_Report_Header ReportHeader { get; set; } = new CR_Report_Header();
        public CR_Page_Footer PageFooter { get; set; } = new CR_Page_Footer();

        /// <summary>
        /// Being private, it is skipped by XmlSerializer and never appears in the XML.
        /// </summary>
        private List<CompanyInvoiceReportField> AllFields { get; set; } = new List<CompanyInvoiceReportField>();

        public List<CompanyInvoiceReportFarm> Farms { get; set; } = new List<CompanyInvoiceReportFarm>();

        private double scoutingAcresPrice;
        public string ScoutingAcresPrice
        {
            // Prints the price with two decimals and a literal " $/ac", so 2.5 gives "2.50 $/ac".
            get => scoutingAcresPrice.ToString("0.00 $/ac");
            set { }
        }

        private double newVRAcresPrice;
        public string NewVRAcresPrice
        {
            get => newVRAcresPrice.ToString("0.00 $/ac");
            set { }
        }


        private double annualVRAcresPrice;
        public string AnnualVRAcresPrice
        {
            get => annualVRAcresPrice.ToString("0.00 $/ac");
            set { }
        }

        /// <summary>
        /// Set by LoadReport; as a private field it is not serialized.
        /// </summary>
        private RenraTec.Sync.CropRecordsServer server1;

        private double totalAcresGPS;
        public string TotalAcresGPS
        {
            get => totalAcresGPS.ToString("0.#");
            set { }
        }
        private double totalAcresNominal;
        public string TotalAcresNominal
        {
            get => totalAcresNominal.ToString("0.#");
            set { }
        }


        private double totalScoutingAcres;
        public string TotalScoutingAcres
        {
            get => totalScoutingAcres.ToString("0.#");
            set { }
        }
        private double totalScoutingAcresCost;
        public string TotalScoutingAcresCost
        {
            get => totalScoutingAcresCost.ToString("$ 0.00");
            set { }
        }

        private double totalNewVRAcres;
        public string TotalNewVRAcres
        {
            get => totalNewVRAcres.ToString("0.#");
            set { }
        }
        private double totalNewVRAcresCost;
        public string TotalNewVRAcresCost
        {
            get => totalNewVRAcresCost.ToString("$ 0.00");
            set { }
        }

        private double totalAnnualVRAcres;
        public string TotalAnnualVRAcres
        {
            get => totalAnnualVRAcres.ToString("0.#");
            set { }
        }
        private double totalAnnualVRAcresCost;
        public string TotalAnnualVRAcresCost
        {
            get => totalAnnualVRAcresCost.ToString("$ 0.00");
            set { }
        }

        public CompanyInvoiceReportXML()
        {
            this.xslFileName = "";
            this.ReportName = "CompanyInvoiceReport";
            this.xslIsGenerated = false;
            this.xslFileResources.Add("CompanyInvoiceReport/CompanyInvoiceReport.xsl");
        }

        public override string toXML()
        {
            return SerializeObject(typeof(CompanyInvoiceReportXML));
        }


        /// <summary>
        /// The server and data context are stored before the header is loaded.
        /// </summary>
        public void LoadReport(Models.ICRDataContext dataContext,
                Sync.CropRecordsServer welteToServer,
                Models.IClientDeviceUser clientDeviceUser,
                List<Models.ICompany> consultantGroups,
                DateTime startDate,
                DateTime endDate)
        {
            server1 = welteToServer;
            this.DataContext = dataContext;
            dataContext.GetContactRepository();
            clientDeviceUser.IContact();
            LoadHeaderAndFooter(dataContext, clientDeviceUser, startDate, endDate);
        }

        /// <summary>
        /// Uses the header variant with the crop records logo, the title "Invoicing" and an empty
        /// company name. Title2 is assigned after Load and shows the range as abbreviated month,
        /// day without a leading zero and four-digit year, in the current culture.
        /// </summary>
        private void LoadHeaderAndFooter(Models.ICRDataContext dataContext,
                Models.IClientDeviceUser clientDeviceUser,
                DateTime startDate,
                DateTime endDate)
        {
            var reportDateString = DateTime.Now.ToLongDateString();
            var contact = clientDeviceUser.IContact();
            this.ReportHeader.LoadWithCropRecordsLogo(dataContext, contact, reportDateString, "Invoicing", "", this.TempDirectoryPath);
            this.ReportHeader.Title2 = startDate.ToString("MMM d, yyyy") + " - " + endDate.ToString("MMM d, yyyy");
            this.PageFooter.Load(contact, reportDateString);
        }
    }
}
