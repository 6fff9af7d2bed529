/*
 * Wraps a FertilityPlanBlendDB row that holds the IDs of a fertility plan, a blend and a
 * fertilizer, along with a sort order and an application period. ID properties convert between
 * Guid and the row's string columns. IBlend and IFertilizer look up their targets through the
 * blend and fertilizer managers on every read. They wrap the results on this instance's data
 * context. The second constructor starts from an empty row.
 */
using System;
using RenraTec.Models;
using System.Data;

namespace BelroVan {
	public class FertilityPlanBlend : IFertilityPlanBlend {
		FertilityPlanBlendDB fertilityPlanBlendDB;
		CRDataContext dataContext;

		public FertilityPlanBlend(CRDataContext DataContext, FertilityPlanBlendDB fertilityPlanBlendDB) {
			dataContext = DataContext;
			this.fertilityPlanBlendDB = fertilityPlanBlendDB;
		}
		public FertilityPlanBlend(CRDataContext DataContext) {
			dataContext = DataContext;
			fertilityPlanBlendDB = new FertilityPlanBlendDB();
		}

		public string ApplicationPeriod {
			get {
				return fertilityPlanBlendDB.applicationPeriod;
			}
			set {
				fertilityPlanBlendDB.applicationPeriod = value;
			}
		}

		public IBlend IBlend {
			get {
				// Builds a fresh Blend on every read by passing the row's blendID string to
				// getBlend, and wraps whatever that lookup returns.
				BlendDB blendDB = BlendDB_Manager.getBlend(fertilityPlanBlendDB.blendID);
				return new Blend(dataContext, blendDB);
			}
			set {
				throw new NotImplementedException();
			}
		}

		/// <summary>
		/// Guid getters like this one parse the stored string, so they throw when it is null or
		/// malformed.
		/// </summary>
		public Guid BlendID {
			get {
				return new Guid(fertilityPlanBlendDB.blendID);
			}
			set {
				fertilityPlanBlendDB.blendID = value.ToString();
			}
		}
		public Guid FertilityPlanBlendID {
			get {
				return new Guid(fertilityPlanBlendDB.fertilityPlanBlendID);
			}
			set {
				fertilityPlanBlendDB.fertilityPlanBlendID = value.ToString();
			}
		}
		public Guid FertilityPlanID {
			get {
				return new Guid(fertilityPlanBlendDB.fertilityPlanID);
			}
			set {
				fertilityPlanBlendDB.fertilityPlanID = value.ToString();
			}
		}
		/// <summary>
		/// Reading resolves fertilizerID through FertilizerDB_Manager every time. Setting copies
		/// only the given fertilizer's ID, which has the same effect as assigning FertilizerID.
		/// </summary>
		public IFertilizer IFertilizer {
			get {
				FertilizerDB fertilizerDB = FertilizerDB_Manager.getFertilizer(fertilityPlanBlendDB.fertilizerID);
				return new BelroVan.CoreModels.Fertilizer(dataContext, fertilizerDB);
			}
			set {
				// A null value throws here, because its FertilizerID is read.
				fertilityPlanBlendDB.fertilizerID = value.FertilizerID.ToString();
			}
		}

		public Guid FertilizerID {
			get {
				return new Guid(fertilityPlanBlendDB.fertilizerID);
			}
			set {
				fertilityPlanBlendDB.fertilizerID = value.ToString();
			}
		}
		public long SortOrder {
			get {
				return fertilityPlanBlendDB.sortOrder;
			}
			set {
				fertilityPlanBlendDB.sortOrder = value;
			}
		}

		public bool Delete() {
			throw new NotImplementedException();
		}

		public bool Delete(bool AddRevision) {
			throw new NotImplementedException();
		}

		public bool Load(Guid FertilityPlanBlendIDToLoad) {
			throw new NotImplementedException();
		}

		public bool LoadFromDataRow(DataRow dr1) {
			throw new NotImplementedException();
		}

		public bool Reload() {
			throw new NotImplementedException();
		}

		public Guid RowID() {
			throw new NotImplementedException();
		}

		public bool Save() {
			throw new NotImplementedException();
		}
	}
}
