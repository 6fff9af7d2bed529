/*
 * Defines the data shapes for a crop report: a field record, per-crop acreage entries, page header
 * and footer records, and an in-memory total per crop and variety. The XmlType attributes set the
 * type names XmlSerializer uses for these classes. The three numbered crop classes compare by crop
 * name, so their lists can be sorted. CropReportTotalAcres_Crop classifies its crop at
 * construction into group, plant group and, for lentils and canola, a category, and then
 * accumulates nominal and GPS acres through AddAcres.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using RenraTec.Helper;
using RenraTec.Models;

namespace RenraTec.Reports {
	//Xml Tags
	//used for XML serialization of Field object
	[XmlType("Field")]
	public class CropReportFieldObj {
		public String FieldName { get; set; } = "";
		public String LandLocation { get; set; } = "";
		public String Acres { get; set; } = "";
		public String AcresGPS { get; set; } = "";
		public String Notes { get; set; } = "";
		public String ReCroppingRestrictions { get; set; } = "";
		public String Annuals { get; set; } = "";
		public String WinterAnnualsPerennials { get; set; } = "";
		/// <summary>
		/// Starts as an empty list so rows can be added without a null check.
		/// </summary>
		public List<CropYearRow> CropRows { get; set; } = new List<CropYearRow>();
	}

    //used for XML serialization of Crop objects
    [XmlType("Crop1")]
    public class CropReportCropAcres1 : IComparable<CropReportCropAcres1> {
        public String CropName1 { get; set; } = "";
        /// <summary>
        /// Acres default to "0" here, while Crop2 and Crop3 default to empty strings.
        /// </summary>
        public String CropAcres1 { get; set; } = "0";
        public String CropAcresGPS1 { get; set; } = "0";

        /// <summary>
        /// Orders by CropName1 alone with culture-sensitive string comparison, so equal names
        /// compare as 0 and List.Sort may leave them in any order.
        /// </summary>
        public int CompareTo(CropReportCropAcres1 other) {
            return this.CropName1.CompareTo(other.CropName1);
        }
    }
    //used for XML serialization of Crop objects
    [XmlType("Crop2")]
    public class CropReportCropAcres2 : IComparable<CropReportCropAcres2> {
        public String CropName2 { get; set; } = "";
        public String CropAcres2 { get; set; } = "";
        public String CropAcresGPS2 { get; set; } = "";
        public int CompareTo(CropReportCropAcres2 other) {
            return CropName2.CompareTo(other.CropName2);
        }
    }
    //used for XML serialization of Crop objects
    [XmlType("Crop3")]
    public class CropReportCropAcres3 : IComparable<CropReportCropAcres3> {
        public String CropName3 { get; set; } = "";
        public String CropAcres3 { get; set; } = "";
        public String CropAcresGPS3 { get; set; } = "";
        /// <summary>
        /// Implemented explicitly, so CompareTo is reachable only through the interface; the
        /// default comparer used by List.Sort still finds it.
        /// </summary>
        int IComparable<CropReportCropAcres3>.CompareTo(CropReportCropAcres3 other) {
            return this.CropName3.CompareTo(other.CropName3);
        }
    }
    //used for XML serialization of Crop total object
    public class CropReportTotalAcres_Crop {
        public Guid CropID = Guid.Empty;
        public Guid CropVarietyID = Guid.Empty;
        public String CropName = "";
        public String CropVarietyName = "";
        public String CropGroup = "";
        public String PlantGroup = "";
        public String LentilsCategory = "";
        public String CanolaCategory = "";
        public Double AcresNominal;
        public Double AcresGPS;
        /// <summary>
        /// Empty group names become "Other". The lentil category is derived only for the Lentils
        /// group and the canola category only for Canola; all others keep empty strings.
        /// </summary>
        public CropReportTotalAcres_Crop(ICrop crop, ICropVariety cropVariety) {
            this.CropID = crop.CropID;
            this.CropName = crop.CropName;
            this.CropVarietyName = cropVariety.Description;
            this.CropGroup = crop.CropGroup == "" ? "Other" : crop.CropGroup;
            this.PlantGroup = crop.PlantGroup == "" ? "Other" : crop.PlantGroup;
            this.LentilsCategory = this.CropGroup != "Lentils" ? "" : GetLentilsCategory(this.CropVarietyName);
            this.CanolaCategory = this.CropGroup != "Canola" ? "" : GetCanolaCategory(this.CropName);
            this.AcresNominal = 0;
            this.AcresGPS = 0;
        }
        /// <summary>
        /// Accumulates on top of the zeros set by the constructor, one call per contributing
        /// planting.
        /// </summary>
        public void AddAcres(double acresNominal, double acresGPS) {
            this.AcresNominal += acresNominal;
            this.AcresGPS += acresGPS;
        }
        String GetLentilsCategory(string cropVarietyName) {
            string category = "Other";
            // Test order matters: ESG and ESR come before SG and SR, because a name ending "ESG"
            // also ends with "SG". Matching is case-sensitive.
            if(cropVarietyName.EndsWith("ESG")) category = "Extra Small Green";
            else if(cropVarietyName.EndsWith("ESR")) category = "Extra Small Red";
            else if(cropVarietyName.EndsWith("SR")) category = "Small Red";
            else if(cropVarietyName.EndsWith("LG")) category = "Large Green";
            else if(cropVarietyName.EndsWith("MG")) category = "Medium Green";
            else if(cropVarietyName.EndsWith("FG")) category = "French Green";
            else if(cropVarietyName.EndsWith("SG")) category = "Small Green";
            else if(cropVarietyName.EndsWith("LR")) category = "Large Red";
            else if(cropVarietyName.EndsWith("GC")) category = "Green Cotyledon";
            else if(cropVarietyName.EndsWith("SB")) category = "Spanish Brown";
            // non-standard name scenarios
            else if(cropVarietyName == "Lg Grn") category = "Large Green";
            else if(cropVarietyName.EndsWith("Red")) category = "Small Red";
            else if(cropVarietyName.EndsWith("Sml Grn")) category = "Small Green";
            // A name that matches no test returns Other. "Lg Grn" must equal the whole name, while
            // any other name ending in Red falls to Small Red.
            return category;
        }
        String GetCanolaCategory(string cropName) {
            string category = "Other";
            // Case-sensitive substring tests where the first match wins, so a name containing both
            // Canola-RR and Canola-Liberty counts as RR.
            if(cropName.Contains("Canola-RR")) category = "RR";
            else if(cropName.Contains("Canola-Liberty")) category = "LL";
            else if(cropName.Contains("Canola-Clearfield")) category = "CL";
            return category;
        }
    }
		[XmlType("PageHeader")]
    public class CropReportHeader {
        public String ConsultantLogo { get; set; } = "";
        public String FarmName { get; set; } = "";
        public String Date { get; set; } = "";
        public String CropReportTitle { get; set; } = "";
        public String ConsultantInfoLine1 { get; set; } = "";
        public String ConsultantInfoLine2 { get; set; } = "";
    }
		[XmlType("PageFooter")]
    public class CropReportFooter {
        public String ReportDate { get; set; } = "";
        public String ConsultantInfoLine1 { get; set; } = "";
        public String ConsultantInfoLine2 { get; set; } = "";
    }
}
