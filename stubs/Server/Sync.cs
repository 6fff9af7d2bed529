// Stands in for the back end's data sync (/api1/Sync): device registration and farm subscriptions, the
// change feed both ways (SubmitChanges2 in, GetChanges3 and GetSingleTableChanges2 out, each page ending in
// a SyncAck), the data files behind file references (upload and download addresses on S3), log uploads
// and the update check.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenraTec.Sync;

namespace Server
{
    public static class Feed
    {
        static Store Db => Back.Db;

        /// <summary>
        /// Puts one change ({Version, VersionedObject}) into the feed under the next queue number.
        /// </summary>
        public static long Add(string objectType, string objectID, string farmID, Row user, string clientDeviceID, JObject change)
        {
            Db.Exec("insert or replace into objects(objectid, objecttype, farmid) values(@objectID, @objectType, @farmID)", new { objectID, objectType, farmID });
            Db.Exec("insert into changes(objecttype, objectid, farmid, userid, clientdeviceid, json, received) values(@objectType, @objectID, @farmID, @userID, @clientDeviceID, @json, @now)",
                new { objectType, objectID, farmID, userID = user.S("userid"), clientDeviceID = clientDeviceID ?? "", json = change.ToString(Formatting.None), now = Wire.Now });
            return (long)Db.One("select max(queueseq) as q from changes").L("q");
        }

        /// <summary>
        /// The farm a change belongs to: its own FarmID, or the farm of any object it names by ID.
        /// </summary>
        static string FarmOf(JObject versionedObject)
        {
            string farmID = (string)versionedObject["FarmID"];
            if (Guid.TryParse(farmID, out _))
            {
                return farmID;
            }
            foreach (JProperty property in versionedObject.Properties().Where(p => p.Name.EndsWith("ID", StringComparison.Ordinal) && p.Value.Type == JTokenType.String))
            {
                Row row = Db.One("select farmid from objects where objectid=@id and farmid<>'' limit 1", new { id = (string)property.Value });
                if (row != null)
                {
                    return row.S("farmid");
                }
            }
            return "";
        }

        /// <summary>
        /// Takes one change the app sends; the answer the app matches by position: Status,
        /// ErrorMsg and the ObjectID, which is the first field of the versioned object.
        /// </summary>
        public static string Submit(string changeText, Row user, string clientDeviceID)
        {
            string objectID = "";
            try
            {
                JObject change = JObject.Parse(changeText);
                JObject version = (JObject)change["Version"];
                JObject versionedObject = (JObject)change["VersionedObject"];
                string objectType = (string)version["ObjectType"] ?? "";
                objectID = versionedObject.Properties().Select(p => p.Value.ToString()).FirstOrDefault() ?? "";
                string farmID = objectType == "farm" ? objectID : FarmOf(versionedObject);
                Row farm = Db.One("select * from farms where farmid=@farmID", new { farmID });
                if (farm != null && Db.One("select 1 from farmusers where farmid=@farmID and userid=@userID", new { farmID, userID = user.S("userid") }) == null)
                {
                    return Result("Failed", "Access Denied", objectID);
                }
                Feed.Add(objectType, objectID, farm != null ? farmID : "", user, clientDeviceID, change);
                bool deleted = (bool?)version["Deleted"] ?? false;
                if (objectType == "farm" && farm != null && !deleted)
                {
                    Db.Exec("update farms set name=@name, location=@location, timezone=@timeZone where farmid=@farmID",
                        new { name = (string)versionedObject["FarmName"] ?? farm.S("name"), location = (string)versionedObject["Location"] ?? "", timeZone = (string)versionedObject["TimeZone"] ?? "", farmID });
                }
                else if (objectType == "field" && farm != null && !deleted)
                {
                    FileSync.AddFieldTopic(Guid.Parse(farmID), Guid.Parse(objectID), (string)versionedObject["FieldName"] ?? "");
                }
                else if (objectType == "filereference")
                {
                    Db.Exec("insert or replace into filerefs(filereferenceid, sha1, filesize, filename, userid, clientdeviceid, instanceid, uploaded) " +
                        "values(@objectID, @sha1, @size, @name, @userID, @clientDeviceID, coalesce((select instanceid from filerefs where filereferenceid=@objectID), ''), " +
                        "coalesce((select uploaded from filerefs where filereferenceid=@objectID), 0))",
                        new { objectID, sha1 = (string)versionedObject["SHA1checksum"] ?? "", size = long.TryParse((string)versionedObject["FileSize"], out long size) ? size : 0,
                              name = (string)versionedObject["FileName"] ?? "", userID = user.S("userid"), clientDeviceID });
                }
                return Result("Success", "", objectID);
            }
            catch (Exception ex)
            {
                return Result("Failed", ex.Message, objectID);
            }
        }

        static string Result(string status, string error, string objectID) => new JObject { { "Status", status }, { "ErrorMsg", error }, { "ObjectID", objectID } }.ToString(Formatting.None);

        /// <summary>
        /// The farms whose changes a device gets: those it subscribed to (all of the user's when
        /// it syncs all farms), while the user is still a member.
        /// </summary>
        const string DeviceFarms = "select m.farmid from farmusers m where m.userid=@userID and (exists(select 1 from devices d where d.clientdeviceid=@device and d.syncallfarms=1) " +
            "or m.farmid in (select farmid from devicefarms where clientdeviceid=@device))";

        /// <summary>
        /// One page of the feed after queueSeq for this device, without the changes it sent itself,
        /// then the acknowledgement that carries the cursor for the next page.
        /// </summary>
        public static List<string> Page(Row user, string device, long queueSeq, long maxQueueSeq, int maxChanges, string objectType, string ackType)
        {
            List<Row> rows = Db.Query("select queueseq, json from changes where queueseq>@queueSeq and queueseq<=@maxQueueSeq and clientdeviceid<>@device " +
                "and (@objectType='' or objecttype=@objectType) and (farmid in (" + DeviceFarms + ") or (farmid='' and userid=@userID)) order by queueseq limit @maxChanges",
                new { queueSeq, maxQueueSeq, device, objectType, userID = user.S("userid"), maxChanges });
            List<string> page = rows.Select(r => r.S("json")).ToList();
            long cursor = rows.Count > 0 ? rows.Last().L("queueseq") : Math.Max(queueSeq, Math.Min(maxQueueSeq, Db.One("select coalesce(max(queueseq), 0) as q from changes").L("q")));
            JObject ack = new JObject { { "QueueSeq", cursor.ToString(CultureInfo.InvariantCulture) }, { "RequestsProcessing", false } };
            if (ackType == "SyncAck2")
            {
                ack.Add("ObjectType", objectType);
            }
            page.Add(new JObject { { "Version", new JObject { { "ObjectType", ackType }, { "ObjectVersion", 1 }, { "Deleted", false } } }, { "VersionedObject", ack } }.ToString(Formatting.None));
            return page;
        }
    }

    public static class Sync
    {
        static Store Db => Back.Db;

        static string FileKey(string fileReferenceID) => "filereferences/" + fileReferenceID;

        static Row Device(HttpContext c, Row user) => Db.One("select * from devices where clientdeviceid=@id and userid=@userID", new { id = Wire.Q(c, "clientdeviceid"), userID = user.S("userid") });

        public static void Map(WebApplication app)
        {
            app.Signed("/api1/Sync/RegisterClientDevice2", async (c, user) =>
            {
                ServerSync_RegisterClientDevice_Request_V1 r = await Wire.Body<ServerSync_RegisterClientDevice_Request_V1>(c);
                string device = Wire.Q(c, "clientdeviceid");
                Row owner = Db.One("select userid from devices where clientdeviceid=@device", new { device });
                if (!Guid.TryParse(device, out _) || (owner != null && owner.S("userid") != user.S("userid")))
                {
                    await Wire.Json(c, new ServerSync_RegisterClientDevice_Result_V1() { Success = false });
                    return;
                }
                Db.Exec("insert or replace into devices(clientdeviceid, userid, description, synctype, syncallfarms, syncnewfarms, contactid, platform, firebasetoken, registered) " +
                    "values(@device, @userID, @description, @syncType, @syncAll, 0, @contactID, '', coalesce((select firebasetoken from devices where clientdeviceid=@device), ''), 1)",
                    new { device, userID = user.S("userid"), description = r.ClientDeviceDescription ?? "", syncType = r.SyncType ?? "", syncAll = r.SyncAllFarms, contactID = user.S("contactid") });
                Subscribe(user, device, r.FarmIDs);
                await Wire.Json(c, new ServerSync_RegisterClientDevice_Result_V1() { Success = true, UserID = user.G("userid"), ContactID = user.G("contactid") });
            });

            app.Signed("/api1/Sync/SubscribeToFarms", async (c, user) =>
            {
                List<string> farmIDs = await Wire.Body<List<string>>(c);
                Row device = Device(c, user);
                if (device == null)
                {
                    await Wire.Text(c, "Errors");
                    return;
                }
                Db.Exec("update devices set syncnewfarms=@flag where clientdeviceid=@id", new { flag = Wire.Q(c, "syncnewfarmsautomatically") == "true", id = device.S("clientdeviceid") });
                Subscribe(user, device.S("clientdeviceid"), farmIDs);
                await Wire.Text(c, "Success");
            });

            app.Signed("/api1/Sync/ClientDeviceInitialized", async (c, user) => await Wire.Json(c, Device(c, user) != null ? "true" : "false"));

            // A farm subscription is never paid here, so its completion is never reported.
            app.Signed("/api1/Sync/FarmSubscriptionsComplete", async (c, user) => await Wire.Json(c, "false"));

            app.Signed("/api1/Sync/SubmitChanges2", async (c, user) =>
            {
                List<string> changes = await Wire.Body<List<string>>(c);
                string device = Wire.Q(c, "clientdeviceid");
                await Wire.Json(c, changes.Select(change => Feed.Submit(change, user, device)).ToList());
            });

            app.Signed("/api1/Sync/GetChanges3", async (c, user) =>
                await Wire.Json(c, Feed.Page(user, Wire.Q(c, "clientdeviceid"), Wire.QL(c, "queueseq"), long.MaxValue, PageSize(c), "", "SyncAck")));

            app.Signed("/api1/Sync/GetSingleTableChanges2", async (c, user) =>
            {
                long max = Wire.QL(c, "maxqueueseq");
                await Wire.Json(c, Feed.Page(user, Wire.Q(c, "clientdeviceid"), Wire.QL(c, "queueseq"), max > 0 ? max : long.MaxValue, PageSize(c), Wire.Q(c, "objecttype"), "SyncAck2"));
            });

            // The files this device referred to in its changes and has not uploaded yet.
            app.Signed("/api1/Sync/GetFileUploadRequests", async (c, user) =>
                await Wire.Json(c, Db.Query("select filereferenceid from filerefs where clientdeviceid=@device and uploaded=0 and filesize>0", new { device = Wire.Q(c, "clientdeviceid") })
                    .Select(r => r.S("filereferenceid")).ToList()));

            app.Signed("/api1/Sync/GetFileUploadPath", async (c, user) =>
            {
                string id = Wire.QG(c, "filereferenceid").ToString();
                Row file = Db.One("select * from filerefs where filereferenceid=@id", new { id });
                if (file == null)
                {
                    await Wire.Json(c, new { FileUploadURL = "", FileReferenceID = Guid.Empty, FileInstanceID = Guid.Empty });
                    return;
                }
                Guid instance = Guid.NewGuid();
                Db.Exec("update filerefs set instanceid=@instance where filereferenceid=@id", new { instance, id });
                await Wire.Json(c, new { FileUploadURL = Back.S3.PutURL(FileKey(id)), FileReferenceID = Guid.Parse(id), FileInstanceID = instance });
            });

            // Each confirmation is checked against S3 before the file counts as uploaded.
            app.Signed("/api1/Sync/ConfirmUploads", async (c, user) =>
            {
                List<string> confirmations = await Wire.Body<List<string>>(c);
                List<string> results = new List<string>();
                foreach (string text in confirmations)
                {
                    JObject confirmation = JObject.Parse(text);
                    string id = (string)confirmation["FileReferenceID"];
                    Row file = Db.One("select * from filerefs where filereferenceid=@id and instanceid=@instance", new { id, instance = (string)confirmation["FileInstanceID"] });
                    bool ok = file != null && (string)confirmation["Status"] == "Success" && await Back.S3.Exists(FileKey(id));
                    if (ok)
                    {
                        Db.Exec("update filerefs set uploaded=1 where filereferenceid=@id", new { id });
                    }
                    results.Add(new JObject { { "FileReferenceID", id }, { "Status", ok ? "Success" : "Failed" } }.ToString(Formatting.None));
                }
                await Wire.Json(c, results);
            });

            app.Signed("/api1/Sync/GetFileDownloadPath", async (c, user) =>
            {
                string id = Wire.QG(c, "filereferenceid").ToString();
                bool available = Db.One("select 1 from filerefs where filereferenceid=@id and uploaded=1", new { id }) != null;
                await Wire.Json(c, new { Available = available, UseAlternate = false, FileDownloadURL = available ? Back.S3.GetURL(FileKey(id)) : "", FileReferenceID = Guid.Parse(id) });
            });

            app.Signed("/api1/Login/UploadLogFile", async (c, user) => await Wire.Text(c, Log(c, user, "log", await Wire.BodyText(c))));
            app.Signed("/api1/Login/UploadFileSyncLogFile", async (c, user) => await Wire.Text(c, Log(c, user, "filesynclog", await Wire.BodyText(c))));

            // The app's own diagnostic files, kept in S3 beside the data files.
            app.MapPut("/diagnostics/uploadfiles", async c =>
            {
                using (System.IO.MemoryStream bytes = new System.IO.MemoryStream())
                {
                    await c.Request.Body.CopyToAsync(bytes);
                    await Back.S3.Put("diagnostics/" + Wire.Now + "_" + System.IO.Path.GetFileName(Wire.Q(c, "fn")), bytes.ToArray());
                }
            });

            // This server has no newer build of the app to offer.
            app.Route("/api1/Updates/CheckForUpdates", async c => await Wire.Wrapped(c, new CheckForUpdatesResult() { StatusMessage = "No updates available" }));
        }

        static int PageSize(HttpContext c)
        {
            long max = Wire.QL(c, "maxchanges");
            return (int)(max > 0 && max < 5000 ? max : 500);
        }

        static void Subscribe(Row user, string device, IEnumerable<string> farmIDs)
        {
            foreach (string farmID in farmIDs ?? Enumerable.Empty<string>())
            {
                Db.Exec("insert or ignore into devicefarms(clientdeviceid, farmid) select @device, farmid from farmusers where farmid=@farmID and userid=@userID",
                    new { device, farmID = Guid.TryParse(farmID, out Guid g) ? g.ToString() : "", userID = user.S("userid") });
            }
        }

        /// <summary>
        /// The log's text arrives as a JSON string.
        /// </summary>
        static string Log(HttpContext c, Row user, string kind, string text)
        {
            text = text.StartsWith('"') ? JsonConvert.DeserializeObject<string>(text) : text;
            Db.Exec("insert into logs(userid, clientdeviceid, kind, description, text, received) values(@userID, @device, @kind, @description, @text, @now)",
                new { userID = user.S("userid"), device = Wire.Q(c, "clientdeviceid"), kind, description = Wire.Q(c, "description"), text, now = Wire.Now });
            return "Success";
        }
    }
}
