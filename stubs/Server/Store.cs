// Stands in for the back end's database: one SQLite file that holds what the app sends (users, farms, the
// sync change feed, file records, conversations) so that every answer comes from what was stored.
using System;
using System.Collections.Generic;
using Microsoft.Data.Sqlite;

namespace Server
{
    public sealed class Row : Dictionary<string, object>
    {
        public Row() : base(StringComparer.OrdinalIgnoreCase) { }
        public string S(string k) => TryGetValue(k, out object v) && v != null && v != DBNull.Value ? Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture) : "";
        public long L(string k) => TryGetValue(k, out object v) && v != null && v != DBNull.Value ? Convert.ToInt64(v) : 0;
        public bool B(string k) => L(k) != 0;
        public Guid G(string k) => Guid.TryParse(S(k), out Guid g) ? g : Guid.Empty;
    }

    /// <summary>
    /// One connection, used under a lock: the server is a stand-in for one machine's runs, not a
    /// service under load. Values always go in as parameters, named after the anonymous object's
    /// properties (@name).
    /// </summary>
    public sealed class Store
    {
        readonly SqliteConnection connection;
        readonly object gate = new object();

        const string Schema = @"
create table if not exists users(userid text primary key, username text not null unique collate nocase, salt text, hash text,
    contactid text, companyid text, contact text, timezone text, usertype text, showindirectory integer, country text,
    topicschanged integer, created integer);
create table if not exists tokens(token text primary key, userid text, expires integer);
create table if not exists companies(companyid text primary key, name text, type text, country text, created integer);
create table if not exists farms(farmid text primary key, name text, location text, timezone text, country text, companyid text, created integer);
create table if not exists farmusers(farmid text, userid text, primary key(farmid, userid));
create table if not exists devices(clientdeviceid text primary key, userid text, description text, synctype text, syncallfarms integer,
    syncnewfarms integer, contactid text, platform text, firebasetoken text, registered integer);
create table if not exists devicefarms(clientdeviceid text, farmid text, primary key(clientdeviceid, farmid));
create table if not exists changes(queueseq integer primary key autoincrement, objecttype text, objectid text, farmid text,
    userid text, clientdeviceid text, json text, received integer);
create table if not exists objects(objectid text primary key, objecttype text, farmid text);
create table if not exists filerefs(filereferenceid text primary key, sha1 text, filesize integer, filename text, userid text,
    clientdeviceid text, instanceid text, uploaded integer);
create table if not exists fsfiles(sha1 text primary key, filesize integer, instanceid text, uploaded integer);
create table if not exists s3creds(accesskeyid text primary key, userid text, expires integer);
create table if not exists topics(topicid text primary key, farmid text, fieldid text, companyid text, description text, folderlocation text, topictype text);
create table if not exists topichistory(historyid text primary key, topicid text, filename text, path text, sha1 text,
    filesize integer, active integer, datechanged integer, datecreated integer, opdate integer, opgroup text, byname text,
    contactid text, op text, previd text, isdirectory integer);
create table if not exists archivehistory(historyid text primary key, topicid text, filepath text, archived integer, autodownload integer,
    active integer, opdate integer, opgroup text, byname text, contactid text, previd text);
create table if not exists conversations(conversationid text primary key, description text, archived integer, locked integer,
    channel integer, ispublic integer, deleted integer, createdby text, created integer, changed integer);
create table if not exists conversationusers(conversationid text, userid text, isadmin integer, isreadonly integer, deleted integer,
    changed integer, primary key(conversationid, userid));
create table if not exists conversationinvites(inviteid text primary key, conversationid text, userid text, email text, invitedby text,
    isadmin integer, isreadonly integer, accepted integer, created integer);
create table if not exists posts(postid text primary key, conversationid text, userid text, contactid text, text text,
    filereferenceid text, sha1 text, filesize integer, filename text, deleted integer, modified integer, parentid text,
    posted integer, changed integer);
create table if not exists postreads(postid text, userid text, primary key(postid, userid));
create table if not exists calls(conferencecallid text primary key, fromuserid text, provider text, video integer, status text, created integer);
create table if not exists callusers(conferencecallid text, userid text, status text, changed integer, primary key(conferencecallid, userid));
create table if not exists reviews(conferencecallid text, userid text, revieweduserid text, stars integer, review text, created integer,
    primary key(conferencecallid, userid, revieweduserid));
create table if not exists logs(id integer primary key autoincrement, userid text, clientdeviceid text, kind text, description text,
    text text, received integer);
create table if not exists outbox(id integer primary key autoincrement, recipient text, subject text, body text, created integer);
create table if not exists queryresults(id integer primary key autoincrement, userid text, clientdeviceid text, json text, received integer);
create table if not exists weatherstations(id integer primary key autoincrement, userid text, companyid text, fieldid text, name text,
    stationid text, stationkey text, latitude real, longitude real, elevation real, created integer);
";

        public Store(string path)
        {
            connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path }.ToString());
            connection.Open();
            foreach (string statement in Schema.Split(';'))
            {
                if (statement.Trim() != "")
                {
                    Exec(statement);
                }
            }
        }

        SqliteCommand Command(string sql, object args)
        {
            SqliteCommand command = connection.CreateCommand();
            command.CommandText = sql;
            if (args != null)
            {
                foreach (var property in args.GetType().GetProperties())
                {
                    object value = property.GetValue(args);
                    if (value is Guid g) value = g.ToString();
                    if (value is bool b) value = b ? 1 : 0;
                    command.Parameters.AddWithValue("@" + property.Name, value ?? DBNull.Value);
                }
            }
            return command;
        }

        public int Exec(string sql, object args = null)
        {
            lock (gate)
            {
                using (SqliteCommand command = Command(sql, args))
                {
                    return command.ExecuteNonQuery();
                }
            }
        }

        public List<Row> Query(string sql, object args = null)
        {
            List<Row> rows = new List<Row>();
            lock (gate)
            {
                using (SqliteCommand command = Command(sql, args))
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        Row row = new Row();
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            row[reader.GetName(i)] = reader.GetValue(i);
                        }
                        rows.Add(row);
                    }
                }
            }
            return rows;
        }

        public Row One(string sql, object args = null)
        {
            List<Row> rows = Query(sql, args);
            return rows.Count > 0 ? rows[0] : null;
        }

        /// <summary>
        /// Runs several statements with the store's lock held throughout, so no other request
        /// comes in between.
        /// </summary>
        public T Atomic<T>(Func<T> work)
        {
            lock (gate)
            {
                return work();
            }
        }
    }
}
