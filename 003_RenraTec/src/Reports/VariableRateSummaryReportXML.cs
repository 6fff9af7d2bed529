/*
 * Builds the variable-rate summary report as one VariableRateSummaryReportXMLField per field in
 * the report. Each entry holds a shared consultant header, the field's current and previous crops,
 * and per-zone nutrient totals and yield goals from its newest usable prescription. It also holds
 * area-weighted averages and a crop fertility plan sub-report. LoadReport resolves the logo path
 * and the page footer once and then fills each field in turn. toXML hands the whole object to the
 * base class's SerializeObject, so the public fields and properties here decide what appears in
 * the output, and LoadReport must run first.
 */
using RenraTec.Helper;
using RenraTec.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraTec.Reports
{
    public class VariableRateSummaryReportXML : GenericReport
    {
        /// <summary>
        /// There is one entry per report field, in the order returned, including fields without a
        /// qualifying crop planting; those keep only the header and the basic field values.
        /// </summary>
        public List<VariableRateSummaryReportXMLField> Fields = new List<VariableRateSummaryReportXMLField>();
        public CR_Page_Footer PageFooter { get; set; } = new CR_Page_Footer();

        public VariableRateSummaryReportXML()
        {
            ReportName = "VRSummaryReport";
            xslIsGenerated = false;
            xslFileResources.Add("VariableRateSummaryReport/VariableRateSummaryReport.xsl");
            xslFileResources.Add("Master.xsl");
            xslFileResources.Add("VariableRateSummaryReport/VariableRateSummaryHeader.xsl");
            xslFileResources.Add("VariableRateSummaryReport/VariableRateSummaryFooter.xsl");
        }
        public void LoadReport(
            ICRDataContext dataContext,
            IVariableRateSummaryReport variableRateSummaryReport,
            IContact contact)
        {
            DataContext = dataContext;
            IFarm farm = variableRateSummaryReport.IFarm;

            // A single date string, taken once, is shared by the page footer and every field
            // header.
            string datePrinted = DateTime.Now.ToLongDateString();
            ICompany company = contact.ICompany;

            string logoImagePath = null;
            IFileReference logoFileReference = contact.ILogoFileReference();
            // Here the logo is copied whenever a reference exists, without the ExistsInDatabase
            // check used by the zone report; a null result or a missing file falls back to the
            // placeholder below.
            if (logoFileReference != null)
            {
                logoImagePath = logoFileReference.CopyToTemporaryFile(TempDirectoryPath);
            }

            // if the fileReferences are invalid or no logo image was found then use the placeholder image
            if ((logoImagePath == null) || (System.IO.File.Exists(logoImagePath) == false))
            {
                logoImagePath = ReportsHelper.GetPlaceholderJPG(new FilePathApp(TempDirectoryPath));
            }

            PageFooter.Load(contact, datePrinted);

            foreach (IVariableRateSummaryReportField variableRateSummaryReportField in variableRateSummaryReport.IVariableRateSummaryReportFields())
            {
                VariableRateSummaryReportXMLField Field = new VariableRateSummaryReportXMLField();
                // Every field gets its own header object, but all of them carry the same
                // slash-normalised logo path and consultant details.
                Field.Header.ConsultantLogo = logoImagePath;
                Field.Header.ConsultantLogo = Field.Header.ConsultantLogo.Replace("\\", "/");
                Field.Header.ConsultantInfoLine1 = contact.FullName;
                Field.Header.ConsultantInfoLine2 = "cell:" + contact.Cellular;
                Field.Header.Date = datePrinted;
                Field.Header.FarmName = farm.FarmName;

                var field = variableRateSummaryReportField.IField;

                Field.Landlocation = field.LandLocation;
                Field.FieldName = field.FieldName;
                Field.Acres = field.AcresNominal.ToString();
                Field.AcresGPS = field.AcresGPS.ToString();
                Field.AcresUnitHeader = AcresConverter.AcresUnitHeading(field.AcresUnit);
                Field.YieldGoalUnitHeader = AcresConverter.AcresUnitToYieldGoalUnits(field.AcresUnit);

                // Prescriptions are read once per field and used twice: to choose the current
                // planting and to filter the valid prescriptions.
                List<IVariableRatePrescription> variableRatePrescriptions = field.IVariableRatePrescriptions();

                // Picks the planting with the highest CropYear that has at least one prescription.
                // Starting at -1 lets any non-negative year win, and the strict > keeps the first
                // qualifying planting within a tied year. E.g. years 10 (with a prescription), 11
                // (none) and 12 (with one) give 12.
                int currentCropYear = -1;
                ICropPlanting currentCropPlanting = null;
                foreach (ICropPlanting cropPlanting in field.ICropPlantings())
                {
                    if (cropPlanting.CropYear > currentCropYear)
                    {
                        if (variableRatePrescriptions.Any(p => p.CropPlantingID == cropPlanting.CropPlantingID))
                        {
                            currentCropYear = cropPlanting.CropYear;
                            currentCropPlanting = cropPlanting;
                        }
                    }
                }

                // Without such a planting, the crop, zone and sub-report members keep their
                // defaults, and Zones and CropFertilityPlanSubReport stay null.
                if(currentCropPlanting != null)
                {
                    Field.CurrentCrop = currentCropPlanting.CropsAndVarietiesPlantedString();
                    Field.CurrentCropYear = currentCropPlanting.CropYear.ToString();

                    // Previous crops come from the year before the current one. At most two of
                    // those plantings are shown, in the order ICropPlantingsForYear returns them,
                    // and any further ones are ignored.
                    int lastCropYear = currentCropPlanting.CropYear - 1;
                    List<ICropPlanting> lastCropPlantingsInFields = field.ICropPlantingsForYear(lastCropYear);
                    if (lastCropPlantingsInFields.Count > 0)
                    {
                        Field.LastCrop = lastCropPlantingsInFields[0].CropsAndVarietiesPlantedString();
                        Field.LastCropYear = lastCropPlantingsInFields[0].CropYear.ToString();
                    }
                    if (lastCropPlantingsInFields.Count > 1)
                    {
                        Field.LastCrop2 = lastCropPlantingsInFields[1].CropsAndVarietiesPlantedString();
                        Field.LastCropYear2 = lastCropPlantingsInFields[1].CropYear.ToString();
                    }

                    // Only prescriptions for this planting whose NPKS totals year equals the
                    // current crop year are kept, sorted newest PrescriptionDate first.
                    IVariableRatePrescription[] validPrescriptions = variableRatePrescriptions.FindAll(delegate (IVariableRatePrescription c)
                    {
                        return (c.CropPlantingID == currentCropPlanting.CropPlantingID) && (c.NPKSTotalsCropYear == currentCropYear);
                    }).OrderByDescending(c => c.PrescriptionDate).ToArray();

                    VariableRatePrescription_Data_V1 variableRatePrescriptionData = null;
                    VariableRateLegend_Data_V1 variableRatePrescriptionLegend = null;
                    if (validPrescriptions.Length > 0)
                    {
                        // Keeps the first prescription whose data is non-null, which is the newest
                        // usable one, and loads its legend from that data's LegendColors; later
                        // prescriptions change nothing. The cast is direct, so data of another
                        // type throws rather than being skipped.
                        foreach (IVariableRatePrescription variableRatePrescription in validPrescriptions)
                        {
                            VariableRatePrescription_Data_V1 vrpData = (VariableRatePrescription_Data_V1)IVariableRatePrescription_Manager.GetPrescriptionData(variableRatePrescription);
                            if (vrpData != null)
                            {
                                if (variableRatePrescriptionData == null)
                                {
                                    variableRatePrescriptionData = vrpData;
                                    variableRatePrescriptionLegend = VariableRateLegend_Data_V1.Load(variableRatePrescriptionData.LegendColors);
                                }
                            }
                        }
                    }

                    double totalZoneAcresInVRPrescription = 0;
                    if(variableRatePrescriptionData != null)
                    {
                        // Zones are numbered from 1: list index i is zone i + 1 in the NPKS lookup
                        // and in ZoneNum. Both averages are area-weighted, summing value × zone
                        // acres and then dividing by the total acres.
                        Field.InitializeZones(variableRatePrescriptionData.NumberOfZones);
                        for (int i = 0; i < variableRatePrescriptionData.NumberOfZones; i++)
                        {
                            Field.Zones[i].NPKS = variableRateSummaryReport.IGetFieldVrZoneNpksTotal(field, currentCropPlanting.CropPlantingID, currentCropYear, i + 1, dataContext);
                            Field.Zones[i].ZoneAcres = variableRatePrescriptionData.ZoneAcres[i].ToString();
                            totalZoneAcresInVRPrescription += variableRatePrescriptionData.ZoneAcres[i];

                            Field.NPKSAverage += new SolverNutrients(Field.Zones[i].NPKS) * variableRatePrescriptionData.ZoneAcres[i];
                            Field.Zones[i].ZoneYieldGoal = variableRatePrescriptionData.YieldGoals[i];
                            // Each zone's yield × acres is rounded before it is added to the
                            // integer total. E.g. 40 on 10 acres and 50 on 30 acres sum to 1900;
                            // 1900 / 40 = 47.5, which Math.Round's default to-even rounding turns
                            // into 48.
                            Field.YieldGoalAverage += (int)System.Math.Round(variableRatePrescriptionData.YieldGoals[i] * variableRatePrescriptionData.ZoneAcres[i]);

                            // Without a legend, ZoneColor and ZoneName keep their "#FFFFFF"
                            // defaults.
                            if (variableRatePrescriptionLegend != null)
                            {
                                Field.Zones[i].ZoneColor = variableRatePrescriptionLegend.GetZoneColor(i);
                                Field.Zones[i].ZoneName = variableRatePrescriptionLegend.GetZoneName(i);
                            }
                        }
                        Field.YieldGoalAverage = (int)System.Math.Round((Field.YieldGoalAverage / totalZoneAcresInVRPrescription));
                        // Relies on SolverNutrients' own operators; NPKSAverage holds the
                        // acre-weighted sum built up in the loop above.
                        Field.NPKSAverage /= totalZoneAcresInVRPrescription;
                    }

                    // The sub-report object is always created once a current planting exists, but
                    // it is only filled when a fertility plan planting is found, scoped to this
                    // field's ID.
                    IFertilityPlanCropPlanting fertilityPlanCropPlanting = ICropPlanting_Manager.GetFertilityPlanCropPlanting(currentCropPlanting);
                    Field.CropFertilityPlanSubReport = new CropFertilityPlanReportXML();
                    if (fertilityPlanCropPlanting != null)
                    {
                        Field.CropFertilityPlanSubReport.LoadCropFertilityPlanReport(dataContext, fertilityPlanCropPlanting.IFertilityPlan, contact, field.FieldID);
                    }
                }

                Fields.Add(Field);
            }
        }

        public override string toXML()
        {
            // Serialization is delegated to the base class, given this type.
            string ret = SerializeObject(typeof(VariableRateSummaryReportXML));
            return ret;
        }
    }

    public class VariableRateSummaryReportHeader
    {
        public string ConsultantLogo;
        public string FarmName;
        public string Date;
        public string ConsultantInfoLine1;
        public string ConsultantInfoLine2;
    }

    /// <summary>
    /// Per-field record for serialization; text members default to empty strings so a field without
    /// a current crop still has values.
    /// </summary>
    public class VariableRateSummaryReportXMLField
    {
        public VariableRateSummaryReportHeader Header;
        public List<VariableRateSummaryReportXMLFieldZone> Zones;
        public string FieldName { get; set; } = "";
        public string Acres { get; set; } = "";
        public string AcresGPS { get; set; } = string.Empty;
        public string AcresUnitHeader { get; set; } = "";
        public string YieldGoalUnitHeader { get; set; } = "";
        public string Landlocation { get; set; } = string.Empty;
        public string CurrentCrop { get; set; } = string.Empty;
        public string CurrentCropYear { get; set; } = string.Empty;
        public string LastCrop { get; set; } = string.Empty;
        public string LastCropYear { get; set; } = string.Empty;
        public string LastCrop2 { get; set; } = string.Empty;
        public string LastCropYear2 { get; set; } = string.Empty;
        public RenraTec.Models.SolverNutrients NPKSAverage = new RenraTec.Models.SolverNutrients();
        public int YieldGoalAverage;

        public VariableRateSummaryReportXMLField()
        {
            Header = new VariableRateSummaryReportHeader();
        }

        /// <summary>
        /// Replaces any existing list with zoneCount zones numbered "1" upward; zero or a negative
        /// count gives an empty list.
        /// </summary>
        public void InitializeZones(int zoneCount)
        {
            Zones = new List<VariableRateSummaryReportXMLFieldZone>();
            for (int i = 0; i < zoneCount; i++)
            {
                Zones.Add(new VariableRateSummaryReportXMLFieldZone(i + 1));
            }
        }
        public CropFertilityPlanReportXML CropFertilityPlanSubReport { get; set; }
    }
    /// <summary>
    /// One zone entry; the parameterless constructor leaves ZoneNum at "1".
    /// </summary>
    public class VariableRateSummaryReportXMLFieldZone
    {
        public string ZoneNum = "1";
        public string ZoneColor = "#FFFFFF";
        public string ZoneName = "#FFFFFF";
        public string ZoneAcres = string.Empty;
        public int ZoneYieldGoal;
        public RenraTec.Models.NPKS_lbsPerAcre NPKS = new NPKS_lbsPerAcre();
        public VariableRateSummaryReportXMLFieldZone()
        {

        }
        public VariableRateSummaryReportXMLFieldZone(int zoneNum)
        {
            ZoneNum = zoneNum.ToString();
        }
    }
}
