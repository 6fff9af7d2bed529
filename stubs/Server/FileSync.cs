// Stands in for the back end's file sync (/api1/FileSync): the topics (one folder per farm and per field),
// each topic's file history, the archive flags, and the files themselves, kept in S3 by SHA-1 under the
// layout the app's S3 reader uses; with the temporary S3 credentials the app reads them with.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;
using RenraTec.Sync;

namespace Server
{
    public static class FileSync
    {
        static Store Db => Back.Db;

        public const string Folder = "filesync";

        /// <summary>
        /// The key the app's S3 reader builds: folder/ab/abcd/abcdef/sha1.
        /// </summary>
        public static string Key(string sha1) => sha1.Length < 6 ? Folder + "/" + sha1 : Folder + "/" + sha1.Substring(0, 2) + "/" + sha1.Substring(0, 4) + "/" + sha1.Substring(0, 6) + "/" + sha1;

        static string Name(string text) => new string((text ?? "").Where(ch => ch != '/' && ch != '\\' && ch != '{' && ch != '}').ToArray()).Trim();

        static string FarmFolder(Row farm)
        {
            Row company = Db.One("select name from companies where companyid=@id", new { id = farm.S("companyid") });
            return "{RootDirectory}/" + Name(company?.S("name") ?? "") + "/" + Name(farm.S("name"));
        }

        /// <summary>
        /// Members' devices learn of new topics through the contact time stamp.
        /// </summary>
        static void Touch(string farmID) =>
            Db.Exec("update users set topicschanged=@now where userid in (select userid from farmusers where farmid=@farmID)", new { now = Wire.Now, farmID });

        public static void AddFarmTopics(Guid farmID)
        {
            Row farm = Db.One("select * from farms where farmid=@farmID", new { farmID });
            if (farm != null && Db.One("select 1 from topics where farmid=@farmID and topictype='GK-Farm'", new { farmID }) == null)
            {
                Db.Exec("insert into topics(topicid, farmid, fieldid, companyid, description, folderlocation, topictype) values(@id, @farmID, @none, @companyID, @name, @folder, 'GK-Farm')",
                    new { id = Guid.NewGuid(), farmID, none = Guid.Empty, companyID = farm.S("companyid"), name = farm.S("name"), folder = FarmFolder(farm) });
                Touch(farmID.ToString());
            }
        }

        /// <summary>
        /// Each field the app syncs gets its own folder topic; a renamed field moves it.
        /// </summary>
        public static void AddFieldTopic(Guid farmID, Guid fieldID, string fieldName)
        {
            Row farm = Db.One("select * from farms where farmid=@farmID", new { farmID });
            string folder = FarmFolder(farm) + "/" + Name(fieldName);
            Row topic = Db.One("select * from topics where fieldid=@fieldID and topictype='GK-Field'", new { fieldID });
            if (topic == null)
            {
                Db.Exec("insert into topics(topicid, farmid, fieldid, companyid, description, folderlocation, topictype) values(@id, @farmID, @fieldID, @companyID, @fieldName, @folder, 'GK-Field')",
                    new { id = Guid.NewGuid(), farmID, fieldID, companyID = farm.S("companyid"), fieldName, folder });
            }
            else if (topic.S("folderlocation") == folder)
            {
                return;
            }
            else
            {
                Db.Exec("update topics set description=@fieldName, folderlocation=@folder where topicid=@id", new { fieldName, folder, id = topic.S("topicid") });
            }
            Touch(farmID.ToString());
        }

        static List<Row> Topics(Row user) =>
            Db.Query("select t.* from topics t join farmusers m on m.farmid=t.farmid where m.userid=@id", new { id = user.S("userid") });

        static bool MayUse(Row user, Guid topicID) =>
            Db.One("select 1 from topics t join farmusers m on m.farmid=t.farmid where m.userid=@userID and t.topicid=@topicID", new { userID = user.S("userid"), topicID }) != null;

        static FileSyncTopicHistoryFileEntry_V1 Entry(Row r) => new FileSyncTopicHistoryFileEntry_V1()
        {
            FileSyncTopicHistoryID = r.G("historyid"), FileName = r.S("filename"), Path = r.S("path"), SHA1 = r.S("sha1"), FileSize = r.L("filesize"),
            Active = r.B("active"), DateChanged = r.L("datechanged"), DateCreated = r.L("datecreated"), OpDate = r.L("opdate"), OpGroup = r.G("opgroup"),
            By = r.S("byname"), ContactID = r.G("contactid"), Op = r.S("op"), PrevID = r.G("previd"), IsDirectory = r.B("isdirectory")
        };

        static FileSyncArchiveHistoryEntry_V1 ArchiveEntry(Row r) => new FileSyncArchiveHistoryEntry_V1()
        {
            FileSyncArchiveHistoryID = r.G("historyid"), FilePath = r.S("filepath"), Archived = r.B("archived"), AutoDownload = r.B("autodownload"),
            Active = r.B("active"), OpDate = r.L("opdate"), OpGroup = r.G("opgroup"), By = r.S("byname"), ContactID = r.G("contactid"), PrevID = r.G("previd")
        };

        /// <summary>
        /// One file change in a topic becomes a history entry; the entry it replaces goes
        /// inactive. A file already there with the same content needs no change.
        /// </summary>
        static JObject SubmitChange(Row user, JObject r)
        {
            Guid topicID = (Guid?)r["FileSyncTopicID"] ?? Guid.Empty;
            JObject result = new JObject { { "FileSyncTopicChangeID", r["FileSyncTopicChangeID"] }, { "Success", false }, { "ChangeNotRequired", false }, { "Error", false },
                { "ErrorMessage", "" }, { "FileSyncTopicHistoryID", Guid.Empty }, { "Histories", new JArray() } };
            if (!MayUse(user, topicID))
            {
                result["Error"] = true;
                result["ErrorMessage"] = "Access Denied";
                return result;
            }
            bool delete = (bool?)r["Delete"] ?? false;
            string fileName = (string)r["FileName"] ?? "", path = (string)r["FilePath"] ?? "", sha1 = (string)r["SHA1Checksum"] ?? "";
            Row current = Db.One("select * from topichistory where topicid=@topicID and path=@path and filename=@fileName and active=1 order by opdate desc limit 1", new { topicID, path, fileName });
            if (!delete && current != null && current.S("sha1") == sha1)
            {
                result["Success"] = true;
                result["ChangeNotRequired"] = true;
                result["FileSyncTopicHistoryID"] = current.G("historyid");
                return result;
            }
            Guid previous = (Guid?)r["PreviousHistoryID"] ?? Guid.Empty;
            if (previous == Guid.Empty && current != null)
            {
                previous = current.G("historyid");
            }
            Guid historyID = Guid.NewGuid();
            Db.Exec("update topichistory set active=0 where historyid=@previous", new { previous });
            Db.Exec("insert into topichistory(historyid, topicid, filename, path, sha1, filesize, active, datechanged, datecreated, opdate, opgroup, byname, contactid, op, previd, isdirectory) " +
                "values(@historyID, @topicID, @fileName, @path, @sha1, @size, @active, @changed, @created, @now, @opGroup, @by, @contactID, @op, @previous, @isDirectory)",
                new { historyID, topicID, fileName, path, sha1, size = (long?)r["FileSize"] ?? 0, active = !delete, changed = (long?)r["DateChanged"] ?? 0, created = (long?)r["DateCreated"] ?? 0,
                      now = Wire.Now, opGroup = (string)r["OpGroup"] ?? "", by = Accounts.ContactName(user), contactID = user.S("contactid"),
                      op = delete ? "Delete" : previous != Guid.Empty ? "Modify" : "Add", previous, isDirectory = (bool?)r["IsDirectory"] ?? false });
            result["Success"] = true;
            result["FileSyncTopicHistoryID"] = historyID;
            result["Histories"] = new JArray(JObject.FromObject(Entry(Db.One("select * from topichistory where historyid=@historyID", new { historyID }))));
            return result;
        }

        static JObject SubmitArchiveChange(Row user, JObject r)
        {
            Guid topicID = (Guid?)r["FileSyncTopicID"] ?? Guid.Empty;
            JObject result = new JObject { { "FileSyncTopicArchiveChangeID", r["FileSyncTopicArchiveChangeID"] }, { "Success", false }, { "ChangeNotRequired", false }, { "Error", false },
                { "ErrorMessage", "" }, { "FileSyncArchiveHistoryID", Guid.Empty }, { "FileSyncTopicID", topicID }, { "Histories", new JArray() } };
            if (!MayUse(user, topicID))
            {
                result["Error"] = true;
                result["ErrorMessage"] = "Access Denied";
                return result;
            }
            string filePath = (string)r["FilePath"] ?? "";
            Guid previous = (Guid?)r["PreviousHistoryID"] ?? Guid.Empty;
            Guid historyID = Guid.NewGuid();
            Db.Exec("update archivehistory set active=0 where historyid=@previous or (topicid=@topicID and filepath=@filePath)", new { previous, topicID, filePath });
            Db.Exec("insert into archivehistory(historyid, topicid, filepath, archived, autodownload, active, opdate, opgroup, byname, contactid, previd) " +
                "values(@historyID, @topicID, @filePath, @archived, @autoDownload, 1, @now, @opGroup, @by, @contactID, @previous)",
                new { historyID, topicID, filePath, archived = (bool?)r["Archived"] ?? false, autoDownload = (bool?)r["AutoDownload"] ?? false, now = Wire.Now,
                      opGroup = (string)r["OpGroup"] ?? "", by = Accounts.ContactName(user), contactID = user.S("contactid"), previous });
            result["Success"] = true;
            result["FileSyncArchiveHistoryID"] = historyID;
            result["Histories"] = new JArray(JObject.FromObject(ArchiveEntry(Db.One("select * from archivehistory where historyid=@historyID", new { historyID }))));
            return result;
        }

        static async Task<bool> Stored(string sha1) =>
            Db.One("select 1 from fsfiles where sha1=@sha1 and uploaded=1", new { sha1 }) != null && await Back.S3.Exists(Key(sha1));

        public static void Map(WebApplication app)
        {
            app.Signed("/api1/FileSync/GetFileSyncMaintenanceFlags", async (c, user) =>
                await Wire.Json(c, new FileSync_GetFileSyncMaintenanceFlags_RequestResult_v1() { Success = true }));

            app.Signed("/api1/FileSync/GetFileSyncContactChangedTimeStamp", async (c, user) =>
                await Wire.Json(c, new FileSync_GetFileSyncContactChangedTimeStamp_RequestResult_v1() { Success = true, ErrorMessage = "", TimeStampTicks = user.L("topicschanged") }));

            // Read credentials for the file cache: new keys each time, valid for an hour, for the
            // bucket and folder the files are kept in.
            app.Signed("/api1/FileSync/GetFileSyncCacheTempCredentials", async (c, user) =>
            {
                string keyID = "ASIA" + Convert.ToHexString(RandomNumberGenerator.GetBytes(8));
                DateTime expires = DateTime.UtcNow.AddHours(1);
                Db.Exec("insert into s3creds(accesskeyid, userid, expires) values(@keyID, @userID, @expires)", new { keyID, userID = user.S("userid"), expires = expires.Ticks });
                await Wire.Wrapped(c, new FileSyncGetFileSyncCacheTempCredentialsResult_V1()
                {
                    Success = true, AccessKeyId = keyID, SecretAccessKey = Convert.ToBase64String(RandomNumberGenerator.GetBytes(30)),
                    SessionToken = Convert.ToBase64String(RandomNumberGenerator.GetBytes(48)), Expiration = expires, BucketName = Back.S3.Bucket, S3FolderName = Folder
                });
            });

            app.Signed("/api1/FileSync/AddFileSyncTopicsForFarm", async (c, user) =>
            {
                FileSyncAddFileSyncTopicsForFarmRequest_V1 r = await Wire.Body<FileSyncAddFileSyncTopicsForFarmRequest_V1>(c);
                bool member = Db.One("select 1 from farmusers where farmid=@farmID and userid=@userID", new { farmID = r.FarmID, userID = user.S("userid") }) != null;
                if (member)
                {
                    AddFarmTopics(r.FarmID);
                }
                await Wire.Wrapped(c, new FileSyncAddFileSyncTopicsForFarmResult_V1() { Success = member, ErrorMessage = member ? "" : "Access Denied" });
            });

            app.Signed("/api1/FileSync/GetFileSyncTopics3", async (c, user) =>
            {
                GetFileSyncTopicsRequest_V2 r = await Wire.Body<GetFileSyncTopicsRequest_V2>(c);
                List<string> types = r.TopicTypesList ?? new List<string>();
                GetFileSyncTopicsResult_V1 result = new GetFileSyncTopicsResult_V1();
                foreach (Row t in Topics(user).Where(t => types.Count == 0 || types.Contains(t.S("topictype"), StringComparer.OrdinalIgnoreCase)))
                {
                    result.Topics.Add(new FileSyncTopic_V1()
                    {
                        FileSyncTopicID = t.G("topicid"), Description = t.S("description"), FolderLocation = t.S("folderlocation"), TopicType = t.S("topictype"),
                        CanRead = true, CanWrite = true, CanDelete = true, IsOwner = true, CompanyID = t.G("companyid"), FarmID = t.G("farmid"), FieldID = t.G("fieldid")
                    });
                }
                await Wire.Wrapped(c, result);
            });

            app.Signed("/api1/FileSync/GetFileSyncTopicsChangedDates", async (c, user) =>
            {
                GetFileSyncTopicsChangedDatesRequest_V1 r = await Wire.Body<GetFileSyncTopicsChangedDatesRequest_V1>(c);
                GetFileSyncTopicsChangedDatesResult_V1 result = new GetFileSyncTopicsChangedDatesResult_V1();
                foreach (Guid id in r.FileSyncTopicIDs.Where(id => MayUse(user, id)))
                {
                    result.TopicsChangedDates.Add(new FileSyncTopicChangedDate_V1(id, Db.One("select coalesce(max(opdate), 0) as d from topichistory where topicid=@id", new { id }).L("d")));
                }
                await Wire.Wrapped(c, result);
            });

            app.Signed("/api1/FileSync/GetFileSyncTopicHistories", async (c, user) =>
            {
                GetFileSyncTopicHistoriesRequest_V1 r = await Wire.Body<GetFileSyncTopicHistoriesRequest_V1>(c);
                GetFileSyncTopicHistoriesResult_V1 result = new GetFileSyncTopicHistoriesResult_V1();
                if (MayUse(user, r.FileSyncTopicID))
                {
                    result.HistoryFile = new FileSyncTopicHistoryFile_V1() { FileSyncTopicID = r.FileSyncTopicID };
                    result.HistoryFile.Entries.AddRange(Db.Query("select * from topichistory where topicid=@id and opdate>@since order by opdate",
                        new { id = r.FileSyncTopicID, since = r.OpTimeStamp }).Select(Entry));
                }
                else
                {
                    result.ErrorMessage = "Access Denied";
                }
                await Wire.Wrapped(c, result);
            });

            app.Signed("/api1/FileSync/FileSyncSubmitTopicChanges", async (c, user) =>
            {
                JObject r = await Wire.Body<JObject>(c);
                JArray results = new JArray(((JArray)r["Requests"] ?? new JArray()).Select(q => SubmitChange(user, (JObject)q)));
                await Wire.Json(c, new JObject { { "Success", true }, { "ErrorMessage", "" }, { "results", results } });
            });

            app.Signed("/api1/FileSync/GetFileSyncArchivesChangedDates", async (c, user) =>
            {
                GetFileSyncArchivesChangedDatesRequest_V1 r = await Wire.Body<GetFileSyncArchivesChangedDatesRequest_V1>(c);
                GetFileSyncArchivesChangedDatesResult_V1 result = new GetFileSyncArchivesChangedDatesResult_V1();
                foreach (Guid id in r.FileSyncTopicIDs.Where(id => MayUse(user, id)))
                {
                    result.TopicsChangedDates.Add(new FileSyncArchiveChangedDate_V1(id, Db.One("select coalesce(max(opdate), 0) as d from archivehistory where topicid=@id", new { id }).L("d")));
                }
                await Wire.Wrapped(c, result);
            });

            app.Signed("/api1/FileSync/GetFileSyncArchiveHistories", async (c, user) =>
            {
                GetFileSyncArchiveHistoriesRequest_V1 r = await Wire.Body<GetFileSyncArchiveHistoriesRequest_V1>(c);
                GetFileSyncArchiveHistoriesResult_V1 result = new GetFileSyncArchiveHistoriesResult_V1();
                if (MayUse(user, r.FileSyncTopicID))
                {
                    result.ArchiveHistories.AddRange(Db.Query("select * from archivehistory where topicid=@id and opdate>@since order by opdate",
                        new { id = r.FileSyncTopicID, since = r.OpTimeStamp }).Select(ArchiveEntry));
                }
                await Wire.Wrapped(c, result);
            });

            app.Signed("/api1/FileSync/FileSyncSubmitTopicArchiveChanges", async (c, user) =>
            {
                JObject r = await Wire.Body<JObject>(c);
                JArray results = new JArray(((JArray)r["Requests"] ?? new JArray()).Select(q => SubmitArchiveChange(user, (JObject)q)));
                await Wire.Json(c, new JObject { { "Success", true }, { "ErrorMessage", "" }, { "results", results } });
            });

            // Files are kept once per content (SHA-1); an upload of content already kept is not needed.
            app.Signed("/api1/FileSync/GetFileSyncFileUploadPath", async (c, user) =>
            {
                FileSyncFileUploadRequest_V1 r = await Wire.Body<FileSyncFileUploadRequest_V1>(c);
                string sha1 = r.FileSyncFileID ?? "";
                if (sha1 == "")
                {
                    await Wire.Wrapped(c, new FileSyncFileUploadRequestResult_V1() { Success = false });
                }
                else if (await Stored(sha1))
                {
                    await Wire.Wrapped(c, new FileSyncFileUploadRequestResult_V1() { Success = true, AlreadyExists = true });
                }
                else
                {
                    Guid instance = Guid.NewGuid();
                    Db.Exec("insert or replace into fsfiles(sha1, filesize, instanceid, uploaded) values(@sha1, @size, @instance, 0)", new { sha1, size = r.FileSize, instance });
                    await Wire.Wrapped(c, new FileSyncFileUploadRequestResult_V1() { Success = true, FileUploadPath = Back.S3.PutURL(Key(sha1)), FileSyncFileInstanceID = instance });
                }
            });

            app.Signed("/api1/FileSync/ConfirmFileSyncUploads", async (c, user) =>
            {
                FileSyncServerFileUploadConfirmation_V1 r = await Wire.Body<FileSyncServerFileUploadConfirmation_V1>(c);
                Row file = Db.One("select * from fsfiles where instanceid=@id", new { id = r.FileSyncServerFileInstanceID });
                bool ok = file != null && await Back.S3.Exists(Key(file.S("sha1")));
                if (ok)
                {
                    Db.Exec("update fsfiles set uploaded=1 where sha1=@sha1", new { sha1 = file.S("sha1") });
                }
                await Wire.Wrapped(c, new FileSyncServerFileUploadConfirmationResult_V1() { FileSyncServerFileInstanceID = r.FileSyncServerFileInstanceID, Success = ok, ErrorMessage = ok ? "" : "The file is not in storage" });
            });

            app.Signed("/api1/FileSync/GetFileSyncFileDownloadPath", async (c, user) =>
            {
                FileSyncFileDownloadRequest_V1 r = await Wire.Body<FileSyncFileDownloadRequest_V1>(c);
                bool stored = await Stored(r.FileSyncFileID ?? "");
                await Wire.Wrapped(c, new FileSyncFileDownloadRequestResult_V1() { Success = stored, FileDownloadPath = stored ? Back.S3.GetURL(Key(r.FileSyncFileID)) : "", FileSourceType = stored ? "S3" : "" });
            });

            app.Signed("/api1/FileSync/GetFileSyncFileUploadsRequired", async (c, user) =>
            {
                FileSyncFileUploadsRequiredRequest_V1 r = await Wire.Body<FileSyncFileUploadsRequiredRequest_V1>(c);
                FileSyncFileUploadsRequiredRequestResult_V1 result = new FileSyncFileUploadsRequiredRequestResult_V1();
                foreach (FileSyncFileUploadsRequiredRequestRow_V1 row in r.FileList)
                {
                    result.FileList.Add(new FileSyncFileUploadsRequiredRequestResultRow_V1() { Success = true, AlreadyExists = await Stored(row.FileSyncFileID ?? ""), FileSyncFileID = row.FileSyncFileID });
                }
                await Wire.Wrapped(c, result);
            });

            app.Signed("/api1/FileSync/GetFileSyncFileAvailability", async (c, user) =>
            {
                JObject r = await Wire.Body<JObject>(c);
                JArray files = new JArray();
                foreach (JToken row in (JArray)r["FileList"] ?? new JArray())
                {
                    string id = (string)row["FileSyncServerFileID"] ?? "";
                    files.Add(new JObject { { "FileSyncServerFileID", id }, { "Available", await Stored(id) } });
                }
                await Wire.Json(c, new JObject { { "Success", true }, { "FileList", files } });
            });
        }
    }
}
