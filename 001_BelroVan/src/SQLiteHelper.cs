/*
 * Extension methods on sqlite-net connections that check whether a table exists, create a table
 * with a log entry, delete all rows of a table, and compact the database. The boolean methods
 * catch exceptions and return false instead of throwing.
 */
using System;
using System.Linq;
using Microsoft.Extensions.Logging;

namespace BelroVan
{
    public static class SQLiteHelper
    {
        public static bool TableExists(this SQLite.SQLiteConnection connection, string TableName)
        {
            bool returnValue = false;

            try
            {
                // Console tracing happens only when Global.Flags.InDepthSQLiteDebug is set; the
                // result does not depend on it.
                if (Global.Flags.InDepthSQLiteDebug)
                {
                    Console.WriteLine("Checking if Table " + TableName + " Exists");
                }
                // Looks the name up in sqlite_master, limited to tables, so views and indexes with
                // that name do not count.
                var tableInfo = connection.Query<Int32>("SELECT 1 as somevalue from sqlite_master WHERE type='table' AND name=?", TableName);
                if (tableInfo != null)
                {
                    if (tableInfo.Count > 0)
                    {
                        returnValue = true;
                        if (Global.Flags.InDepthSQLiteDebug)
                        {
                            Console.WriteLine("Table " + TableName + " Exists");
                        }
                    }
                    else
                    {
                        if (Global.Flags.InDepthSQLiteDebug)
                        {
                            Console.WriteLine("Table " + TableName + " Does Not Exist");
                        }
                    }
                }
                else
                {
                    if (Global.Flags.InDepthSQLiteDebug)
                    {
                        Console.WriteLine("Table " + TableName + "Does Not Exists - null");
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is printed to the console, not the logger, and the method returns
                // false.
                Console.WriteLine(ex.ToString());
            }
            return returnValue;
        }

        public static SQLite.CreateTableResult CreateTableWithLogging<T>(this SQLite.SQLiteConnection SQLiteConnection)
        {
            Global.Logger?.LogError("Creating Table " + typeof(T).ToString());


            // Returns sqlite-net's CreateTableResult for the table mapped from T.
            return SQLiteConnection.CreateTable<T> ();
        }

        public static bool ClearTableData<T>(this SQLite.SQLiteConnection SQLiteConnection) where T : new()
        {
            bool returnValue = false;
            // For example, BelroVan.GlobalFarmDB becomes GlobalFarmDB, so the table must carry the
            // plain class name.
            string tableName = typeof(T).ToString();
            tableName = tableName.Replace("BelroVan.", "");

            try
            {
                // The DELETE goes through Query<T>, which requires T to have a parameterless
                // constructor, hence the new() constraint.
                SQLiteConnection.Query<T>("DELETE FROM " + tableName);
                returnValue = true;
            }
            catch (Exception ex)
            {
                Global.Logger?.LogError (ex.ToString());
            }

            return returnValue;
        }

        public static bool Vacuum(this SQLite.SQLiteConnection SQLiteConnection)
        {
            var returnValue = false;
            try
            {
                // VACUUM rebuilds the database file to reclaim space left by deleted rows.
                SQLiteConnection.Execute("VACUUM");
                returnValue = true;
            }
            catch (Exception ex)
            {
                Global.Logger?.LogError (ex.ToString());
            }
            return returnValue;
        }

    }
}
