/*
 * Builds the XML data for a field map report, with one page per field map. LoadFieldMapReport
 * creates a FieldMapPage for each map, and the page constructor does all the loading. It copies
 * the consultant logo and the map image to the temporary directory, or falls back to placeholders.
 * It reads the field's acreage and location, chooses the farm name, and splits the map notes into
 * up to six comment lines. toXML then joins each page's fragment, with its header and footer,
 * under one Report root.
 */
using RenraTec.Models;
using System;
using System.Collections.Generic;
using System.IO;
using RenraTec.Helper;

namespace RenraTec.Reports
{
    public class FieldMapReportXML : GenericReport
    {


        List<FieldMapPage> FieldMapPageList;

        public FieldMapReportXML()
        {
            FieldMapPageList = new List<FieldMapPage>();
            // Both a file name and a resource path are set for this report's stylesheet.
            xslFileName = "FieldMapReport.xsl";
            ReportName = "FieldMapReport";
            xslIsGenerated = false;
            xslFileResources.Add("FieldMapReport/FieldMapReport.xsl");
        }


        /// <summary>
        /// Pages are written in the order of the fieldMaps list; with none, the result is an empty
        /// Report element.
        /// </summary>
        public override string toXML()
        {
            string outString = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>"+ (char)13;
            outString += "<Report>" + (char)13;
            foreach(FieldMapPage fieldmappage in this.FieldMapPageList)
            {
                outString += fieldmappage.toXML();
            }      
            outString += "</Report>"+ (char)13;
            return outString;
        }


        /// <summary>
        /// Must run before toXML, which only reads FieldMapPageList. TempDirectoryPath is read here
        /// and passed to each page, so it must already be set.
        /// </summary>
        public void LoadFieldMapReport(ICRDataContext dataContext, IFarm currentFarm, List<IFieldMap> fieldMaps, IClientDeviceUser clientDeviceUser)
        {
            this.DataContext = dataContext;

            foreach (IFieldMap f1 in fieldMaps){
                FieldMapPage fieldmappage = new FieldMapPage(dataContext, currentFarm, f1, clientDeviceUser, TempDirectoryPath);
                FieldMapPageList.Add(fieldmappage);
            }


        }

    }

    public class FieldMapPage
    {
        ICRDataContext dataContext;


        public FieldMapReportPageHeader Header ;
 
        public FieldMapReportPageFooter Footer;

 
        public string FieldMapNotes;
        public string FieldMapPath;
        public string FieldName;
        public string AcresUnitHeading = "";

        public string Acres;
        public string AcresGPS;

        public string LandLocation;

        public string CommentsLine1 = "";
        public string CommentsLine2 = "";
        public string CommentsLine3 = "";
        public string CommentsLine4 = "";
        public string CommentsLine5 = "";
        public string CommentsLine6 = "";

        string tempDirectoryPath = "";
        /// <summary>
        /// The whole page is filled here, so the object is ready for toXML as soon as it is
        /// constructed. clientDeviceUser must have a contact, and fieldmap must have a field and
        /// non-null notes, because each is used without a null check.
        /// </summary>
        public FieldMapPage(ICRDataContext dataContext, IFarm currentFarm, IFieldMap fieldmap, IClientDeviceUser clientDeviceUser, string tempDirectoryPath)
        {
            this.dataContext = dataContext;
            this.tempDirectoryPath = tempDirectoryPath;

            Header = new FieldMapReportPageHeader();
            Footer = new FieldMapReportPageFooter();

            IContact contact = clientDeviceUser.IContact();

            IFileReference consultantlogofilereference = contact.ILogoFileReference();
            if ((consultantlogofilereference != null) && (consultantlogofilereference.ExistsInDatabase))
            {
                this.Header.ConsultantLogo = consultantlogofilereference.CopyToTemporaryFile(tempDirectoryPath);
            }

            // File.Exists returns false for a null path, so both a missing logo reference and a
            // failed copy lead to the placeholder.
            if (!File.Exists(this.Header.ConsultantLogo))
            {
                this.Header.ConsultantLogo = ReportsHelper.GetPlaceholderJPG(new FilePathApp(tempDirectoryPath)); 
            }

            // Forward slashes let the path be used as a URI-style path in the XML.
            this.Header.ConsultantLogo = this.Header.ConsultantLogo.Replace(@"\", @"/");

            this.Footer.DatePrinted = System.DateTime.Now.ToLongDateString();                                               
            this.Footer.ConsultantInfoLine1 =  contact.FullName;
            this.Footer.ConsultantInfoLine2 = "cell:" + contact.Cellular;

            IField field = fieldmap.IField;

            this.Header.FieldName = field.FieldName;
            this.Acres = field.AcresNominal.ToString();
            this.AcresGPS = field.AcresGPS.ToString();
            this.AcresUnitHeading = Helper.AcresConverter.AcresUnitHeading(field.AcresUnit);
            this.LandLocation = field.LandLocation;

            //use the farm of the first planting, otherwise the current farm
            IFarm farm = currentFarm;

            List<ICropPlanting> plantings = field.ICropPlantings();

            // The farm of the field's first planting wins over currentFarm. For example, a field
            // with plantings under another farm shows that farm's name, not the current one's.
            if (plantings.Count > 0)
            {
                farm = plantings[0].IFarm;
            }

            this.Header.FarmName = farm.FarmName;

            IFileReference FieldMapFileReference = fieldmap.IFileReference;
            if ((FieldMapFileReference != null) && (FieldMapFileReference.ExistsInDatabase))
            {
                this.FieldMapPath = FieldMapFileReference.CopyToTemporaryFile(tempDirectoryPath);
            }

            // Same fallback as the logo: the placeholder image is used when the map is absent or
            // could not be copied.
            if (!File.Exists(this.FieldMapPath))
            {
                this.FieldMapPath = ReportsHelper.GetPlaceholderJPG(new FilePathApp(tempDirectoryPath)); 
            }

            this.FieldMapPath = this.FieldMapPath.Replace(@"\", @"/");


            FieldMapNotes = fieldmap.Notes;

            //split comments into seprate lines
            string[] stringSeparators = new string[] { "\r\n", "\n", "\r" };

            // "\r\n" is listed before "\r", so a Windows line break is one split rather than two.
            // For example, "a\r\nb\nc" gives three lines.
            string[] lines = FieldMapNotes.Split(stringSeparators, StringSplitOptions.None);

            if (lines != null)
            {
                // Only the first six lines are kept; later lines are dropped. With fewer lines,
                // the remaining CommentsLine fields keep their empty defaults.
                if (lines.Length > 0)
                {
                    this.CommentsLine1 = lines[0].ToString();
                }
                if (lines.Length > 1)
                {
                    this.CommentsLine2 = lines[1].ToString();
                }
                if (lines.Length > 2)
                {
                    this.CommentsLine3 = lines[2].ToString();
                }
                if (lines.Length > 3)
                {
                    this.CommentsLine4 = lines[3].ToString();
                }
                if (lines.Length > 4)
                {
                    this.CommentsLine5 = lines[4].ToString();
                }
                if (lines.Length > 5)
                {
                    this.CommentsLine6 = lines[5].ToString();
                }
            }
        }

        /// <summary>
        /// Header and footer come first, then acreage, map path, land location and the six comment
        /// lines. The comment lines are always written, even when empty.
        /// </summary>
        public string toXML()
        {
            string outString = ""
                                + "<ReportPage" + (char)13 + ">"
                                + Header.toXML()
                                + Footer.toXML()
                                + "<Acres>" + Acres + "</Acres>" + (char)13
                                + "<AcresGPS>" + AcresGPS + "</AcresGPS>" + (char)13
                                + "<AcresUnitHeading>" + AcresUnitHeading + "</AcresUnitHeading>" + (char)13
                                + "<FieldMapPath>" + FieldMapPath + "</FieldMapPath>" + (char)13
                                + "<LandLocation>" + ReportsHelper.CleanXML(LandLocation) + "</LandLocation>"
                                + "<CommentsLine1>" + ReportsHelper.CleanXML(CommentsLine1) + "</CommentsLine1>" + (char)13
                                + "<CommentsLine2>" + ReportsHelper.CleanXML(CommentsLine2) + "</CommentsLine2>" + (char)13
                                + "<CommentsLine3>" + ReportsHelper.CleanXML(CommentsLine3) + "</CommentsLine3>" + (char)13
                                + "<CommentsLine4>" + ReportsHelper.CleanXML(CommentsLine4) + "</CommentsLine4>" + (char)13
                                + "<CommentsLine5>" + ReportsHelper.CleanXML(CommentsLine5) + "</CommentsLine5>" + (char)13
                                + "<CommentsLine6>" + ReportsHelper.CleanXML(CommentsLine6) + "</CommentsLine6>" + (char)13
                                + "</ReportPage>" + (char)13;
            return outString;
        }
    }

    public class FieldMapReportPageHeader
    {
        public string FarmName ;
        public string FieldName ;
        public string ConsultantLogo ;

        public string toXML()
        {
            // Uses PageHeader as the element name, unlike the ReportHeader written by the field
            // history report.
            string outString = ""
                                + "<PageHeader" + (char)13 + ">"
                                + "<FarmName>" + (char)13 + ReportsHelper.CleanXML(this.FarmName) + "</FarmName>" + (char)13
                                + "<FieldName>" + (char)13 + ReportsHelper.CleanXML(this.FieldName) + "</FieldName>" + (char)13
                                + "<ConsultantLogo>" + (char)13 + this.ConsultantLogo + "</ConsultantLogo>" + (char)13
                                + "</PageHeader>" + (char)13;
            return outString;
        }

    }

    public class FieldMapReportPageFooter
    {
        public string ConsultantInfoLine1;
        public string ConsultantInfoLine2;
        public string DatePrinted;

        public string toXML()
        {
            string outString = ""
                                + "<PageFooter" + (char)13 + ">"
                                + "<DatePrinted>" + (char)13 + this.DatePrinted + "</DatePrinted>" + (char)13
                                + "<ConsultantInfoLine1>" + (char)13 + ReportsHelper.CleanXML(this.ConsultantInfoLine1) + "</ConsultantInfoLine1>" + (char)13
                                + "<ConsultantInfoLine2>" + (char)13 + ReportsHelper.CleanXML(this.ConsultantInfoLine2) + "</ConsultantInfoLine2>" + (char)13
                                + "</PageFooter>" + (char)13;
            return outString;
        }

    }

}
