/*
 * Adapts a FieldDB row to IField, mostly forwarding properties straight to the row and storing
 * Guid IDs as strings. Instances are made empty, from a row already loaded (as Farm.IFields does),
 * or by ID from the user database. A few values are computed: AcresUnit falls back to "acres" and
 * AcresNominal passes through Int32. The crop description for a year is assembled from CropsLogic
 * results. Several properties return fixed values and ignore anything written to them.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Linq;
using RenraTec.Models;
using RenraTec.Reports;
using RenraTec.Helper;

namespace BelroVan {
	public class Field : IField, IComparable<IField> {

		CRDataContext dataContext;
		FieldDB fieldDB;
		bool _ExistsInDatabase;

		/// <summary>
		/// Leaves ExistsInDatabase false for this unsaved, empty row.
		/// </summary>
		public Field(CRDataContext dataContext) {
			this.dataContext = dataContext;
			fieldDB = new FieldDB();
		}

		/// <summary>
		/// Marks the field as stored without checking, since the row is taken to come from the
		/// database.
		/// </summary>
		public Field(CRDataContext dataContext, FieldDB fieldDB) {
			this.dataContext = dataContext;
			this.fieldDB = fieldDB;
			_ExistsInDatabase = true;
		}
		/// <summary>
		/// Same lookup rule as Farm and Contact: exactly one match is loaded. Otherwise the field
		/// gets a blank row holding only the requested fieldID, with ExistsInDatabase false.
		/// </summary>
		public Field(CRDataContext dataContext, Guid fieldID) {
			this.dataContext = dataContext;
			var FieldDBList = dataContext.UserDatabase.getCon().Query<FieldDB>("select * from FieldDB where fieldID=?", fieldID.ToString());
			if (FieldDBList.Count == 1) {
				fieldDB = FieldDBList[0];
				_ExistsInDatabase = true;
			} else {
				fieldDB = new FieldDB();
				this.fieldDB.fieldID = fieldID.ToString();
				_ExistsInDatabase = false;
			}
		}

		public string AcresUnit {
			get {
				// Only the empty string triggers the "acres" default; a null acresUnit is returned
				// as null.
				if (fieldDB.acresUnit == "") {
					return "acres";
				}
				return fieldDB.acresUnit;
			}
			set {
				fieldDB.acresUnit = value;
			}
		}

		public double AcresGPS {
			get {
				return fieldDB.acresGPS;
			}
			set {
				fieldDB.acresGPS = value;
			}
		}

		public long AcresNominal {
			get {
				// Goes through Convert.ToInt32, so the result is limited to the Int32 range even
				// though the property is long. A stored value beyond that range throws
				// OverflowException.
				return Convert.ToInt32(fieldDB.acresNominal);
			}
			set {
				fieldDB.acresNominal = value;
			}
		}

		public bool ExistsInDatabase {
			get {
				return _ExistsInDatabase;
			}
			set {
				_ExistsInDatabase = value;
			}
		}

		public Guid FieldID {
			get {
				return new Guid(fieldDB.fieldID);
			}
			set {
				fieldDB.fieldID = value.ToString();
			}
		}

		public string FieldName {
			get {
				return fieldDB.fieldName;
			}
			set {
				fieldDB.fieldName = value;
			}
		}

		/// <summary>
		/// This property, TestField and VRWarnings return constants and discard anything assigned
		/// to them.
		/// </summary>
		public string FileSyncDirectoryName {
			get {
				return "";
			}
			set {
			}
		}

		public string LandLocation {
			get {
				return fieldDB.landLocation;
			}
			set {
				fieldDB.landLocation = value;
			}
		}

		public bool TestField {
			get {
				return false;
			}
			set {
			}
		}

		public string VRWarnings {
			get {
				return "";
			}
			set {
			}
		}
		public long SoilSurveyPolygonID {
			get {
				throw new NotImplementedException();
			}
			set {
				throw new NotImplementedException();
			}
		}

		/// <summary>
		/// Orders fields with StringLogicalComparer.Compare on FieldName, where Farm and Contact
		/// use plain CompareTo.
		/// </summary>
		public int CompareTo(IField field2) {
			return StringLogicalComparer.Compare(FieldName, field2.FieldName);
		}

		public IFieldHydrology FieldHydrology() {
			throw new NotImplementedException();
		}

		public IFieldSoilProperties FieldSoilProperties() {
			throw new NotImplementedException();
		}

		/// <summary>
		/// Joins every crop-and-variety string for the year across all plantings, separated by ",
		/// ". Returns an empty string when there are none. For two plantings with one and two
		/// varieties the result has three entries, like "A, B, C".
		/// </summary>
		public string ICropDescriptionForYear(int cropYear) {
			string descripton = "";
			List<CropPlantingsListObject> cropPlantingsListObjects = CropsLogic.getCrops(cropYear, fieldDB.fieldID);
			foreach (CropPlantingsListObject cropPlantingsListObject in cropPlantingsListObjects) {
				foreach (CropPlantingVarietyDB cropPlantingVarietyDB in cropPlantingsListObject.cropPlantingVarietyList) {
					// The separator is added only once text exists, so the result never starts
					// with a comma.
					if (descripton.Length > 0) {
						descripton += ", ";
					}
					descripton += CropPlantingVarietyDB_Manager.CropAndVarietyString(cropPlantingVarietyDB);
				}
			}
			return descripton;
		}

		public List<ICropPlanting> ICropPlantings() {
			throw new NotImplementedException();
		}

		public List<ICropPlanting> ICropPlantingsForYear(int CropYear) {
			throw new NotImplementedException();
		}

		public List<IFieldOwner> IFieldOwners() {
			throw new NotImplementedException();
		}

		public List<string> IGetActiveFieldAreas() {
			throw new NotImplementedException();
		}

		public int IGetMaxSoilTestNYear(DateTime reportDate, List<string> soilTestFieldAreaNames) {
			throw new NotImplementedException();
		}

		public NutrientsSummaryList IGetMostRecentNutrientsForFieldArea(DateTime ReportDate
			, Guid SoilTestFieldAreaID, SampleType sampleType, string NYear) {
			throw new NotImplementedException();
		}

		public NutrientsSummaryList IGetMostRecentNutrientsForFieldArea_SubSoilCompatibility(DateTime reportDate, Guid soilTestFieldAreaID, string nYear) {
			throw new NotImplementedException();
		}

		public NutrientsSummaryList IGetMostRecentNutrientsForFieldArea(DateTime ReportDate, Guid SoilTestFieldAreaID, string targetSampleDepth, string NYear, long defaultSoilTestDepth0, long defaultSoilTestDepth1, string defaultSoilTestDepthUnit) {
			throw new NotImplementedException();
		}

		public List<int> IGetMostRecentThreeSoilTestNYears(int maxNYear) {
			throw new NotImplementedException();
		}

		public string IGetNForFieldAreaAndYear(List<ISoilTest> allSoilTestsForFieldArea, int nYear) {
			throw new NotImplementedException();
		}

		public ISoilTest IMostRecentCompleteSoilTestForFieldAreaAtDate(Guid soilTestFieldAreaID, DateTime reportDate) {
			throw new NotImplementedException();
		}

		public DateTime? IMostRecentSoilTestDate(bool includeVRMR) {
			throw new NotImplementedException();
		}

		public ISoilTest IMostRecentSoilTestForFieldAreaAtDate(Guid soilTestFieldAreaID, DateTime reportDate) {
			throw new NotImplementedException();
		}

		public ISoilTest IMostRecentSoilTestForFieldAreaAtDate(List<ISoilTest> fieldAreaSoilTests, DateTime ReportDate) {
			throw new NotImplementedException();
		}

		public SoilTestSampleIDInfo ISoilTestSampleName(Guid soilTestFieldAreaID) {
			throw new NotImplementedException();
		}

		public List<ISoilTest> ISoilTestsForFieldArea(Guid soilTestFieldAreaID) {
			throw new NotImplementedException();
		}

		public List<IFieldWorkOrder> ISprayWorkOrders() {
			throw new NotImplementedException();
		}

		public TissueTestSampleIDInfo ITissueTestSampleName(Guid tissueTestFieldAreaID) {
			throw new NotImplementedException();
		}

		public List<IVariableRatePrescription> IVariableRatePrescriptions() {
			throw new NotImplementedException();
		}

		/// <summary>
		/// Gives callers the underlying row that every property accessor here reads and writes.
		/// </summary>
		public FieldDB GetFieldDB() {
			return fieldDB;
		}
	}
}
