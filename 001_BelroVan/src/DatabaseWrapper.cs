using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;

namespace BelroVan
{
    /// <summary>
    /// Wraps one SQLiteConnection and serialises every call through a single lock, so one instance
    /// can be shared across threads.
    /// </summary>
    public class DatabaseWrapper : IDisposable
    {

        private readonly SQLiteConnection Connection;
        private readonly object Lock = new object();


        public DatabaseWrapper(string databasePath)
        {
            if (string.IsNullOrEmpty(databasePath))
                throw new ArgumentException("Database path cannot be null or empty.");

            // DateTime values are stored as ticks, so every reader of this file must open it with
            // the same setting.
            Connection = new SQLiteConnection(databasePath, storeDateTimeAsTicks: true );
        }


        public void Close()
        {
            lock (Lock)
            {
                Connection.Close();
            }
        }

        /// <summary>
        ///     Drops the table.
        /// </summary>
        /// <typeparam name="T">The table entity type.</typeparam>
        public int DropTable<T>()
        {
            lock (Lock)
            {
                return Connection.DropTable<T>();
            }
        }


        /// <summary>
        ///     Returns an queryable interface to the table represented by the given type.
        /// </summary>
        /// <typeparam name="T">The table entity type.</typeparam>
        /// <returns>A queryable object that is able to translate Where, OrderBy, and Take queries into native SQL.</returns>
        public IEnumerable<T> Entities<T>() where T : new()
        {
            // The returned table query runs lazily after the lock is released, so enumeration is
            // not protected by the lock.
            lock (Lock)
            {
                return Connection.Table<T>();
            }
        }


        /// <summary>
        ///     Executes the query.
        /// </summary>
        /// <param name="query">The query.</param>
        /// <param name="args">The arguments.</param>
        /// <typeparam name="T">The table entity type.</typeparam>
        /// <returns>An enumerable of entities.</returns>
        public List<T> Query<T>(string query, params object[] args) where T : new()
        {
            lock (Lock)
            {
                return Connection.Query<T>(query, args);
            }
        }


        /// <summary>
        ///     Executes the SQL statement.
        /// </summary>
        /// <param name="query">The SQL statement.</param>
        /// <param name="args">The arguments.</param>
        /// <returns>The number of affected entities.</returns>
        public int Execute(string query, params object[] args)
        {
            lock (Lock)
            {
                return Connection.Execute(query, args);
            }
        }


    

        /// <summary>
        ///     Executes a non-query statement.
        /// </summary>
        /// <param name="sql">The SQL statement.</param>
        /// <param name="args">The arguments.</param>
        /// <returns>The number of entities affected.</returns>
        public int ExecuteNonQuery(string sql, params object[] args)
        {
            lock (Lock)
            {
                return Connection.Execute(sql, args);
            }
        }


        /// <summary>
        ///     Executes a scalar query.
        /// </summary>
        /// <param name="sql">The SQL query.</param>
        /// <param name="args">The arguments.</param>
        /// <typeparam name="T">The type returned.</typeparam>
        /// <returns>The object returned.</returns>
        public T ExecuteScalar<T>(string sql, params object[] args)
        {
            lock (Lock)
            {
                return Connection.ExecuteScalar<T>(sql, args);
            }
        }

        public void Insert<T>(T entity)
        {
            lock (Lock)
            {
                Connection.Insert(entity);
            }
        }

        public int Insert(object obj, Type objType)
        {
            lock (Lock)
            {
                return Connection.Insert(obj, objType);
            }
        }


        public void Update<T>(T entity)
        {
            lock (Lock)
            {
                Connection.Update(entity);
            }
        }

        public int Update(object obj, Type objType)
        {
            lock (Lock)
            {
                return Connection.Update(obj, objType);
            }
        }

        /// <summary>
        ///     Upserts the specified entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <typeparam name="T">The table entity type.</typeparam>
        public void Upsert<T>(T entity)
        {
            // Update returning 0 means no row has that primary key, and only then is the entity
            // inserted. Both steps run under one lock so no other call can slip in between.
            lock (Lock)
            {
                if (Connection.Update(entity) == 0)
                    Connection.Insert(entity);
            }
        }


        /// <summary>
        ///     Deletes the specified entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <typeparam name="T">The table entity type.</typeparam>
        public void Delete<T>(T entity)
        {
            lock (Lock)
            {
                Connection.Delete(entity);
            }
        }


        /// <summary>
        /// Dispose does not take the lock, so a call already running on another thread is not
        /// waited for.
        /// </summary>
        public void Dispose()
        {
            Connection.Dispose();
        }

        public bool TableExists(String TableName)
        {
            lock (Lock)
            {
                return SQLiteHelper.TableExists(Connection, TableName);
            }
        }


        public CreateTableResult CreateTableWithLogging<T>()
        {
            lock (Lock)
            {
                return SQLiteHelper.CreateTableWithLogging< T>(Connection);
            }
        }

        public bool ClearTableData<T>() where T : new()
        {
            lock (Lock)
            {
                return SQLiteHelper.ClearTableData<T>(Connection);
            }
        }

        public bool Vacuum()
        {
            lock (Lock)
            {
                return SQLiteHelper.Vacuum(Connection);
            }
        }
    }


        /// <summary>
        /// Keeps one wrapper per exact path string, so all callers share one connection per
        /// database file. Different spellings of the same file get separate connections.
        /// </summary>
        public static class DatabaseWrapper_Controller
        {
            static Dictionary<string, DatabaseWrapper> wrappers = new Dictionary<string, DatabaseWrapper>();
            private static readonly object _lock = new object();

            public static DatabaseWrapper GetConnection(string dbpath)
            {
                DatabaseWrapper retval = null;
                lock (_lock)
                {
                    // Lookup and insert happen under one lock, so two threads asking for the same
                    // path get the same instance.
                    if (wrappers.ContainsKey(dbpath))
                    {
                        retval = wrappers[dbpath];
                        return retval;
                    }
                    else
                    {
                        retval = new DatabaseWrapper(dbpath);
                        wrappers.Add(dbpath, retval);
                    }
                }
                return retval;
            }

            /// <summary>
            /// Removes the entry before disposing it, so later GetConnection calls open a fresh
            /// connection. Holders of the old wrapper keep a disposed object.
            /// </summary>
            public static void CloseConnection(string dbpath)
            {
                lock (_lock)
                {
                    if (wrappers.ContainsKey(dbpath))
                    {
                        DatabaseWrapper dbwrapper = (DatabaseWrapper)wrappers[dbpath];
                        wrappers.Remove(dbpath);
                        dbwrapper.Dispose();
                    }

                }
            }


            /// <summary>
            /// Closes all connections
            /// IF YOU ARENT CAREFULL NULL POINTERS WILL ARISE
            /// </summary>
            public static void CloseAllConnections()
            {
                lock (_lock)
                {
                    while (wrappers.Count > 0)
                    {
                        var wrapper = wrappers.ElementAt(0);
                        var dbwrapper = wrapper.Value;
                        wrappers.Remove(wrapper.Key);
                        dbwrapper.Dispose();
                    }
                }
            }

        }


    }
