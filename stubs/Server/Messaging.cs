// Stands in for the back end's messaging: conversations, their users and posts, read marks, attachments
// (kept in S3 like file sync files) and calls, shared by the main hub and the /api1/Messaging routes; members
// who are connected to the hub are told of each change.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.SignalR;
using MiveNex.SignalR;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
    public static class Messaging
    {
        static Store Db => Back.Db;

        public static string Group(string userID) => "user:" + userID;

        static bool IsMember(Row user, Guid conversationID) =>
            Db.One("select 1 from conversationusers where conversationid=@conversationID and userid=@userID and deleted=0", new { conversationID, userID = user.S("userid") }) != null;

        static bool IsAdmin(Row user, Guid conversationID) =>
            Db.One("select 1 from conversationusers where conversationid=@conversationID and userid=@userID and deleted=0 and isadmin=1", new { conversationID, userID = user.S("userid") }) != null;

        static List<string> Members(Guid conversationID) =>
            Db.Query("select userid from conversationusers where conversationid=@conversationID and deleted=0", new { conversationID }).Select(r => r.S("userid")).ToList();

        public static OtherUser_V1 OtherUser(Row user)
        {
            CRContactDetails_V1 d = Accounts.Contact(user);
            return new OtherUser_V1()
            {
                userid = user.G("userid"), firstname = d.FirstName, lastname = d.LastName, companyname = Accounts.Company(user)?.S("name") ?? "",
                profilepicture_key = d.ProfilePicture_Key, profilepicture_size = d.ProfilePicture_Size, profilepicture_extension = d.ProfilePicture_Extension,
                profilepicturethumbnail_key = d.ProfilePictureThumbnail_Key, profilepicturethumbnail_size = d.ProfilePictureThumbnail_Size, profilepicturethumbnail_extension = d.ProfilePictureThumbnail_Extension
            };
        }

        static ConversationUser_V1 ConversationUser(Row member)
        {
            Row user = Accounts.FindUser(member.S("userid"));
            CRContactDetails_V1 d = user != null ? Accounts.Contact(user) : new CRContactDetails_V1();
            return new ConversationUser_V1()
            {
                conversationid = member.G("conversationid"), userid = member.G("userid"), datechangedticks = member.L("changed"), deleted = member.B("deleted"),
                firstname = d.FirstName, lastname = d.LastName, isadmin = member.B("isadmin"), isreadonly = member.B("isreadonly"),
                profilepicture_key = d.ProfilePicture_Key, profilepicture_size = d.ProfilePicture_Size, profilepicture_extension = d.ProfilePicture_Extension,
                profilepicturethumbnail_key = d.ProfilePictureThumbnail_Key, profilepicturethumbnail_size = d.ProfilePictureThumbnail_Size, profilepicturethumbnail_extension = d.ProfilePictureThumbnail_Extension
            };
        }

        public static Conversation_V1 Conversation(Guid conversationID)
        {
            Row c = Db.One("select * from conversations where conversationid=@conversationID", new { conversationID });
            if (c == null)
            {
                return null;
            }
            Conversation_V1 conversation = new Conversation_V1()
            {
                conversationid = conversationID, datechangedticks = c.L("changed"), deleted = c.B("deleted"), description = c.S("description"), datecreatedticks = c.L("created"),
                archived = c.B("archived"), locked = c.B("locked"), channel = c.B("channel"), conversationtype = c.B("ispublic") ? "Public" : "Private"
            };
            conversation.users.AddRange(Db.Query("select * from conversationusers where conversationid=@conversationID", new { conversationID }).Select(ConversationUser));
            return conversation;
        }

        public static List<Conversation_V1> Conversations(Row user, bool includeArchived, long changedSince, int startIndex, int count) =>
            Db.Query("select c.conversationid from conversations c join conversationusers u on u.conversationid=c.conversationid " +
                "where u.userid=@userID and u.deleted=0 and c.deleted=0 and (@includeArchived=1 or c.archived=0) and c.changed>@changedSince order by c.changed desc limit @count offset @startIndex",
                new { userID = user.S("userid"), includeArchived, changedSince, count = count > 0 ? count : 1000, startIndex = Math.Max(0, startIndex) })
            .Select(r => Conversation(r.G("conversationid"))).ToList();

        static void Touch(Guid conversationID) => Db.Exec("update conversations set changed=@now where conversationid=@conversationID", new { now = Wire.Now, conversationID });

        /// <summary>
        /// A new conversation (empty ID) is made with its creator as admin; an existing one may be
        /// changed by its admins only.
        /// </summary>
        public static Conversation_V1 AddEdit(Row user, AddEditConversation_Request_V1 r)
        {
            Guid conversationID = r.ConversationID;
            if (conversationID == Guid.Empty || Db.One("select 1 from conversations where conversationid=@conversationID", new { conversationID }) == null)
            {
                conversationID = conversationID == Guid.Empty ? Guid.NewGuid() : conversationID;
                Db.Exec("insert into conversations(conversationid, description, archived, locked, channel, ispublic, deleted, createdby, created, changed) " +
                    "values(@conversationID, @description, @archived, @locked, @channel, 0, 0, @userID, @now, @now)",
                    new { conversationID, description = r.Description ?? "", archived = r.Archived, locked = r.Locked, channel = r.Channel, userID = user.S("userid"), now = Wire.Now });
                Db.Exec("insert into conversationusers(conversationid, userid, isadmin, isreadonly, deleted, changed) values(@conversationID, @userID, 1, 0, 0, @now)",
                    new { conversationID, userID = user.S("userid"), now = Wire.Now });
            }
            else if (IsAdmin(user, conversationID))
            {
                Db.Exec("update conversations set description=@description, archived=@archived, locked=@locked, channel=@channel, changed=@now where conversationid=@conversationID",
                    new { description = r.Description ?? "", archived = r.Archived, locked = r.Locked, channel = r.Channel, now = Wire.Now, conversationID });
            }
            else
            {
                return null;
            }
            Notify(conversationID);
            return Conversation(conversationID);
        }

        public static ConversationUser_V1 AddEditUser(Row user, Guid conversationID, Guid userID, bool deleted, bool isAdmin = false, bool isReadOnly = false)
        {
            bool self = userID == user.G("userid");
            if (!(IsAdmin(user, conversationID) || (self && deleted && IsMember(user, conversationID))) || Accounts.FindUser(userID.ToString()) == null)
            {
                return null;
            }
            Db.Exec("insert into conversationusers(conversationid, userid, isadmin, isreadonly, deleted, changed) values(@conversationID, @userID, @isAdmin, @isReadOnly, @deleted, @now) " +
                "on conflict(conversationid, userid) do update set deleted=@deleted, changed=@now",
                new { conversationID, userID, isAdmin, isReadOnly, deleted, now = Wire.Now });
            Touch(conversationID);
            Notify(conversationID, userID.ToString());
            return ConversationUser(Db.One("select * from conversationusers where conversationid=@conversationID and userid=@userID", new { conversationID, userID }));
        }

        static ConversationPost_V1 Post(Row p, Row reader)
        {
            Row author = Accounts.FindUser(p.S("userid"));
            return new ConversationPost_V1()
            {
                conversationpostid = p.G("postid"), conversationid = p.G("conversationid"), datechangedticks = p.L("changed"), posttimestampticks = p.L("posted"),
                posttext = p.B("deleted") ? "" : p.S("text"), filereferenceid = p.G("filereferenceid"), deleted = p.B("deleted"),
                createdby = author != null ? Accounts.ContactName(author) : "", createdbyuserid = p.G("userid"), contactid = p.G("contactid"),
                read = p.S("userid") == reader.S("userid") || Db.One("select 1 from postreads where postid=@id and userid=@userID", new { id = p.S("postid"), userID = reader.S("userid") }) != null,
                sha1checksum = p.S("sha1"), filesize = p.L("filesize"), filename = p.S("filename"), modified = p.B("modified"), parentconversationpostid = p.G("parentid")
            };
        }

        public static List<ConversationPost_V1> Posts(Row user, Guid conversationID, long changedSince, int startIndex, int count)
        {
            if (!IsMember(user, conversationID))
            {
                return new List<ConversationPost_V1>();
            }
            return Db.Query("select * from posts where conversationid=@conversationID and changed>@changedSince order by posted desc limit @count offset @startIndex",
                new { conversationID, changedSince, count = count > 0 ? count : 1000, startIndex = Math.Max(0, startIndex) }).Select(p => Post(p, user)).ToList();
        }

        /// <summary>
        /// Members post, and edit or delete their own posts; a locked conversation takes no posts.
        /// </summary>
        public static ConversationPost_V1 AddEditPost(Row user, AddEditConversationPost_Request_V1 r)
        {
            Row conversation = Db.One("select * from conversations where conversationid=@id and deleted=0", new { id = r.ConversationID });
            Row member = Db.One("select * from conversationusers where conversationid=@id and userid=@userID and deleted=0", new { id = r.ConversationID, userID = user.S("userid") });
            if (conversation == null || member == null || member.B("isreadonly") || conversation.B("locked"))
            {
                return null;
            }
            Guid postID = r.ConversationPostID == Guid.Empty ? Guid.NewGuid() : r.ConversationPostID;
            Row existing = Db.One("select * from posts where postid=@postID", new { postID });
            if (existing == null)
            {
                Db.Exec("insert into posts(postid, conversationid, userid, contactid, text, filereferenceid, sha1, filesize, filename, deleted, modified, parentid, posted, changed) " +
                    "values(@postID, @conversationID, @userID, @contactID, @text, @fileReferenceID, @sha1, @size, @fileName, @deleted, 0, @parentID, @now, @now)",
                    new { postID, conversationID = r.ConversationID, userID = user.S("userid"), contactID = user.S("contactid"), text = r.PostText ?? "", fileReferenceID = r.FileReferenceID,
                          sha1 = r.Sha1Checksum ?? "", size = r.FileSize, fileName = r.FileName ?? "", deleted = r.Deleted, parentID = r.ParentConversationPostID, now = Wire.Now });
            }
            else if (existing.S("userid") == user.S("userid") && existing.G("conversationid") == r.ConversationID)
            {
                Db.Exec("update posts set text=@text, deleted=@deleted, modified=@modified, changed=@now where postid=@postID",
                    new { text = r.PostText ?? "", deleted = r.Deleted, modified = r.Modified || existing.S("text") != (r.PostText ?? ""), now = Wire.Now, postID });
            }
            else
            {
                return null;
            }
            Touch(r.ConversationID);
            Row post = Db.One("select * from posts where postid=@postID", new { postID });
            foreach (string memberID in Members(r.ConversationID))
            {
                Back.Hub?.Clients.Group(Group(memberID)).SendAsync("ConversationPostChanged",
                    JsonConvert.SerializeObject(new ConversationPostChangedMessage() { ConversationPosts = { Post(post, Accounts.FindUser(memberID)) } }));
            }
            return Post(post, user);
        }

        /// <summary>
        /// Keeps an uploaded file once by its SHA-1, as file sync does.
        /// </summary>
        public static async Task<string> Keep(byte[] bytes)
        {
            string sha1 = Convert.ToHexString(SHA1.HashData(bytes));
            await Back.S3.Put(FileSync.Key(sha1), bytes);
            Db.Exec("insert or replace into fsfiles(sha1, filesize, instanceid, uploaded) values(@sha1, @size, '', 1)", new { sha1, size = bytes.LongLength });
            return sha1;
        }

        public static bool SetRead(Row user, Guid conversationID, List<Guid> postIDs, bool read)
        {
            if (!IsMember(user, conversationID))
            {
                return false;
            }
            foreach (Guid postID in postIDs ?? new List<Guid>())
            {
                Db.Exec(read ? "insert or ignore into postreads(postid, userid) select postid, @userID from posts where postid=@postID and conversationid=@conversationID"
                             : "delete from postreads where postid=@postID and userid=@userID", new { postID, userID = user.S("userid"), conversationID });
            }
            return true;
        }

        public static bool Delete(Row user, Guid conversationID)
        {
            if (!IsAdmin(user, conversationID))
            {
                return false;
            }
            Db.Exec("update conversations set deleted=1, changed=@now where conversationid=@conversationID", new { now = Wire.Now, conversationID });
            Notify(conversationID);
            return true;
        }

        public static bool MakePublic(Row user, Guid conversationID, bool isPublic)
        {
            if (!IsAdmin(user, conversationID))
            {
                return false;
            }
            Db.Exec("update conversations set ispublic=@isPublic, changed=@now where conversationid=@conversationID", new { isPublic, now = Wire.Now, conversationID });
            Notify(conversationID);
            return true;
        }

        static void Notify(Guid conversationID, string alsoUserID = null)
        {
            Conversation_V1 conversation = Conversation(conversationID);
            string message = JsonConvert.SerializeObject(new ConversationChangedMessage() { Conversations = { conversation } });
            foreach (string userID in Members(conversationID).Union(alsoUserID != null ? new[] { alsoUserID } : new string[0]))
            {
                Back.Hub?.Clients.Group(Group(userID)).SendAsync("ConversationChanged", message);
            }
        }

        /// <summary>
        /// The REST shape of a conversation user names the member's contact as well.
        /// </summary>
        static JObject Rest(Conversation_V1 conversation)
        {
            JObject o = JObject.FromObject(conversation);
            foreach (JObject u in (JArray)o["users"])
            {
                u["contactid"] = Accounts.FindUser((string)u["userid"])?.S("contactid") ?? Guid.Empty.ToString();
            }
            return o;
        }

        public static void Map(WebApplication app)
        {
            app.Signed("/api1/Messaging/GetConversations", async (c, user) =>
            {
                int max = (int)Wire.QL(c, "maxresults");
                await Wire.Json(c, Conversations(user, true, Wire.QL(c, "changedsinceticks"), 0, max).Select(Rest).ToList());
            });

            app.Signed("/api1/Messaging/GetConversationPosts", async (c, user) =>
                await Wire.Json(c, Posts(user, Wire.QG(c, "conversationid"), Wire.QL(c, "changedsinceticks"), 0, (int)Wire.QL(c, "maxresults"))));

            app.Signed("/api1/Messaging/AddEditConversation", async (c, user) =>
            {
                Conversation_V1 conversation = AddEdit(user, await Wire.Body<AddEditConversation_Request_V1>(c));
                if (conversation == null)
                {
                    await Wire.Refuse(c, 403);
                    return;
                }
                await Wire.Json(c, Rest(conversation));
            });

            app.Signed("/api1/Messaging/AddEditConversationPost", async (c, user) =>
            {
                ConversationPost_V1 post = AddEditPost(user, await Wire.Body<AddEditConversationPost_Request_V1>(c));
                if (post == null)
                {
                    await Wire.Refuse(c, 403);
                    return;
                }
                await Wire.Json(c, new
                {
                    ConversationPostID = post.conversationpostid, ConversationID = post.conversationid, DateChangedTicks = post.datechangedticks, ContactID = post.contactid,
                    PostTimeStampTicks = post.posttimestampticks, PostText = post.posttext, FileReferenceID = post.filereferenceid, Deleted = post.deleted
                });
            });

            app.Signed("/api1/Messaging/AddEditConversationUser", async (c, user) =>
            {
                JObject r = await Wire.Body<JObject>(c);
                Row member = Back.Db.One("select userid from users where contactid=@id", new { id = (string)r["ContactID"] ?? "" });
                ConversationUser_V1 added = member == null ? null : AddEditUser(user, (Guid?)r["ConversationID"] ?? Guid.Empty, member.G("userid"), (bool?)r["Deleted"] ?? false);
                if (added == null)
                {
                    await Wire.Refuse(c, 403);
                    return;
                }
                JObject o = JObject.FromObject(added);
                o["contactid"] = (string)r["ContactID"];
                await Wire.Json(c, o);
            });

            app.Signed("/api1/Messaging/SetConversationPostsRead", async (c, user) =>
            {
                JObject r = await Wire.Body<JObject>(c);
                bool ok = SetRead(user, (Guid?)r["ConversationID"] ?? Guid.Empty, r["ConversationPostIDs"]?.ToObject<List<Guid>>(), (bool?)r["Read"] ?? true);
                await Wire.Json(c, new { Success = ok });
            });

            // Answered, declined and ended calls: the call's other users hear of it on the hub.
            app.MapPost("/api1/ConferenceCall/ConferenceCallMessage", async c =>
            {
                ConferenceCallMessage_V1 message = await Wire.Body<ConferenceCallMessage_V1>(c);
                if (Db.One("select 1 from callusers where conferencecallid=@callID and userid=@userID", new { callID = message.ConferenceCallID, userID = message.UserID }) == null)
                {
                    await Wire.Refuse(c, 404);
                    return;
                }
                Db.Exec("update callusers set status=@status, changed=@now where conferencecallid=@callID and userid=@userID",
                    new { status = message.MessageType, now = Wire.Now, callID = message.ConferenceCallID, userID = message.UserID });
                foreach (Row other in Db.Query("select userid from callusers where conferencecallid=@callID and userid<>@userID", new { callID = message.ConferenceCallID, userID = message.UserID }))
                {
                    await Back.Hub.Clients.Group(Group(other.S("userid"))).SendAsync("ConferenceCallMessage", JsonConvert.SerializeObject(message));
                }
                await Wire.Json(c, new { Success = true });
            });
        }
    }
}
