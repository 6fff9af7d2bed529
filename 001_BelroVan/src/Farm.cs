/*
 * Presents a FarmDB row as an IFarm, with most properties reading and writing the row's fields
 * directly and Guid columns kept as strings. A farm is created empty, wrapped around a row the
 * caller already has, or looked up by ID in the user database. Fields come from FarmDB_Manager's
 * rows for this farm, each wrapped as a Field on the same data context. The nitrogen price comes
 * from a scan of the fertilizer list for urea products.
 */
using System;
using System.Collections.Generic;
using System.Web;
using RenraTec.Models;

namespace BelroVan {
	public class Farm : IFarm, IComparable<IFarm> {

		CRDataContext dataContext;
		FarmDB farmDB;
		bool _ExistsInDatabase;

		/// <summary>
		/// ExistsInDatabase stays at its default of false for this new, unsaved row.
		/// </summary>
		public Farm(CRDataContext dataContext) {
			this.dataContext = dataContext;
			farmDB = new FarmDB();
		}

		/// <summary>
		/// The supplied row is taken to come from the database, so ExistsInDatabase is set true
		/// without any check.
		/// </summary>
		public Farm(CRDataContext dataContext, FarmDB farmDB) {
			this.dataContext = dataContext;
			this.farmDB = farmDB;
			_ExistsInDatabase = true;
		}

		/// <summary>
		/// Only exactly one matching row is loaded. Zero or duplicate matches give a blank row
		/// holding only the requested farmID, with ExistsInDatabase false.
		/// </summary>
		public Farm(CRDataContext dataContext, Guid farmID) {
			this.dataContext = dataContext;
			var FarmDBList = dataContext.UserDatabase.getCon().Query<FarmDB>("select * from FarmDB where farmID=?", farmID.ToString());
			if (FarmDBList.Count == 1) {
				farmDB = FarmDBList[0];
				_ExistsInDatabase = true;
			} else {
				farmDB = new FarmDB();
				this.farmDB.farmID = farmID.ToString();
				_ExistsInDatabase = false;
			}
		}

		public string AcresUnit {
			get {
				return farmDB.acresUnit;
			}
			set {
				farmDB.acresUnit = value;
			}
		}

		public double Acres {
			get {
				return farmDB.acres;
			}
			set {
				farmDB.acres = value;
			}
		}

		public string City {
			get {
				return farmDB.city;
			}
			set {
				farmDB.city = value;
			}
		}
		public string Country {
			get {
				return farmDB.country;
			}
			set {
				farmDB.country = value;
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

		public Guid FarmID {
			get {
				return new Guid(farmDB.farmID);
			}
			set {
				farmDB.farmID = value.ToString();
			}
		}

		public string FarmName {
			get {
				return farmDB.farmName;
			}
			set {
				farmDB.farmName = value;
			}
		}

		public string FileSyncDirectoryName {
			get {
				return farmDB.fileSyncDirectoryName;
			}
			set {
				farmDB.fileSyncDirectoryName = value;
			}
		}

		public bool ListInDirectory {
			get {
				return farmDB.listInDirectory;
			}
			set {
				farmDB.listInDirectory = value;
			}
		}
		public string Location {
			get {
				return farmDB.location;
			}
			set {
				farmDB.location = value;
			}
		}

		/// <summary>
		/// Always reports false and discards anything assigned; nothing is stored on the row.
		/// </summary>
		public bool NewFarm {
			get {
				return false;
			}
			set {

			}
		}

		/// <summary>
		/// Parsed on each read, so a null or malformed stored ID makes this getter throw.
		/// </summary>
		public Guid OwnedByCompanyID {
			get {
				return new Guid(farmDB.ownedByCompanyID);
			}
			set {
				farmDB.ownedByCompanyID = value.ToString();
			}
		}
		public string Province {
			get {
				return farmDB.province;
			}
			set {
				farmDB.province = value;
			}
		}
		public bool TestFarm {
			get {
				return farmDB.testFarm;
			}
			set {
				farmDB.testFarm = value;
			}
		}
		public string TimeZone {
			get {
				return farmDB.timeZone;
			}
			set {
				farmDB.timeZone = value;
			}
		}

		public string UTMZone {
			get {
				return farmDB.utmZone;
			}
			set {
				farmDB.utmZone = value;
			}
		}
		public long SoilTestSampleDepth0 {
			get {
				return farmDB.soilTestSampleDepth0;
			}
			set {
				farmDB.soilTestSampleDepth0 = value;
			}
		}
		public long SoilTestSampleDepth1 {
			get {
				return farmDB.soilTestSampleDepth1;
			}
			set {
				farmDB.soilTestSampleDepth1 = value;
			}
		}
		public string SoilTestSampleUnit {
			get {
				return farmDB.soilTestSampleUnit;
			}
			set {
				farmDB.soilTestSampleUnit = value;
			}
		}

		/// <summary>
		/// Sorts by FarmName with the default string comparison, and throws NullReferenceException
		/// if this farm's FarmName is null.
		/// </summary>
		public int CompareTo(IFarm other) {
			return FarmName.CompareTo(other.FarmName);
		}

		public List<ICropPlanting> CropPlantingsForCropYear(int CropYear) {
			throw new NotImplementedException();
		}

		public List<IEquipment> IAirSeeders() {
			throw new NotImplementedException();
		}

		public List<IEquipment> IFertilizerApplicators() {
			throw new NotImplementedException();
		}

		/// <summary>
		/// The true flag is passed to FarmDB_Manager.Fields unchanged, and its meaning is decided
		/// there. Every row is wrapped through the row constructor, so every Field returned reports
		/// ExistsInDatabase true.
		/// </summary>
		public List<IField> IFields() {
			List<FieldDB> drowFieldFullList = FarmDB_Manager.Fields(farmDB, dataContext.UserDatabase, true);
			List<IField> fieldList = new List<IField>();
			foreach (FieldDB fieldDB in drowFieldFullList) {
				fieldList.Add(new Field(dataContext, fieldDB));
			}
			return fieldList;
		}

		public List<IField> IFieldsPlanted(bool includeFieldsPlantedByOtherFarms) {
			throw new NotImplementedException();
		}

		public List<IField> IFieldsPlanted(int cropYear, bool includeFieldsPlantedByOtherFarms) {
			throw new NotImplementedException();
		}

		public List<ICropPlanting> IGetCropPlantingsForCropYear(int cropYear) {
			throw new NotImplementedException();
		}

		/// <summary>
		/// Scans every fertilizer and keeps the price of the last urea product that has one, so the
		/// result depends on the list's order. Returns null when no urea product has a price for
		/// this farm, year and season.
		/// </summary>
		public IProductPrice IGetNPriceForCropYear(int cropYear, global::RenraTec.Models.Season season) {
			ProductPrice nPrice = null;
			foreach (FertilizerDB fertilizerDB in FertilizerDB_Manager.getFertilizerList()) {
				// Contains is an ordinal, case-sensitive match, so a name written with lowercase
				// "urea" is skipped.
				if (fertilizerDB.fertilizerName.Contains("Urea")) {
					ProductPriceDB productPriceDB = FertilizerDB_Manager.GetBestCurrentPriceForFarmAndSeason(new BelroVan.CoreModels.Fertilizer(dataContext, fertilizerDB),
							farmDB.farmID, cropYear, season);
					// A later urea product with no price does not clear one found earlier: for
					// [Urea A priced at P, Urea B unpriced] the result is P.
					if (productPriceDB != null) {
						nPrice = new ProductPrice(dataContext, productPriceDB);
					}
				}
			}
			return nPrice;
		}

		public int IMostRecentCropYear() {
			throw new NotImplementedException();
		}

		public List<IFarmSeedRateCalc> ISeedRates() {
			throw new NotImplementedException();
		}

		public List<IFarmSeedRateCalc> ISeedRates(int cropYear) {
			throw new NotImplementedException();
		}

		public bool Reload() {
			throw new NotImplementedException();
		}
	}
}
