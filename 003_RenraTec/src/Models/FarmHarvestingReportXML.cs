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
	public class FarmHarvestingReportXML : GenericReport
    {
        public FarmHarvestingReportHeader Header = null;
        public FarmHarvestingReportFooter Footer = null;
        public List<FarmHarvestingReportFarm> Farms = null;

        public FarmHarvestingReportXML()
        {
            Farms = new List<FarmHarvestingReportFarm>();
            Header = new FarmHarvestingReportHeader();
            Footer = new FarmHarvestingReportFooter();

            xslFileName = "";
            ReportName = "FarmHarvestingReport";

            this.xslIsGenerated = false;

            this.xslFileResources.Add("FarmHarvestingReport/FarmHarvestingReport.xsl");
        }

        public override string toXML()
        {
            string xml = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>\r";
            xml += "<Report>\r";

            xml += this.Header.toXML();
            xml += this.Footer.toXML();

            xml += "<Farms>";
            foreach (FarmHarvestingReportFarm Farm in Farms)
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
            Header.ConsultantLogo = Header.ConsultantLogo.Replace("\\","/");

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
                        FarmHarvestingReportFarm xmlFarm = new FarmHarvestingReportFarm();
                        xmlFarm.FarmName = farm.FarmName;

                        foreach (var cropPlanting in farm.IGetCropPlantingsForCropYear(cropYear))
                        {
                            List<string> changesList = new List<string>();

                            FarmHarvestingReportField xmlField = new FarmHarvestingReportField();
                            xmlField.AcresNominal = cropPlanting.Acres.ToString("0.##");
                            xmlField.FieldName = cropPlanting.IField.FieldName;
                            xmlField.Crop = cropPlanting.CropsAndVarietiesPlantedString();

                            // Get the "harvested status of the field"
                            string harvestedStatus = "";
                            string printableDate = "";
                            if (cropPlanting.HarvestPercentComplete == 100)
                            {
                                harvestedStatus = "Harvested";
                            }
                            else if (cropPlanting.HarvestPercentComplete > 0)
                            {
                                harvestedStatus = "Partly Harvested";
                            }

                            List<RenraTec.Helper.DateRange> dateRangesList = new List<RenraTec.Helper.DateRange>();

                            // Get the harvesting date range
                            foreach (var workOrder in cropPlanting.IFieldWorkOrdersWithHarvesting())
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

                                    // Get the harvesting Notes in the loop
                                    if ((showNotes == true) && (fieldOperation.Notes != ""))
                                    {
                                        FarmHarvestingReportHarvestingNote xmlHarvestingNote = new FarmHarvestingReportHarvestingNote();
                                        xmlHarvestingNote.NoteAuthor = fieldOperation.IFarmContact.IContact.FullName;
                                        xmlHarvestingNote.NoteDate = IFarm_Manager.ToFarmLocalTime(fieldOperation.StartTimeStamp, farm).ToString("MMM d");
                                        xmlHarvestingNote.NoteText = fieldOperation.Notes;
                                        
                                        xmlField.HarvestingNotes.Add(xmlHarvestingNote);
                                    }
                                }
                            }

                            // Add the job changes to the xmlField
                            if (showNotes == true)
                            {
                                foreach (var change in changesList)
                                {
                                    FarmHarvestingReportJobChange xmlJobChange = new FarmHarvestingReportJobChange();
                                    xmlJobChange.ChangeString = change;
                                    xmlField.JobChanges.Add(xmlJobChange);
                                }
                            }

                            printableDate = RenraTec.Helper.DateRangeHelper.DateRangesToDateString(dateRangesList, farm);

                            // Set the properties
                            xmlField.HarvestedStatus = harvestedStatus;
                            xmlField.HarvestedDate = printableDate;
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


    public class FarmHarvestingReportFarm
    {
        public string FarmName = "";
        public List<FarmHarvestingReportField> Fields = null;

        public FarmHarvestingReportFarm()
        {
            Fields = new List<FarmHarvestingReportField>();
        }

        public string toXML()
        {
            string xml = "<Farm>\r";
            xml += "<FarmName>" + ReportsHelper.CleanXML(FarmName) + "</FarmName>";
            xml += "<Fields>";
            foreach (FarmHarvestingReportField Field in Fields)
            {
                xml += Field.toXML();
            }
            xml += "</Fields>\r";
            xml += "</Farm>\r";
            return xml;
        }
    }

    public class FarmHarvestingReportField
    {
        // Field Info
        public string FieldName = "";
        public string AcresNominal = "";
        public string HarvestedStatus = "";
        public string HarvestedDate = "";

        // Crop Details
        public string Crop = "";

        // Notes
        public List<FarmHarvestingReportHarvestingNote> HarvestingNotes = new List<FarmHarvestingReportHarvestingNote>();

        // Alterations
        public List<FarmHarvestingReportJobChange> JobChanges = new List<FarmHarvestingReportJobChange>();

        public string toXML()
        {
            string xml = "<Field\r>";
            // NAME
            xml += "<FieldName>\r" + ReportsHelper.CleanXML(FieldName) + "</FieldName>\r";
            // Crop
            xml += "<Crop>\r" + ReportsHelper.CleanXML(Crop) + "</Crop>\r";
            // Acres Nominal
            xml += "<AcresNominal>\r" + ReportsHelper.CleanXML(AcresNominal) + "</AcresNominal>\r";
            // Harvested Status
            xml += "<HarvestedStatus>\r" + ReportsHelper.CleanXML(HarvestedStatus) + "</HarvestedStatus>\r";
            // Harvested Date
            xml += "<HarvestedDate>\r" + ReportsHelper.CleanXML(HarvestedDate) + "</HarvestedDate>\r";
            // Harvest Notes
            if (HarvestingNotes.Count > 0)
            {
                xml += "<HarvestingNotes>";
                foreach (FarmHarvestingReportHarvestingNote HarvestingNote in HarvestingNotes)
                {
                    xml += HarvestingNote.toXML();
                }
                xml += "</HarvestingNotes>\r";
            }
            // Job Changes
            if (JobChanges.Count > 0)
            {
                xml += "<JobChanges>";
                foreach (FarmHarvestingReportJobChange JobChange in JobChanges)
                {
                    xml += JobChange.toXML();
                }
                xml += "</JobChanges>\r";
            }

            xml += "</Field>\r";
            return xml;
        }
    }

    public class FarmHarvestingReportHarvestingNote
    {
        public string NoteAuthor = "";
        public string NoteText = "";
        public string NoteDate = "";
        public string toXML()
        {
            string xml = "<HarvestingNote\r>";
            xml += "<NoteAuthor>\r" + ReportsHelper.CleanXML(NoteAuthor) + "</NoteAuthor>\r";
            xml += "<NoteText>" + ReportsHelper.CleanXML(NoteText) + "</NoteText>\r";
            xml += "<NoteDate>\r" + ReportsHelper.CleanXML(NoteDate) + "</NoteDate>\r";
            xml += "</HarvestingNote>\r";
            return xml;
        }
    }

    public class FarmHarvestingReportJobChange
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

    public class FarmHarvestingReportHeader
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

    public class FarmHarvestingReportFooter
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
