/*
 * Builds the tissue-test sample-name report on top of GenericReport.
 * LoadTissueTestSampleNameReport must run first: it stores the data context and repositories used
 * by the private helpers, fills Header and Footer from the user's contact, and adds one farm entry
 * per selection. toXML then serializes header, footer and farms in that order. Farms is never
 * cleared, so loading twice appends the same farms again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using NLog;
using RenraTec.Reports;

namespace RenraTec.Models
{
    public class TissueTestSampleNameReportXML : RenraTec.Reports.GenericReport
    {

        public TissueTestSampleNameReportHeader Header;
        public TissueTestSampleNameReportFooter Footer;

        public List<TissueTestIDReportFarm> Farms;

        private IFarmRepository farmRepository;
        private IFieldRepository fieldRepository;

        public TissueTestSampleNameReportXML()
        {
            Farms = new List<TissueTestIDReportFarm>();
            Header = new TissueTestSampleNameReportHeader();
            Footer = new TissueTestSampleNameReportFooter();
            xslFileName = "";
            ReportName = "TissueTestSampleNameReport";
            xslIsGenerated = false;
            // Registers the stylesheet resource this report is rendered with.
            xslFileResources.Add("TissueTestSampleNameReport/TissueTestSampleNameReport.xsl");

        }

        /// <summary>
        /// Produces Report containing ReportHeader, ReportFooter, then Farms; for example, one farm
        /// with two fields gives Farms &gt; Farm &gt; Fields &gt; Field, Field.
        /// </summary>
        public override string toXML()
        {
            string xml = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>\r";
            xml += "<Report>" + "\r";

            xml += Header.toXML();
            xml += Footer.toXML();

            xml += "<Farms>";

            foreach (TissueTestIDReportFarm farm in Farms)
            {
                xml += farm.toXML();
            }
            xml += "</Farms>";

            xml += "</Report>" + "\r";

            return xml;
        }



        public void LoadTissueTestSampleNameReport(ICRDataContext dataContext, List<TissueTestSampleNameReportFarmSelection> FarmSelections, IClientDeviceUser ClientDeviceUser)
        {
            // DataContext must be set before GetTissueTestFieldAreaIDs runs, because that helper
            // reads it.
            this.DataContext = dataContext;
            farmRepository = dataContext.GetFarmRepository();
            fieldRepository = dataContext.GetFieldRepository();

            // Grab all of the report header logo, consultant info, date, etc, and store it here in Header

            var consultant = ClientDeviceUser.IContact();
            var logoRef = consultant.ILogoFileReference();
            // The logo is copied to a temporary file only when the reference exists in the
            // database; otherwise ConsultantLogo stays as it was.
            if (logoRef != null && logoRef.ExistsInDatabase)
            {
                Header.ConsultantLogo = logoRef.CopyToTemporaryFile(TempDirectoryPath);

            }
            // Any path that does not name an existing file, including an unset one, is replaced by
            // a placeholder image written to the temp directory.
            if (!System.IO.File.Exists(Header.ConsultantLogo))
                Header.ConsultantLogo = RenraTec.Reports.ReportsHelper.GetPlaceholderJPG(new FilePathApp(TempDirectoryPath));

            // Backslashes become forward slashes before the path is written into the XML.
            Header.ConsultantLogo = Header.ConsultantLogo.Replace("\\", "/");
            Footer.DatePrinted = DateTime.Now.ToLongDateString();
            Footer.ConsultantInfoLine1 = consultant.FullName;
            // The label has no space before the number, e.g. "cell:5551234".
            Footer.ConsultantInfoLine2 = "cell:" + consultant.Cellular;

            // A null selection list leaves Farms empty; entries with an empty FarmID are skipped
            // without notice.
            if (FarmSelections != null)
                foreach (var farmSel in FarmSelections)
                {
                    var farmID = farmSel.FarmID;
                    if (farmID != Guid.Empty)
                    {
                        IFarm activeFarm = farmRepository.GetByID(farmID);

                        TissueTestIDReportFarm farm = new TissueTestIDReportFarm();
                        farm.FarmName = activeFarm.FarmName;
                        // Area names that resolve to an empty ID are dropped, so ID position i
                        // matches name position i only when every earlier name resolved.
                        var tissueTestFieldAreaIDs = this.GetTissueTestFieldAreaIDs(farmSel.TissueTestFieldAreas);
                        this.SetFarmFieldAreas(farm, farmSel.TissueTestFieldAreas);

                        List<Guid> fieldIDs;
                        // AllFields overrides FieldIDs, and AllFieldsThisYearOnly is read only
                        // when AllFields is set.
                        if (farmSel.AllFields)
                        {
                            if (farmSel.AllFieldsThisYearOnly)
                                fieldIDs = this.GetFieldsForFarmForThisYear(activeFarm);
                            else fieldIDs = this.GetFieldsForFarmAllYears(activeFarm);
                        }
                        else
                            fieldIDs = farmSel.FieldIDs;

                        // Explicit FieldIDs are used as given, duplicates included; the AllFields
                        // helpers remove duplicates.
                        foreach (var fieldID in fieldIDs)
                        {
                            var field = GetField(fieldID, tissueTestFieldAreaIDs);
                            farm.Fields.Add(field);
                        }
                        Farms.Add(farm);

                    }
                }





        }

        /// <summary>
        /// Turns area names into IDs in the same order; names with no match are left out rather
        /// than kept as gaps.
        /// </summary>
        private List<Guid> GetTissueTestFieldAreaIDs(List<string> TissueTestFieldAreas)
        {
            var ret = new List<Guid>();
            foreach (var fieldStr in TissueTestFieldAreas)
            {
                var fieldID = ITissueTestFieldArea_Manager.GetTissueTestFieldAreaIDByName(DataContext, fieldStr);
                if (fieldID != Guid.Empty)
                    ret.Add(fieldID);
            }
            return ret;
        }

        /// <summary>
        /// Fills up to five sample names from the first five area IDs; further IDs are ignored, and
        /// a null or empty list leaves every sample name empty.
        /// </summary>
        private TissueTestIDReportField GetField(Guid FieldID, List<Guid> TissueTestFieldAreaIDs)
        {
            var field = new TissueTestIDReportField();
            var iField = this.fieldRepository.GetByID(FieldID);
            field.FieldName = iField.FieldName;
            if (TissueTestFieldAreaIDs != null)
            {
                if (TissueTestFieldAreaIDs.Count > 0)
                    field.SampleName1 = iField.ITissueTestSampleName(TissueTestFieldAreaIDs[0]).TissueTestSampleName;
                if (TissueTestFieldAreaIDs.Count > 1)
                    field.SampleName2 = iField.ITissueTestSampleName(TissueTestFieldAreaIDs[1]).TissueTestSampleName;
                if (TissueTestFieldAreaIDs.Count > 2)
                    field.SampleName3 = iField.ITissueTestSampleName(TissueTestFieldAreaIDs[2]).TissueTestSampleName;
                if (TissueTestFieldAreaIDs.Count > 3)
                    field.SampleName4 = iField.ITissueTestSampleName(TissueTestFieldAreaIDs[3]).TissueTestSampleName;
                if (TissueTestFieldAreaIDs.Count > 4)
                    field.SampleName5 = iField.ITissueTestSampleName(TissueTestFieldAreaIDs[4]).TissueTestSampleName;
            }

            return field;
        }

        /// <summary>
        /// Clears all five labels, then copies up to five names by position. Each known zone label
        /// is shortened to its digit only in its own slot: ["zone 1,2","zone 5,6"] gives FieldArea1
        /// "1" and FieldArea2 "zone 5,6", because "zone 5,6" is checked only in slot three.
        /// </summary>
        private void SetFarmFieldAreas(TissueTestIDReportFarm Farm, List<string> TissueTestFieldAreas)
        {
            Farm.FieldArea1 = "";
            Farm.FieldArea2 = "";
            Farm.FieldArea3 = "";
            Farm.FieldArea4 = "";
            Farm.FieldArea5 = "";

            if (TissueTestFieldAreas != null)
            {
                if (TissueTestFieldAreas.Count > 0)
                {
                    Farm.FieldArea1 = TissueTestFieldAreas[0];
                    // string.Compare without options is case- and culture-sensitive, so "Zone 1,2"
                    // is kept unchanged.
                    if (string.Compare(Farm.FieldArea1, "zone 1,2") == 0)
                        Farm.FieldArea1 = "1";
                }
                if (TissueTestFieldAreas.Count > 1)
                {
                    Farm.FieldArea2 = TissueTestFieldAreas[1];
                    if (string.Compare(Farm.FieldArea2, "zone 3,4") == 0)
                        Farm.FieldArea2 = "2";
                }
                if (TissueTestFieldAreas.Count > 2)
                {
                    Farm.FieldArea3 = TissueTestFieldAreas[2];
                    if (string.Compare(Farm.FieldArea3, "zone 5,6") == 0)
                        Farm.FieldArea3 = "3";
                }
                if (TissueTestFieldAreas.Count > 3)
                {
                    Farm.FieldArea4 = TissueTestFieldAreas[3];
                    if (string.Compare(Farm.FieldArea4, "zone 7,8") == 0)
                        Farm.FieldArea4 = "4";
                }
                if (TissueTestFieldAreas.Count > 4)
                {
                    Farm.FieldArea5 = TissueTestFieldAreas[4];
                    if (string.Compare(Farm.FieldArea5, "zone 9,10") == 0)
                        Farm.FieldArea5 = "5";
                }
            }
        }

        /// <summary>
        /// Collects distinct field IDs from the farm's planted fields, keeping first-seen order.
        /// </summary>
        private List<Guid> GetFieldsForFarmAllYears(IFarm farm)
        {
            var fieldIDs = new List<Guid>();
            var fields = farm.IFieldsPlanted(true);
            foreach (var field in fields)
            {
                if (!fieldIDs.Contains(field.FieldID))
                    fieldIDs.Add(field.FieldID);
            }
            return fieldIDs;
        }

        /// <summary>
        /// Uses the farm's most recent crop year as reported by IMostRecentCropYear, not the
        /// current date, then removes duplicates while keeping first-seen order.
        /// </summary>
        private List<Guid> GetFieldsForFarmForThisYear(IFarm farm)
        {
            var fieldIDs = new List<Guid>();
            var fields = farm.IFieldsPlanted(farm.IMostRecentCropYear(), true);
            foreach (var field in fields)
            {
                if (!fieldIDs.Contains(field.FieldID))
                    fieldIDs.Add(field.FieldID);
            }
            return fieldIDs;
        }
    }
}
