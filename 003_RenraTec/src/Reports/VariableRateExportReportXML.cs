/*
 * Builds the XML data for a report that lists, for each crop planting of a farm, who last exported
 * each kind of variable-rate prescription and when. LoadReport fills a page header and footer with
 * the consultant's logo, name, cell number and the print date. It then turns each planting into a
 * row holding the newest export of five prescription types. toXML must run after LoadReport, since
 * the header and footer are only created there; it writes the header, the crop year, the rows and
 * the footer in that order.
 */
using RenraTec.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraTec.Reports
{
    public class VariableRateExportReportXML : GenericReport
    {
        public VariableRateExportReportHeader Header = null;
        public VariableRateExportReportFooter Footer = null;
        /// <summary>
        /// Initialised at declaration and appended to by LoadReport, one row per crop planting in
        /// input order; a second LoadReport call adds further rows.
        /// </summary>
        public List<VariableRateExportReportCropPlanting> CropPlantingRows = new List<VariableRateExportReportCropPlanting>();
        /// <summary>
        /// Holds the crop year as text and is written without CleanXML, since it is built from an
        /// int.
        /// </summary>
        string CropYearString = "";

        public VariableRateExportReportXML()
        {
            xslFileName = "";
            ReportName = "VRExports";
            xslIsGenerated = false;
			xslFileResources.Add("VariableRateExportReport/VariableRateExportReport.xsl");
        }

        public void LoadReport(ICRDataContext dataContext, IFarm farm, List<ICropPlanting> cropPlantings, int CropYear, IClientDeviceUser clientDeviceUser)
        {
            this.DataContext = dataContext;
            // Taken once so that the header Date and the footer ReportDate show the same
            // current-culture long date.
            var s = "" + (System.DateTime.Now.ToLongDateString());
            this.CropYearString = CropYear.ToString() + "";

            // Header and footer are created here rather than in the constructor, so LoadReport
            // must run before toXML, which dereferences both.
            Header = new VariableRateExportReportHeader();
            Footer = new VariableRateExportReportFooter();

            IContact consultant = clientDeviceUser.IContact();
            IFileReference fr = consultant.ILogoFileReference();
            if (fr != null && fr.ExistsInDatabase)
            {
                Header.ConsultantLogo = fr.CopyToTemporaryFile(this.TempDirectoryPath);
            }
            // Header.ConsultantLogo is null on a new header when no stored logo was copied;
            // File.Exists(null) is false, so the placeholder JPG is used, and either result is
            // then converted to forward slashes.
            if (!System.IO.File.Exists(Header.ConsultantLogo))
            {
                Header.ConsultantLogo = ReportsHelper.GetPlaceholderJPG(new FilePathApp(this.TempDirectoryPath));
            }
            Header.ConsultantLogo = Header.ConsultantLogo.Replace(@"\", "/");
            Header.ConsultantInfoLine1 = consultant.FullName;
            Header.ConsultantInfoLine2 = "cell:" + consultant.Cellular;
            Header.Date = s;
            Header.FarmName = farm.FarmName;

            Footer.ReportDate = s;
            Footer.ConsultantInfoLine1 = consultant.FullName;
            Footer.ConsultantInfoLine2 = "cell:" + consultant.Cellular;

            foreach (ICropPlanting cropPlanting in cropPlantings)
            {
                VariableRateExportReportCropPlanting row = new VariableRateExportReportCropPlanting();
                row.FieldName = cropPlanting.IField.FieldName;
                row.CurrentCrop = cropPlanting.CropsAndVarietiesPlantedString();



                // Each planting's exports are split into five lists by exact, case-sensitive
                // PrescriptionType match; exports with any other type are ignored.
                List<IVariableRatePrescriptionExport> vrx = cropPlanting.IVariableRatePrescriptionExports();

                // Sorting newest first makes [0] the latest export; OrderByDescending is stable,
                // so exports with equal ticks keep their original order and the first of them
                // wins.
                List<IVariableRatePrescriptionExport> anhydrous = vrx.Where(t => t.PrescriptionType == "Anhydrous").OrderByDescending(o => o.ExportTimeStampTicks).ToList();
                List<IVariableRatePrescriptionExport> drill = vrx.Where(t => t.PrescriptionType == "Drill").OrderByDescending(o => o.ExportTimeStampTicks).ToList();
                List<IVariableRatePrescriptionExport> floater = vrx.Where(t => t.PrescriptionType == "Floater").OrderByDescending(o => o.ExportTimeStampTicks).ToList();
                List<IVariableRatePrescriptionExport> planter = vrx.Where(t => t.PrescriptionType == "Planter").OrderByDescending(o => o.ExportTimeStampTicks).ToList();
                List<IVariableRatePrescriptionExport> sprayer = vrx.Where(t => t.PrescriptionType == "Sprayer").OrderByDescending(o => o.ExportTimeStampTicks).ToList();

                if (anhydrous.Count > 0)
                {
                    IVariableRatePrescriptionExport varx = anhydrous[0];
                    // Without a farm contact, both N fields are left untouched even when an export
                    // exists; older exports of the same type are not tried.
                    IFarmContact fc = varx.IFarmContact;
                    if (fc != null)
                    {
                        // The ticks are treated as UTC and converted to local time; yyyyMMMd
                        // writes the four-digit year, the culture's abbreviated month name and the
                        // day without padding, with no separators.
                        DateTime time = new DateTime(varx.ExportTimeStampTicks, DateTimeKind.Utc);
                        // A space is appended after the contact's name. The drill, floater,
                        // planter and sprayer blocks below repeat these steps for their own
                        // fields.
                        row.N_Desc = IContact_Manager.FirstNameAndInitial(fc.IContact) + " ";
                        row.N_Desc_Date = String.Format("{0}", time.ToLocalTime().ToString("yyyyMMMd"));
                    }
                }

                if (drill.Count > 0)
                {
                    IVariableRatePrescriptionExport varx = drill[0];
                    IFarmContact fc = varx.IFarmContact;
                    if (fc != null)
                    {
                        DateTime time = new DateTime(varx.ExportTimeStampTicks, DateTimeKind.Utc);
                        row.D_Desc = IContact_Manager.FirstNameAndInitial(fc.IContact) + " ";
                        row.D_Desc_Date = String.Format("{0}", time.ToLocalTime().ToString("yyyyMMMd"));
                    }
                }

                if (floater.Count > 0)
                {
                    IVariableRatePrescriptionExport varx = floater[0];
                    IFarmContact fc = varx.IFarmContact;
                    if (fc != null)
                    {
                        DateTime time = new DateTime(varx.ExportTimeStampTicks, DateTimeKind.Utc);
                        row.F_Desc = IContact_Manager.FirstNameAndInitial(fc.IContact) + " ";
                        row.F_Desc_Date = String.Format("{0}", time.ToLocalTime().ToString("yyyyMMMd"));
                    }
                }

                if (planter.Count > 0)
                {
                    IVariableRatePrescriptionExport varx = planter[0];
                    IFarmContact fc = varx.IFarmContact;
                    if (fc != null)
                    {
                        DateTime time = new DateTime(varx.ExportTimeStampTicks, DateTimeKind.Utc);
                        row.Planter_Desc = IContact_Manager.FirstNameAndInitial(fc.IContact) + " ";
                        row.Planter_Desc_Date = String.Format("{0}", time.ToLocalTime().ToString("yyyyMMMd"));
                    }
                }


                if (sprayer.Count > 0)
                {
                    IVariableRatePrescriptionExport varx = sprayer[0];
                    IFarmContact fc = varx.IFarmContact;
                    if (fc != null)
                    {
                        DateTime time = new DateTime(varx.ExportTimeStampTicks, DateTimeKind.Utc);
                        row.Sprayer_Desc = IContact_Manager.FirstNameAndInitial(fc.IContact) + " ";
                        row.Sprayer_Desc_Date = String.Format("{0}", time.ToLocalTime().ToString("yyyyMMMd"));
                    }
                }

                CropPlantingRows.Add(row);
            }

        }

        /// <summary>
        /// The CropYear element sits between the page header and the plantings, and the footer
        /// comes last. This order differs from the sybebex map reports.
        /// </summary>
        public override string toXML()
        {
            string str = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>\r";
            str += "<Report>\r";
            str += Header.toXML();
            str += "<CropYear>" + this.CropYearString + "</CropYear>\r";
            str += "<CropPlantings>\r";

            foreach (VariableRateExportReportCropPlanting cropPlanting in CropPlantingRows)
            {
                str += cropPlanting.toXML();
            }

            str += "</CropPlantings>\r";
            str += Footer.toXML();
            str += "</Report>\r";
            return str;
        }



    }

    /// <summary>
    /// Filled entirely by LoadReport; the empty constructor leaves every field null.
    /// </summary>
    public class VariableRateExportReportHeader
    {
        public string ConsultantLogo;
        public string FarmName;
        public string Date;
        public string ConsultantInfoLine1;
        public string ConsultantInfoLine2;

        public VariableRateExportReportHeader()
        {

        }
        /// <summary>
        /// Child elements are tab-indented; the logo path and date are written as given, while the
        /// farm name and consultant lines go through CleanXML.
        /// </summary>
        public string toXML()
        {

            string xml = "<PageHeader>\r";
            xml += "\t<ConsultantLogo>" + this.ConsultantLogo + "</ConsultantLogo>\r";
            xml += "\t<FarmName>" + ReportsHelper.CleanXML(this.FarmName) + "</FarmName>\r";
            xml += "\t<Date>" + this.Date + "</Date>\r";
            xml += "\t<ConsultantInfoLine1>" + ReportsHelper.CleanXML(this.ConsultantInfoLine1) + "</ConsultantInfoLine1>\r";
            xml += "\t<ConsultantInfoLine2>" + ReportsHelper.CleanXML(this.ConsultantInfoLine2) + "</ConsultantInfoLine2>\r";

            xml += "</PageHeader>\r";

            return xml;

        }

    }

}
