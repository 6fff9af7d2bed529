/*
 * Builds the data document for the seed rate calculator report across selected farms. LoadReport
 * fills the header logo and crop year and the footer from the consultant. For each selected farm
 * with a nonempty ID, it reloads the farm and turns that crop year's seed rate calculations into
 * formatted rows. The rows are sorted by crop and variety and grouped under one
 * FarmSeedRateCalculatorReportFarm. toXML writes the declaration and a Report root with the
 * header, the footer, and a Farms element nesting each farm's fragment and its SeedRate fragments.
 */
using System;
using System.Collections.Generic;
using RenraTec.Models;

namespace RenraTec.Reports
{
    public class FarmSeedRateCalculatorReportXML : GenericReport
    {
        public FarmSeedRateCalculatorReportHeader Header;
        public FarmSeedRateCalculatorReportFooter Footer;

        /// <summary>
        /// Filled in the order of the selection list; a farm is added even when it has no seed
        /// rates for the year.
        /// </summary>
        public List<FarmSeedRateCalculatorReportFarm> Farms = null;

        public FarmSeedRateCalculatorReportXML()
            : base()
        {
            Farms = new List<FarmSeedRateCalculatorReportFarm>();
            Header = new FarmSeedRateCalculatorReportHeader();
            Footer = new FarmSeedRateCalculatorReportFooter();
            xslFileName = "";
            ReportName = "FarmSeedRateCalculatorReport";
            xslIsGenerated = false;
            xslFileResources.Add("FarmSeedRateCalculatorReport/FarmSeedRateCalculatorReport.xsl");
        } // FarmSeedRateCalculatorReportXML




        /// <summary>
        /// Header and footer come before the farms. Both are created by the constructor, so only
        /// the Farms content depends on LoadReport.
        /// </summary>
        public override string toXML()
        {
            string x = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>\r";
            x += "<Report>\r";
            x += Header.toXML();
            x += Footer.toXML();

            x += "<Farms>";
            foreach (FarmSeedRateCalculatorReportFarm d in Farms)
            {
                x += d.toXML();
            }
            x += "</Farms>";

            x += "</Report>\r";
            return x;
        }




        /// <summary>
        /// Appends to Farms rather than replacing it, so loading twice on one instance lists each
        /// farm twice.
        /// </summary>
        public void LoadReport(ICRDataContext dataContext, IClientDeviceUser ClientDeviceUser, System.Collections.Generic.List<IFarm> FarmSelections, int CropYear)
        {


            DataContext = dataContext;

            IContact consultant = ClientDeviceUser.IContact();



            IFileReference consultantLogoFileReference = consultant.ILogoFileReference();
            if ((consultantLogoFileReference != null) && consultantLogoFileReference.ExistsInDatabase)
            {
                Header.ConsultantLogo = consultantLogoFileReference.CopyToTemporaryFile(TempDirectoryPath);

            }
            // When no stored logo was copied, ConsultantLogo is still null, File.Exists returns
            // false, and the placeholder JPG is used.
            if (!System.IO.File.Exists(Header.ConsultantLogo))
            {
                Header.ConsultantLogo = ReportsHelper.GetPlaceholderJPG(new FilePathApp(TempDirectoryPath));
            }

            Header.ConsultantLogo = Header.ConsultantLogo.Replace("\\", "/");
            Header.CropYear = System.Convert.ToString(CropYear);

            Footer.DatePrinted = System.DateTime.Now.ToLongDateString();
            Footer.ConsultantInfoLine1 = consultant.FullName;
            Footer.ConsultantInfoLine2 = "cell:" + consultant.Cellular;


            // A null selection list yields a report with a header and footer but an empty Farms
            // element.
            if ((FarmSelections != null))
            {
                foreach (IFarm f in FarmSelections)
                {
                    // Farms whose ID is the empty Guid are skipped. The rest are reloaded before
                    // their name and seed rates are read.
                    if (f.FarmID != System.Guid.Empty)
                    {
                        f.Reload();

                        FarmSeedRateCalculatorReportFarm fr = new FarmSeedRateCalculatorReportFarm();
                        fr.FarmName = f.FarmName;

                        foreach (IFarmSeedRateCalc s in f.ISeedRates(CropYear))
                        {
                            FarmSeedRateCalculatorReport_SeedRate SeedRate = new FarmSeedRateCalculatorReport_SeedRate();
                            // "0.##" keeps at most two decimals and drops trailing zeros: 2.5
                            // stays "2.5", 96.0 becomes "96", and 1.234 becomes "1.23".
                            SeedRate.AltSeedingRate = s.AltSeedingRate.ToString("0.##");
                            ICropVariety cv = s.ICropVariety;
                            SeedRate.CropAndVariety = cv.CropAndVarietyString;
                            // The stand is the formatted number, a space, then the unit text.
                            SeedRate.DesiredPlantStand = s.DesiredPlantStand.ToString("0.##") + " " + s.DesiredPlantStandUnit;
                            SeedRate.Germination = s.GerminationPct.ToString("0.##");
                            SeedRate.Mortality = s.MortalityPct.ToString("0.##");
                            SeedRate.SeedingRate = s.SeedingRate.ToString("0.##");
                            // The seed lot uses plain ToString rather than the two-decimal format.
                            SeedRate.SeedLot = s.SeedLot.ToString();
                            SeedRate.TKW = s.TKW.ToString("0.##");
                            fr.seedRates.Add(SeedRate);
                        }
                        // Sort calls the rows' CompareTo, so rows end up ordered by CropAndVariety
                        // text.
                        fr.seedRates.Sort();
                        Farms.Add(fr);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Pairs one farm's name with its seed rate rows. The constructor creates the list, so rows can
    /// be added directly.
    /// </summary>
    public class FarmSeedRateCalculatorReportFarm
    {
        public string FarmName = "";

        public List<FarmSeedRateCalculatorReport_SeedRate> seedRates = null;

        public FarmSeedRateCalculatorReportFarm()
        {
            seedRates = new List<FarmSeedRateCalculatorReport_SeedRate>();
        }

        /// <summary>
        /// Nests every row's fragment inside a SeedRates element within one Farm element.
        /// </summary>
        public string toXML()
        {
            string x = "<Farm>\r";
            x += "<FarmName>" + ReportsHelper.CleanXML(FarmName) + "</FarmName>";

            x += "<SeedRates>";
            foreach (FarmSeedRateCalculatorReport_SeedRate s in seedRates)
            {
                x += s.toXML();
            }
            x += "</SeedRates>\r";
            x += "</Farm>\r";
            return x;
        }
    }

    /// <summary>
    /// One formatted seed rate row. Implementing IComparable lets List.Sort order rows without a
    /// separate comparer.
    /// </summary>
    public class FarmSeedRateCalculatorReport_SeedRate : System.IComparable<FarmSeedRateCalculatorReport_SeedRate>
    {
        public string CropAndVariety = "";
        public string SeedLot = "";
        public string TKW = "";
        public string DesiredPlantStand = "";
        public string Germination = "";
        public string Mortality = "";
        public string SeedingRate = "";
        public string AltSeedingRate = "";

        public string toXML()
        {
            string x = "<SeedRate\r>";
            x += "<CropAndVariety>\r" + ReportsHelper.CleanXML(CropAndVariety) + "</CropAndVariety>\r";

            x += "<SeedLot>\r" + ReportsHelper.CleanXML(SeedLot) + "</SeedLot>\r";
            x += "<TKW>\r" + ReportsHelper.CleanXML(TKW) + "</TKW>\r";

            x += "<DesiredPlantStand>\r" + ReportsHelper.CleanXML(DesiredPlantStand) + "</DesiredPlantStand>\r";
            x += "<Germination>\r" + ReportsHelper.CleanXML(Germination) + "</Germination>\r";
            x += "<Mortality>\r" + ReportsHelper.CleanXML(Mortality) + "</Mortality>\r";
            x += "<SeedingRate>\r" + ReportsHelper.CleanXML(SeedingRate) + "</SeedingRate>\r";
            x += "<AltSeedingRate>\r" + ReportsHelper.CleanXML(AltSeedingRate) + "</AltSeedingRate>\r";
            x += "</SeedRate>\r";
            return x;

        }
        /// <summary>
        /// Uses string.CompareTo, a culture-aware comparison. A null CropAndVariety on this row
        /// throws, while a null on item2 makes this row sort after it. The default empty string
        /// sorts before any nonempty text.
        /// </summary>
        public int CompareTo(FarmSeedRateCalculatorReport_SeedRate item2)
        {
            return CropAndVariety.CompareTo(item2.CropAndVariety);

        }
    }
}
