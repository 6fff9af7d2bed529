/*
 * Supplies Contact objects that share one data context. GetByID always returns a Contact, never
 * null, even when no row matches the ID.
 */
using System;
using RenraTec.Models;

namespace BelroVan {
	public class ContactRepository : global::RenraTec.Models.IContactRepository {

		private CRDataContext dataContext;
		public ContactRepository(CRDataContext dataContext) {
			this.dataContext = dataContext;
		}
		public IContact CreateNew() {
			throw new System.NotImplementedException();
		}

		public IContact GetByID(Guid id) {
			return new Contact(dataContext, id);
		}
	}
}
