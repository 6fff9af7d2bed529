/*
 * Runs batches of fast inserts. Each list is first sorted by its rows' own ordering, then every
 * row writes itself through one shared CommandWrapper. UpdateFast calls FastInsert2 on each row
 * and UpdateFast3 calls FastInsert3. The outcome is reported as a bool.
 */
using System;
using System.Collections.Generic;
using RenraTec.Models;

namespace BelroVan {
	public static class FastUpdateManager {
		public static bool UpdateFast(CRDataContext dataContext, List<IBaseRow_FastUpdate> fastUpdates) {
			bool completed = false;
			try {
				// An empty list succeeds at once and creates no wrapper.
				if (fastUpdates.Count > 0) {
					// Sort relies on the rows' IComparable implementation, so that ordering fixes
					// the insert order. Sort throws when the rows cannot be compared, and the
					// catch turns that into false.
					fastUpdates.Sort();
					CommandWrapper commandWrapper = new CommandWrapper();
					foreach (global::RenraTec.Models.IBaseRow_FastUpdate f in fastUpdates) {
						global::RenraTec.Models.ICommandWrapper cw = commandWrapper;
						f.FastInsert2(cw, false);
					}
				}
				completed = true;
			} catch (Exception ex) {
				completed = false;
			}
			return completed;
		}

		public static bool UpdateFast3(CRDataContext dataContext, List<IBaseRow_FastUpdate3> fastUpdates) {
			bool completed = false;
			try {
				if (fastUpdates.Count > 0) {
					// Same sort-then-insert sequence as UpdateFast, but each row uses its third
					// insert variant.
					fastUpdates.Sort();
					CommandWrapper commandWrapper = new CommandWrapper();
					foreach (global::RenraTec.Models.IBaseRow_FastUpdate3 f in fastUpdates) {
						global::RenraTec.Models.ICommandWrapper cw = commandWrapper;
						f.FastInsert3(cw, false);
					}
				}
				completed = true;
			} catch (Exception ex) {
				completed = false;
			}
			return completed;
		}
	}
}
