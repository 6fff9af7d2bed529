/*
 * Builds the XML data for a field scouting report. One header and footer, built from the farm and
 * the consultant contact, precede an entry per scouted field. LoadReport fills the header and
 * footer and chooses the stylesheet by report type. It loads a FieldReportField per report field
 * and then sorts the list by field or by scouting date. toXML writes the header, footer and each
 * field's fragment in that sorted order under one Report root.
 */
using RenraTec.Models;
using System;
using System.Collections.Generic;
using System.IO;

namespace RenraTec.Reports
{
    public class FieldScoutingReportXML : GenericReport
    {
        /// <summary>
        /// Created once for the whole report, not per field, so toXML writes them a single time
        /// ahead of all field entries.
        /// </summary>
        public FieldScoutingReportHeader Header = new FieldScoutingReportHeader();
        public FieldScoutingReportFooter Footer = new FieldScoutingReportFooter();

        private List<FieldReportField> Fields;

        RenraTec.Models.FieldScoutingReportType fieldScoutingReportType;
        private bool includeNotes;

        public FieldScoutingReportXML()
        {
            Fields = new List<FieldReportField>();
            ReportName = "FieldScoutReport";
            xslFileName = "";
            xslIsGenerated = false;
        }

        public override string toXML()
        {
            string outString = "";
            outString = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>" + (char)13;
            outString += "<Report>" + (char)13;
            outString += Header.toXML();
            outString += Footer.toXML();

            foreach (FieldReportField Field in this.Fields)
            {
                outString += Field.toXML();           
            }
            outString += "</Report>" + (char)13;
            return outString;
        }

        /// <summary>
        /// Loads the scouting report: header and footer with the consultant's details, then one entry per field, sorted by field or by date scouted
        /// </summary>
        public void LoadReport(RenraTec.Models.ICRDataContext dataContext, RenraTec.Models.IFieldScoutingReport fieldScoutingReport, RenraTec.Models.IClientDeviceUser clientDeviceUser, bool includeNotes, RenraTec.Models.FieldScoutingReportType fieldScoutingReportType, string sortMode = "Sort by Field")
        {
            this.DataContext = dataContext;
            this.includeNotes = includeNotes;

            IFarm farm = fieldScoutingReport.IFarm;

            this.Header.FarmName = farm.FarmName;

            this.fieldScoutingReportType = fieldScoutingReportType;
            // The stylesheet depends on the report type: the ByField type uses the first
            // stylesheet, and any other type uses the second. LoadReport must run before
            // rendering, since the list is empty until then.
            if (this.fieldScoutingReportType == RenraTec.Models.FieldScoutingReportType.ByField)
            {
                xslFileResources.Add("FieldScoutingReport/FieldScoutingReport.xsl");
            }
            else
            {
                xslFileResources.Add("FieldScoutingReport/FieldScoutingReport2.xsl");
            }

            //consultant logo
            IContact consultant = clientDeviceUser.IContact();

            IFileReference consultantlogofilereference = consultant.ILogoFileReference();
            if ((consultantlogofilereference != null) && (consultantlogofilereference.ExistsInDatabase))
            {
                this.Header.ConsultantLogo =  consultantlogofilereference.CopyToTemporaryFile(this.TempDirectoryPath);
            }


            // A null or missing logo path falls back to a placeholder image in the temporary
            // directory.
            if (!File.Exists(this.Header.ConsultantLogo))
            {
                this.Header.ConsultantLogo = ReportsHelper.GetPlaceholderJPG(new FilePathApp(this.TempDirectoryPath)); 
            }

            this.Header.ConsultantLogo = this.Header.ConsultantLogo.Replace(@"\", @"/");

            this.Footer.DatePrinted = System.DateTime.Now.ToLongDateString();                                               
            this.Footer.ConsultantInfoLine1 = consultant.FullName;
            this.Footer.ConsultantInfoLine2 = "cell:" + consultant.Cellular;

            //get the scouting report data, add fields to the report.
            foreach (IFieldScoutingReportField fieldscoutingreportfield in fieldScoutingReport.IFieldScoutingReportFields())
            {
                FieldReportField Field = new FieldReportField();
                // Each field receives the report's includeNotes flag and temporary directory, so
                // every field is loaded with the same settings.
                Field.Load(dataContext, fieldScoutingReport, farm, fieldscoutingreportfield, clientDeviceUser, this.includeNotes, this.TempDirectoryPath); //this will load the scouting reports, history, varaieties and notes.
                this.Fields.Add(Field);
            }




            // The match is exact and case-sensitive: any other sortMode value, including a
            // misspelling, sorts by date. Sorting runs after all fields are loaded.
            if (sortMode == "Sort by Field")
            {
                this.Fields.Sort(); // FieldName

            }
            else // sort by Date
            {
                // Sorts oldest scouting date first. List.Sort is not stable, so fields with equal
                // dates may appear in any order.
                var date1compare = Comparer<FieldReportField>.Create((object1, object2) => object1.DateScoutedDateTime.CompareTo(object2.DateScoutedDateTime)); // DateScoutDateTime
                this.Fields.Sort(date1compare);
            }





        }

    }

}
