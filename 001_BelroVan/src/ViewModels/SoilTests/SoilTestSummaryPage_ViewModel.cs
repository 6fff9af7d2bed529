/*
 * Builds, for one field, a per-nutrient summary of its latest soil test values, grouped by zone,
 * and opens a nutrient's history page when one is tapped. The constructor fills a fixed, ordered
 * table of nutrient names, units and number formats, then calls LoadData, which needs that table
 * to be filled first. LoadData takes two sets of soil tests: the field's current tests, and every
 * test at a non-topsoil depth. It summarizes each set and walks the table nutrient by nutrient.
 * For each zone it formats the depth, value and import date of any match, then groups the rows by
 * zone name into NutrientSummaryData.
 */
using System;
using RenraTec;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

using SlideOverKit;
using System.Linq;
using System.Threading.Tasks;
using RenraTec.Models;
using System.Collections.ObjectModel;
using BelroVan.Models;
using SoilTestHelper = RenraTec.Models.SoilTestHelper;
using static RenraTec.Models.ISoilTest_Manager;
using static RenraTec.Models.SoilTestHelper;

namespace BelroVan.ViewModels.SoilTests
{
    public class SoilTestSummaryPage_ViewModel : ViewModel_Base
    {
        /// <summary>
        /// Set once in the constructor from the field name. Unlike the other bound properties, its
        /// setter raises no change notification.
        /// </summary>
        private string _pageHeader;
        public string PageHeader { get { return _pageHeader; } set { _pageHeader = value; } }

        private bool _dataLoading;
        
        /// <summary>
        /// Raises a change notification on each set. NutrientClicked turns it on for as long as the
        /// history page navigation is awaited.
        /// </summary>
        public bool DataLoading { get { return _dataLoading; } set { _dataLoading = value; OnPropertyChanged("DataLoading"); } }

        /// <summary>
        /// A two-placeholder composite format: for example, String.Format with "K" and "ppm" gives
        /// "K ppm".
        /// </summary>
        public string NutrientHeaderStringFormat
        {
            get
            {
                return "{0} {1}";
            }
        }

        public string ScreenTitle
        {
            get
            {
                return "Soil Test Summary";
            }
        }


        private FieldDB _field;
        /// <summary>
        /// Assigned from the constructor argument before anything else runs. The header, both soil
        /// test queries and the history navigation all read it.
        /// </summary>
        public FieldDB Field { get { return _field; } set { _field = value; OnPropertyChanged("Field"); } }


        ObservableCollection<SoilTestData> soilTestDataList;
        /// <summary>
        /// Set to an empty collection in the constructor. Assigning a new collection raises a
        /// change notification for "SoilTestDataList".
        /// </summary>
        public ObservableCollection<SoilTestData> SoilTestDataList
        {
            get
            {
                return soilTestDataList;
            }
            set
            {
                soilTestDataList = value;
                OnPropertyChanged("SoilTestDataList");
            }
        }


        /// <summary>
        /// Ordered table driving LoadData: one entry per nutrient name, with its display unit and
        /// numeric format string. The list order becomes the row order of NutrientSummaryData. Each
        /// NutrientName is passed as-is to GetMostRecentNutrient, so a name must match the stored
        /// nutrient name exactly to produce a row.
        /// </summary>
        List<SoilTestSummarySortingData> _NutrientsDisplayOrderAndPrecision = new List<SoilTestSummarySortingData>();

        List<SoilTestDisplayData> _nutrientSummaryData = new List<SoilTestDisplayData>();
        /// <summary>
        /// Holds one entry per table nutrient that has at least one value in some zone. LoadData
        /// changes it in place with Clear and Add, and a List&lt;T&gt; raises no notification for
        /// those; only assigning a new list through this setter does.
        /// </summary>
        public List<SoilTestDisplayData> NutrientSummaryData
        {
            get
            {
                return _nutrientSummaryData;
            }
            set
            {
                _nutrientSummaryData = value;
                OnPropertyChanged("NutrientSummaryData");
            }
        }
        

        /// <summary>
        /// A null field throws at Field.fieldName while the header is built. InitDisplayOrderList
        /// has to come before LoadData, or LoadData finds an empty table and produces no rows.
        /// </summary>
        public SoilTestSummaryPage_ViewModel(NavigationState _navigationState, FieldDB _field) : base(_navigationState)
        {
            Field = _field;

            // For a field named "North 40", the header becomes "Most Recent Soil Tests for North
            // 40 (all nutrients)".
            PageHeader = String.Format("Most Recent Soil Tests for {0} (all nutrients)", Field.fieldName);

            SoilTestDataList = new ObservableCollection<SoilTestData>();

            InitDisplayOrderList();
            LoadData();
        }


        /// <summary>
        /// Appends the display table entries in order. It is called once from the constructor. A
        /// second call would append every name again, and LoadData would then emit each nutrient
        /// twice. "F0" rounds to a whole number, "F1" to one decimal and "F2" to two. An empty
        /// FormatString makes LoadData show the stored text unchanged.
        /// </summary>
        void InitDisplayOrderList()
        {
            // Units here are only carried through to SoilTestDisplayData.NutrientUnit and the
            // history page. They are never added to the formatted value itself.
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "NO3", NutrientUnits = "lbs", FormatString = "F0" });
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "NO3 Subsoil", NutrientUnits = "ppm", FormatString = "F0" });
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "N03 0-12\" ppm" , NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "N03 0-6\""     , NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "N03 6-24\""    , NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "P"	        , NutrientUnits = "ppm", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "P_Olsen"      , NutrientUnits = "ppm", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "P_Bray"       , NutrientUnits = "ppm", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Bray P1 ppm"  , NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "BrayP1"       , NutrientUnits = "ppm", FormatString = "F0"});
            // Entries with an empty FormatString pass the stored text through unchanged, even when
            // it would parse as a number.
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Bray P2 ppm"  , NutrientUnits = "", FormatString = "" });
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "P Kelowna"    , NutrientUnits = "", FormatString = "" });
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "P Mehlich_3"  , NutrientUnits = "", FormatString = "" });
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "P Colwell"    , NutrientUnits = "", FormatString = "" });
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "PBI + P Colwell", NutrientUnits = "", FormatString = "" });
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "P_Sat"        , NutrientUnits = "ppm", FormatString = "F0"});
            // "F1" keeps one decimal, so a stored "6.27" is shown as "6.3".
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "P Sat %"      , NutrientUnits = "", FormatString = "F1"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "P Percent Rate", NutrientUnits = "%", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "K"            , NutrientUnits = "ppm", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "S"            , NutrientUnits = "lbs", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "S Subsoil"    , NutrientUnits = "lbs", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "S Subsoil ppm"    , NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "S ppm"        , NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "S SubSoil lb" , NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "S Value"      , NutrientUnits = "", FormatString = "F0"});
            // The pH entries use "F1", so a stored "6" is shown as "6.0" and a stored "6.27" as
            // "6.3".
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "pH"           , NutrientUnits = "", FormatString = "F1"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "PH CaCl2"     , NutrientUnits = "", FormatString = "F1"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "pH Buffer"    , NutrientUnits = "", FormatString = "F1"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "pH SubSoil"   , NutrientUnits = "", FormatString = "F1"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "OM"           , NutrientUnits = "%", FormatString = "F1"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "OM %"         , NutrientUnits = "", FormatString = "F1"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Organic_Carbon", NutrientUnits = "", FormatString = ""});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Salinity"     , NutrientUnits = "ppm", FormatString = "F2"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Salinity Subsoil", NutrientUnits = "ppm", FormatString = "F2"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Bicarb"      , NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Cl"	        , NutrientUnits = "ppm", FormatString = "F1"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Cl ppm"	    , NutrientUnits = "", FormatString = "F1"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "CEC"	        , NutrientUnits = "ppm", FormatString = "F1"});
            // Texture values are often text. With an empty FormatString they are shown exactly as
            // stored, whether or not they parse.
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Texture"	    , NutrientUnits = "", FormatString = ""});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Ca"			, NutrientUnits = "ppm", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Ca ppm"		, NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Mg"			, NutrientUnits = "ppm", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Mg ppm"		, NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Na"			, NutrientUnits = "ppm", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Na ppm"		, NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Ca %"		, NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Mg %"		, NutrientUnits = "", FormatString = "F1"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Na %"		, NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "K %"		, NutrientUnits = "", FormatString = "F1"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "H %"		, NutrientUnits = "", FormatString = "F1"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "KperMg"	    , NutrientUnits = "ppm", FormatString = "F1"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Al"			, NutrientUnits = "ppm", FormatString = "F1"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Al ppm"		, NutrientUnits = "", FormatString = "F1"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Ca (cmol)"	, NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Mg (cmol)"	, NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "K (cmol)"		, NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Na (cmol)"	, NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "GTRI"		    , NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "ECR"			, NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Exchangeable Acidity", NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Exchangeable Al", NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Exchangeable H", NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "ECE"			, NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "TDS"			, NutrientUnits = "", FormatString = "F0"});
            // The "F2" entries keep two decimals, so a stored "0.5" is shown as "0.50".
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Zn"			, NutrientUnits = "ppm", FormatString = "F2"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Cu"			, NutrientUnits = "ppm", FormatString = "F2"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "B"			, NutrientUnits = "ppm", FormatString = "F2"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Mn"			, NutrientUnits = "ppm", FormatString = "F2"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Fe"			, NutrientUnits = "ppm", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Iron ppm"		, NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Total N"		, NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "VAST"			, NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "SLAN"			, NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Excess Lime"	, NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Solvita"		, NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "H2O Nitrate"	, NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "H2O Ammoniacal", NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "CN Ratio"		, NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Organic N WEON", NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "InOrganic N"	, NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "MAC WEON"	, NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "WEOC"			, NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Total Est N Release", NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Total P H3A"	, NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Inorganic P H3A", NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Available P205", NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "K H3A"		, NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Ca H3A"		, NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Ca Sat"		, NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Fe H3A"		, NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Fe and Al Factor", NutrientUnits = "", FormatString = "F0"});
            // These identifier-like entries have no format string, so any numeric text in them is
            // not reformatted.
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "CropStage"	, NutrientUnits = "", FormatString = ""});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "ZoneID"		, NutrientUnits = "", FormatString = ""});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "LayerID"		, NutrientUnits = "", FormatString = ""});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "SampleID"	, NutrientUnits = "", FormatString = ""});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Acid Sat"	, NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Ca:Mg"		, NutrientUnits = "", FormatString = "F0"});  
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "(Ca+Mg)/K AmAc", NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "P_MK"		, NutrientUnits = "%", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Clay %"	    , NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Density"		, NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Exch Acid KCl", NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Al Percent"		, NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Al Percent Rate"	, NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Gfi"			, NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Mg:K"			, NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Mo ppm"		, NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Na:K"			, NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Sand %"		, NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Silt %"		, NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Gravel %"	    , NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Texture 2"	, NutrientUnits = "", FormatString = ""});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "NH4"			, NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Co"			, NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Cr"			, NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Ni"			, NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Pb"			, NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "WETK"			, NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Silicon Supplementary", NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Clay MIR"		, NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "OM MIR"		, NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "N Category"	, NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "N Volatilization", NutrientUnits = "", FormatString = "F0"});
            _NutrientsDisplayOrderAndPrecision.Add(new SoilTestSummarySortingData() { NutrientName = "Reserve K", NutrientUnits = "", FormatString = ""});
        }

        /// <summary>
        /// Rebuilds NutrientSummaryData from scratch. It resolves the default sample depth for the
        /// farm's company, then queries and summarizes the current and deeper tests. For every
        /// nutrient in the table and every zone of the current summary, it adds up to two rows: the
        /// current value first, then the deeper value. The rows are then grouped by zone name.
        /// </summary>
        void LoadData()
        {
            // The setting's farmID selects the default sample depths below. new Guid on the
            // company id throws if the id is null or not in a GUID format.
            FarmFieldSettingDB farmFieldSetting = FarmDB_Manager.getFarmFieldSettingForField(Global.navigationState.theFarm, Global.navigationState.userDatabase, Field);
            var company = new Company(Global.navigationState.DataContext, new Guid(Global.navigationState.theFarm.ownedByCompanyID));

            //get default sample depths
            var defaultSampleDepths = GetDefaultSoilTestSampleDepths(Global.navigationState.DataContext, company, new Guid(farmFieldSetting.farmID));

            // Formatted default depth, used as the fallback text whenever a test's SampleDepth
            // cannot be parsed.
            var defaultSoilTestSampleDepth = SoilTestHelper.CreateFormattedSampleDepth(defaultSampleDepths.depth0, defaultSampleDepths.depth1, defaultSampleDepths.depth2Unit);

            // Clears earlier results so the list holds only rows from this load.
            NutrientSummaryData.Clear();



            // The field's current tests, ordered newest ReportDate first and then by SampleDepth
            // within a date.
            List<ISoilTest> mostRecentSoilTests = FieldDB_Manager.SoilTests(Field, navigationState.DataContext).OrderByDescending(d => d.ReportDate).ThenBy(e => e.SampleDepth).ToList();

            // Drawn from AllSoilTests rather than SoilTests, keeping only tests whose depth
            // IsTopSoilSampleDepth rejects. It uses the same newest-first ordering.
            List<ISoilTest> deeperSoilTests = FieldDB_Manager.AllSoilTests(Field, navigationState.DataContext)
                .Where(x => !SoilTestHelper.IsTopSoilSampleDepth(x.SampleDepth))
                .OrderByDescending(d => d.ReportDate).ThenBy(e => e.SampleDepth).ToList();

            // All field areas. They are used only to turn a zone id into its fieldArea display
            // name.
            var soilTestFieldAreas = SoilTestFieldAreaDB_Manager.SoilTestFieldAreas();

            // Summary of the current tests. Its SoilTestFieldAreas list decides which zones are
            // visited for both summaries.
            var SoilTestSummaryMostRecent = ISoilTest_Manager.SoilTestSummary(mostRecentSoilTests);

            var SoilTestSummaryDeeper = ISoilTest_Manager.SoilTestSummary(deeperSoilTests);

            // Walks the table in order, so nutrients appear in table order and not in the order
            // the tests hold them.
            foreach (var displayData in _NutrientsDisplayOrderAndPrecision)
            {
                // Collects this nutrient's rows across all zones. It is grouped by zone after the
                // zone loop.
                List<SoilTestZoneData> dataList = new List<SoilTestZoneData>();

                // Zones come only from the current summary. A zone that appears only among the
                // deeper tests is never visited.
                foreach (var zone in SoilTestSummaryMostRecent.SoilTestFieldAreas)
                {
                    // The same zone id and nutrient name are looked up in both summaries. Either
                    // lookup may return null.
                    var soilTestChemDataMostRecent = SoilTestSummaryMostRecent.GetMostRecentNutrient(zone.SoilTestFieldAreaID, displayData.NutrientName);
                    var soilTestChemDataDeeper = SoilTestSummaryDeeper.GetMostRecentNutrient(zone.SoilTestFieldAreaID, displayData.NutrientName);
                  

                    // A zone with the nutrient in neither summary adds no row, so it never shows
                    // up under this nutrient.
                    if (soilTestChemDataMostRecent != null || soilTestChemDataDeeper != null)
                    {
                        // Matches the stored string id against zone.SoilTestFieldAreaID.ToString()
                        // with exact string equality. With no match, zoneName is null and the rows
                        // built here are dropped later during grouping.
                        var zoneName = soilTestFieldAreas.Where(x => x.soilTestFieldAreaID == zone.SoilTestFieldAreaID.ToString()).Select(x => x.fieldArea).FirstOrDefault();

                        if (soilTestChemDataMostRecent != null)
                        {
                            long low = 0;
                            long high = 0;
                            string unit = "";
                            // A depth without its own unit is read using the farm's default unit.
                            // On failure, low, high and unit are not used.
                            bool didParse = SoilTestHelper.TryParseSoilTestSampleDepth(soilTestChemDataMostRecent.SampleDepth, defaultSampleDepths.depth2Unit, out low, out high, out unit);

                            string depth = "";
                            if (didParse)
                            {
                                // Rebuilds the depth text from the parsed numbers, so every row's
                                // depth is written in the same shape as the default depth.
                                depth = SoilTestHelper.CreateFormattedSampleDepth(low, high, unit);
                            }
                            else {
                            
                                depth = defaultSoilTestSampleDepth;
                            }

                            double nutValueDouble = 0;
                            // The parse follows the current culture, while the output below is
                            // written with the invariant culture. A formatted number therefore
                            // always uses a period as its decimal separator.
                            var didConvert = double.TryParse(soilTestChemDataMostRecent.NutrientValue, out nutValueDouble);
                            string formatedValue = "";

                            // Formats only when the text parses and the table gives a format. For
                            // example, "18.6" with "F0" becomes "19". Text such as "Sandy Loam"
                            // fails to parse and is kept as is.
                            if (didConvert && displayData.FormatString.Length>0)
                            {
                                formatedValue =  nutValueDouble.ToString(displayData.FormatString, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            else {
                                formatedValue = soilTestChemDataMostRecent.NutrientValue;
                            }

                            // SampleDate comes from ImportDate, not from ReportDate, which ordered
                            // the tests. A null ImportDate leaves SampleDate null through the ?.
                            // operator, and "MMM" follows the current culture.
                            var zoneData = new SoilTestZoneData() { Depth = depth,  Value = formatedValue, ZoneName=zoneName,   SampleDate =  soilTestChemDataMostRecent.ImportDate?.ToString("MMM dd, yyyy")};

                            dataList.Add(zoneData);
                        }

                        // Built the same way as the current row. A zone with both values therefore
                        // gets two rows, current first.
                        if (soilTestChemDataDeeper != null)
                        {
                            long low = 0;
                            long high = 0;
                            string unit = "";
                            // Same parse as above, using the default unit and falling back to the
                            // default depth text.
                            bool didParse = SoilTestHelper.TryParseSoilTestSampleDepth(soilTestChemDataDeeper.SampleDepth, defaultSampleDepths.depth2Unit, out low, out high, out unit);

                            string depth = "";
                            if (didParse)
                            {
                                depth = SoilTestHelper.CreateFormattedSampleDepth(low, high, unit);
                            }
                            else
                            {

                                depth = defaultSoilTestSampleDepth;
                            }

                            double nutValueDouble = 0;
                            var didConvert = double.TryParse(soilTestChemDataDeeper.NutrientValue, out nutValueDouble);
                            string formatedValue = "";

                            if (didConvert && displayData.FormatString.Length > 0)
                            {
                                formatedValue = nutValueDouble.ToString(displayData.FormatString, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                formatedValue = soilTestChemDataDeeper.NutrientValue;
                            }


                            // Carries the same zoneName as the current row, so both rows land in
                            // the same dictionary entry.
                            var zoneData = new SoilTestZoneData() { Depth = depth, Value = formatedValue, ZoneName = zoneName, SampleDate = soilTestChemDataDeeper.ImportDate?.ToString("MMM dd, yyyy") };

                            dataList.Add(zoneData);
                        }
                    }             
                }

                // A nutrient with no rows in any zone is left out of NutrientSummaryData.
                if (dataList.Count > 0)
                {
                    // OrderBy is a stable sort, so within one zone the current row stays ahead of
                    // its deeper row. Null zone names sort first and are then skipped.
                    var dataListSorted = dataList.OrderBy(x => x.ZoneName).ToList(); //sort b4 converting to a dictionary. this way can skip the the dictionary sortiing.

                    Dictionary<string, List<SoilTestZoneData>> genericDict = new Dictionary<string, List<SoilTestZoneData>>();

                    //note this is insured to be returned in order by Zone name because of the order by statement.
                    foreach (var dataValue in dataListSorted)
                    {
                        // Rows whose zone id matched no field area have a null ZoneName. They are
                        // logged and skipped, because a null dictionary key would throw.
                        if (dataValue==null || dataValue.ZoneName ==null)
                        {
                            Console.WriteLine("ERROR");
                            continue;
                        }


                        // The first row of a zone creates its list, and later rows with the same
                        // name are appended to it. Two zone ids that share one fieldArea name end
                        // up merged in a single entry.
                        if (!genericDict.ContainsKey(dataValue.ZoneName))
                        {  
                            genericDict.Add(dataValue.ZoneName, new List<SoilTestZoneData>());
                        }

                        genericDict[dataValue.ZoneName].Add(dataValue);


                    }

                    // The unit comes from the display table, not from the test data, so it is
                    // blank for table entries with an empty unit.
                    var nutrientResultSummary = new SoilTestDisplayData() { NutrientKey = displayData.NutrientName, NutrientUnit = displayData.NutrientUnits, NutrientDisplayData = genericDict };

                    NutrientSummaryData.Add(nutrientResultSummary);
                }


            }




        }

        /// <summary>
        /// Each read of this property builds a new Command. The CommandHandlerIsRunning check
        /// below, inherited from the base class, is what stops a second tap from starting a second
        /// navigation while one is in progress.
        /// </summary>
        public ICommand NutrientClicked
        {
            get
            {
                return new Command<object>(async (obj) =>
                {
                    // Parameters that are not SoilTestDisplayData, including null, are ignored and
                    // leave both flags unchanged.
                    var nutrient = obj as SoilTestDisplayData;

                    if (nutrient != null)
                    {
                        if (CommandHandlerIsRunning)
                        {
                            return;
                        }

                        // Set before the first await, so a tap arriving during the delay or the
                        // navigation returns at the check above.
                        CommandHandlerIsRunning = true;

                        DataLoading = true;
                        // Yields for 50 ms after DataLoading is set, letting the UI process that
                        // change before navigation starts.
                        await Task.Delay(50);

                        // Passes the table's name and unit for the tapped nutrient. If this call
                        // throws, the two resets below are not reached, and
                        // CommandHandlerIsRunning stays true.
                        await navigationState.navigationCoordinator.DisplayNutrientHistoryPage(Field, nutrient.NutrientKey, nutrient.NutrientUnit);

                        CommandHandlerIsRunning = false;
                        DataLoading = false;
                    }
                });
            }
        }


        /// <summary>
        /// Returns a new command on each read. Its action is empty, so executing it changes
        /// nothing.
        /// </summary>
        public ICommand RightButtonPressed
        {
            get
            {
                return new Command(() =>
                {
                });
            }
        }
    }
}
