/*
 * Answers support queries sent by the server. It fetches the pending SQL requests for this device
 * and runs each one against one of three local SQLite databases, chosen by name. Each result set
 * is turned into JSON, and all results go back to the server in one batch. Run drives the whole
 * flow. RunSQLAgainstDatabase opens a fresh connection per request, and Serialize with
 * SerializeRow turn the reader's rows into dictionaries for JsonConvert. The user ID, password
 * hash, device ID and version string come from the device user, and both server calls reuse them.
 */
using System;
using System.Collections.Generic;
using RenraTec.Sync;
using Microsoft.Data.Sqlite;
using Newtonsoft.Json;

namespace BelroVan.Diagnostics
{
    public class Diagnostics_SupportQueries_Controller
    {
        #region Properties

        public ClientDeviceUser clientDeviceUser { get; set; }

        public CropRecordsServer WelteToServer { get; set; }

        /// <summary>
        /// Captured once in the constructor and sent with both the fetch and the reply in Run.
        /// </summary>
        private string clientDeviceVersion = "";

        private GlobalDatabase globalDatabase;


        private UserDatabase userDatabase;
        private FileSyncDatabase fileSyncDatabase;
        #endregion

        public Diagnostics_SupportQueries_Controller(ClientDeviceUser clientDeviceUser,
            CropRecordsServer welteToServer, GlobalDatabase globalDatabase, UserDatabase userDatabase, FileSyncDatabase fileSyncDatabase)
        {
            this.clientDeviceUser = clientDeviceUser;
            WelteToServer = welteToServer;
            // clientDeviceUser must be non-null here, because its data context is queried right
            // away while the controller is being built.
            clientDeviceVersion = clientDeviceUser.DataContext().GetClientDeviceVersion();
            this.globalDatabase = globalDatabase;
            this.userDatabase = userDatabase;
            this.fileSyncDatabase = fileSyncDatabase;
        }

        /// <summary>
        /// Returns true only when the fetch and the optional reply both complete. Any failure
        /// outside a single query is written to the console and rethrown, so callers see an
        /// exception rather than false. A null Result or Requests list also ends up there.
        /// </summary>
        public bool Run()
        {

            try
            {


                GetClientDeviceQueryRequestsResult getClientDeviceQueryRequestsResult = WelteToServer.GetClientDeviceQueries(clientDeviceUser.UserID, clientDeviceUser.PasswordSHA256, clientDeviceUser.ClientDeviceID, clientDeviceVersion);

                List<ServerSync_SendClientDeviceQueriesResults_Request_Row_V1> requestRows = new List<ServerSync_SendClientDeviceQueriesResults_Request_Row_V1>();

                // Every request yields exactly one result row, whether its query succeeded, failed
                // or named an unknown database.
                foreach (ServerSync_GetClientDeviceQueries_Result_Row_V1 request in getClientDeviceQueryRequestsResult.Result.Requests)
                {
                    // Stays as this text when WhichDatabase matches none of the six accepted
                    // names. The comparisons are case-sensitive, so "userdb" falls through to
                    // here.
                    string output = "no results";
                    try
                    {
                        if (request.WhichDatabase == "UserDatabase" || request.WhichDatabase == "UserDB")
                        {

                            output = this.RunSQLAgainstDatabase(userDatabase.DBPath(), request.RequestSQL);
                        }
                        else if (request.WhichDatabase == "GlobalDatabase" || request.WhichDatabase == "GlobalDB")
                        {
                            output = this.RunSQLAgainstDatabase(globalDatabase.DBPath(), request.RequestSQL);
                        }
                        else if (request.WhichDatabase == "FileSyncDatabase" || request.WhichDatabase == "FileSyncDB")
                        {
                            output = this.RunSQLAgainstDatabase(fileSyncDatabase.DBPath(), request.RequestSQL);
                        }
                    }
                    catch (Exception e)
                    {
                        // A failing query does not stop the loop: the exception text, stack trace
                        // included, is sent back as that request's result.
                        output = e.ToString();
                    }


                    ServerSync_SendClientDeviceQueriesResults_Request_Row_V1 row = new ServerSync_SendClientDeviceQueriesResults_Request_Row_V1()
                    {
                        ClientDeviceID = this.clientDeviceUser.ClientDeviceID,
                        ClientDeviceQueryRequestID = request.ClientDeviceQueryRequestID,
                        ResultSQL = output

                    };

                    requestRows.Add(row);

                }

                // When the server had no pending requests, nothing is sent back.
                if (requestRows.Count > 0)
                    WelteToServer.SendClientDeviceQueriesResults(this.clientDeviceUser.UserID,
                        this.clientDeviceUser.PasswordSHA256, this.clientDeviceUser.ClientDeviceID,
                        this.clientDeviceVersion, requestRows);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }
            return true;

        }

        /// <summary>
        /// Opens its own connection for each request, so requests share no connection state. The
        /// whole result set is read into JSON before the connection closes.
        /// </summary>
        private string RunSQLAgainstDatabase (string dbPath, string requestSQL)
        {
             string retVal = "";

            var sqliteConnectionBuilder = new SqliteConnectionStringBuilder("Data Source=" + dbPath + ";");
            // ReadWriteCreate creates the database file when dbPath does not exist, so a missing
            // file is not reported as an open error.
            sqliteConnectionBuilder.Mode = SqliteOpenMode.ReadWriteCreate;
            using (SqliteConnection sqliteConnection = new SqliteConnection(sqliteConnectionBuilder.ToString()))
            {
                sqliteConnection.Open();

                using (SqliteCommand command = new SqliteCommand(requestSQL, sqliteConnection))
                {
                    // The reader has to be consumed here, while the command and connection are
                    // still open.
                    SqliteDataReader sqliteDataReader = command.ExecuteReader();
                    retVal = this.SqliteDataReaderToJson(sqliteDataReader);

                    command.Dispose();
                }

                sqliteConnection.Close();
                sqliteConnection.Dispose();
            }

            return retVal;
        }




        /// <summary>
        /// Example: rows (1,'a') and (2,'b') under columns id and name serialize to
        /// [{"id":1,"name":"a"},{"id":2,"name":"b"}]. A query returning no rows gives [].
        /// </summary>
        public string SqliteDataReaderToJson(SqliteDataReader reader)
        {
            return JsonConvert.SerializeObject(this.Serialize(reader));
        }


        /// <summary>
        /// Column names are read once up front, so every row dictionary uses the same keys in the
        /// same order.
        /// </summary>
        public IEnumerable<Dictionary<string, object>> Serialize(SqliteDataReader reader)
        {
            var results = new List<Dictionary<string, object>>();
            var cols = new List<string>();
            for (var i = 0; i < reader.FieldCount; i++)
                cols.Add(reader.GetName(i));

            while (reader.Read())
                results.Add(SerializeRow(cols, reader));

            return results;
        }

        /// <summary>
        /// Keys are column names, so a result with two columns of the same name, such as SELECT a,
        /// a, throws on the second Add. Run then reports that exception text as the query's result.
        /// </summary>
        private Dictionary<string, object> SerializeRow(IEnumerable<string> cols,
            SqliteDataReader reader)
        {
            var result = new Dictionary<string, object>();
            foreach (var col in cols)
                result.Add(col, reader[col]);
            return result;
        }
    }
}
