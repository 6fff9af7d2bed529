/*
 * Hands out Field objects on a shared data context: CreateNew returns an empty field, and GetByID
 * loads one by ID and never returns null.
 */
using System;
using RenraTec.Models;

namespace BelroVan {
	public class FieldRepository : global::RenraTec.Models.IFieldRepository {
		CRDataContext dataContext;

		public FieldRepository(CRDataContext dataContext) {
			this.dataContext = dataContext;
		}

		public IField CreateNew() {
			return new Field(dataContext);
		}

		public IField GetByID(Guid id) {
			return new Field(dataContext, id);
		}
	}
}
