/*
 * Reads, writes and interprets locally stored field work orders through extension methods on
 * FieldWorkOrderDB. Save and Delete write through the user database connection, stamp dateChanged
 * with UTC ticks, and queue a JSON copy with addUploadString; Save writes only when
 * DataIsTheSameAs finds a difference. Many helpers read from the shared
 * Global.navigationState.userDatabase rather than a passed-in database, so that state must be set
 * before they run. The window helpers turn windowStart, windowEnd and the free-text window into
 * labels and dates. The completion methods record field operations for a work order, compare them
 * with the planned child rows, and set either completed or completedWithChanges.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
namespace BelroVan
{
	/// <summary>
	/// Holds no state of its own; every member is static, and most are extension methods on
	/// FieldWorkOrderDB, so callers write workOrder.Save(db).
	/// </summary>
	public static class FieldWorkOrderDB_Manager
	{
		/// <summary>
		/// Returns the row only when the ID matches exactly one record. Zero matches and duplicate
		/// rows both give null, so callers must null-check.
		/// </summary>
		public static FieldWorkOrderDB getFieldWorkOrder(string fieldWorkOrderID, UserDatabase userDatabase)
		{
			List<FieldWorkOrderDB> query = userDatabase.getCon().Query<FieldWorkOrderDB>("select * from FieldWorkOrderDB where fieldWorkOrderID=?", fieldWorkOrderID);
			if(query.Count == 1)
			{
				return query[0];
			}
			else
				return null;
		}
		/// <summary>
		/// Does not refresh the receiver in place. It returns a separate instance read from the
		/// shared navigation-state database, or null under the same rule as getFieldWorkOrder, so
		/// callers must use the returned object.
		/// </summary>
		public static FieldWorkOrderDB Reload(this FieldWorkOrderDB fieldWorkOrderDB)
		{
			return getFieldWorkOrder(fieldWorkOrderDB.fieldWorkOrderID, Global.navigationState.userDatabase);
		}
		/// <summary>
		/// Returns true only when a row was written and an upload was queued. A stored row that
		/// equals the receiver per DataIsTheSameAs causes no write, no new timestamp and no upload.
		/// </summary>
		public static bool Save(this FieldWorkOrderDB fieldWorkOrderDB, UserDatabase userDatabase)
		{
			bool flag = false;
			DatabaseWrapper con = userDatabase.getCon();
			FieldWorkOrderDB fieldWorkOrderDB2 = null;
			List<FieldWorkOrderDB> query = con.Query<FieldWorkOrderDB>("select * from FieldWorkOrderDB where fieldWorkOrderID=?", fieldWorkOrderDB.fieldWorkOrderID);
			// Unlike getFieldWorkOrder, duplicate rows are tolerated here: the first matching row
			// is taken as the stored copy.
			if(query != null && query.Count > 0)
			{
				fieldWorkOrderDB2 = query[0];
			}
			if(fieldWorkOrderDB2 != null)
			{
				// dateChanged is not among the compared fields, so a differing timestamp alone
				// never causes a write.
				if(!fieldWorkOrderDB.DataIsTheSameAs(fieldWorkOrderDB2))
				{
					// The timestamp is set before Update and before serializing, so the stored row
					// and the queued JSON carry the same value.
					fieldWorkOrderDB.dateChanged = (DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture));
					con.Update(fieldWorkOrderDB);
					// The false argument to toJsonObject is what distinguishes this queued upload
					// from the one Delete queues with true.
					userDatabase.addUploadString(FieldWorkOrderDB_Sync.toJsonObject(fieldWorkOrderDB, false), fieldWorkOrderDB.fieldWorkOrderID, typeof(FieldWorkOrderDB).ToString());
					flag = true;
				}
			}
			else
			{
				// No stored row exists, so the record is inserted instead, with the same stamping
				// and queuing, and the method always returns true.
				fieldWorkOrderDB.dateChanged = (DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture));
				con.Insert(fieldWorkOrderDB);
				userDatabase.addUploadString(FieldWorkOrderDB_Sync.toJsonObject(fieldWorkOrderDB, false), fieldWorkOrderDB.fieldWorkOrderID, typeof(FieldWorkOrderDB).ToString());
				flag = true;
			}
			return flag;
		}
		/// <summary>
		/// Each child-row helper below runs one query per call against the shared navigation-state
		/// database. Results are not cached, so repeated calls re-read the tables.
		/// </summary>
		public static List<FieldWorkOrderSeedRateDB> SeedRates(this FieldWorkOrderDB fieldWorkOrderDB)
		{
			return Global.navigationState.userDatabase.getCon().Query<FieldWorkOrderSeedRateDB>("select * from FieldWorkOrderSeedRateDB where fieldWorkOrderID=?", fieldWorkOrderDB.fieldWorkOrderID);
		}
		public static List<FieldWorkOrderFertilizerDB> Fertilizers(this FieldWorkOrderDB fieldWorkOrderDB)
		{
			return Global.navigationState.userDatabase.getCon().Query<FieldWorkOrderFertilizerDB>("select * from FieldWorkOrderFertilizerDB where fieldWorkOrderID=?", fieldWorkOrderDB.fieldWorkOrderID);
		}
		public static List<FieldWorkOrderBlendDB> Blends(this FieldWorkOrderDB fieldWorkOrderDB)
		{
			return Global.navigationState.userDatabase.getCon().Query<FieldWorkOrderBlendDB>("select * from FieldWorkOrderBlendDB where fieldWorkOrderID=?", fieldWorkOrderDB.fieldWorkOrderID);
		}
		public static List<FieldWorkOrderFieldWorkDB> FieldWork(this FieldWorkOrderDB fieldWorkOrderDB)
		{
			return Global.navigationState.userDatabase.getCon().Query<FieldWorkOrderFieldWorkDB>("select * from FieldWorkOrderFieldWorkDB where fieldWorkOrderID=?", fieldWorkOrderDB.fieldWorkOrderID);
		}
		public static List<FieldWorkOrderHarvestDB> Harvests(this FieldWorkOrderDB fieldWorkOrderDB)
		{
			return Global.navigationState.userDatabase.getCon().Query<FieldWorkOrderHarvestDB>("select * from FieldWorkOrderHarvestDB where fieldWorkOrderID=?", fieldWorkOrderDB.fieldWorkOrderID);
		}
		public static List<FieldWorkOrderProductDB> Products(this FieldWorkOrderDB fieldWorkOrderDB)
		{
			// Only products are ordered, by sortOrder. The other child lists come back in whatever
			// order the query returns.
			return Global.navigationState.userDatabase.getCon().Query<FieldWorkOrderProductDB>("select * from FieldWorkOrderProductDB where fieldWorkOrderID=? ORDER BY sortOrder", fieldWorkOrderDB.fieldWorkOrderID);
		}
		public static List<WeedObservationDB> WeedObservations(this FieldWorkOrderDB fieldWorkOrderDB)
		{
			// Weed observations are matched by their fieldOperationID column against this work
			// order's ID.
			return Global.navigationState.userDatabase.getCon().Query<WeedObservationDB>("select * from WeedObservationDB where fieldOperationID=?", fieldWorkOrderDB.fieldWorkOrderID);
		}
		/// <summary>
		/// Unlike its sibling helpers, this one reads from the database passed in.
		/// </summary>
		public static List<FieldWorkOrderSoilTestDB> SoilTests(this FieldWorkOrderDB fieldWorkOrderDB, UserDatabase userDatabase)
		{
			return userDatabase.getCon().Query<FieldWorkOrderSoilTestDB>("select * from FieldWorkOrderSoilTestDB where fieldWorkOrderID=?", fieldWorkOrderDB.fieldWorkOrderID);
		}
		public static FieldWorkOrderPriorityDB FieldWorkOrderPriority(this FieldWorkOrderDB fieldWorkOrderDB)
		{
			List<FieldWorkOrderPriorityDB> query = Global.navigationState.userDatabase.getCon().Query<FieldWorkOrderPriorityDB>("select * from FieldWorkOrderPriorityDB where fieldWorkOrderID=? ", fieldWorkOrderDB.fieldWorkOrderID);
			// Gives the first matching priority row, or null when none exists.
			if(query != null && query.Count > 0)
				return query[0];
			return null;
		}
		/// <summary>
		/// Field-by-field equality that Save uses to skip unchanged writes. Strings compare by
		/// value and acres compares as an exact double. The first difference found returns false.
		/// </summary>
		public static bool DataIsTheSameAs(this FieldWorkOrderDB workorder1, FieldWorkOrderDB workorder2)
		{
			if(workorder1.fieldWorkOrderID != workorder2.fieldWorkOrderID) return false;
			if(workorder1.cropPlantingID != workorder2.cropPlantingID) return false;
			if(workorder1.farmContactID != workorder2.farmContactID) return false;
			if(workorder1.workOrderDate != workorder2.workOrderDate) return false;
			if(workorder1.description != workorder2.description) return false;
			if(workorder1.acres != workorder2.acres) return false;
			if(workorder1.completed != workorder2.completed) return false;
			if(workorder1.approvedByConsultant != workorder2.approvedByConsultant) return false;
			if(workorder1.approvedByFarmer != workorder2.approvedByFarmer) return false;
			if(workorder1.cancelledByConsultant != workorder2.cancelledByConsultant) return false;
			if(workorder1.cancelledByFarmer != workorder2.cancelledByFarmer) return false;
			if(workorder1.completedWithChanges != workorder2.completedWithChanges) return false;
			if(workorder1.windowStart != workorder2.windowStart) return false;
			if(workorder1.windowEnd != workorder2.windowEnd)
			{
				// Two different end timestamps still count as equal when both lie in year 9999,
				// the open-ended marker used by the window helpers.
				if(workorder1.windowEnd.Year != 9999 || workorder2.windowEnd.Year != 9999)
					return false;
			}
			if(workorder1.window != workorder2.window) return false;
			if(workorder1.notes != workorder2.notes) return false;
			if(workorder1.isFertilizerWorkOrder != workorder2.isFertilizerWorkOrder) return false;
			if(workorder1.isSeedWorkOrder != workorder2.isSeedWorkOrder) return false;
			if(workorder1.isFieldWorkWorkOrder != workorder2.isFieldWorkWorkOrder) return false;
			if(workorder1.isVariableRateWorkOrder != workorder2.isVariableRateWorkOrder) return false;
			if(workorder1.isSprayWorkOrder != workorder2.isSprayWorkOrder) return false;
			if(workorder1.isHarvestWorkOrder != workorder2.isHarvestWorkOrder) return false;
			if(workorder1.isSoilTestWorkOrder != workorder2.isSoilTestWorkOrder) return false;
			if(workorder1.isWeedObservationWorkOrder != workorder2.isWeedObservationWorkOrder) return false;
			if(workorder1.fieldID != workorder2.fieldID) return false;
			if(workorder1.fieldRegionID != workorder2.fieldRegionID) return false;
			return true;
		}
		/// <summary>
		/// Builds a short label from DateHelper's min/max checks. Both bounds open gives "Ready "
		/// with a trailing space, an open start gives "Before" plus the end date, and an open end
		/// gives "After" plus the start date. A closed range defers to getWindowDateString.
		/// </summary>
		public static string WindowTypeString(this FieldWorkOrderDB fieldWorkOrderDB)
		{
			string windowtype = "";
			DateTime winstart = fieldWorkOrderDB.windowStart;
			DateTime winend = fieldWorkOrderDB.windowEnd;
			if( DateHelper.IsMinDate(winstart) && DateHelper.IsMaxDate(winend))
			{
				windowtype="Ready ";
			}
			else if( DateHelper.IsMinDate(winstart))
			{
				// Dates are shown in local time with the pattern "ddd MMM dd, yyyy" under the
				// invariant culture, so weekday and month abbreviations are always English.
				windowtype="Before "+ winend.ToLocalTime().ToString("ddd MMM dd, yyyy", CultureInfo.InvariantCulture);
			}
			else if( DateHelper.IsMaxDate(winend))
			{
				windowtype="After "+ winstart.ToLocalTime().ToString("ddd MMM dd, yyyy", CultureInfo.InvariantCulture);

			}
			else
			{
				windowtype=getWindowDateString(fieldWorkOrderDB);
			}
			return windowtype;
		}
		/// <summary>
		/// Appends the free-text window after " : " when it is not empty. The separator is added
		/// only when the label part is non-empty.
		/// </summary>
		public static string WindowTypeAndDetailString(this FieldWorkOrderDB fieldWorkOrderDB)
		{
			string windowtype = "";
			windowtype = fieldWorkOrderDB.WindowTypeString ();
			if(fieldWorkOrderDB.window != "")
			{
				if(windowtype != "")
				{
					windowtype += " : ";
				}
				windowtype += fieldWorkOrderDB.window;
			}
			return windowtype;
		}
		/// <summary>
		/// Classifies by year thresholds rather than DateHelper: a start year of 1900 or earlier
		/// counts as open, and an end year of exactly 9999 counts as open. For example, a start in
		/// 1900 with an end in 9999 is Ready, and a start in 1950 with an end in 9999 is After.
		/// </summary>
		public static WindowTypeEnum WindowType(this FieldWorkOrderDB fieldWorkOrderDB)
		{
			WindowTypeEnum result = WindowTypeEnum.Range;
			DateTime winstart = fieldWorkOrderDB.windowStart;
			DateTime winend = fieldWorkOrderDB.windowEnd;
			if( winstart.Year <= 1900 && winend.Year == 9999)
			{
				result = WindowTypeEnum.Ready;
			}
			else if( winstart.Year <= 1900)
			{
				result = WindowTypeEnum.Before;
			}
			else if( winend.Year == 9999)
			{
				result = WindowTypeEnum.After;

			}
			else
			{
				result = WindowTypeEnum.Range;
			}
			return result;
		}
		/// <summary>
		/// Formats as "start to end, year". If getStartDate or getEndDate yields null, reading
		/// .Value throws InvalidOperationException, and the catch turns that into the raw window
		/// text.
		/// </summary>
		public static string getWindowDateString(this FieldWorkOrderDB workOrder)
		{
			try
			{
				DateTime startDate = workOrder.getStartDate().Value;
				DateTime endDate = workOrder.getEndDate().Value;

				// The appended year is read from startDate before its local-time conversion.
				return ObvaTraDateTime.toObvaTraDateString(startDate.ToLocalTime()) + " to " + ObvaTraDateTime.toObvaTraDateString(endDate.ToLocalTime()) + ", " + startDate.Year.ToString(CultureInfo.InvariantCulture);
			}
			catch(Exception)
			{
				return workOrder.window;
			}
		}
		/// <summary>
		/// Uses windowStart directly when its year is 1990 or later. This threshold differs from
		/// the 1900 used by the label helpers, so years 1901 to 1989 count as set there but fall
		/// through to weekday parsing here.
		/// </summary>
		public static DateTime? getStartDate(this FieldWorkOrderDB workOrder)
		{
			if(workOrder.windowStart.Year >= 1990)
				return workOrder.windowStart;

			// Otherwise the start is derived from the weekday named before the first '-' in
			// window. It is the first date on or after workOrderDate with that weekday; for
			// example, a Wednesday workOrderDate and window "Fri-Mon" give the Friday two days
			// later.
			DayOfWeek? firstDay = getFirstDay(workOrder.window);
			if(!firstDay.HasValue)
				return null;

			DateTime startDate = workOrder.workOrderDate;
			// The loop tests workOrderDate itself first, so a matching weekday returns it
			// unchanged. It runs at most six times because getDay always yields a weekday.
			while(startDate.DayOfWeek != firstDay.Value)
				startDate = startDate.AddDays(1);

			return startDate;
		}
		/// <summary>
		/// Mirrors getStartDate, using the text after the first '-'. The end is walked from
		/// workOrderDate independently of the start, so a Wednesday workOrderDate with "Fri-Mon"
		/// lands on the Monday five days later.
		/// </summary>
		public static DateTime? getEndDate(this FieldWorkOrderDB workOrder)
		{
			if(workOrder.windowEnd.Year >= 1990)
				return workOrder.windowEnd;

			DayOfWeek? firstDay = getSecondDay(workOrder.window);
			if(!firstDay.HasValue)
				return null;

			DateTime startDate = workOrder.workOrderDate;
			while(startDate.DayOfWeek != firstDay.Value)
				startDate = startDate.AddDays(1);

			return startDate;
		}
		static DayOfWeek? getFirstDay(string window)
		{
			// Returns null when window is null or contains no '-'. Otherwise it passes the part
			// before the first '-', which is empty for a window like "-Tue".
			if(window != null && window.Contains("-"))
			{
				int index = window.IndexOf('-');
				string firstDayString = window.Substring(0, index);
				return getDay(firstDayString);
			}
			else
				return null;

		}
		static DayOfWeek? getSecondDay(string window)
		{
			if(window != null && window.Contains("-"))
			{
				int index = window.IndexOf('-');
				// Takes everything after the first '-', so "Mon-Wed-Fri" passes "Wed-Fri" to
				// getDay, which matches "wed" and yields Wednesday.
				string firstDayString = window.Substring(index + 1);
				return getDay(firstDayString);
			}
			else
				return null;

		}
		/// <summary>
		/// Does a case-insensitive substring match in the order mon, tue, wed, thu, fri, sat, and
		/// the first hit wins. Any other text, including an empty string, falls through to Sunday.
		/// </summary>
		static DayOfWeek getDay(string dayString)
		{
			if(dayString.ToLower().Contains("mon"))
				return DayOfWeek.Monday;
			if(dayString.ToLower().Contains("tue"))
				return DayOfWeek.Tuesday;
			if(dayString.ToLower().Contains("wed"))
				return DayOfWeek.Wednesday;
			if(dayString.ToLower().Contains("thu"))
				return DayOfWeek.Thursday;
			if(dayString.ToLower().Contains("fri"))
				return DayOfWeek.Friday;
			if(dayString.ToLower().Contains("sat"))
				return DayOfWeek.Saturday;

			return DayOfWeek.Sunday;
		}
		/// <summary>
		/// Sets the flag and saves through the shared database, which stamps dateChanged and queues
		/// an upload if anything differed. It then returns a fresh read, which is null unless
		/// exactly one row matches.
		/// </summary>
		public static FieldWorkOrderDB CancelByFarmer(this FieldWorkOrderDB fieldWorkOrderDB)
		{
			fieldWorkOrderDB.cancelledByFarmer = true;

			fieldWorkOrderDB.Save(Global.navigationState.userDatabase);

			return getFieldWorkOrder(fieldWorkOrderDB.fieldWorkOrderID, Global.navigationState.userDatabase);
		}
		/// <summary>
		/// Does nothing when no stored row exists. Otherwise it queues the JSON, built with the
		/// true flag, before removing the row. dateChanged is stamped only on the in-memory object,
		/// since no update is written. Child rows such as seed rates are not touched here.
		/// </summary>
		public static void Delete(this FieldWorkOrderDB fieldWorkOrderDB, UserDatabase userDatabase)
		{

			DatabaseWrapper dbcon = userDatabase.getCon();
			List<FieldWorkOrderDB> res = dbcon.Query<FieldWorkOrderDB>("SELECT * from FieldWorkOrderDB where fieldWorkOrderID=?", fieldWorkOrderDB.fieldWorkOrderID);
			if(res != null && res.Count > 0)
			{
				fieldWorkOrderDB.dateChanged = (DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture));
				userDatabase.addUploadString(FieldWorkOrderDB_Sync.toJsonObject(fieldWorkOrderDB, true), fieldWorkOrderDB.fieldWorkOrderID, typeof(FieldWorkOrderDB).ToString());
				// The delete statement is issued through Query, and the returned list is not used.
				dbcon.Query<FieldWorkOrderDB>("delete from FieldWorkOrderDB where fieldWorkOrderID=?", fieldWorkOrderDB.fieldWorkOrderID);
			}
		}
		public static FieldDB FieldDB(this FieldWorkOrderDB fieldWorkOrderDB)
		{
			return FieldDB_Manager.getField(fieldWorkOrderDB.fieldID);
		}
		public static CropPlantingDB CropPlantingDB(this FieldWorkOrderDB fieldWorkOrderDB)
		{
			return CropPlantingDB_Manager.getCropPlanting(fieldWorkOrderDB.cropPlantingID);
		}
		/// <summary>
		/// Gathers the work order, its crop planting, its field and its child rows into one
		/// FieldWorkOrderObject. The field comes from the crop planting's fieldID rather than the
		/// work order's own fieldID, so it stays null whenever the planting is missing.
		/// </summary>
		public static FieldWorkOrderObject GetFieldWorkOrderObject(this FieldWorkOrderDB fieldWorkOrderDB)
		{
			FieldWorkOrderObject fieldWorkOrderObject = new FieldWorkOrderObject();

			fieldWorkOrderObject.fieldWorkOrder = fieldWorkOrderDB;
			CropPlantingDB cropPlantingDB = CropPlantingDB_Manager.getCropPlanting(fieldWorkOrderDB.cropPlantingID);
			fieldWorkOrderObject.cropPlanting = cropPlantingDB;
			FieldDB fieldDB = null;
			if(cropPlantingDB != null)
				fieldDB = FieldDB_Manager.getField(cropPlantingDB.fieldID);
			fieldWorkOrderObject.field = fieldDB;
			// Defaults to an empty list so consumers can iterate even without a crop planting.
			fieldWorkOrderObject.cropPlantingVarietyList = new List<CropPlantingVarietyDB>();
			if(cropPlantingDB != null)
				fieldWorkOrderObject.cropPlantingVarietyList = CropPlantingDB_Manager.CropPlantingVarieties(cropPlantingDB);

			fieldWorkOrderObject.fieldWorkOrderSeedRateList = fieldWorkOrderDB.SeedRates();
			fieldWorkOrderObject.fieldWorkOrderFertilizerList = fieldWorkOrderDB.Fertilizers();
			fieldWorkOrderObject.fieldWorkOrderBlendList = fieldWorkOrderDB.Blends();
			fieldWorkOrderObject.fieldWorkOrderProductList= fieldWorkOrderDB.Products();
			fieldWorkOrderObject.fieldWorkOrderFieldWorkList = fieldWorkOrderDB.FieldWork();
			fieldWorkOrderObject.fieldWorkOrderHarvestList = fieldWorkOrderDB.Harvests();

			// fertilizerList and blendList are built parallel to their link lists, with the same
			// count and order. Each holds one looked-up entry per link row, whatever that lookup
			// returns.
			fieldWorkOrderObject.fertilizerList = new List<FertilizerDB>();
			if(fieldWorkOrderObject.fieldWorkOrderFertilizerList != null)
			{
				foreach(FieldWorkOrderFertilizerDB fieldWorkOrderFertilizer in fieldWorkOrderObject.fieldWorkOrderFertilizerList)
				{
					fieldWorkOrderObject.fertilizerList.Add(fieldWorkOrderFertilizer.Fertilizer());
				}
			}

			fieldWorkOrderObject.blendList = new List<BlendDB>();
			if(fieldWorkOrderObject.fieldWorkOrderBlendList != null)
			{
				foreach(FieldWorkOrderBlendDB fieldWorkOrderBlend in fieldWorkOrderObject.fieldWorkOrderBlendList)
				{
					fieldWorkOrderObject.blendList.Add(BlendDB_Manager.getBlend(fieldWorkOrderBlend.blendID));
				}
			}
			return fieldWorkOrderObject;
		}
		/// <summary>
		/// Returns an empty string for a null work order. Uses the same year thresholds as
		/// WindowType, starts each label with two spaces, and in the Ready case shows workOrderDate
		/// rather than a window bound.
		/// </summary>
		public static string WindowText(this FieldWorkOrderDB fieldWorkOrderDB)
		{
			string windowString = "";
			if(fieldWorkOrderDB != null)
			{
				DateTime winstart = fieldWorkOrderDB.windowStart;
				DateTime winend = fieldWorkOrderDB.windowEnd;
				if( winstart.Year <= 1900 && winend.Year == 9999)
				{
					windowString = "  Ready " + fieldWorkOrderDB.workOrderDate.ToLocalTime().ToString("ddd MMM dd, yyyy", CultureInfo.InvariantCulture);
				}
				else if( winstart.Year <= 1900)
				{
					windowString = "  Before "+ winend.ToLocalTime().ToString("ddd MMM dd, yyyy", CultureInfo.InvariantCulture);
				}
				else if( winend.Year == 9999)
				{
					windowString = "  After "+ winstart.ToLocalTime().ToString("ddd MMM dd, yyyy", CultureInfo.InvariantCulture);

				}
				else
				{
					windowString = "  "+ winstart.ToLocalTime().ToString("ddd MMM dd, yyyy", CultureInfo.InvariantCulture) + 
						" to "+ winend.ToLocalTime().ToString("ddd MMM dd, yyyy", CultureInfo.InvariantCulture);
				}

			}
			return windowString;
		}
		/// <summary>
		/// Same composition as WindowTypeAndDetailString, but built on WindowText, so the window
		/// part follows the space-prefixed date text.
		/// </summary>
		public static string WindowAndDetailsText(this FieldWorkOrderDB fieldWorkOrderDB)
		{
			string s = "";
			s = fieldWorkOrderDB.WindowText();
			if(fieldWorkOrderDB.window != "")
			{
				if(s != "")
				{
					s += " : ";
				}
				s += fieldWorkOrderDB.window;
			}
			return s;
		}
		/// <summary>
		/// Gives a label for the window kind using the same thresholds and branch order as
		/// WindowType. A null work order gives an empty string.
		/// </summary>
		public static string WindowTypeText(this FieldWorkOrderDB fieldWorkOrderDB)
		{
			string windowType = "";
			if(fieldWorkOrderDB != null)
			{
				DateTime winstart = fieldWorkOrderDB.windowStart;
				DateTime winend = fieldWorkOrderDB.windowEnd;
				if( winstart.Year <= 1900 && winend.Year == 9999)
				{
					windowType = "Ready";
				}
				else if( winstart.Year <= 1900)
				{
					windowType = "Before End Date";
				}
				else if( winend.Year == 9999)
				{
					windowType = "After Start Date";

				}
				else
				{
					windowType = "Date Range";
				}

			}
			return windowType;
		}
		/// <summary>
		/// Returns newest operations first, by endTimeStamp descending. Every completion helper
		/// below sums or compares this list.
		/// </summary>
		public static List<FieldOperationDB> FieldOperations(this FieldWorkOrderDB fieldWorkOrderDB)
		{
			return Global.navigationState.userDatabase.getCon().Query<FieldOperationDB>("select * from FieldOperationDB where fieldWorkOrderID=? order by endTimeStamp desc", fieldWorkOrderDB.fieldWorkOrderID);
		}
		/// <summary>
		/// Resolves the creator's name through the farm contact and then its contact record. An
		/// empty string comes back when either lookup returns null.
		/// </summary>
		public static string CreatedBy(this FieldWorkOrderDB fieldWorkOrderDB)
		{
			string result = "";
			FarmContactDB farmContact = FarmContactDB_Manager.getFarmContact(fieldWorkOrderDB.farmContactID);
			if(farmContact != null)
			{
				ContactDB contact = farmContact.ContactDB();
				if(contact != null)
				{
					result = contact.FullName();
				}
			}
			return result;
		}

		/// <summary>
		/// Does nothing once the work order is completed either way. Otherwise, except for
		/// weed-observation work orders, it saves one operation for the remaining acres with the
		/// planned items copied, then runs SetWorkOrderToCompleted. Example: 100 planned acres with
		/// a matching prior 40-acre operation saves a 60-acre one, and the total of 100 lets the
		/// order be marked completed rather than completedWithChanges.
		/// </summary>
		public static void SetCompletedAsRecommended(this FieldWorkOrderDB fieldWorkOrderDB, FarmContactDB farmContact)
		{
			if(fieldWorkOrderDB.completed || fieldWorkOrderDB.completedWithChanges)
			{
				return;
			}
			if(!fieldWorkOrderDB.isWeedObservationWorkOrder)
			{
				FieldOperationObject fieldOperationObject = fieldWorkOrderDB.GetFieldOperationObjectForRemainingAcres(farmContact);
				FieldOperationObject_Manager.Save(fieldOperationObject);
			}

			fieldWorkOrderDB.SetWorkOrderToCompleted();
		}
		/// <summary>
		/// Same as SetCompletedAsRecommended but without the weed-observation exception: an
		/// operation for the remaining acres is always saved before completion.
		/// </summary>
		public static void SetCompleteRemainingAcres(this FieldWorkOrderDB fieldWorkOrderDB, FarmContactDB farmContact)
		{
			if(fieldWorkOrderDB.completed || fieldWorkOrderDB.completedWithChanges)
			{
				return;
			}
			FieldOperationObject fieldOperationObject = fieldWorkOrderDB.GetFieldOperationObjectForRemainingAcres(farmContact);
			FieldOperationObject_Manager.Save(fieldOperationObject);

			fieldWorkOrderDB.SetWorkOrderToCompleted();
		}
		/// <summary>
		/// Deletes every recorded field operation for this work order, then clears both completion
		/// flags, saving only if either flag was set. ReopenWorkOrder clears the flags without
		/// deleting operations.
		/// </summary>
		public static void CancelCompleted(this FieldWorkOrderDB fieldWorkOrderDB)
		{
			List<FieldOperationDB> fieldOperationList = fieldWorkOrderDB.FieldOperations();
			if(fieldOperationList != null)
			{
				foreach(FieldOperationDB field_Operation in fieldOperationList)
				{
					FieldOperationDB_Manager.Delete(field_Operation);
				}
			}
			if(fieldWorkOrderDB.completed || fieldWorkOrderDB.completedWithChanges)
			{
				fieldWorkOrderDB.completed = false;
				fieldWorkOrderDB.completedWithChanges = false;
				fieldWorkOrderDB.Save(Global.navigationState.userDatabase);
			}
		}

		/// <summary>
		/// Builds an operation for the acres not yet covered but does not save it. Every planned
		/// child row is copied into an operation child row linked back by its work-order child ID.
		/// </summary>
		public static FieldOperationObject GetFieldOperationObjectForRemainingAcres(this FieldWorkOrderDB fieldWorkOrderDB, FarmContactDB farmContact)
		{
			FieldOperationObject fieldOperationObject = new FieldOperationObject();
			// Original is cloned while the object is still blank, before any field below is
			// filled.
			fieldOperationObject.Original = fieldOperationObject.Clone();

			fieldOperationObject.fieldWorkOrder = fieldWorkOrderDB;

			fieldOperationObject.fieldOperation = new FieldOperationDB();
			// Remaining acres are the planned acres minus the sum of recorded operations, floored
			// at zero. For example, 80 planned with operations of 30 and 60 gives -10, which is
			// stored as 0.
			double remainingAcres = fieldWorkOrderDB.acres;
			List<FieldOperationDB> fieldOperationsList = fieldWorkOrderDB.FieldOperations();
			foreach(FieldOperationDB fieldOperation in fieldOperationsList)
			{
				remainingAcres -= fieldOperation.acres;
			}
			if(remainingAcres < 0)
				remainingAcres = 0;
			// Start and end share one UtcNow reading, so the operation has zero duration.
			DateTime currentTime = DateTime.UtcNow;
			fieldOperationObject.fieldOperation.acres = remainingAcres;
			fieldOperationObject.fieldOperation.cropPlantingID = fieldWorkOrderDB.cropPlantingID;
			fieldOperationObject.fieldOperation.endTimeStamp = currentTime;
			fieldOperationObject.fieldOperation.farmContactID = farmContact.farmContactID;
			fieldOperationObject.fieldOperation.fieldID = fieldWorkOrderDB.fieldID;
			fieldOperationObject.fieldOperation.fieldRegionID = fieldWorkOrderDB.fieldRegionID;
			fieldOperationObject.fieldOperation.fieldWorkOrderID =  fieldOperationObject.fieldWorkOrder.fieldWorkOrderID;
			fieldOperationObject.fieldOperation.notes = "";
			fieldOperationObject.fieldOperation.startTimeStamp = currentTime;
			fieldOperationObject.cropPlanting = fieldWorkOrderDB.CropPlantingDB();

			fieldOperationObject.cropPlantingYields = new List<CropPlantingYieldDB>();

			// Adds one yield per crop planting variety, skipping varieties whose yield lookup
			// returns null.
			foreach(CropPlantingVarietyDB variety in CropPlantingDB_Manager.CropPlantingVarieties(fieldOperationObject.cropPlanting))
			{
				CropPlantingYieldDB yield = CropPlantingVarietyDB_Manager.CropPlantingYield(variety);
				if(yield != null)
					fieldOperationObject.cropPlantingYields.Add(yield);
			}

			// These loops append to the child lists, so the new FieldOperationObject must already
			// hold non-null lists. Each child takes fieldOperationID from the FieldOperationDB
			// created above, so that object must exist before the loops run.
			foreach(FieldWorkOrderSeedRateDB item in fieldWorkOrderDB.SeedRates())
			{
				FieldOperationSeedRateDB fieldOperationSeedRateDB = new FieldOperationSeedRateDB();
				fieldOperationSeedRateDB.cropPlantingVarietyID = item.cropPlantingVarietyID;
				fieldOperationSeedRateDB.cropVarietyID = item.cropVarietyID;
				fieldOperationSeedRateDB.cropVarietyName = item.cropVarietyName;
				fieldOperationSeedRateDB.fieldOperationID = fieldOperationObject.fieldOperation.fieldOperationID;
				fieldOperationSeedRateDB.fieldWorkOrderSeedRateID = item.fieldWorkOrderSeedRateID;
				fieldOperationSeedRateDB.rate = item.rate;
				fieldOperationSeedRateDB.rateUnit = item.rateUnit;
				fieldOperationObject.fieldOperationSeedRateList.Add(fieldOperationSeedRateDB);
			}

			foreach(FieldWorkOrderFertilizerDB item in fieldWorkOrderDB.Fertilizers())
			{
				FieldOperationFertilizerDB fieldOperationFertilizerDB = new FieldOperationFertilizerDB();
				fieldOperationFertilizerDB.fertilizerID = item.fertilizerID;
				fieldOperationFertilizerDB.fieldOperationID = fieldOperationObject.fieldOperation.fieldOperationID;
				fieldOperationFertilizerDB.fieldWorkOrderFertilizerID = item.fieldWorkOrderFertilizerID;
				fieldOperationFertilizerDB.rate = item.rate;
				fieldOperationFertilizerDB.rateUnit = item.rateUnit;
				fieldOperationFertilizerDB.sortOrder = item.sortOrder;
				fieldOperationObject.fieldOperationFertilizerList.Add(fieldOperationFertilizerDB);
			}

			foreach(FieldWorkOrderBlendDB item in fieldWorkOrderDB.Blends())
			{
				FieldOperationBlendDB fieldOperationBlendDB = new FieldOperationBlendDB();
				fieldOperationBlendDB.blendID = item.blendID;
				fieldOperationBlendDB.fieldOperationID = fieldOperationObject.fieldOperation.fieldOperationID;
				fieldOperationBlendDB.fieldWorkOrderBlendID = item.fieldWorkOrderBlendID;
				fieldOperationBlendDB.rate = item.rate;
				fieldOperationBlendDB.rateUnit = item.rateUnit;
				fieldOperationBlendDB.sortOrder = item.sortOrder;
				fieldOperationObject.fieldOperationBlendList.Add(fieldOperationBlendDB);
			}

			// Products are read in sortOrder, so the copied list keeps that order.
			// totalQuantityOfProduct and totalQuantityUnit are copied, but
			// WorkOrderMatchesOperations does not compare them.
			foreach(FieldWorkOrderProductDB item in fieldWorkOrderDB.Products())
			{
				FieldOperationProductDB fieldOperationProductDB = new FieldOperationProductDB();
				fieldOperationProductDB.fieldOperationID = fieldOperationObject.fieldOperation.fieldOperationID;
				fieldOperationProductDB.fieldWorkOrderProductID = item.fieldWorkOrderProductID;
				fieldOperationProductDB.herbicide = item.herbicide;
				fieldOperationProductDB.herbicideGroup = item.herbicideGroup;
				fieldOperationProductDB.herbicideID = item.herbicideID;
				fieldOperationProductDB.hoursRainfast = item.hoursRainfast;
				fieldOperationProductDB.notes = item.notes;
				fieldOperationProductDB.rate = item.rate;
				fieldOperationProductDB.rateType = item.rateType;
				fieldOperationProductDB.totalQuantityOfProduct = item.totalQuantityOfProduct;
				fieldOperationProductDB.totalQuantityUnit = item.totalQuantityUnit;
				fieldOperationObject.fieldOperationProductList.Add(fieldOperationProductDB);
			}

			foreach(FieldWorkOrderFieldWorkDB item in fieldWorkOrderDB.FieldWork())
			{
				FieldOperationFieldWorkDB fieldOperationFieldWorkDB = new FieldOperationFieldWorkDB();
				fieldOperationFieldWorkDB.fieldOperationID = fieldOperationObject.fieldOperation.fieldOperationID;
				fieldOperationFieldWorkDB.fieldWorkOrderFieldWorkID = item.fieldWorkOrderFieldWorkID;
				fieldOperationFieldWorkDB.fieldWorkType = item.fieldWorkType;
				fieldOperationFieldWorkDB.notes = item.notes;
				fieldOperationObject.fieldOperationFieldWorkList.Add(fieldOperationFieldWorkDB);
			}

			foreach(FieldWorkOrderHarvestDB item in fieldWorkOrderDB.Harvests())
			{
				FieldOperationHarvestDB fieldOperationHarvestDB = new FieldOperationHarvestDB();
				fieldOperationHarvestDB.fieldOperationID = fieldOperationObject.fieldOperation.fieldOperationID;
				fieldOperationHarvestDB.fieldWorkOrderHarvestID = item.fieldWorkOrderHarvestID;
				fieldOperationHarvestDB.harvestOperationType = item.harvestOperationType;
				fieldOperationObject.fieldOperationHarvestList.Add(fieldOperationHarvestDB);
			}

			return fieldOperationObject;
		}
		/// <summary>
		/// Sums the acres of all recorded operations and completes the work order once the sum
		/// reaches the planned acres. Returns whether it completed and the sum: 50 planned with 20
		/// and 35 recorded gives (true, 55), while 20 alone gives (false, 20) and changes nothing.
		/// </summary>
		public static Tuple<bool, double> SetWorkOrderToCompletedIfAcresMatch(this FieldWorkOrderDB fieldWorkOrderDB)
		{
			bool b = false;
			double d = 0;
			List<FieldOperationDB> fieldOperationslist = fieldWorkOrderDB.FieldOperations();
			foreach (FieldOperationDB fieldOperation in fieldOperationslist)
			{
				d += fieldOperation.acres;
			}

			if (d >= fieldWorkOrderDB.acres)
			{
				fieldWorkOrderDB.SetWorkOrderToCompleted();
				b = true;
			}
			return new Tuple<bool, double>(b, d);
		}
		/// <summary>
		/// Decides between completed and completedWithChanges and saves only when the stored pair
		/// differs. It then marks seeding or harvest as fully complete on the crop planting.
		/// </summary>
		public static void SetWorkOrderToCompleted(this FieldWorkOrderDB fieldWorkOrderDB)
		{
			bool changed = false;
			if(fieldWorkOrderDB.FieldOperations().Count == 0)	// did not do the operation at all
			{
				// With no operations, a weed-observation work order counts as done as planned, and
				// any other type counts as changed.
				if(fieldWorkOrderDB.isWeedObservationWorkOrder)
					changed = false;
				else
					changed = true;
			}
			else
			{
				// With operations present, any mismatch in acres or in planned items counts as
				// changed.
				changed = !fieldWorkOrderDB.WorkOrderMatchesOperations();
			}
			if(changed)
			{
				// This is false only when the pair is already completed=false and
				// completedWithChanges=true, so the save is skipped when nothing would change.
				if(fieldWorkOrderDB.completed || 
					fieldWorkOrderDB.completedWithChanges == false)
				{
					fieldWorkOrderDB.completed = false;
					fieldWorkOrderDB.completedWithChanges = true;
					fieldWorkOrderDB.Save(Global.navigationState.userDatabase);
				}
			}
			else
			{
				// Likewise, the save is skipped only when the pair is already completed=true and
				// completedWithChanges=false.
				if(fieldWorkOrderDB.completed == false || 
					fieldWorkOrderDB.completedWithChanges)
				{
					fieldWorkOrderDB.completed = true;
					fieldWorkOrderDB.completedWithChanges = false;
					fieldWorkOrderDB.Save(Global.navigationState.userDatabase);
				}
			}

			// Runs whichever flag was set above. The crop planting is saved only when its
			// percentage is not already 100.
			if(fieldWorkOrderDB.isSeedWorkOrder)
			{
				CropPlantingDB cropPlanting = fieldWorkOrderDB.CropPlantingDB();
				if(cropPlanting.seedingPercentComplete != 100)
				{
					cropPlanting.seedingPercentComplete = 100;
					cropPlanting.Save();
				}
			}
            if (fieldWorkOrderDB.isHarvestWorkOrder)
            {
                CropPlantingDB cropPlanting = fieldWorkOrderDB.CropPlantingDB();
                if (cropPlanting.harvestPercentComplete != 100)
                {
                    cropPlanting.harvestPercentComplete = 100;
                    cropPlanting.Save();
                }
            }
        }
		/// <summary>
		/// Clears both completion flags and saves if either was set. Recorded operations and crop
		/// planting percentages are left as they are.
		/// </summary>
		public static void ReopenWorkOrder(this FieldWorkOrderDB fieldWorkOrderDB)
		{
			if(fieldWorkOrderDB.completed || fieldWorkOrderDB.completedWithChanges)
			{
				fieldWorkOrderDB.completed = false;
				fieldWorkOrderDB.completedWithChanges = false;
				fieldWorkOrderDB.Save(Global.navigationState.userDatabase);
			}
		}
		/// <summary>
		/// Returns true only when every recorded operation carries exactly the planned seed rates,
		/// blends, fertilizers, field work and products, and the operations' acres sum exactly to
		/// the planned acres. An empty operation list gives false.
		/// </summary>
		private static bool WorkOrderMatchesOperations(this FieldWorkOrderDB fieldWorkOrderDB)
		{
			List<FieldOperationDB> fieldOperations = fieldWorkOrderDB.FieldOperations();
			if(fieldOperations.Count == 0)
			{
				return false;
			}
			double acres = 0;
			foreach(FieldOperationDB fieldOperation in fieldOperations)
			{
				acres += fieldOperation.acres;

				// The plan's child lists, and the operation's own, are re-queried for every
				// operation.
				List<FieldWorkOrderSeedRateDB> workorderseedrates = fieldWorkOrderDB.SeedRates();
				List<FieldOperationSeedRateDB> seedrates = fieldOperation.SeedRates();
				// Counts must be equal, and each planned row must be found in the operation by its
				// work-order child ID with every listed field equal. A missing row or any
				// differing field returns false at once.
				if(workorderseedrates.Count != seedrates.Count)
				{
					return false;
				}
				else
				{
					foreach(FieldWorkOrderSeedRateDB workorderseedrate in workorderseedrates)
					{
						if((from t in seedrates where t.fieldWorkOrderSeedRateID  == workorderseedrate.fieldWorkOrderSeedRateID select t).Any()) 
						{
							// The row found here is non-null because Any() on the same filter just
							// succeeded.
							FieldOperationSeedRateDB seedrate = (from t in seedrates where t.fieldWorkOrderSeedRateID == workorderseedrate.fieldWorkOrderSeedRateID select t).FirstOrDefault();

							if(workorderseedrate.cropPlantingVarietyID != seedrate.cropPlantingVarietyID)
								return false;
							if(workorderseedrate.cropVarietyID != seedrate.cropVarietyID)
								return false;
							if(workorderseedrate.cropVarietyName != seedrate.cropVarietyName)
								return false;
							if(workorderseedrate.rate != seedrate.rate)
								return false;
							if(workorderseedrate.rateUnit != seedrate.rateUnit)
								return false;
						}
						else
						{
							return false;
						}
					}
				}

				// Blends, like fertilizers below, also compare sortOrder, so reordering planned
				// items counts as a change.
				List<FieldWorkOrderBlendDB> workorderblends = fieldWorkOrderDB.Blends();
				List<FieldOperationBlendDB> blends = fieldOperation.Blends();
				if(workorderblends.Count != blends.Count)
				{
					return false;
				}
				else
				{
					foreach(FieldWorkOrderBlendDB workorderblend in workorderblends)
					{
						if((from t in blends where t.fieldWorkOrderBlendID == workorderblend.fieldWorkOrderBlendID select t).Any()) 
						{
							FieldOperationBlendDB blend = (from t in blends where t.fieldWorkOrderBlendID == workorderblend.fieldWorkOrderBlendID select t).FirstOrDefault();

							if(workorderblend.blendID != blend.blendID)
								return false;
							if(workorderblend.rate != blend.rate)
								return false;
							if(workorderblend.rateUnit != blend.rateUnit)
								return false;
							if(workorderblend.sortOrder != blend.sortOrder)
								return false;
						}
						else
						{
							return false;
						}
					}
				}

				List<FieldWorkOrderFertilizerDB> workorderfertilizers = fieldWorkOrderDB.Fertilizers();
				List<FieldOperationFertilizerDB> fertilizers = fieldOperation.Fertilizers();
				if(workorderfertilizers.Count != fertilizers.Count)
				{
					return false;
				}
				else
				{
					foreach(FieldWorkOrderFertilizerDB workorderfertilizer in workorderfertilizers)
					{
						if((from t in fertilizers where t.fieldWorkOrderFertilizerID == workorderfertilizer.fieldWorkOrderFertilizerID select t).Any()) 
						{
							FieldOperationFertilizerDB fertilizer = (from t in fertilizers where t.fieldWorkOrderFertilizerID == workorderfertilizer.fieldWorkOrderFertilizerID select t).FirstOrDefault();

							if(workorderfertilizer.fertilizerID != fertilizer.fertilizerID)
								return false;
							if(workorderfertilizer.rate != fertilizer.rate)
								return false;
							if(workorderfertilizer.rateUnit != fertilizer.rateUnit)
								return false;
							if(workorderfertilizer.sortOrder != fertilizer.sortOrder)
								return false;
						}
						else
						{
							return false;
						}
					}
				}

				// Field work compares only type and notes. The products section below compares the
				// herbicide fields, hoursRainfast, notes, rate and rateType.
				List<FieldWorkOrderFieldWorkDB> workorderfieldwork = fieldWorkOrderDB.FieldWork();
				List<FieldOperationFieldWorkDB> fieldwork = fieldOperation.FieldWork();
				if(workorderfieldwork.Count != fieldwork.Count)
				{
					return false;
				}
				else
				{
					foreach(FieldWorkOrderFieldWorkDB workorderfieldw in workorderfieldwork)
					{
						if((from t in fieldwork where t.fieldWorkOrderFieldWorkID == workorderfieldw.fieldWorkOrderFieldWorkID select t).Any()) 
						{
							FieldOperationFieldWorkDB fieldw = (from t in fieldwork where t.fieldWorkOrderFieldWorkID == workorderfieldw.fieldWorkOrderFieldWorkID select t).FirstOrDefault();

							if(workorderfieldw.fieldWorkType != fieldw.fieldWorkType)
								return false;
							if(workorderfieldw.notes != fieldw.notes)
								return false;
						}
						else
						{
							return false;
						}
					}
				}

				List<FieldWorkOrderProductDB> workorderproduct= fieldWorkOrderDB.Products();
				List<FieldOperationProductDB> products = fieldOperation.Products();
				if(workorderproduct.Count != products.Count)
				{
					return false;
				}
				else
				{
					foreach(FieldWorkOrderProductDB workorderproduc in workorderproduct)
					{
						if((from t in products where t.fieldWorkOrderProductID == workorderproduc.fieldWorkOrderProductID select t).Any()) 
						{
							FieldOperationProductDB product = (from t in products where t.fieldWorkOrderProductID == workorderproduc.fieldWorkOrderProductID select t).FirstOrDefault();

							if(workorderproduc.herbicide != product.herbicide)
								return false;
							if(workorderproduc.herbicideGroup != product.herbicideGroup)
								return false;
							if(workorderproduc.herbicideID != product.herbicideID)
								return false;
							if(workorderproduc.hoursRainfast != product.hoursRainfast)
								return false;
							if(workorderproduc.notes != product.notes)
								return false;
							if(workorderproduc.rate != product.rate)
								return false;
							if(workorderproduc.rateType != product.rateType)
								return false;
						}
						else
						{
							return false;
						}
					}
				}

			}
			// The acres check runs only after every operation passes the item checks, and it is
			// exact: 100 planned with operations of 60 and 40 passes, while 60 and 39.5 fails.
			if(acres != fieldWorkOrderDB.acres)
			{
				return false;
			}
			return true;
		}
	}
}
