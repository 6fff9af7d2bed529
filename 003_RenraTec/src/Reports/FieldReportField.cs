/*
 * Builds the per-field section of a field scouting report and serialises it as XML text for the
 * report stylesheet. Load reads the field, its crop planting and a weed observation through model
 * interfaces and fills the public fields. It also fills the lists of crops, weed groups, diseases,
 * insects, crop-health entries and notes, and copies the field map and note images into the temp
 * directory. toXML then concatenates that state into a ReportField element, calling toXML on each
 * nested holder, while the header and footer classes follow the same string-building pattern.
 * CompareTo orders fields by name and then by scouting time, so a list of them can be sorted.
 */
using RenraTec.Models;
using RenraTec.Helper;
using NLog;
using System;
using System.Collections.Generic;

namespace RenraTec.Reports
{
	public class FieldReportField : IComparable<FieldReportField>
	{
     
        /// <summary>
        /// This starts as the field's name. GetCropInfo appends " - " and the planting description
        /// when one is set.
        /// </summary>
        public string FieldName = "";
        /// <summary>
        /// toXML splits this into lines. A null value leaves out the FieldComments element
        /// entirely, while "" yields an empty element.
        /// </summary>
        public string FieldComments;
        public List<FieldScoutingReportCropStages> Crops;
        public string Acres;
        public string AcresGPS;
        /// <summary>
        /// This holds the farm-local scouting time used by CompareTo. DateScouted holds the same
        /// moment as dd/MM/yyyy text for printing.
        /// </summary>
        public DateTime DateScoutedDateTime;
        public string DateScouted;
        /// <summary>
        /// This is written both escaped in WeedRating and unescaped in FieldWeedRatings. The second
        /// block appears for any value other than exactly "", including null, because
        /// string.Compare ranks null below "".
        /// </summary>
        public string WeedRating;
        public string VolunteerRating;
        public string LandLocation;
        public string CropToNorth;
        public string CropToEast;
        public string CropToWest;
        public string CropToSouth;
        /// <summary>
        /// Set by Load to a forward-slash path of the copied map image, or of a placeholder JPG
        /// when no map file exists.
        /// </summary>
        public string FieldMapPath;
        public string AcresUnitHeading = "";
        public List <FieldScoutingReportWeedGroup> WeedGroups;
        /// <summary>
        /// These four lists are created at construction, so Load can append and toXML can iterate
        /// without null checks.
        /// </summary>
        public List<FieldScoutingReportDisease> Diseases = new List<FieldScoutingReportDisease>();
        public List<FieldScoutingReportInsect> Insects = new List<FieldScoutingReportInsect>();
        public List<FieldScoutingReportCropHealth> CropHealths = new List<FieldScoutingReportCropHealth>();
        public List<FieldScoutingReportNote> Notes = new List<FieldScoutingReportNote>();
      
        private ICRDataContext dataContext;

        public FieldReportField()
        {
            Crops = new List<FieldScoutingReportCropStages>();

            WeedGroups = new List<FieldScoutingReportWeedGroup>();
        }
   

        /// <summary>
        /// Builds the element by plain string concatenation. Most text passes through
        /// ReportsHelper.CleanXML, but Acres, AcresGPS, DateScouted and the rating names in the two
        /// rating blocks are inserted as they are.
        /// </summary>
        public string toXML()
        {
            var xmlString = "<ReportField>\r";
            xmlString += "<FieldName>\r" +  ReportsHelper.CleanXML( FieldName) + "</FieldName>\r";
            // Any line-ending style splits comments into lines. "\r\n" is listed first so it
            // counts as one break rather than two.
            var separators = new[] { "\r\n", "\n", "\r" };
            if(FieldComments != null)
            {
                var fieldComments = FieldComments.Split(separators, System.StringSplitOptions.None);
                xmlString += "<FieldComments>";
                // An empty comment splits into a single "" element, which is skipped so the
                // element stays empty. For example, "a\r\nb" gives two CommentLine entries, and
                // "a\n" gives "a" and an empty line.
                if (fieldComments.Length != 1 || !(fieldComments[0] == ""))
                {
                    foreach (var fieldComment in fieldComments)
                    {
                        xmlString += "<FieldComment><CommentLine>" + ReportsHelper.CleanXML(fieldComment) + "</CommentLine></FieldComment>";
                    }
                }
                xmlString +=  "</FieldComments>";
            }
            xmlString +=  "<Crops>";
            foreach (var cropStage in Crops)
            {
                xmlString += cropStage.toXML();
            }
            xmlString +=  "</Crops>";
            xmlString +=  "<Acres>" +  Acres + "</Acres>";
            xmlString +=  "<AcresGPS>" +  AcresGPS + "</AcresGPS>";
            xmlString +=  "<DateScouted>" +  DateScouted + "</DateScouted>";
            xmlString +=  "<WeedRating>" +   ReportsHelper.CleanXML(WeedRating) + "</WeedRating>";
            xmlString +=  "<VolunteerRating>" +  ReportsHelper.CleanXML(VolunteerRating) + "</VolunteerRating>";
            xmlString +=  "<LandLocation>" +  ReportsHelper.CleanXML(LandLocation) + "</LandLocation>";
            xmlString +=  "<CropToNorth>" +  ReportsHelper.CleanXML(CropToNorth) + "</CropToNorth>";
            xmlString +=  "<CropToEast>" +  ReportsHelper.CleanXML(CropToEast) + "</CropToEast>";
            xmlString +=  "<CropToWest>" +  ReportsHelper.CleanXML(CropToWest) + "</CropToWest>";
            xmlString +=  "<CropToSouth>" +   ReportsHelper.CleanXML(CropToSouth) + "</CropToSouth>";
            xmlString +=  "<FieldMapPath>" +  ReportsHelper.CleanXML(FieldMapPath) + "</FieldMapPath>";
            xmlString += "<AcresUnitHeading>" + ReportsHelper.CleanXML(AcresUnitHeading) + "</AcresUnitHeading>";

            xmlString += "<WeedGroups>\r";
            foreach (var weedGroup in WeedGroups)
            {
                xmlString += weedGroup.toXML();
            }
            xmlString += "</WeedGroups>\r";

            // The rating is wrapped in a one-entry list that the stylesheet can iterate, and this
            // is skipped only when the rating is exactly "". The volunteer rating below follows
            // the same rule.
            if (string.Compare(WeedRating, "") != 0)
            {
                xmlString += "<FieldWeedRatings>";
                xmlString += "<FieldWeedRating>";
                xmlString +=  "<FieldWeedRatingName>" + WeedRating + "</FieldWeedRatingName>";
                xmlString += "</FieldWeedRating>";
                xmlString += "</FieldWeedRatings>";
            }

            if (string.Compare(VolunteerRating, "") != 0)
            {
                xmlString += "<FieldVolunteerRatings>";
                xmlString += "<FieldVolunteerRating>";
                xmlString +=  "<FieldVolunteerRatingName>" + VolunteerRating + "</FieldVolunteerRatingName>";
                xmlString += "</FieldVolunteerRating>";
                xmlString += "</FieldVolunteerRatings>";
            }

            // The heading block appears only when there is at least one disease, while the
            // Diseases element is always written, even if empty. Insects and crop health use the
            // same pattern, and all three headings carry the text "Crop Health".
            if (Diseases.Count > 0)
            {
                xmlString += "<DiseaseHeadings>\r";
                xmlString += "<DiseaseHeading>Crop Health</DiseaseHeading>\r";
                xmlString += "</DiseaseHeadings>\r";
            }
            xmlString += "<Diseases>\r";
            foreach (var disease in Diseases)
            {
                xmlString += disease.toXML();
            }
            xmlString += "</Diseases>\r";

            if (Insects.Count > 0)
            {
                xmlString += "<InsectHeadings>\r";
                xmlString += "<InsectHeading>Crop Health</InsectHeading>\r";
                xmlString += "</InsectHeadings>\r";
            }
            xmlString += "<Insects>\r";
            foreach (var insect in Insects)
            {
                xmlString += insect.toXML();
            }
            xmlString += "</Insects>\r";

            if (CropHealths.Count > 0)
            {
                xmlString += "<CropHealthHeadings>\r";
                xmlString += "<CropHealthHeading>Crop Health</CropHealthHeading>\r";
                xmlString += "</CropHealthHeadings>\r";
            }
            xmlString += "<CropHealths>\r";
            foreach (var cropHealth in CropHealths)
            {
                xmlString += cropHealth.toXML();
            }
            xmlString += "</CropHealths>\r";



            // Always written. It stays empty unless Load ran with includeNotes set and the
            // observation had notes.
            xmlString += "<FieldScoutingReportNotes>\r";
            foreach (var note in Notes)
            {
                xmlString += note.toXML();
            }
            xmlString += "</FieldScoutingReportNotes>\r";





            xmlString +=  "</ReportField>\r";
            return xmlString;
        }




        /// <summary>
        /// Copies the neighbouring crops, appends the planting description to FieldName and adds
        /// one crop-stage entry per planted variety. Load calls it after FieldName is set; calling
        /// it again would append the suffix and the crops a second time.
        /// </summary>
        public void GetCropInfo(ICropPlanting cropPlanting, IWeedObservation weedObservation)
		{
			CropToNorth = cropPlanting.CropToNorth;
			CropToSouth = cropPlanting.CropToSouth;
			CropToEast = cropPlanting.CropToEast;
			CropToWest = cropPlanting.CropToWest;

        
			// Only an exactly empty description is skipped. For example, field "North 40" with
			// description "Canola" becomes "North 40 - Canola".
			if (string.Compare(cropPlanting.PlantingDescription, "") != 0)
			{
				FieldName += " - " + cropPlanting.PlantingDescription;
			}
			GetCropNamesFromPlantingID(cropPlanting, weedObservation);

		}
		/// <summary>
		/// For each variety of the planting, pairs its display string with the stage this
		/// observation recorded for that variety ID. The observation must return a crop-stage
		/// record for every variety ID, since its CropStage is read directly.
		/// </summary>
		private void GetCropNamesFromPlantingID(ICropPlanting cropPlanting, IWeedObservation weedObservation1)
		{
			foreach (var cpv in cropPlanting.IVarieties())
			{
                var crpStages = new FieldScoutingReportCropStages();
				crpStages.CropName = cpv.CropAndVarietyPlantedString;
               IWeedObservationCropStage ocs= weedObservation1.IGetCropStageForCropPlantingVariety(cpv.CropPlantingVarietyID);
				crpStages.CropStage = ocs.CropStage;
                Crops.Add(crpStages);
            }
		}

        /// <summary>
        /// Rebuilds WeedGroups from scratch, walking weed details already sorted by weed type and
        /// starting a new group whenever the type changes. For example, types A, A, B give two
        /// groups: A with two weeds and B with one. The sorting is what keeps each type in a single
        /// group.
        /// </summary>
        private void GetWeeds(IWeedObservation weedObservation)
        {
            var cropName = "";
            FieldScoutingReportWeedGroup fieldScoutingReportWeedGroup = null;
            var foirWeed = (FieldScoutingReportWeed)null;

            WeedGroups = new List<FieldScoutingReportWeedGroup>();

            foreach (var weedDetail in weedObservation.IWeedObservationDetailsSortedByWeedType())
            {
                // Need a new weed group here
                if (string.Compare(weedDetail.WeedType, cropName) != 0)
                {
                    cropName = weedDetail.WeedType;
                    fieldScoutingReportWeedGroup = null;
                    fieldScoutingReportWeedGroup = new FieldScoutingReportWeedGroup();
                    WeedGroups.Add(fieldScoutingReportWeedGroup);
                    fieldScoutingReportWeedGroup.WeedGroupName = weedDetail.WeedType;
                    fieldScoutingReportWeedGroup.Weeds = new List<FieldScoutingReportWeed>();
                }
                else if (fieldScoutingReportWeedGroup == null && cropName == "")
                {
                    cropName = "";
                    fieldScoutingReportWeedGroup = null;
                    fieldScoutingReportWeedGroup = new FieldScoutingReportWeedGroup();
                    WeedGroups.Add(fieldScoutingReportWeedGroup);
                    fieldScoutingReportWeedGroup.WeedGroupName = "";
                    fieldScoutingReportWeedGroup.Weeds = new List<FieldScoutingReportWeed>();
                }

                foirWeed = null;
                foirWeed = new FieldScoutingReportWeed();
                foirWeed.Severity = weedDetail.Severity;
                foirWeed.Stage = weedDetail.WeedStage;
                foirWeed.WeedName = weedDetail.WeedName;
                foirWeed.Distribution = weedDetail.Distribution;
                fieldScoutingReportWeedGroup.Weeds.Add(foirWeed);
            }
        }




		/// <summary>
		/// Fills every field from the report field's linked field, crop planting and weed
		/// observation. The order matters: FieldName must be set before GetCropInfo appends to it.
		/// includeNotes controls whether notes and their JPEG attachments are added, and copied map
		/// and image files go into tempDirectoryPath.
		/// </summary>
		public void Load(ICRDataContext dataContext, IFieldScoutingReport fieldscoutingreport, IFarm farm, IFieldScoutingReportField fieldscoutingreportfield, IClientDeviceUser clientDeviceUser, bool includeNotes, string tempDirectoryPath)
		{
			this.dataContext = dataContext;

			var field = fieldscoutingreportfield.IField;
			FieldName = field.FieldName;
			Acres  = field.AcresNominal.ToString();
			AcresGPS = field.AcresGPS.ToString();
            AcresUnitHeading = AcresConverter.AcresUnitHeading(field.AcresUnit);
			LandLocation = field.LandLocation;

			var weedObservation = fieldscoutingreportfield.IWeedObservation;

			var cropPlanting = fieldscoutingreportfield.ICropPlanting;

			GetCropInfo(cropPlanting, weedObservation);


			// The observation time is converted with the given farm before formatting. DateScouted
			// then uses two-digit day, two-digit month and four-digit year, separated by slashes.
			DateScoutedDateTime = weedObservation.ObservationDate.ToFarmLocalTime(farm);
			DateScouted = DateScoutedDateTime.ToString("dd/MM/yyyy");
			WeedRating = weedObservation.Severity;
			VolunteerRating = weedObservation.FieldVolunteerRating;
			FieldComments = weedObservation.Notes;


			var fileReferenceForWeedObservationFieldMap = weedObservation.IFieldMapFileReference;
			if(fileReferenceForWeedObservationFieldMap  != null && fileReferenceForWeedObservationFieldMap.ExistsInDatabase){
				FieldMapPath = fileReferenceForWeedObservationFieldMap.CopyToTemporaryFile(tempDirectoryPath);
			}
	        // A placeholder JPG is used when no map was copied or the copied file is missing, so
	        // the stylesheet always gets an image path. File.Exists returns false for a null path,
	        // which covers the case where no map reference exists.
	        if (!System.IO.File.Exists(FieldMapPath))
			{
				FieldMapPath = ReportsHelper.GetPlaceholderJPG(new FilePathApp(tempDirectoryPath));
			}
			// Backslashes become forward slashes, for example C:\Temp\map.jpg becomes
			// C:/Temp/map.jpg, before the path goes into the FO output.
			FieldMapPath = FieldMapPath.Replace("\\", "/");


            // GetWeeds replaces the WeedGroups list that the constructor created.
            GetWeeds(weedObservation);

            foreach (var diseaseObservationDetail in weedObservation.IDiseaseObservationDetails())
            {
                var _disease = new FieldScoutingReportDisease();
                _disease.DiseaseName = diseaseObservationDetail.DiseaseName;
                _disease.Distribution = diseaseObservationDetail.Distribution;
                _disease.Severity = diseaseObservationDetail.Severity;
                Diseases.Add(_disease);
            }


            foreach (var insectObservationDetail in weedObservation.IInsectObservationDetails())
            {
                var _insect = new FieldScoutingReportInsect();
                _insect.InsectName = insectObservationDetail.InsectName;
                _insect.Distribution = insectObservationDetail.Distribution;
                _insect.Severity = insectObservationDetail.Severity;
                Insects.Add(_insect);
            }

            foreach (var cropHealthObservationDetail in weedObservation.ICropHealthObservationDetails())
            {
                var _cropHealth = new FieldScoutingReportCropHealth();
                _cropHealth.CropHealthName = cropHealthObservationDetail.CropHealthName;
                _cropHealth.Distribution = cropHealthObservationDetail.Distribution;
                _cropHealth.Severity = cropHealthObservationDetail.Severity;
                CropHealths.Add(_cropHealth);
            }


            var notesOnObservation = weedObservation.INotes();
            // Each note becomes one entry with its author's full name, its farm-local creation
            // date in "MMMM d" form (full month name, then the day without padding), its text and
            // the paths of its image attachments.
            if(includeNotes){
                foreach (var note in notesOnObservation)
                {
                    var _note = new FieldScoutingReportNote();

                    _note.CreatedBy = note.IFarmContact.IContact.FullName;
                    _note.DateCreated = note.DateCreated.ToFarmLocalTime(farm).ToString("MMMM d"); ;
                    _note.NoteText = note.NoteText;
                    Notes.Add(_note);

                    foreach (NoteAttachmentStub na in note.IAttachments())
                    {
                        // An attachment counts as an image when its lower-cased file name contains
                        // "jpg" or "jpeg" anywhere, not only as the extension. Other attachments
                        // are left out of the report.
                        if(na.FileName.ToLower().Contains("jpg") || na.FileName.ToLower().Contains("jpeg")){
                            var fra = dataContext.GetFileReferenceRepository().GetByID(na.FileReferenceID);
                            // Copies a resized image into the temp directory at the size given by
                            // getFOPImageSize(150, 80, 96). As with the map, a placeholder is used
                            // when no file results.
                            var imagePath = fra.CopyToTemporaryFileResized2(tempDirectoryPath,ReportsHelper.getFOPImageSize(150,80, 96 ), CRImageResizeMode.Normal);
                            if (!System.IO.File.Exists(imagePath))
                            {
                                imagePath = ReportsHelper.GetPlaceholderJPG(new FilePathApp(tempDirectoryPath));
                            }
                            imagePath = imagePath.Replace("\\", "/");
                            _note.NoteFiles.Add(imagePath); 
                        }

                       
                    }

                }
            }
	     
        }
     

        /// <summary>
        /// Equal names, compared with case-sensitive ==, sort by scouting time, earliest first.
        /// Other names are ordered by StringLogicalComparer. other must not be null, since its
        /// FieldName is read.
        /// </summary>
        int IComparable<FieldReportField>.CompareTo(FieldReportField other)
        {
            if (FieldName == other.FieldName)
            {
                  return DateScoutedDateTime.CompareTo(other.DateScoutedDateTime);
            }
            else
            {
                return StringLogicalComparer.Compare(FieldName, other.FieldName);
            }
        }
    }

    /// <summary>
    /// Emits the report header element. FarmName is escaped through CleanXML, while ConsultantLogo
    /// is inserted as it is.
    /// </summary>
    public class FieldScoutingReportHeader
    {
        public string FarmName;
        public string ConsultantLogo;
        public string toXML()
        {
            var str = "<ReportHeader\r>";

            str += "<FarmName>" + "\r" + ReportsHelper.CleanXML(FarmName) + "</FarmName>" + "\r";
            str += "<ConsultantLogo>" + "\r" + ConsultantLogo + "</ConsultantLogo>" + "\r";

            str += "</ReportHeader>" + "\r";
            return str;
        }
    }
    /// <summary>
    /// Emits the report footer element. DatePrinted is inserted as it is, and both consultant lines
    /// go through CleanXML.
    /// </summary>
    public class FieldScoutingReportFooter
    {
        public string ConsultantInfoLine1;
        public string ConsultantInfoLine2;
        public string DatePrinted;
        public string toXML()
        {
            var str = "<ReportFooter\r>";
            str += "<DatePrinted>" + "\r" + DatePrinted + "</DatePrinted>" + "\r";
            str += "<ConsultantInfoLine1>" + "\r" + ReportsHelper.CleanXML(ConsultantInfoLine1) + "</ConsultantInfoLine1>" + "\r";
            str += "<ConsultantInfoLine2>" + "\r" + ReportsHelper.CleanXML(ConsultantInfoLine2) + "</ConsultantInfoLine2>" + "\r";
            str += "</ReportFooter>" + "\r";
            return str;
        }
    }

    /// <summary>
    /// The heading, prefixed "Weeds: ", is written only when the group holds weeds. For example,
    /// group "Broadleaf" with two weeds gets the heading "Weeds: Broadleaf", while the
    /// WeedGroupName element is always written.
    /// </summary>
    public class FieldScoutingReportWeedGroup
    {
        public string WeedGroupName;

        public List<FieldScoutingReportWeed> Weeds;

        public FieldScoutingReportWeedGroup()
        {
            Weeds = new List<FieldScoutingReportWeed>();
        }

        public string toXML()
        {
            var xmlString = "<WeedGroup>\r";
            if (Weeds.Count > 0)
            {
                xmlString += "<WeedGroupHeadings>\r";
                xmlString += "<WeedGroupHeading><WeedGroupHeadingName>Weeds: " + ReportsHelper.CleanXML(WeedGroupName) + "</WeedGroupHeadingName></WeedGroupHeading>\r";
                xmlString += "</WeedGroupHeadings>\r";
            }
            xmlString +=   "<WeedGroupName>" + ReportsHelper.CleanXML(WeedGroupName) + "</WeedGroupName>";
            xmlString +=   "<Weeds>";
            foreach (var weed in Weeds)
            {
                xmlString += weed.toXML();
            }
            xmlString +=  "</Weeds>\r";
            xmlString += "</WeedGroup>\r";
            return xmlString;
        }
    }
    /// <summary>
    /// This holder and the ones below write each field as a child element, escaping every value
    /// through CleanXML and following it with a carriage return.
    /// </summary>
    public class FieldScoutingReportWeed
    {
        public string WeedName;
        public string Stage;
        public string Severity;
        public string Distribution;
        public string toXML()
        {
            var str = "<Weed\r>";
            str += "<WeedName>" + "\r" + ReportsHelper.CleanXML(WeedName) + "</WeedName>" + "\r";
            str += "<Stage>" + "\r" + ReportsHelper.CleanXML(Stage) + "</Stage>" + "\r";
            str += "<Severity>" + "\r" + ReportsHelper.CleanXML(Severity) + "</Severity>" + "\r";
            str += "<Distribution>" + "\r" + ReportsHelper.CleanXML(Distribution) + "</Distribution>" + "\r";
            str += "</Weed>" + "\r";
            return str;
        }
    }
    public class FieldScoutingReportDisease
    {
        public string DiseaseName;
        public string Severity;
        public string Distribution;
        public string toXML()
        {
            var str = "<Disease\r>";
            str += "<DiseaseName>" + "\r" + ReportsHelper.CleanXML(DiseaseName) + "</DiseaseName>" + "\r";
            str += "<Severity>" + "\r" + ReportsHelper.CleanXML(Severity) + "</Severity>" + "\r";
            str += "<Distribution>" + "\r" + ReportsHelper.CleanXML(Distribution) + "</Distribution>" + "\r";
            str += "</Disease>" + "\r";
            return str;
        }
    }
    public class FieldScoutingReportInsect
    {
        public string InsectName;
        public string Severity;
        public string Distribution;
        public string toXML()
        {
            var str = "<Insect\r>";
            str += "<InsectName>" + "\r" + ReportsHelper.CleanXML(InsectName) + "</InsectName>" + "\r";
            str += "<Severity>" + "\r" + ReportsHelper.CleanXML(Severity) + "</Severity>" + "\r";
            str += "<Distribution>" + "\r" + ReportsHelper.CleanXML(Distribution) + "</Distribution>" + "\r";
            str += "</Insect>" + "\r";
            return str;
        }
    }

    public class FieldScoutingReportCropHealth
    {
        public string CropHealthName;
        public string Severity;
        public string Distribution;
        public string toXML()
        {
            var str = "<CropHealth\r>";
            str += "<CropHealthName>" + "\r" + ReportsHelper.CleanXML(CropHealthName) + "</CropHealthName>" + "\r";
            str += "<Severity>" + "\r" + ReportsHelper.CleanXML(Severity) + "</Severity>" + "\r";
            str += "<Distribution>" + "\r" + ReportsHelper.CleanXML(Distribution) + "</Distribution>" + "\r";
            str += "</CropHealth>" + "\r";
            return str;
        }
    }
    /// <summary>
    /// Filled by GetCropNamesFromPlantingID, one entry per planted variety, with the stage taken
    /// from the weed observation.
    /// </summary>
    public class FieldScoutingReportCropStages
    {
        public string CropName;
        public string CropStage;
        public string toXML()
        {
            var str = "<Crop\r>";
            str += "<CropName>" + "\r" + ReportsHelper.CleanXML(CropName) + "</CropName>" + "\r";
            str += "<CropStage>" + "\r" + ReportsHelper.CleanXML(CropStage) + "</CropStage>" + "\r";
            str += "</Crop>" + "\r";
            return str;
        }
    }




    /// <summary>
    /// NoteFiles holds forward-slash image paths added by Load. The FieldScoutingReportNoteFiles
    /// element is written even when the list is empty.
    /// </summary>
    public class FieldScoutingReportNote
    {
        public string DateCreated;

        public string CreatedBy;

        public string NoteText;

        public List<string> NoteFiles = new List<string>();

        public string toXML()
        {
             
            var str = "<FieldScoutingReportNote\r>";
            str += "<DateCreated>" + "\r" + ReportsHelper.CleanXML(DateCreated) + "</DateCreated>" + "\r";
            str += "<CreatedBy>" + "\r" + ReportsHelper.CleanXML(CreatedBy) + "</CreatedBy>" + "\r";
            str += "<NoteText>" + "\r" +  ReportsHelper.CleanXML(NoteText) + "</NoteText>" + "\r";
            
               str += "<FieldScoutingReportNoteFiles>" + "\r";
               foreach (var NoteFile in NoteFiles)
               {
                   str += "<FieldScoutingReportNoteFile><ImagePath>" + "\r" + ReportsHelper.CleanXML(NoteFile) + "</ImagePath></FieldScoutingReportNoteFile>" + "\r";
               }
              str += "</FieldScoutingReportNoteFiles>" + "\r";
              str += "</FieldScoutingReportNote>" + "\r";
            return str;
        }
    }


}
