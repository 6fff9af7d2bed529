/*
 * Builds the history of one soil-test measurement for a single field, grouped by sample year and
 * then by zone, for a history page to display. The constructor stores the field and the
 * measurement label, sets the two title texts and calls RefreshData. RefreshData loads every soil
 * test of the field and keeps only those where the chosen measurement is present, using
 * GetModifiedSoilTestQuery. It reads each kept test's reading through GetValue, sorts the rows by
 * year (newest first), zone and depth, and folds them into NutrientHistoryByYear. Both helpers
 * switch on the same label text, so a label must appear in both for rows to be found and to carry
 * a value.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using BelroVan.ViewModels.SoilTests;
using RenraTec.Models;
using Xamarin.Forms;

namespace BelroVan.ViewModels
{
    /// <summary>
    /// The base class receives the navigation state and declares the overridable RefreshData. Each
    /// bindable property here raises OnPropertyChanged with its own name as a literal string, so
    /// renaming a property means renaming that string as well.
    /// </summary>
    public class NutrientHistoryPage_ViewModel : ViewModel_Base
    {
        #region Private Data

        /// <summary>
        /// The field whose soil tests are loaded on every refresh. It is also passed to
        /// FarmDB_Manager to find the farm-field setting that supplies the farm id.
        /// </summary>
        private FieldDB _fieldDB;
        /// <summary>
        /// The measurement label chosen by the caller. It selects the case in both switch helpers
        /// and must match one case exactly, including letter case, spaces and punctuation, or the
        /// history stays empty.
        /// </summary>
        private string _activeNutrient;
        private string screenTitle;
        private string _pageHeader;
        private Dictionary<string, ObservableCollection<NutrientHistoryItem>> nutrientValues;

        #endregion
        #region Properties

        /// <summary>
        /// Bound title text. The constructor sets it once from the field name.
        /// </summary>
        public string ScreenTitle
        {
            get
            {
                return screenTitle;
            }
            set
            {
                screenTitle = value;
                OnPropertyChanged("ScreenTitle");
            }
        }

        /// <summary>
        /// Bound header text. The constructor sets it once from the measurement label and its
        /// units.
        /// </summary>
        public string PageHeader
        {
            get
            {
                return _pageHeader;
            }
            set
            {
                _pageHeader = value;
                OnPropertyChanged("PageHeader");
            }
        }

        public Dictionary<string, ObservableCollection<NutrientHistoryItem>> NutrientValues
        {
            get
            {
                return nutrientValues;
            }
            set
            {
                nutrientValues = value;
                OnPropertyChanged("NutrientValues");
            }
        }

        /// <summary>
        /// The display result of RefreshData: one NutrientDetailDisplayData per sample year, with
        /// the newest year first. RefreshData clears and refills this same list instance rather
        /// than assigning a new one, so the setter and its change notification run only when the
        /// property itself is assigned.
        /// </summary>
        public List<NutrientDetailDisplayData> NutrientHistoryByYear
        {
            get
            {
                return _nutrientHistoryByYear;
            }
            set
            {
                _nutrientHistoryByYear = value;
                OnPropertyChanged("NutrientHistoryByYear");
            }
        }

        /// <summary>
        /// Initialized at declaration so that it exists before the constructor body runs. The first
        /// RefreshData call, made from the constructor, calls Clear on it and would otherwise fail
        /// on a null list.
        /// </summary>
        private List<NutrientDetailDisplayData> _nutrientHistoryByYear = new List<NutrientDetailDisplayData>();
        #endregion

        #region Constructor

        /// <summary>
        /// The order of steps matters: _fieldDB and _activeNutrient must be stored before
        /// RefreshData runs, because it reads both. _field is dereferenced for its name, so a null
        /// field throws here before any data is loaded.
        /// </summary>
        public NutrientHistoryPage_ViewModel(NavigationState _navigationState, FieldDB _field, string _nutrientName, string _nutrientUnits) : base(_navigationState)
        {
            _fieldDB = _field;
            _activeNutrient = _nutrientName;
            // Example: a field whose fieldName is "North" gives the title "Nutrient History
            // (North)".
            ScreenTitle = "Nutrient History (" + _field.fieldName + ")";
            // Example: a label "K" with units "ppm" gives "Nutrient History for K ppm". Empty
            // units leave a trailing space after the label.
            PageHeader = String.Format("Nutrient History for {0} {1}", _nutrientName, _nutrientUnits);
            NutrientValues = new Dictionary<string, ObservableCollection<NutrientHistoryItem>>();
            // Loads the data at once, so the view model is filled as soon as it is constructed.
            // Any exception thrown while loading surfaces from the constructor.
            RefreshData();
        }

    #endregion


  #region Support Methods
        /// <summary>
        /// Narrows the soil tests to those that hold a reading for the given label, by mapping the
        /// label to one ISoilTest property and keeping the tests where that property is not the
        /// empty string. It returns null for a label that no case names. The result is a deferred
        /// LINQ query: nothing is filtered until RefreshData enumerates it.
        /// </summary>
        private IEnumerable<ISoilTest> GetModifiedSoilTestQuery(List<ISoilTest> originalList, string nutrient)
        {
            // This starting value is replaced in every branch, including default, so the
            // unfiltered list is never what the method returns.
            IEnumerable<ISoilTest> returnQuery = originalList;


         // A C# string switch matches exact, case-sensitive text. For that reason, spellings such
         // as "pH Subsoil" and "pH SubSoil", or "BrayP1_ppm", "Bray P1 ppm" and "P_Bray ppm", each
         // need their own case even though they read the same property.
         switch(nutrient) {

         case "Acid Sat":
                // The test compares only against the empty string. A property that is null still
                // satisfies != "", so such a test is kept. The same rule applies to every string
                // case below.
                returnQuery = originalList.Where(x => x.Acid_Sat != "");
                     break;
       case "Al H3A":
                returnQuery = originalList.Where(x => x.Al_H3A != "");
                     break;
       case "Al_ppm":
               returnQuery = originalList.Where(x => x.Aluminum_ppm != "");
                     break;
        case "Available P205":
                   returnQuery = originalList.Where(x => x.Available_P2O5 != "");
                     break;                 
         case "B":
                   returnQuery = originalList.Where(x => x.B != "");
                     break;                 
        case "Bicarb":
                   returnQuery = originalList.Where(x => x.Bicarb != "");
                     break;                 
         case "BrayP1_ppm":
                   returnQuery = originalList.Where(x => x.BrayP1_ppm != "");
                     break;                 
         case "Bray P1 ppm":
                   returnQuery = originalList.Where(x => x.BrayP1_ppm != "");
                     break;                 
         case "Bray P2 ppm":
                   returnQuery = originalList.Where(x => x.BrayP2_ppm != "");
                     break;                 
         case "Ca %":
                   returnQuery = originalList.Where(x => x.Ca_Percent != "");
                     break;                 
         case "Ca (cmol)":
                   returnQuery = originalList.Where(x => x.Ca_cmol != "");
                     break;                 
       case "Ca H3A":
                   returnQuery = originalList.Where(x => x.Ca_H3A != "");
                     break;                 
       case "Ca:mg":
                   returnQuery = originalList.Where(x => x.Ca_Colon_Mg != "");
                     break;                 
       case "(Ca+Mg)/K AmAc":
                   returnQuery = originalList.Where(x => x.Ca_Plus_Mg_Over_K != "");
                     break;                 
        case "Ca Sat":
                   returnQuery = originalList.Where(x => x.Ca_Sat != "");
                     break;                 
        case "Calcium ppm":
                   returnQuery = originalList.Where(x => x.Calcium_ppm != "");
                     break;                 
       case "CEC":
                   returnQuery = originalList.Where(x => x.CEC != "");
                     break;                 
       case "Cl":
                   returnQuery = originalList.Where(x => x.Cl != "");
                     break;                 
       case "Cl ppm":
                   returnQuery = originalList.Where(x => x.Cl_ppm != "");
                     break;                 
       case "Clay %":
                   returnQuery = originalList.Where(x => x.Clay_Percent != "");
                     break;                 
       case "CN Ratio":
                   returnQuery = originalList.Where(x => x.CN_Ratio != "");
                     break;                 
       case "CropStage":
                   returnQuery = originalList.Where(x => x.CropStage != "");
                     break;                 
       case "Cu subsoil":
                   returnQuery = originalList.Where(x => x.Cu != "");
                     break;                 
       case "Density":
                   returnQuery = originalList.Where(x => x.Density != "");
                     break;                 
       case "ECE":
                   returnQuery = originalList.Where(x => x.ECE != "");
                     break;                 
       case "ECR":
                   returnQuery = originalList.Where(x => x.ECR != "");
                     break;                 
       case "ExcessLime":
                   returnQuery = originalList.Where(x => x.ExcessLime != "");
                     break;                 
       case "Exch Acid KCl":
                   returnQuery = originalList.Where(x => x.Exch_Acid_KCl != "");
                     break;                 
       case "Exchangeable Acidity":
                   returnQuery = originalList.Where(x => x.Exchangeable_Acidity != "");
                     break;                 
       case "Exchangeable Al":
                   returnQuery = originalList.Where(x => x.Exchangeable_Al != "");
                     break;                 
       case "Exchangeable H":
                   returnQuery = originalList.Where(x => x.Exchangeable_H != "");
                     break;                 
       case "Fe and Al Factor":
                   returnQuery = originalList.Where(x => x.Fe_and_Al_Factor != "");
                     break;                 
       case "Fe H3A":
                   returnQuery = originalList.Where(x => x.Fe_H3A != "");
                     break;                 
       case "Fe ppm":
                   returnQuery = originalList.Where(x => x.Fe_H3A != "");
                     break;                 
       case "GTRI":
                   returnQuery = originalList.Where(x => x.GTRI != "");
                     break;                 
       case "H %":
                   returnQuery = originalList.Where(x => x.H_Percent != "");
                     break;                 
       case "H2O Nitrate":
                   returnQuery = originalList.Where(x => x.H2O_Nitrate != "");
                     break;                 
       case "H2O Ammoniacal":
                   returnQuery = originalList.Where(x => x.H2O_Ammoniacal != "");
                     break;                 
       case "InorganicN":
                   returnQuery = originalList.Where(x => x.Inorganic_N != "");
                     break;                 
       case "Inorganic P H3A":
                   returnQuery = originalList.Where(x => x.Inorganic_P_H3A != "");
                     break;                 
       case "Iron ppm":
                   returnQuery = originalList.Where(x => x.Iron_ppm != "");
                     break;                 
       case "K":
                   returnQuery = originalList.Where(x => x.K != "");
                     break;                 
       case "K %":
                   returnQuery = originalList.Where(x => x.K_Percent != "");
                     break;                 
        case "K H3A":
                   returnQuery = originalList.Where(x => x.K_H3A != "");
                     break;                 
        case "KperMg":
                   returnQuery = originalList.Where(x => x.KperMg != "");
                     break;                 
       case "K (cmol)":
                   returnQuery = originalList.Where(x => x.K_cmol != "");
                     break;                 
       case "LayerID":
                   returnQuery = originalList.Where(x => x.LayerID != "");
                     break;                 
       case "MacWEON":
                   returnQuery = originalList.Where(x => x.MacWEON != "");
                     break;                 
       case "Mg:k":
                   returnQuery = originalList.Where(x => x.Mg_Colon_K != "");
                     break;                 
        case "Mg ppm":
                   returnQuery = originalList.Where(x => x.Magnesium_ppm != "");
                     break;                 
       case "Mg %":
                   returnQuery = originalList.Where(x => x.Mg_Percent != "");
                     break;                 
       case "Mg (cmol)":
                   returnQuery = originalList.Where(x => x.Mg_cmol != "");
                     break;
        case "Mn":
                   returnQuery = originalList.Where(x => x.Mn != "");
                     break;
      case "Mo ppm":
                   returnQuery = originalList.Where(x => x.Mo_ppm != "");
                     break;
      case "Na ppm":
                   returnQuery = originalList.Where(x => x.Na_ppm != "");
                     break;
      case "Na (cmol)":
                   returnQuery = originalList.Where(x => x.Na_cmol != "");
                     break;
      case "Na %":
                   returnQuery = originalList.Where(x => x.Na_Percent != "");
                     break;
      case "Na:K":
                   returnQuery = originalList.Where(x => x.Na_Colon_K != "");
                     break;
      case "NO3":
                   returnQuery = originalList.Where(x => x.NO3 != "");
                     break;
      case "NO3 Subsoil":
                  returnQuery = originalList.Where(x => x.NO3SubSoil != "");
                     break;
      case "NO3 0-12\" ppm":
                  // This property is compared with 0 rather than "", so it is numeric. A test
                  // counts as having this reading only when its value is non-zero.
                  returnQuery = originalList.Where(x => x.NO3_0_12ppm != 0);
                     break;
      case "NO3 0-6\"":
                   returnQuery = originalList.Where(x => x.NO3_0_6 != "");
                     break;
      case "NO3 6-24\"":
                   returnQuery = originalList.Where(x => x.NO3_6_24 != "");
                     break;
      case "OM %":
                   returnQuery = originalList.Where(x => x.OMPercent != "");
                     break;
      case "Organic_Carbon":
                   returnQuery = originalList.Where(x => x.Organic_Carbon != "");
                     break;
      case "OrganicNWEON":
                   returnQuery = originalList.Where(x => x.Organic_N_WEON != "");
                     break;
      case "Organic P H3A":
                   returnQuery = originalList.Where(x => x.Organic_P_H3A != "");
                     break;
      case "P_Bray ppm":
                   returnQuery = originalList.Where(x => x.BrayP1_ppm != "");
                     break;
      case "PBI + P Colwell":
                   returnQuery = originalList.Where(x => x.PBI_PCol != "");
                     break;
     case "P Mehlich_3":
                   returnQuery = originalList.Where(x => x.P_Mehlich_3 != "");
                     break;
     case "P_Sat":
                   returnQuery = originalList.Where(x => x.P_SaturationPercent != "");
                     break;
     case "P Sat %":
                   returnQuery = originalList.Where(x => x.P_SaturationPercent != "");
                     break;
     case "pH":
                   returnQuery = originalList.Where(x => x.pH != "");
                     break;
      case "pH Buffer":
                   returnQuery = originalList.Where(x => x.pH_Buffer != "");
                     break;
      case "PH CaCl2":
                   returnQuery = originalList.Where(x => x.PH_CaCl2 != "");
                     break;
      case "pH Subsoil":
                   returnQuery = originalList.Where(x => x.PH_SubSoil != "");
                     break;
     case "pH SubSoil":
                   returnQuery = originalList.Where(x => x.PH_SubSoil != "");
                     break;
      case "P":
                   returnQuery = originalList.Where(x => x.P != "");
                     break;
      case "P MK":
                   returnQuery = originalList.Where(x => x.P_MK != "");
                     break;
      case "P_Olsen":
                   returnQuery = originalList.Where(x => x.P_Olsen != "");
                     break;
      case "S":
                   returnQuery = originalList.Where(x => x.S != "");
                     break;
      case "Salinity":
                   returnQuery = originalList.Where(x => x.Salinity != "");
                     break;
      case "SampleDepth":
                   returnQuery = originalList.Where(x => x.SampleDepth != "");
                     break;
      case "SampleID":
                   returnQuery = originalList.Where(x => x.SampleID != "");
                     break;
      case "Salinity SubSoil":
                   returnQuery = originalList.Where(x => x.SalinitySubSoil != "");
                     break;
      case "SLAN":
                   returnQuery = originalList.Where(x => x.SLAN != "");
                     break;
      case "S ppm":
                   returnQuery = originalList.Where(x => x.S_ppm != "");
                     break;
      case "S Subsoil lb":
                   returnQuery = originalList.Where(x => x.S_SubSoil_lb != "");
                     break;
      case "S Subsoil ppm":
                   returnQuery = originalList.Where(x => x.S_SubSoil_ppm != "");
                     break;
      case "S Value":
                   returnQuery = originalList.Where(x => x.S_Value != "");
                     break;
      case "Solvita":
                   returnQuery = originalList.Where(x => x.Solvita != "");
                     break;
      case "TDS":
                   returnQuery = originalList.Where(x => x.TDS != "");
                     break;
      case "Test Package":
                   returnQuery = originalList.Where(x => x.TestPackage != "");
                     break;
      case "Test Units":
                   returnQuery = originalList.Where(x => x.Test_Units != "");
                     break;
      case "Texture":
                   returnQuery = originalList.Where(x => x.Texture != "");
                     break;
      case "Total Est N Release":
                   returnQuery = originalList.Where(x => x.Total_Est_N_Release != "");
                     break;
      case "Total N":
                   returnQuery = originalList.Where(x => x.Total_N != "");
                     break;
      case "Total P H3A":
                   returnQuery = originalList.Where(x => x.Total_P_H3A != "");
                     break;
      case "VAST":
                   returnQuery = originalList.Where(x => x.VAST != "");
                     break;
      case "WEOC":
                   returnQuery = originalList.Where(x => x.WEOC != "");
                     break;
      case "WETK":
                   returnQuery = originalList.Where(x => x.WETK != "");
                     break;
     case "Zn":
                   returnQuery = originalList.Where(x => x.Zn != "");
                     break;
    case "Zn subsoil":
                   returnQuery = originalList.Where(x => x.Zn != "");
                     break;
    case "ZoneID":
                   returnQuery = originalList.Where(x => x.ZoneID != "");
                     break;
    default:
                   // For an unknown label, null tells RefreshData to build no history at all.
                   // Returning an empty sequence would instead reach the sorting and grouping
                   // steps with nothing to do.
                   returnQuery = null;
                     break;


}; // case
  // Returns either the deferred Where query or null. The caller must check for null before
  // enumerating.
  return returnQuery;


}


   /// <summary>
   /// Returns the stored text of the measurement named by nutrient for one test, using the same
   /// label-to-property mapping as GetModifiedSoilTestQuery. A label that no case names yields "".
   /// The value is passed through as stored, with no parsing, rounding or unit conversion.
   /// </summary>
   private String GetValue(string nutrient,ISoilTest soilTest) {

        // Starts as the empty string, which is the result when no case below matches.
        String returnValue = "";

if (nutrient == "B")
{
   returnValue = soilTest.B;
}

if (nutrient == "K")
{
   returnValue = soilTest.K;
}
        // Keep this case list in step with the filter's list. A label present only in the filter
        // would yield kept rows whose Value is "", and a label present only here would never be
        // reached, because the filter returns null for it first.
        switch(nutrient) {

         case "Acid Sat":
                returnValue = soilTest.Acid_Sat;
                     break;
       case "Al H3A":
                returnValue = soilTest.Al_H3A;
                     break;
       case "Al_ppm":
               returnValue = soilTest.Aluminum_ppm;
                     break;
        case "Available P205":
                   returnValue = soilTest.Available_P2O5;
                     break;                 
         case "B":
                   returnValue = soilTest.B;
                     break;                 
        case "Bicarb":
                   returnValue = soilTest.Bicarb;
                     break;                 
         case "BrayP1_ppm":
                   returnValue = soilTest.BrayP1_ppm;
                     break;                 
         case "Bray P1 ppm":
                   returnValue = soilTest.BrayP1_ppm;
                     break;                 
         case "Bray P2 ppm":
                   returnValue = soilTest.BrayP2_ppm;
                     break;                 
         case "Ca %":
                   returnValue = soilTest.Ca_Percent;
                     break;                 
         case "Ca (cmol)":
                   returnValue = soilTest.Ca_cmol;
                     break;                 
       case "Ca H3A":
                   returnValue = soilTest.Ca_H3A;
                     break;                 
       case "Ca:mg":
                   returnValue = soilTest.Ca_Colon_Mg;
                     break;                 
       case "(Ca+Mg)/K AmAc":
                   returnValue = soilTest.Ca_Plus_Mg_Over_K;
                     break;                 
        case "Ca Sat":
                   returnValue = soilTest.Ca_Sat;
                     break;                 
        case "Calcium ppm":
                   returnValue = soilTest.Calcium_ppm;
                     break;                 
       case "CEC":
                   returnValue = soilTest.CEC;
                     break;                 
       case "Cl":
                   returnValue = soilTest.Cl;
                     break;                 
       case "Cl ppm":
                   returnValue = soilTest.Cl_ppm;
                     break;                 
       case "Clay %":
                   returnValue = soilTest.Clay_Percent;
                     break;                 
       case "CN Ratio":
                   returnValue = soilTest.CN_Ratio;
                     break;                 
       case "CropStage":
                   returnValue = soilTest.CropStage;
                     break;                 
       case "Cu subsoil":
                   returnValue = soilTest.Cu;
                     break;                 
       case "Density":
                   returnValue = soilTest.Density;
                     break;                 
       case "ECE":
                   returnValue = soilTest.ECE;
                     break;                 
       case "ECR":
                   returnValue = soilTest.ECR;
                     break;                 
       case "ExcessLime":
                   returnValue = soilTest.ExcessLime;
                     break;                 
       case "Exch Acid KCl":
                   returnValue = soilTest.Exch_Acid_KCl;
                     break;                 
       case "Exchangeable Acidity":
                   returnValue = soilTest.Exchangeable_Acidity;
                     break;                 
       case "Exchangeable Al":
                   returnValue = soilTest.Exchangeable_Al;
                     break;                 
       case "Exchangeable H":
                   returnValue = soilTest.Exchangeable_H;
                     break;                 
       case "Fe and Al Factor":
                   returnValue = soilTest.Fe_and_Al_Factor;
                     break;                 
       case "Fe H3A":
                   returnValue = soilTest.Fe_H3A;
                     break;                 
       case "Fe ppm":
                   returnValue = soilTest.Fe_H3A;
                     break;                 
       case "GTRI":
                   returnValue = soilTest.GTRI;
                     break;                 
       case "H %":
                   returnValue = soilTest.H_Percent;
                     break;                 
       case "H2O Nitrate":
                   returnValue = soilTest.H2O_Nitrate;
                     break;                 
       case "H2O Ammoniacal":
                   returnValue = soilTest.H2O_Ammoniacal;
                     break;                 
       case "InorganicN":
                   returnValue = soilTest.Inorganic_N;
                     break;                 
       case "Inorganic P H3A":
                   returnValue = soilTest.Inorganic_P_H3A;
                     break;                 
       case "Iron ppm":
                   returnValue = soilTest.Iron_ppm;
                     break;                 
       case "K":
                   returnValue = soilTest.K;
                     break;                 
       case "K %":
                   returnValue = soilTest.K_Percent;
                     break;                 
        case "K H3A":
                   returnValue = soilTest.K_H3A;
                     break;                 
        case "KperMg":
                   returnValue = soilTest.KperMg;
                     break;                 
       case "K (cmol)":
                   returnValue = soilTest.K_cmol;
                     break;                 
       case "LayerID":
                   returnValue = soilTest.LayerID;
                     break;                 
       case "MacWEON":
                   returnValue = soilTest.MacWEON;
                     break;                 
       case "Mg:k":
                   returnValue = soilTest.Mg_Colon_K;
                     break;                 
       case "Mg ppm":
                   returnValue = soilTest.Magnesium_ppm;
                     break;                 
       case "Mg %":
                   returnValue = soilTest.Mg_Percent;
                     break;                 
       case "Mg (cmol)":
                   returnValue = soilTest.Mg_cmol;
                     break;
        case "Mn":
                   returnValue = soilTest.Mn;
                     break;
      case "Mo ppm":
                   returnValue = soilTest.Mo_ppm;
                     break;
      case "Na ppm":
                   returnValue = soilTest.Na_ppm;
                     break;
      case "Na %":
                   returnValue = soilTest.Na_Percent;
                     break;
      case "Na:K":
                   returnValue = soilTest.Na_Colon_K;
                     break;
      case "Na (cmol)":
                   returnValue = soilTest.Na_cmol;
                     break;
      case "NO3":
                   returnValue = soilTest.NO3;
                     break;
      case "NO3 Subsoil":
                  returnValue = soilTest.NO3SubSoil;
                     break;
      case "NO3 0-12\" ppm":
                  // The numeric reading is turned into text with the default ToString, which uses
                  // current-culture formatting. GetValue runs only on tests that passed the
                  // filter, so for this label the value is never 0 here.
                  returnValue = soilTest.NO3_0_12ppm.ToString();
                     break;
      case "NO3 0-6\"":
                   returnValue = soilTest.NO3_0_6;
                     break;
      case "NO3 6-24\"":
                   returnValue = soilTest.NO3_6_24;
                     break;
      case "OM %":
                   returnValue = soilTest.OMPercent;
                     break;
      case "Organic_Carbon":
                   returnValue = soilTest.Organic_Carbon;
                     break;
      case "OrganicNWEON":
                   returnValue = soilTest.Organic_N_WEON;
                     break;
      case "Organic P H3A":
                   returnValue = soilTest.Organic_P_H3A;
                     break;
      case "P_Bray ppm":
                   returnValue = soilTest.BrayP1_ppm;
                     break;
      case "P_Sat":
                   returnValue = soilTest.P_SaturationPercent;
                     break;
      case "P Sat %":
                   returnValue = soilTest.P_SaturationPercent;
                     break;
      case "pH":
                   returnValue = soilTest.pH;
                     break;
      case "pH Buffer":
                   returnValue = soilTest.pH_Buffer;
                     break;
      case "PH CaCl2":
                   returnValue = soilTest.PH_CaCl2;
                     break;
      case "pH Subsoil":
                   returnValue = soilTest.PH_SubSoil;
                     break;
      case "pH SubSoil":
                   returnValue = soilTest.PH_SubSoil;
                     break;
      case "P":
                   returnValue = soilTest.P;
                     break;
      case "PBI + P Colwell":
                   returnValue = soilTest.PBI_PCol;
                     break;
      case "P MK":
                   returnValue = soilTest.P_MK;
                     break;
      case "P_Olsen":
                   returnValue = soilTest.P_Olsen;
                     break;
      case "P Mehlich_3":
                   returnValue = soilTest.P_Mehlich_3;
                     break;
      case "S":
                   returnValue = soilTest.S;
                     break;
      case "Salinity":
                   returnValue = soilTest.Salinity;
                     break;
      case "SampleDepth":
                   returnValue = soilTest.SampleDepth;
                     break;
      case "SampleID":
                   returnValue = soilTest.SampleID;
                     break;
      case "Salinity SubSoil":
                   returnValue = soilTest.SalinitySubSoil;
                     break;
      case "SLAN":
                   returnValue = soilTest.SLAN;
                     break;
      case "S ppm":
                   returnValue = soilTest.S_ppm;
                     break;
      case "S Subsoil lb":
                   returnValue = soilTest.S_SubSoil_lb;
                     break;
      case "S Subsoil ppm":
                   returnValue = soilTest.S_SubSoil_ppm;
                     break;
      case "S Value":
                   returnValue = soilTest.S_Value;
                     break;
      case "Solvita":
                   returnValue = soilTest.Solvita;
                     break;
      case "TDS":
                   returnValue = soilTest.TDS;
                     break;
      case "Test Package":
                   returnValue = soilTest.TestPackage;
                     break;
      case "Test Units":
                   returnValue = soilTest.Test_Units;
                     break;
      case "Texture":
                   returnValue = soilTest.Texture;
                     break;
      case "Total Est N Release":
                   returnValue = soilTest.Total_Est_N_Release;
                     break;
      case "Total N":
                   returnValue = soilTest.Total_N;
                     break;
      case "Total P H3A":
                   returnValue = soilTest.Total_P_H3A;
                     break;
      case "VAST":
                   returnValue = soilTest.VAST;
                     break;
      case "WEOC":
                   returnValue = soilTest.WEOC;
                     break;
      case "WETK":
                   returnValue = soilTest.WETK;
                     break;
     case "Zn":
                   returnValue = soilTest.Zn;
                     break;
    case "Zn subsoil":
                   returnValue = soilTest.Zn;
                     break;
    case "ZoneID":
                   returnValue = soilTest.ZoneID;
                     break;
} // case

// Always non-null for a matched string property unless that property itself holds null.
return returnValue;
}
  

        /// <summary>
        /// Rebuilds NutrientHistoryByYear from storage. It resolves the farm's default sample
        /// depth, loads and filters the field's soil tests, and turns each test into a
        /// NutrientHistoryItem with its zone name, formatted depth and value. It then sorts the
        /// items and groups them by year and then by zone. It runs once from the constructor and
        /// can be called again to reload, and each call starts from a cleared list.
        /// </summary>
        public override void RefreshData()
        {
            // Cleared first so that a repeated refresh does not append duplicate year groups onto
            // the previous result.
            NutrientHistoryByYear.Clear();
            // The farm-field setting is read only for its farmID, which selects the default sample
            // depth below.
            FarmFieldSettingDB farmFieldSettingDB = FarmDB_Manager.getFarmFieldSettingForField(Global.navigationState.theFarm, Global.navigationState.userDatabase, _fieldDB);
            // The owning company id is parsed with new Guid, which throws if the text is null or
            // not in GUID format. The casts throw if DataContext is not a CRDataContext. Next, the
            // company's and farm's default sample depth is fetched as a (start, end, units) tuple.
            Company company = new Company((CRDataContext)navigationState.DataContext, new Guid(Global.navigationState.theFarm.ownedByCompanyID));
            (long, long, string) sampleDepthFormat = ISoilTest_Manager.GetDefaultSoilTestSampleDepths((CRDataContext)navigationState.DataContext, company, new Guid(farmFieldSettingDB.farmID));
            // The default depth text is built once and reused for every test whose own SampleDepth
            // cannot be parsed. The tuple's units (Item3) are also passed to the parser below as
            // the expected units.
            string defaultFormatedSampleDepth = SoilTestHelper.CreateFormattedSampleDepth(sampleDepthFormat.Item1, sampleDepthFormat.Item2, sampleDepthFormat.Item3);

            // Loads every soil test of the field, regardless of which measurement is shown.
            List<ISoilTest> origSoilTest = FieldDB_Manager.AllSoilTests(_fieldDB, navigationState.DataContext);

            // A null result means the label matched no case, and the whole block below is skipped,
            // leaving NutrientHistoryByYear empty.
            IEnumerable<ISoilTest> findSomeTests = GetModifiedSoilTestQuery(origSoilTest, _activeNutrient);
    
    // Now I need to iteriate through the list...

            if (findSomeTests != null)
            {

                // ToList runs the deferred filter once. Ordering by ImportDate descending first
                // matters because the later OrderBy/ThenBy sort is stable: tests that tie on year,
                // zone and depth keep newest-import-first order.
                List<ISoilTest>  allTests = findSomeTests.OrderByDescending(o => o.ImportDate).ToList();
                List<NutrientHistoryItem> sortedNutrientByDateAndZone = new List<NutrientHistoryItem>();
                // All field areas are loaded once, outside the loop. Each test's zone is then
                // found by comparing the area id string with SoilTestFieldAreaID.ToString(),
                // taking the first match, or null when no area matches.
                List<SoilTestFieldAreaDB> allZones = SoilTestFieldAreaDB_Manager.SoilTestFieldAreas();
                foreach (ISoilTest soilT in allTests)
                {
                       //get the Zone
                       string zoneName = allZones.Where(x => x.soilTestFieldAreaID == soilT.SoilTestFieldAreaID.ToString()).Select(x => x.fieldArea).FirstOrDefault();
                       long startValue, endValue;
                       string units;
                       Boolean foundData = false;
                       // TryParseSoilTestSampleDepth returns false when the test's SampleDepth
                       // cannot be read with the default units. In that case the out values are
                       // not used.
                       foundData = RenraTec.Models.SoilTestHelper.TryParseSoilTestSampleDepth(soilT.SampleDepth, sampleDepthFormat.Item3, out startValue, out endValue, out units);
                       string formattedSampleDepth = "";
                       // Parsed depths are rebuilt through CreateFormattedSampleDepth, so parsed
                       // and default depths share one text layout. This matters because rows are
                       // later sorted by this text.
                       if (foundData) {
                           formattedSampleDepth = RenraTec.Models.SoilTestHelper.CreateFormattedSampleDepth(startValue, endValue, units);
                       }
                       else {
                           formattedSampleDepth = defaultFormatedSampleDepth;
                       }
					
					// Each test becomes one row. Value comes from GetValue with the same label the
					// filter used, so it is the reading the filter checked for.
					sortedNutrientByDateAndZone.Add(new NutrientHistoryItem()
					{
						SoilTestData = soilT,
						SampleDate = soilT.ImportDate,
						SampleDepth = formattedSampleDepth,
						ZoneName = zoneName,
						Value = GetValue(_activeNutrient, soilT)
					});


                } //end foreach

                // The sort is by year descending, then zone name, then depth text, both ascending.
                // Only the year of the date counts, so tests from different months of one year
                // fall together, and depth is compared as text, not as a number. Example: rows
                // (year Y1, zone B), (Y2, A), (Y1, A) with Y2 later than Y1 sort to (Y2, A), (Y1,
                // A), (Y1, B).
                sortedNutrientByDateAndZone = sortedNutrientByDateAndZone.OrderByDescending(x => x.SampleDate.Year).ThenBy(y => y.ZoneName).ThenBy(z => z.SampleDepth).ToList();

// Now that the list should be sorted correctly, I need to start building the data models

 
                string currentYear = "";

              // The year marker starts as "", so the first row always opens a year group. Because
              // rows are sorted by year, each year forms one unbroken run, and exactly one group
              // per year is appended.
              int loopCnt = 0;
              loopCnt = 0;
              // Walks the sorted rows once, by index, in their sorted order.
              while (loopCnt < sortedNutrientByDateAndZone.Count)
              {

                   string localZoneName = sortedNutrientByDateAndZone[loopCnt].ZoneName;
                   // The year is taken as text because the groups are keyed by their string Year.
                   string testYear = sortedNutrientByDateAndZone[loopCnt].SampleDate.Year.ToString();

                   // A year different from the previous row's year starts a new group. Within a
                   // run of the same year, rows go into the group already opened.
                   if (testYear != currentYear)
                   {  // append a new Object

                       // The new group starts with an empty zone dictionary, which the steps below
                       // fill as rows of that year arrive.
                       NutrientHistoryByYear.Add(new NutrientDetailDisplayData{ Year = testYear, NutrientDisplayDataByZone = new Dictionary<string, List<SoilTestZoneData>> ()});
                          
                       // Updated only here, right after its group is appended, so the lookup below
                       // always finds a group for currentYear.
                       currentYear = testYear;
                   }
                    

                     // Start a new Zone Set
                     SoilTestZoneData currentZone =  new SoilTestZoneData { ZoneName = localZoneName, Depth = sortedNutrientByDateAndZone[loopCnt].SampleDepth, SampleDate = sortedNutrientByDateAndZone[loopCnt].SampleDate.ToString("MMM dd, yyyy"), Value = sortedNutrientByDateAndZone[loopCnt].Value };

                     // get the Year Data

                     
                    NutrientDetailDisplayData currentYearData = NutrientHistoryByYear.Where(y => y.Year == currentYear).FirstOrDefault();
                    // The display row made just above carries the zone, the depth text, the value
                    // and the date formatted as "MMM dd, yyyy" (abbreviated month name in the
                    // current culture, two-digit day, four-digit year). The lookup finds the group
                    // appended for this year, so this branch is always taken.
                    if (currentYearData != null)
                    {
                        // The first row of a zone within a year creates that zone's list, and
                        // later rows append to it in sorted order (depth, then newest import
                        // first). Example: two tests in zone "A" in one year at different depths
                        // give one key "A" holding two rows.
                        if(!currentYearData.NutrientDisplayDataByZone.ContainsKey(localZoneName))
                        {
                            currentYearData.NutrientDisplayDataByZone.Add(localZoneName, new List <SoilTestZoneData>());
                        }
                        currentYearData.NutrientDisplayDataByZone[localZoneName].Add(currentZone);
                    }
                    
                   // Advances to the next sorted row. The loop ends after the last one, leaving
                   // one group per year in NutrientHistoryByYear.
                   loopCnt++;
              }
           
            }

        }
        #endregion
    }
}
