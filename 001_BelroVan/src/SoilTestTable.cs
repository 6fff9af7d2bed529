/*
 * Wraps one soil test record in two backing stores: a SoilTestDB row that holds the named columns,
 * and a SoilTestResult object that is stored inside that row as a JSON string in resultJson. Each
 * public property reads or writes one of these two objects directly. Nothing reaches storage until
 * Save serializes the result object into resultJson and passes the row, with the user database, to
 * SoilTestDB_Manager. The constructors set the starting state (a blank row, a row the caller
 * supplies, or a row looked up by ID) and set the ExistsInDatabase flag to match.
 * SoilTestRepository creates blank tests or fetches them by ID through those constructors.
 */
using System;
using SQLite;
using System.Linq;
using RenraTec;
using RenraTec.Models;

namespace BelroVan
{
    /// <summary>
    /// Exposes a soil test through ISoilTest. The properties from SoilTestID to SoilTestImportID
    /// map to fields of soilTestDB. The properties from Acid_Sat onward map to soilTestResult. Both
    /// stores must go out together in Save, because the result object is persisted only as text
    /// inside the row.
    /// </summary>
    public class SoilTest : ISoilTest
    {
        /// <summary>
        /// Supplies the user database connection to the ID-lookup constructor and to Save.
        /// </summary>
        private CRDataContext dataContext;
        /// <summary>
        /// The row behind most properties. Every constructor assigns it, so accessors use it
        /// without a null check. The row-taking constructor reads it at once, so passing a null row
        /// throws during construction.
        /// </summary>
        private SoilTestDB soilTestDB;
        /// <summary>
        /// Only the constructors that start from an existing row set this to true. It stays false
        /// for a blank test and for an ID that matched no single row. Nothing else in the class
        /// changes it, so after Save on a new test it still reads false.
        /// </summary>
        private bool _ExistsInDatabase = false;
        /// <summary>
        /// Holds the values that have no column of their own; they persist only as JSON in
        /// soilTestDB.resultJson. The initializer runs before each constructor body, and each
        /// constructor then assigns its own instance, which replaces this one.
        /// </summary>
        private SoilTestResult soilTestResult = new SoilTestResult();
        /// <summary>
        /// Read-only to callers. It is the way to tell a loaded test from a new one after GetByID,
        /// which returns an object even when the ID was not found.
        /// </summary>
        public bool ExistsInDatabase
        {
            get
            {
                return _ExistsInDatabase;
            }
        }

        /// <summary>
        /// Kept only on this object. It is not a column of soilTestDB and not part of
        /// soilTestResult, so Save does not persist it. A test built from a stored row starts with
        /// an empty string.
        /// </summary>
        public string ImportIdentifier { get; set; } = "";

        /// <summary>
        /// Starts a new, unsaved test with an empty row and an empty result. No ID is assigned
        /// here, so the SoilTestID getter parses whatever soilTestID value a new SoilTestDB
        /// carries.
        /// </summary>
        public SoilTest(CRDataContext dataContext)
        {
            this.dataContext = dataContext;
            soilTestDB = new SoilTestDB();
            // Replaces the initializer's instance with another empty one, so the result-backed
            // properties have an object to write into before any Save.
            soilTestResult = new SoilTestResult();
        }
        /// <summary>
        /// Wraps a row the caller already loaded, so the test counts as existing even though no
        /// query runs here.
        /// </summary>
        public SoilTest(CRDataContext dataContext, SoilTestDB soilTestDB)
        {
            this.dataContext = dataContext;
            this.soilTestDB = soilTestDB;
            // Null, empty or whitespace-only text gives a new empty SoilTestResult rather than a
            // parse attempt; for example, a resultJson of a single space yields an empty result.
            // Any other text goes to Json.NET, which throws if it is not valid JSON.
            soilTestResult = string.IsNullOrWhiteSpace(soilTestDB.resultJson) ? new SoilTestResult() : Newtonsoft.Json.JsonConvert.DeserializeObject<SoilTestResult>(soilTestDB.resultJson);
            _ExistsInDatabase = true;
        }
        /// <summary>
        /// Looks the row up by its ID. The outcome depends on how many rows match: exactly one
        /// loads that row, and any other count yields a fresh unsaved test that keeps the requested
        /// ID.
        /// </summary>
        public SoilTest(CRDataContext dataContext, Guid soilTestID)
        {
            this.dataContext = dataContext;
            // The ? placeholder binds the ID text as a query parameter. The text is
            // Guid.ToString()'s default lowercase hyphenated form, and SQLite's default comparison
            // is case-sensitive. A stored ID in another form, such as uppercase, therefore does
            // not match; IDs written through the SoilTestID setter do match.
            var q = dataContext.UserDatabase.getCon().Query<SoilTestDB>("select * from SoilTestDB where soilTestID=?", soilTestID.ToString());
            // Only a single match counts as found. Zero rows, and also two or more rows sharing
            // the same ID, both fall through to the else branch and produce a fresh unsaved test.
            if (q.Count == 1)
            {
                soilTestDB = q[0];
                // Same empty-or-deserialize rule as the row-taking constructor. A found row with
                // blank resultJson gets an empty result, which Save later writes back as
                // serialized JSON.
                soilTestResult = string.IsNullOrWhiteSpace(soilTestDB.resultJson) ? new SoilTestResult() : Newtonsoft.Json.JsonConvert.DeserializeObject<SoilTestResult>(soilTestDB.resultJson);
                _ExistsInDatabase = true;
            }
            else
            {
                // Not found: builds a new row already keyed with the requested ID, so the test
                // keeps the caller's ID while ExistsInDatabase stays false.
                soilTestDB = new SoilTestDB();
                soilTestDB.soilTestID = soilTestID.ToString();
                soilTestResult = new SoilTestResult();
                _ExistsInDatabase = false;
            }
        }
        /// <summary>
        /// Guid view over a text column. The getter parses on every read, so a null or malformed
        /// stored string makes the Guid constructor throw. The setter writes Guid.ToString()'s
        /// default hyphenated form, the same form the ID-lookup constructor queries with.
        /// </summary>
        public Guid SoilTestID
        {
            get
            {
                return new Guid(soilTestDB.soilTestID);
            }

            set
            {
                soilTestDB.soilTestID = value.ToString();
            }
        }

        /// <summary>
        /// Same text-to-Guid conversion as SoilTestID, and it throws the same way when the column
        /// is null or not a Guid.
        /// </summary>
        public Guid SoilTestFieldAreaID
        {
            get
            {
                return new Guid(soilTestDB.soilTestFieldAreaID);
            }

            set
            {
                soilTestDB.soilTestFieldAreaID = value.ToString();
            }
        }

        /// <summary>
        /// Another Guid stored as text. SoilTestSampleNameRaw below is a separate plain string;
        /// neither is derived from the other here.
        /// </summary>
        public Guid SoilTestSampleNameID
        {
            get
            {
                return new Guid(soilTestDB.soilTestSampleNameID);
            }

            set
            {
                soilTestDB.soilTestSampleNameID = value.ToString();
            }
        }

        /// <summary>
        /// Plain passthrough to the row. Like the other string properties that map to soilTestDB,
        /// it keeps exactly the text assigned, including null or blank values.
        /// </summary>
        public string SoilTestSampleNameRaw
        {
            get
            {
                return soilTestDB.soilTestSampleNameRaw;
            }

            set
            {
                soilTestDB.soilTestSampleNameRaw = value;
            }
        }

        /// <summary>
        /// Guid conversion over the fieldID text column. Reading it before any value is stored
        /// throws if the column holds null or non-Guid text.
        /// </summary>
        public Guid FieldID
        {
            get
            {
                return new Guid(soilTestDB.fieldID);
            }

            set
            {
                soilTestDB.fieldID = value.ToString();
            }
        }

        public string ReportNumber
        {
            get
            {
                return soilTestDB.reportNumber;
            }

            set
            {
                soilTestDB.reportNumber = value;
            }
        }

        /// <summary>
        /// DateTime column passed through with no conversion, unlike the Guid and double properties
        /// that go through text.
        /// </summary>
        public DateTime ReportDate
        {
            get
            {
                return soilTestDB.reportDate;
            }

            set
            {
                soilTestDB.reportDate = value;
            }
        }

        /// <summary>
        /// Numeric value kept as text. The setter writes value.ToString() and the getter runs
        /// double.Parse, both under the current culture. For example, 12.5 is written as that
        /// culture formats it and parses back to 12.5 under the same culture. A null or non-numeric
        /// stored value makes the getter throw.
        /// </summary>
        public double PercentOfField
        {
            get
            {
                return double.Parse(soilTestDB.percentOfField);
            }

            set
            {
                // Formatting uses the default ToString with no format string or culture argument.
                soilTestDB.percentOfField = value.ToString();
            }
        }

        public string ImportPath
        {
            get
            {
                return soilTestDB.importPath;
            }

            set
            {
                soilTestDB.importPath = value;
            }
        }

        public string ImportType
        {
            get
            {
                return soilTestDB.importType;
            }

            set
            {
                soilTestDB.importType = value;
            }
        }

        public string ImportFileName
        {
            get
            {
                return soilTestDB.importFileName;
            }

            set
            {
                soilTestDB.importFileName = value;
            }
        }

        public DateTime ImportDate
        {
            get
            {
                return soilTestDB.importDate;
            }

            set
            {
                soilTestDB.importDate = value;
            }
        }

        public string ImportDescription
        {
            get
            {
                return soilTestDB.importDescription;
            }

            set
            {
                soilTestDB.importDescription = value;
            }
        }

        /// <summary>
        /// Held as text, with no parsing or range check on the year.
        /// </summary>
        public string UseForNYear
        {
            get
            {
                return soilTestDB.useForNYear;
            }

            set
            {
                soilTestDB.useForNYear = value;
            }
        }

        /// <summary>
        /// From here to S_SubSoil_ppm, most lab values are text columns passed through unchanged.
        /// Blank or non-numeric readings are stored and returned exactly as assigned, and no
        /// property checks units or ranges.
        /// </summary>
        public string pH
        {
            get
            {
                return soilTestDB.pH;
            }

            set
            {
                soilTestDB.pH = value;
            }
        }

        public string Mn
        {
            get
            {
                return soilTestDB.mn;
            }

            set
            {
                soilTestDB.mn = value;
            }
        }

        public string NO3
        {
            get
            {
                return soilTestDB.nO3;
            }

            set
            {
                soilTestDB.nO3 = value;
            }
        }

        public string Cu
        {
            get
            {
                return soilTestDB.cu;
            }

            set
            {
                soilTestDB.cu = value;
            }
        }

        public string K
        {
            get
            {
                return soilTestDB.k;
            }

            set
            {
                soilTestDB.k = value;
            }
        }

        public string Cl
        {
            get
            {
                return soilTestDB.cl;
            }

            set
            {
                soilTestDB.cl = value;
            }
        }

        public string P
        {
            get
            {
                return soilTestDB.p;
            }

            set
            {
                soilTestDB.p = value;
            }
        }

        public string Salinity
        {
            get
            {
                return soilTestDB.salinity;
            }

            set
            {
                soilTestDB.salinity = value;
            }
        }

        public string B
        {
            get
            {
                return soilTestDB.b;
            }

            set
            {
                soilTestDB.b = value;
            }
        }

        public string Zn
        {
            get
            {
                return soilTestDB.zn;
            }

            set
            {
                soilTestDB.zn = value;
            }
        }

        public string Texture
        {
            get
            {
                return soilTestDB.texture;
            }

            set
            {
                soilTestDB.texture = value;
            }
        }

        public string S
        {
            get
            {
                return soilTestDB.s;
            }

            set
            {
                soilTestDB.s = value;
            }
        }

        public string OMPercent
        {
            get
            {
                return soilTestDB.oMPercent;
            }

            set
            {
                soilTestDB.oMPercent = value;
            }
        }

        /// <summary>
        /// Unlike the surrounding text-valued measurements, this one is typed int on both sides. No
        /// conversion happens, and it cannot hold a blank or fractional value the way the string
        /// properties can.
        /// </summary>
        public int NO3_0_12ppm
        {
            get
            {
                return soilTestDB.nO3_0_12ppm;
            }

            set
            {
                soilTestDB.nO3_0_12ppm = value;
            }
        }

        public string BrayP1_ppm
        {
            get
            {
                return soilTestDB.brayP1_ppm;
            }

            set
            {
                soilTestDB.brayP1_ppm = value;
            }
        }

        public string Magnesium_ppm
        {
            get
            {
                return soilTestDB.magnesium_ppm;
            }

            set
            {
                soilTestDB.magnesium_ppm = value;
            }
        }

        public string Calcium_ppm
        {
            get
            {
                return soilTestDB.calcium_ppm;
            }

            set
            {
                soilTestDB.calcium_ppm = value;
            }
        }

        public string Iron_ppm
        {
            get
            {
                return soilTestDB.iron_ppm;
            }

            set
            {
                soilTestDB.iron_ppm = value;
            }
        }

        public string Aluminum_ppm
        {
            get
            {
                return soilTestDB.aluminum_ppm;
            }

            set
            {
                soilTestDB.aluminum_ppm = value;
            }
        }

        public string Na_ppm
        {
            get
            {
                return soilTestDB.na_ppm;
            }

            set
            {
                soilTestDB.na_ppm = value;
            }
        }

        /// <summary>
        /// The saturation percentages here are independent text values. Nothing checks that they
        /// sum to any total or derives them from the ppm values above.
        /// </summary>
        public string P_SaturationPercent
        {
            get
            {
                return soilTestDB.p_SaturationPercent;
            }

            set
            {
                soilTestDB.p_SaturationPercent = value;
            }
        }
        
        public string Mg_Percent
        {
            get
            {
                return soilTestDB.mg_Percent;
            }

            set
            {
                soilTestDB.mg_Percent = value;
            }
        }

        public string Ca_Percent
        {
            get
            {
                return soilTestDB.ca_Percent;
            }

            set
            {
                soilTestDB.ca_Percent = value;
            }
        }

        public string H_Percent
        {
            get
            {
                return soilTestDB.h_Percent;
            }

            set
            {
                soilTestDB.h_Percent = value;
            }
        }

        public string Na_Percent
        {
            get
            {
                return soilTestDB.na_Percent;
            }

            set
            {
                soilTestDB.na_Percent = value;
            }
        }

        public string K_Percent
        {
            get
            {
                return soilTestDB.k_Percent;
            }

            set
            {
                soilTestDB.k_Percent = value;
            }
        }

        public string SampleDepth
        {
            get
            {
                return soilTestDB.sampleDepth;
            }

            set
            {
                soilTestDB.sampleDepth = value;
            }
        }

        public string LabNumber
        {
            get
            {
                return soilTestDB.labNumber;
            }

            set
            {
                soilTestDB.labNumber = value;
            }
        }

        public string pH_Buffer
        {
            get
            {
                return soilTestDB.pH_Buffer;
            }

            set
            {
                soilTestDB.pH_Buffer = value;
            }
        }

        public string CEC
        {
            get
            {
                return soilTestDB.cEC;
            }

            set
            {
                soilTestDB.cEC = value;
            }
        }

        /// <summary>
        /// Stored as given; the getter does not compute a ratio from the K and Magnesium_ppm
        /// values.
        /// </summary>
        public string KperMg
        {
            get
            {
                return soilTestDB.kperMg;
            }

            set
            {
                soilTestDB.kperMg = value;
            }
        }

        /// <summary>
        /// Subsoil readings have their own columns, separate from topsoil values such as NO3 and
        /// Salinity. Each pair is set independently.
        /// </summary>
        public string NO3SubSoil
        {
            get
            {
                return soilTestDB.nO3SubSoil;
            }

            set
            {
                soilTestDB.nO3SubSoil = value;
            }
        }

        public string SalinitySubSoil
        {
            get
            {
                return soilTestDB.salinitySubSoil;
            }

            set
            {
                soilTestDB.salinitySubSoil = value;
            }
        }

        public string Bicarb
        {
            get {
                return soilTestDB.bicarb;
            }

            set {
                soilTestDB.bicarb = value;
            }
        }

        public string P_Olsen
        {
            get
            {
                return soilTestDB.p_Olsen;
            }

            set {
                soilTestDB.p_Olsen = value;
            }
        }

        public string P_MK
        {
            get
            {
                return soilTestDB.p_MK;
            }

            set {
                soilTestDB.p_MK = value;
            }
        }

        /// <summary>
        /// Stored in a row column. The related S_SubSoil_lb value lives in the result JSON, and no
        /// conversion links the two.
        /// </summary>
        public string S_SubSoil_ppm
        {
            get
            {
                return soilTestDB.s_SubSoil_ppm;
            }

            set {
                soilTestDB.s_SubSoil_ppm = value;
            }
        }

        /// <summary>
        /// Guid view over a reference column. As with the other Guid properties, a null or non-Guid
        /// column value makes the getter throw.
        /// </summary>
        public Guid GPSLocationID
        {
            get
            {
                return new Guid(soilTestDB.gpsLocationID);
            }

            set {
                soilTestDB.gpsLocationID = value.ToString();
            }
        }

        /// <summary>
        /// Same Guid parsing on read and default-format string on write as the other ID columns.
        /// </summary>
        public Guid ImportedByFarmContactID
        {
            get
            {
                return new Guid(soilTestDB.importedByFarmContactID);
            }

            set {
                soilTestDB.importedByFarmContactID = value.ToString();
            }
        }

        /// <summary>
        /// Guid stored as text; reading it throws if the column is null or not a Guid.
        /// </summary>
        public Guid VariableRatePrescriptionID
        {
            get
            {
                return new Guid(soilTestDB.variableRatePrescriptionID);
            }

            set {
                soilTestDB.variableRatePrescriptionID = value.ToString();
            }
        }
        
        public string NO3_0_6
        {
            get
            {
                return soilTestDB.no3_0_6;
            }

            set {
                soilTestDB.no3_0_6 = value;
            }
        }

        public string NO3_6_24
        {
            get
            {
                return soilTestDB.no3_6_24;
            }

            set {
                soilTestDB.no3_6_24 = value;
            }
        }

        public string Total_N
        {
            get
            {
                return soilTestDB.total_n;
            }

            set {
                soilTestDB.total_n = value;
            }
        }

        public string VAST
        {
            get
            {
                return soilTestDB.vast;
            }

            set {
                soilTestDB.vast = value;
            }
        }

        public string SLAN
        {
            get
            {
                return soilTestDB.slan;
            }

            set {
                soilTestDB.slan = value;
            }
        }

        public string ExcessLime
        {
            get
            {
                return soilTestDB.excesslime;
            }

            set {
                soilTestDB.excesslime = value;
            }
        }

        public string PH_SubSoil
        {
            get
            {
                return soilTestDB.ph_subsoil;
            }

            set {
                soilTestDB.ph_subsoil = value;
            }
        }

        public string Solvita
        {
            get
            {
                return soilTestDB.solvita;
            }

            set {
                soilTestDB.solvita = value;
            }
        }

        public string H2O_Nitrate
        {
            get
            {
                return soilTestDB.h2o_nitrate;
            }

            set {
                soilTestDB.h2o_nitrate = value;
            }
        }

        public string H2O_Ammoniacal
        {
            get
            {
                return soilTestDB.h2o_ammoniacal;
            }

            set {
                soilTestDB.h2o_ammoniacal = value;
            }
        }

        public string CN_Ratio
        {
            get
            {
                return soilTestDB.cn_ratio;
            }

            set {
                soilTestDB.cn_ratio = value;
            }
        }

        public string Organic_N_WEON
        {
            get
            {
                return soilTestDB.organic_n_weon;
            }

            set {
                soilTestDB.organic_n_weon = value;
            }
        }

        public string Inorganic_N
        {
            get
            {
                return soilTestDB.inorganic_n;
            }

            set {
                soilTestDB.inorganic_n = value;
            }
        }

        public string MacWEON
        {
            get
            {
                return soilTestDB.macweon;
            }

            set {
                soilTestDB.macweon = value;
            }
        }

        public string WEOC
        {
            get
            {
                return soilTestDB.weoc;
            }

            set {
                soilTestDB.weoc = value;
            }
        }

        public string Total_Est_N_Release
        {
            get
            {
                return soilTestDB.total_est_n_release;
            }

            set {
                soilTestDB.total_est_n_release = value;
            }
        }

        public string Total_P_H3A
        {
            get
            {
                return soilTestDB.total_p_h3a;
            }

            set {
                soilTestDB.total_p_h3a = value;
            }
        }

        public string Inorganic_P_H3A
        {
            get
            {
                return soilTestDB.inorganic_p_h3a;
            }

            set {
                soilTestDB.inorganic_p_h3a = value;
            }
        }

        public string Organic_P_H3A
        {
            get
            {
                return soilTestDB.organic_p_h3a;
            }

            set {
                soilTestDB.organic_p_h3a = value;
            }
        }

        public string Available_P2O5
        {
            get
            {
                return soilTestDB.available_p2o5;
            }

            set {
                soilTestDB.available_p2o5 = value;
            }
        }

        public string K_H3A
        {
            get
            {
                return soilTestDB.k_h3a;
            }

            set {
                soilTestDB.k_h3a = value;
            }
        }

        public string Ca_H3A
        {
            get
            {
                return soilTestDB.ca_h3a;
            }

            set {
                soilTestDB.ca_h3a = value;
            }
        }

        public string Ca_Sat
        {
            get
            {
                return soilTestDB.ca_sat;
            }

            set {
                soilTestDB.ca_sat = value;
            }
        }

        public string Fe_H3A
        {
            get
            {
                return soilTestDB.fe_h3a;
            }

            set {
                soilTestDB.fe_h3a = value;
            }
        }

        public string Al_H3A
        {
            get
            {
                return soilTestDB.al_h3a;
            }

            set {
                soilTestDB.al_h3a = value;
            }
        }

        public string Fe_and_Al_Factor
        {
            get
            {
                return soilTestDB.fe_and_al_factor;
            }

            set {
                soilTestDB.fe_and_al_factor = value;
            }
        }

        public string CropStage
        {
            get
            {
                return soilTestDB.cropStage;
            }

            set {
                soilTestDB.cropStage = value;
            }
        }

        /// <summary>
        /// ZoneID, LayerID and SampleID are plain strings, not Guids. They skip the parsing the
        /// Guid-typed ID properties do and never throw on read.
        /// </summary>
        public string ZoneID
        {
            get
            {
                return soilTestDB.zoneID;
            }

            set {
                soilTestDB.zoneID = value;
            }
        }

        public string LayerID
        {
            get
            {
                return soilTestDB.layerID;
            }

            set {
                soilTestDB.layerID = value;
            }
        }

        public string SampleID
        {
            get
            {
                return soilTestDB.sampleID;
            }

            set {
                soilTestDB.sampleID = value;
            }
        }

        public string TestPackage
        {
            get
            {
                return soilTestDB.testPackage;
            }

            set {
                soilTestDB.testPackage = value;
            }
        }

        /// <summary>
        /// Guid on both sides, unlike the other ID properties. There is no string conversion, so
        /// this getter cannot throw on format.
        /// </summary>
        public Guid SoilTestImportID
        {
            get
            {
                return soilTestDB.soilTestImportID;
            }

            set
            {
                soilTestDB.soilTestImportID = value;
            }
        }

        /// <summary>
        /// From here on, properties read and write soilTestResult instead of a row column. Their
        /// values reach storage only inside resultJson when Save serializes the whole object.
        /// Changing one without calling Save leaves the stored JSON as it was.
        /// </summary>
        public string Acid_Sat
        {
            get
            {
                return soilTestResult.Acid_Sat;
            }

            set {
                soilTestResult.Acid_Sat = value;
            }
        }

        /// <summary>
        /// Ratio values such as this are stored as whatever text was assigned. Nothing here
        /// computes them from the calcium, magnesium or potassium values.
        /// </summary>
        public string Ca_Colon_Mg
        {
            get
            {
                return soilTestResult.Ca_Colon_Mg;
            }

            set {
                soilTestResult.Ca_Colon_Mg = value;
            }
        }

        public string Ca_Plus_Mg_Over_K
        {
            get
            {
                return soilTestResult.Ca_Plus_Mg_Over_K;
            }

            set {
                soilTestResult.Ca_Plus_Mg_Over_K = value;
            }
        }

        public string Cl_ppm
        {
            get
            {
                return soilTestResult.Cl_ppm;
            }

            set {
                soilTestResult.Cl_ppm = value;
            }
        }

        /// <summary>
        /// Clay, sand, silt and gravel percentages are separate free-text values. Nothing checks
        /// that they add up.
        /// </summary>
        public string Clay_Percent
        {
            get
            {
                return soilTestResult.Clay_Percent;
            }

            set {
                soilTestResult.Clay_Percent = value;
            }
        }

        public string Density
        {
            get
            {
                return soilTestResult.Density;
            }

            set {
                soilTestResult.Density = value;
            }
        }

        public string Exch_Acid_KCl
        {
            get
            {
                return soilTestResult.Exch_Acid_KCl;
            }

            set {
                soilTestResult.Exch_Acid_KCl = value;
            }
        }

        public string Mg_Colon_K
        {
            get
            {
                return soilTestResult.Mg_Colon_K;
            }

            set {
                soilTestResult.Mg_Colon_K = value;
            }
        }

        public string Mo_ppm
        {
            get
            {
                return soilTestResult.Mo_ppm;
            }

            set {
                soilTestResult.Mo_ppm = value;
            }
        }

        public string Na_Colon_K
        {
            get
            {
                return soilTestResult.Na_Colon_K;
            }

            set {
                soilTestResult.Na_Colon_K = value;
            }
        }

        public string S_ppm
        {
            get
            {
                return soilTestResult.S_ppm;
            }

            set {
                soilTestResult.S_ppm = value;
            }
        }

        /// <summary>
        /// Kept in the result JSON beside the S_SubSoil_ppm row column, with no conversion between
        /// the two.
        /// </summary>
        public string S_SubSoil_lb
        {
            get
            {
                return soilTestResult.S_SubSoil_lb;
            }

            set {
                soilTestResult.S_SubSoil_lb = value;
            }
        }

        public string S_Value
        {
            get
            {
                return soilTestResult.S_Value;
            }

            set {
                soilTestResult.S_Value = value;
            }
        }

        /// <summary>
        /// Free text held alongside the results. The getters do not apply it to any other value.
        /// </summary>
        public string Test_Units
        {
            get
            {
                return soilTestResult.Test_Units;
            }

            set {
                soilTestResult.Test_Units = value;
            }
        }

        public string Sand_Percent
        {
            get
            {
                return soilTestResult.Sand_Percent;
            }

            set {
                soilTestResult.Sand_Percent = value;
            }
        }

        public string Silt_Percent
        {
            get
            {
                return soilTestResult.Silt_Percent;
            }

            set {
                soilTestResult.Silt_Percent = value;
            }
        }

        public string Gravel_Percent
        {
            get
            {
                return soilTestResult.Gravel_Percent;
            }

            set {
                soilTestResult.Gravel_Percent = value;
            }
        }

        public string P_Percent_Rate
        {
            get
            {
                return soilTestResult.P_Percent_Rate;
            }

            set {
                soilTestResult.P_Percent_Rate = value;
            }
        }

        /// <summary>
        /// Al_Percent and Al_Percent_Rate are separate text values; neither is derived from the
        /// other or from Al_H3A.
        /// </summary>
        public string Al_Percent
        {
            get
            {
                return soilTestResult.Al_Percent;
            }

            set {
                soilTestResult.Al_Percent = value;
            }
        }

        public string Al_Percent_Rate
        {
            get
            {
                return soilTestResult.Al_Percent_Rate;
            }

            set {
                soilTestResult.Al_Percent_Rate = value;
            }
        }

        public string Gfi
        {
            get
            {
                return soilTestResult.Gfi;
            }

            set {
                soilTestResult.Gfi = value;
            }
        }

        public string P_Kelowna
        {
            get
            {
                return soilTestResult.P_Kelowna;
            }

            set {
                soilTestResult.P_Kelowna = value;
            }
        }

        public string P_Mehlich_3
        {
            get
            {
                return soilTestResult.P_Mehlich_3;
            }

            set {
                soilTestResult.P_Mehlich_3 = value;
            }
        }

        public string Co
        {
            get
            {
                return soilTestResult.Co;
            }

            set {
                soilTestResult.Co = value;
            }
        }

        public string Cr
        {
            get
            {
                return soilTestResult.Cr;
            }

            set {
                soilTestResult.Cr = value;
            }
        }

        public string Ni
        {
            get
            {
                return soilTestResult.Ni;
            }

            set {
                soilTestResult.Ni = value;
            }
        }

        public string Pb
        {
            get
            {
                return soilTestResult.Pb;
            }

            set {
                soilTestResult.Pb = value;
            }
        }

        public string BrayP2_ppm
        {
            get
            {
                return soilTestResult.BrayP2_ppm;
            }

            set {
                soilTestResult.BrayP2_ppm = value;
            }
        }

        public string WETK
        {
            get
            {
                return soilTestResult.WETK;
            }

            set {
                soilTestResult.WETK = value;
            }
        }

        public string Silicon_Supplementary
        {
            get
            {
                return soilTestResult.Silicon_Supplementary;
            }

            set {
                soilTestResult.Silicon_Supplementary = value;
            }
        }

        /// <summary>
        /// Separate from Clay_Percent and OMPercent. All are free text, and none is derived from
        /// another.
        /// </summary>
        public string Clay_MIR
        {
            get
            {
                return soilTestResult.Clay_MIR;
            }

            set {
                soilTestResult.Clay_MIR = value;
            }
        }

        public string OM_MIR
        {
            get
            {
                return soilTestResult.OM_MIR;
            }

            set {
                soilTestResult.OM_MIR = value;
            }
        }

        public string N_Category
        {
            get
            {
                return soilTestResult.N_Category;
            }

            set {
                soilTestResult.N_Category = value;
            }
        }

        public string N_Volatilization
        {
            get
            {
                return soilTestResult.N_Volatilization;
            }

            set {
                soilTestResult.N_Volatilization = value;
            }
        }

        public string Reserve_K
        {
            get
            {
                return soilTestResult.Reserve_K;
            }

            set {
                soilTestResult.Reserve_K = value;
            }
        }

        public string Yield_Target
        {
            get
            {
                return soilTestResult.Yield_Target;
            }

            set {
                soilTestResult.Yield_Target = value;
            }
        }

        public string Crop
        {
            get
            {
                return soilTestResult.Crop;
            }

            set {
                soilTestResult.Crop = value;
            }
        }

        /// <summary>
        /// Recommendation values travel in the same JSON as the lab results, as text, and are not
        /// computed from any measurement in this class.
        /// </summary>
        public string Recommended_N
        {
            get
            {
                return soilTestResult.Recommended_N;
            }

            set {
                soilTestResult.Recommended_N = value;
            }
        }

        public string Recommended_P
        {
            get
            {
                return soilTestResult.Recommended_P;
            }

            set {
                soilTestResult.Recommended_P = value;
            }
        }

        public string Recommended_K
        {
            get
            {
                return soilTestResult.Recommended_K;
            }

            set {
                soilTestResult.Recommended_K = value;
            }
        }

        public string Recommended_Lime
        {
            get
            {
                return soilTestResult.Recommended_Lime;
            }

            set {
                soilTestResult.Recommended_Lime = value;
            }
        }

        public string Recommended_Lime_Type
        {
            get
            {
                return soilTestResult.Recommended_Lime_Type;
            }

            set {
                soilTestResult.Recommended_Lime_Type = value;
            }
        }

        public string Recommended_Zn
        {
            get
            {
                return soilTestResult.Recommended_Zn;
            }

            set {
                soilTestResult.Recommended_Zn = value;
            }
        }

        public string Recommended_S
        {
            get
            {
                return soilTestResult.Recommended_S;
            }

            set {
                soilTestResult.Recommended_S = value;
            }
        }

        /// <summary>
        /// A string inside the result object, separate from the DateTime ReportDate and ImportDate
        /// columns. No date parsing or validation occurs.
        /// </summary>
        public string Sampling_Date
        {
            get
            {
                return soilTestResult.Sampling_Date;
            }

            set {
                soilTestResult.Sampling_Date = value;
            }
        }

        public string PH_CaCl2
        {
            get
            {
                return soilTestResult.PH_CaCl2;
            }

            set {
                soilTestResult.PH_CaCl2 = value;
            }
        }

        public string Organic_Carbon
        {
            get
            {
                return soilTestResult.Organic_Carbon;
            }

            set {
                soilTestResult.Organic_Carbon = value;
            }
        }

        /// <summary>
        /// Distinct from Texture, which is a row column. This one is stored only in resultJson.
        /// </summary>
        public string Texture2
        {
            get
            {
                return soilTestResult.Texture2;
            }

            set {
                soilTestResult.Texture2 = value;
            }
        }

        public string NH4
        {
            get
            {
                return soilTestResult.NH4;
            }

            set {
                soilTestResult.NH4 = value;
            }
        }

        public string P_Colwell
        {
            get
            {
                return soilTestResult.P_Colwell;
            }

            set {
                soilTestResult.P_Colwell = value;
            }
        }

        public string PBI_PCol
        {
            get
            {
                return soilTestResult.PBI_PCol;
            }

            set {
                soilTestResult.PBI_PCol = value;
            }
        }

        /// <summary>
        /// Cation values in cmol units exist only in the result JSON, apart from ppm and percent
        /// columns such as Calcium_ppm and Ca_Percent. Nothing keeps the two sets in step.
        /// </summary>
        public string Ca_cmol
        {
            get
            {
                return soilTestResult.Ca_cmol;
            }

            set {
                soilTestResult.Ca_cmol = value;
            }
        }

        public string Mg_cmol
        {
            get
            {
                return soilTestResult.Mg_cmol;
            }

            set {
                soilTestResult.Mg_cmol = value;
            }
        }

        public string K_cmol
        {
            get
            {
                return soilTestResult.K_cmol;
            }

            set {
                soilTestResult.K_cmol = value;
            }
        }

        public string Na_cmol
        {
            get
            {
                return soilTestResult.Na_cmol;
            }

            set {
                soilTestResult.Na_cmol = value;
            }
        }

        public string GTRI
        {
            get
            {
                return soilTestResult.GTRI;
            }

            set {
                soilTestResult.GTRI = value;
            }
        }

        public string ECR
        {
            get
            {
                return soilTestResult.ECR;
            }

            set {
                soilTestResult.ECR = value;
            }
        }

        public string Exchangeable_Acidity
        {
            get
            {
                return soilTestResult.Exchangeable_Acidity;
            }

            set {
                soilTestResult.Exchangeable_Acidity = value;
            }
        }

        public string Exchangeable_Al
        {
            get
            {
                return soilTestResult.Exchangeable_Al;
            }

            set {
                soilTestResult.Exchangeable_Al = value;
            }
        }

        public string Exchangeable_H
        {
            get
            {
                return soilTestResult.Exchangeable_H;
            }

            set {
                soilTestResult.Exchangeable_H = value;
            }
        }

        public string ECE
        {
            get
            {
                return soilTestResult.ECE;
            }

            set {
                soilTestResult.ECE = value;
            }
        }

        public string TDS
        {
            get
            {
                return soilTestResult.TDS;
            }

            set {
                soilTestResult.TDS = value;
            }
        }

        /// <summary>
        /// Persists the test. The result object is serialized into the row first and the row is
        /// saved second; reversing the steps would store the previous JSON. Returns true whenever
        /// the save call returns without throwing. ExistsInDatabase is left unchanged.
        /// </summary>
        public bool Save()
        {
            // Overwrites resultJson with the whole current result object. Any JSON text assigned
            // to the row directly is replaced.
            soilTestDB.resultJson = Newtonsoft.Json.JsonConvert.SerializeObject(soilTestResult);
            // The row, now carrying the new resultJson, is what gets saved, together with the user
            // database from the data context.
            SoilTestDB_Manager.Save(soilTestDB, dataContext.UserDatabase);
            return true;
        }
        public bool Reload()
        {
            return false;
        }
        /// <summary>
        /// Passes only the row to SoilTestDB_Manager.Delete, without the user database that Save
        /// receives. The in-memory object and its ExistsInDatabase flag stay as they were. Returns
        /// true whenever the call completes without throwing.
        /// </summary>
        public bool Delete()
        {
            SoilTestDB_Manager.Delete(soilTestDB);
            return true;
        }
    }
    /// <summary>
    /// Creates and fetches soil tests for callers that know only ISoilTest. Every SoilTest it
    /// builds gets this repository's data context.
    /// </summary>
    public class SoilTestRepository : IRepository<RenraTec.Models.ISoilTest>
    {
        private CRDataContext dataContext;
        public SoilTestRepository(CRDataContext dataContext)
        {
            this.dataContext = dataContext;
        }
        /// <summary>
        /// Returns an unsaved test with a blank row and an empty result; nothing is written until
        /// Save is called on it.
        /// </summary>
        public ISoilTest CreateNew()
        {
            return new SoilTest(dataContext);
        }
        /// <summary>
        /// Never returns null. When the ID matches no single row, it returns a new test keyed with
        /// that ID, so callers check ExistsInDatabase to tell the two cases apart.
        /// </summary>
        public ISoilTest GetByID(Guid id)
        {
            return new SoilTest(dataContext, id);
        }
    }
}
