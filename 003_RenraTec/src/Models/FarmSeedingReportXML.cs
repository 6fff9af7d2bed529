using System;

#if DOTNET
#elif SILVERLIGHT
#endif

using System.IO;
using System.Collections.Generic;
using RenraTec.Reports;
using RenraTec.Helper;

namespace RenraTec.Models
{
	public class FarmSeedingReportXML : GenericReport
    {
        public FarmSeedingReportHeader Header = null;
        public FarmSeedingReportFooter Footer = null;
        public List<FarmSeedingReportFarm> Farms = null;
        private IFarmRepository farmRepository = null;

        public FarmSeedingReportXML()
        {
            Farms = new List<FarmSeedingReportFarm>();
            Header = new FarmSeedingReportHeader();
            Footer = new FarmSeedingReportFooter();

            xslFileName = "";
            ReportName = "FarmSeedingReport";

            this.xslIsGenerated = false;

            this.xslFileResources.Add("FarmSeedingReport/FarmSeedingReport.xsl");
        }

        public override string toXML()
        {
            string xml = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>\r";
            xml += "<Report>\r";

            xml += this.Header.toXML();
            xml += this.Footer.toXML();

            xml += "<Farms>";
            foreach (FarmSeedingReportFarm Farm in Farms)
            {
                xml += Farm.toXML();
            }
            xml += "</Farms>";

            xml += "</Report>\r";
            return xml;
        }

        public void LoadReport(ICRDataContext dataContext, List<IFarm> farmSelections, int cropYear, IClientDeviceUser clientDeviceUser, bool showNotes)
        {
            // Set the data context
            this.DataContext = dataContext;

            farmRepository = dataContext.GetFarmRepository();

            // Header Stuff First

            // Logo
            IContact contact = clientDeviceUser.IContact();

            var logoFileReference = contact.ILogoFileReference();
            if (logoFileReference != null && logoFileReference.ExistsInDatabase == true)
            {
                Header.ConsultantLogo = logoFileReference.CopyToTemporaryFile(TempDirectoryPath);
            }
            if (File.Exists(Header.ConsultantLogo) == false)
            {
                Header.ConsultantLogo = ReportsHelper.GetPlaceholderJPG(new FilePathApp(TempDirectoryPath));
            }
            Header.ConsultantLogo = Header.ConsultantLogo.Replace("\\", "/");

            // Footer Stuff Second

            // Date Printed
            Footer.DatePrinted = DateTime.Now.ToLongDateString();
            // Print Names
            Footer.ConsultantInfoLine1 = contact.FullName;
            Footer.ConsultantInfoLine2 = "cell:" + contact.Cellular;


            if (farmSelections != null)
            {
                foreach (var farm in farmSelections)
                {
                    if (farm.FarmID != Guid.Empty)
                    {
                        FarmSeedingReportFarm xmlFarm = new FarmSeedingReportFarm();
                        xmlFarm.FarmName = farm.FarmName;

                        foreach (var cropPlanting in farm.IGetCropPlantingsForCropYear(cropYear))
                        {
                            List<string> changesList = new List<string>();

                            FarmSeedingReportField xmlField = new FarmSeedingReportField();
                            xmlField.AcresNominal = cropPlanting.Acres.ToString("0.##");
                            xmlField.FieldName = cropPlanting.IField.FieldName;
                            xmlField.Crop = cropPlanting.CropsAndVarietiesPlantedString();

                            // Get the "seeded status of the field"
                            string seededStatus = "";
                            string printableDate = "";
                            if (cropPlanting.SeedingPercentComplete == 100)
                            {
                                seededStatus = "Seeded";
                            }
                            else if (cropPlanting.SeedingPercentComplete > 0)
                            {
                                seededStatus = "Partly Seeded";
                            }

                            List<RenraTec.Helper.DateRange> dateRangesList = new List<RenraTec.Helper.DateRange>();

                            // Get the seeding date range
                            foreach (var workOrder in cropPlanting.IFieldWorkOrdersWithSeeding())
                            {
                                // Get the job changes
                                if (workOrder.CompletedWithChanges)
                                {
                                    var jobChanges = workOrder.IGetChangesList();
                                    foreach (var change in jobChanges)
                                    {
                                        changesList.Add(change);
                                    }
                                }

                                // Get the date ranges in the loop
                                foreach (var fieldOperation in workOrder.IFieldOperations())
                                {
                                    DateRange dateRange = new DateRange();
                                    dateRange.StartDate = fieldOperation.StartTimeStamp;
                                    dateRange.EndDate = fieldOperation.EndTimeStamp;

                                    dateRangesList.Add(dateRange);

                                    // Get the Seeding Notes in the loop
                                    if ((showNotes == true) && (fieldOperation.Notes != ""))
                                    {
                                        FarmSeedingReportSeedingNote xmlSeedingNote = new FarmSeedingReportSeedingNote();
                                        xmlSeedingNote.NoteAuthor = fieldOperation.IFarmContact.IContact.FullName;
                                        xmlSeedingNote.NoteDate = IFarm_Manager.ToFarmLocalTime(fieldOperation.StartTimeStamp, farm).ToString("MMM d");
                                        xmlSeedingNote.NoteText = fieldOperation.Notes;

                                        xmlField.SeedingNotes.Add(xmlSeedingNote);
                                    }
                                }
                            }

                            // Add the job changes to the xmlField
                            if (showNotes == true)
                            {
                                foreach (var change in changesList)
                                {
                                    FarmSeedingReportJobChange xmlJobChange = new FarmSeedingReportJobChange();
                                    xmlJobChange.ChangeString = change;
                                    xmlField.JobChanges.Add(xmlJobChange);
                                }
                            }

                            printableDate = RenraTec.Helper.DateRangeHelper.DateRangesToDateString(dateRangesList, farm);

                            // Set the properties
                            xmlField.SeededStatus = seededStatus;
                            xmlField.SeededDate = printableDate;
                            // Add the field
                            xmlFarm.Fields.Add(xmlField);
                        }

                        // Add farm to the list
                        Farms.Add(xmlFarm);
                    }
                }
            }
        }
    }


    public class FarmSeedingReportFarm
    {
        public string FarmName = "";
        public List<FarmSeedingReportField> Fields = null;

        public FarmSeedingReportFarm()
        {
            Fields = new List<FarmSeedingReportField>();
        }

        public string toXML()
        {
            string xml = "<Farm>\r";
            xml += "<FarmName>" + ReportsHelper.CleanXML(FarmName) + "</FarmName>";
            xml += "<Fields>";
            foreach (FarmSeedingReportField Field in Fields)
            {
                xml += Field.toXML();
            }
            xml += "</Fields>\r";
            xml += "</Farm>\r";
            return xml;
        }
    }

    public class FarmSeedingReportField
    {
        // Field Info
        public string FieldName = "";
        public string AcresNominal = "";
        public string SeededStatus = "";
        public string SeededDate = "";

        // Crop Details
        public string Crop = "";

        // Notes
        public List<FarmSeedingReportSeedingNote> SeedingNotes = new List<FarmSeedingReportSeedingNote>();

        // Alterations
        public List<FarmSeedingReportJobChange> JobChanges = new List<FarmSeedingReportJobChange>();

        public string toXML()
        {
            string xml = "<Field\r>";
            // NAME
            xml += "<FieldName>\r" + ReportsHelper.CleanXML(FieldName) + "</FieldName>\r";
            // Crop
            xml += "<Crop>\r" + ReportsHelper.CleanXML(Crop) + "</Crop>\r";
            // Acres Nominal
            xml += "<AcresNominal>\r" + ReportsHelper.CleanXML(AcresNominal) + "</AcresNominal>\r";
            // Seeded Status
            xml += "<SeededStatus>\r" + ReportsHelper.CleanXML(SeededStatus) + "</SeededStatus>\r";
            // Seeded Date
            xml += "<SeededDate>\r" + ReportsHelper.CleanXML(SeededDate) + "</SeededDate>\r";
            // Seeding Notes
            if (SeedingNotes.Count > 0)
            {
                xml += "<SeedingNotes>";
                foreach (FarmSeedingReportSeedingNote SeedingNote in SeedingNotes)
                {
                    xml += SeedingNote.toXML();
                }
                xml += "</SeedingNotes>\r";
            }
            // Job Changes
            if (JobChanges.Count > 0)
            {
                xml += "<JobChanges>";
                foreach (FarmSeedingReportJobChange JobChange in JobChanges)
                {
                    xml += JobChange.toXML();
                }
                xml += "</JobChanges>\r";
            }

            xml += "</Field>\r";
            return xml;
        }
    }

    public class FarmSeedingReportSeedingNote
    {
        public string NoteAuthor = "";
        public string NoteText = "";
        public string NoteDate = "";
        public string toXML()
        {
            string xml = "<SeedingNote\r>";
            xml += "<NoteAuthor>\r" + ReportsHelper.CleanXML(NoteAuthor) + "</NoteAuthor>\r";
            xml += "<NoteText>" + ReportsHelper.CleanXML(NoteText) + "</NoteText>\r";
            xml += "<NoteDate>\r" + ReportsHelper.CleanXML(NoteDate) + "</NoteDate>\r";
            xml += "</SeedingNote>\r";
            return xml;
        }
    }

    public class FarmSeedingReportJobChange
    {
        public string ChangeString = "";
        public string toXML()
        {
            string xml = "<JobChange\r>";
            xml += "<ChangeString>\r" + ReportsHelper.CleanXML(ChangeString) + "</ChangeString>\r";
            xml += "</JobChange>\r";
            return xml;
        }
    }

    public class FarmSeedingReportHeader
    {
        public string FarmName;
        public string FieldName;
        public string ConsultantLogo;

        public string toXML()
        {
            string xml = "<ReportHeader\r>";
            xml += "<FarmName>\r" + ReportsHelper.CleanXML(FarmName) + "</FarmName>\r";
            xml += "<FieldName>\r" + ReportsHelper.CleanXML(FieldName) + "</FieldName>\r";
            xml += "<ConsultantLogo>\r" + ConsultantLogo + "</ConsultantLogo>\r";
            xml += "</ReportHeader>\r";
            return xml;
        }
    }

    public class FarmSeedingReportFooter
    {
        public string ConsultantInfoLine1;
        public string ConsultantInfoLine2;
        public string DatePrinted;

        public string toXML()
        {
            string xml = "<ReportFooter\r>";
            xml += "<DatePrinted>\r" + DatePrinted + "</DatePrinted>\r";
            xml += "<ConsultantInfoLine1>\r" + ReportsHelper.CleanXML(ConsultantInfoLine1) + "</ConsultantInfoLine1>\r";
            xml += "<ConsultantInfoLine2>\r" + ReportsHelper.CleanXML(ConsultantInfoLine2) + "</ConsultantInfoLine2>\r";
            xml += "</ReportFooter>\r";
            return xml;
        }
    }
}
