/*
 * Extension methods that save and delete a work order's priority row in the local SQLite user
 * database and queue each change for upload. They also convert between numeric priorities and
 * labels. Save and Delete get the connection from Global.navigationState.userDatabase and stamp
 * dateChanged with the current UTC tick count. After writing, they pass
 * FieldWorkOrderPriorityDB_Sync.toJsonObject output to addUploadString, keyed by fieldWorkOrderID
 * and the type name. Save uses DataIsTheSameAs to decide whether a stored row really changed, and
 * PriorityString and SetPriorityString map the same five fixed values both ways.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Globalization;
using SQLite;

namespace BelroVan
	{
	public static class FieldWorkOrderPriorityDB_Manager
	{
        /// <summary>
        /// Removes every priority row for the argument's fieldWorkOrderID, not just one. Each row
        /// is first restamped and updated, so the JSON queued with the true flag carries the new
        /// dateChanged. Only then does the delete run, which leaves the queued upload entries in
        /// place after the rows are gone. Returns true whether or not any row matched.
        /// </summary>
        public static bool Delete(this FieldWorkOrderPriorityDB fieldWorkOrderPriorityDB)
            {
            UserDatabase userDatabase = Global.navigationState.userDatabase;
            DatabaseWrapper conn = userDatabase.getCon();

            List<FieldWorkOrderPriorityDB> fieldWorkOrderPriorityDBs = conn.Query<FieldWorkOrderPriorityDB>("select * from FieldWorkOrderPriorityDB where fieldWorkOrderID=?", fieldWorkOrderPriorityDB.fieldWorkOrderID);
            foreach (FieldWorkOrderPriorityDB fp in fieldWorkOrderPriorityDBs)
                {
                // Ticks are formatted with the invariant culture, so the stored value is a plain
                // digit string whatever the device locale.
                fp.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                conn.Update(fp);
                userDatabase.addUploadString(FieldWorkOrderPriorityDB_Sync.toJsonObject(fp, true), fp.fieldWorkOrderID, typeof(FieldWorkOrderPriorityDB).ToString());
                };

            conn.Query<FieldWorkOrderPriorityDB>("delete from FieldWorkOrderPriorityDB where fieldWorkOrderID=?", fieldWorkOrderPriorityDB.fieldWorkOrderID);
            return true;
            }

        public static bool Save(this FieldWorkOrderPriorityDB fieldWorkOrderPriorityDB)
        {
            bool changed = false;
            UserDatabase userDatabase = Global.navigationState.userDatabase;
            DatabaseWrapper conn = userDatabase.getCon();
            FieldWorkOrderPriorityDB existingPriority = null;
            // Only the first row for this work order is compared; any further rows are ignored
            // here.
            List<FieldWorkOrderPriorityDB> priorityDBs = conn.Query<FieldWorkOrderPriorityDB>("select * from FieldWorkOrderPriorityDB where fieldWorkOrderID=?", fieldWorkOrderPriorityDB.fieldWorkOrderID);
            if (priorityDBs != null && priorityDBs.Count > 0)
                {
                existingPriority = priorityDBs[0];
                }
            if (existingPriority != null)
                { // update
                // dateChanged is not compared, so a record that differs from the stored one only
                // in its timestamp is not rewritten and Save returns false.
                if (!fieldWorkOrderPriorityDB.DataIsTheSameAs(existingPriority))
                    {
                    fieldWorkOrderPriorityDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
                    conn.Update(fieldWorkOrderPriorityDB);
                    userDatabase.addUploadString(FieldWorkOrderPriorityDB_Sync.toJsonObject(fieldWorkOrderPriorityDB, false), fieldWorkOrderPriorityDB.fieldWorkOrderID, typeof(FieldWorkOrderPriorityDB).ToString());
                    changed = true;
                    }
                }
            else
                { // insert
                // The timestamp is set before Insert, so the inserted row and the queued JSON hold
                // the same value.
                fieldWorkOrderPriorityDB.dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);

                conn.Insert(fieldWorkOrderPriorityDB);
                userDatabase.addUploadString(FieldWorkOrderPriorityDB_Sync.toJsonObject(fieldWorkOrderPriorityDB, false), fieldWorkOrderPriorityDB.fieldWorkOrderID, typeof(FieldWorkOrderPriorityDB).ToString());
                changed = true;
                }
            return changed;
        }

        /// <summary>
        /// Compares only fieldWorkOrderID, priority, sortOrder and priorityDescription, each with
        /// its type's != operator, and stops at the first difference. Both arguments must be
        /// non-null.
        /// </summary>
        public static bool DataIsTheSameAs(this FieldWorkOrderPriorityDB priority1, FieldWorkOrderPriorityDB priority2)
        {
            if (priority1.fieldWorkOrderID != priority2.fieldWorkOrderID) return false;
            if (priority1.priority != priority2.priority) return false;
            if (priority1.sortOrder != priority2.sortOrder) return false;
            if (priority1.priorityDescription != priority2.priorityDescription) return false;

            return true;
        }

        /// <summary>
        /// Maps the five fixed values to labels. Any other number comes back as its invariant
        /// digits, e.g. 500 gives "500" and -1500 gives "-1500".
        /// </summary>
        public static string PriorityString(this FieldWorkOrderPriorityDB priority)
            {
            switch (priority.priority)
                {
                case -2000:
                    return "Very Low";
                case -1000:
                    return "Low";
                case 0:
                    return "Normal";
                case 1000:
                    return "High";
                case 2000:
                    return "Very High";
                default:
                    return priority.priority.ToString(CultureInfo.InvariantCulture);
                }
            }

        /// <summary>
        /// Sets priority from a label or a number and returns the result as numeric text, not as a
        /// label. Labels match case-sensitively: "High" sets 1000 and returns "1000". "high" falls
        /// through to the parse, fails, and leaves priority unchanged. "1,500" parses under
        /// NumberStyles.Any to 1500.
        /// </summary>
        public static string SetPriorityString(this FieldWorkOrderPriorityDB priority,string newpriority)
            {
            switch (newpriority)
                {
                case "Normal":
                    priority.priority = 0;
                    break;
                case "High":
                    priority.priority = 1000;
                    break;
                case "Very High":
                    priority.priority = 2000;
                    break;
                case "Low":
                    priority.priority = -1000;
                    break;
                case "Very Low":
                    priority.priority = -2000;
                    break;
                default:
                    int pr = 0;
                    if (int.TryParse(newpriority, NumberStyles.Any, CultureInfo.InvariantCulture, out pr))
                        {
                        priority.priority = pr;
                        }
                    break;
                }
            return priority.priority.ToString(CultureInfo.InvariantCulture);
            }

    }
    }
