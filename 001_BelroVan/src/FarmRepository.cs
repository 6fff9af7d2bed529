/*
 * Creates and looks up Farm objects on a shared data context, and lists the fields of a farm.
 */
using System;
using RenraTec.Models;

namespace BelroVan {
	public class FarmRepository : IFarmRepository {

		private CRDataContext dataContext;
		public FarmRepository(CRDataContext dataContext) {
			this.dataContext = dataContext;
		}

		public IFarm CreateNew() {
			return new Farm(dataContext);
		}

		public IFarm GetByID(Guid id) {
			return new Farm(dataContext, id);
		}

		/// <summary>
		/// Only the farm's ID is taken from the argument, and its row is fetched again through
		/// FarmDB_Manager.getFarm. Each field row is then wrapped as a Field on this context, the
		/// same way Farm.IFields does it.
		/// </summary>
		public System.Collections.Generic.List<IField> Fields(IFarm farm) {
			UserDatabase userDB = dataContext.UserDatabase;
			System.Collections.Generic.List<IField> fields = new System.Collections.Generic.List<IField>();
			System.Collections.Generic.List<FieldDB> fieldDBList = FarmDB_Manager.Fields(FarmDB_Manager.getFarm(farm.FarmID.ToString(), userDB), userDB, true);
			foreach (FieldDB fieldDB in fieldDBList) {
				Field field = new Field(dataContext, fieldDB);
				fields.Add(field);
			}
			return fields;
		}
	}
}
