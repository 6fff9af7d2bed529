/*
 * Runs the REST client against live servers through a proxy data context that makes real HTTP
 * calls. Every member call on that context reaches Invoke, which answers the two property getters
 * and sends the two request methods through Send. Send fills the caller's result object through
 * dynamic and turns any failure into its error fields. The tests cover sign-up, login, membership
 * and farm creation, then a change posted from one device appearing in another device's change
 * feed, followed by a sync acknowledgement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenraTec.Http;
using RenraTec.Logging;
using RenraTec.Models;
using RenraTec.Sync;
using Xunit;

namespace Server.Tests
{
    /// <summary>
    /// The data context CropRecordsServer sends its requests through. The app's own (001's
    /// CRDataContext) is not built yet, so this one sends them as that one does: the arguments as
    /// JSON, inside {"jsondata": ...} when wrapped; the answer read as JSON, as a JSON string
    /// holding JSON when wrapped, or as text when raw. Anything else it is asked does nothing.
    /// </summary>
    public class Transport : DispatchProxy
    {
        /// <summary>
        /// One client shared by all calls and tests.
        /// </summary>
        static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// DispatchProxy builds an ICRDataContext whose every member call lands in Invoke.
        /// </summary>
        public static ICRDataContext Create() => Create<ICRDataContext, Transport>();

        protected override object Invoke(MethodInfo method, object[] args)
        {
            switch (method.Name)
            {
                // Property getters reach Invoke under their get_ names.
                case "get_ICRHttp": return new CRHttp();
                // The logger is another proxy of this class, so its calls fall to the default
                // case.
                case "get_Logger": return Create<ICRLogger, Transport>();
                // The generic argument is the type the answer is read as; the arguments are url,
                // payload, wrapped request, wrapped response and raw.
                case "PostRequest": return Send(new PostRequestResult(), method.GetGenericArguments()[0], (string)args[0], args[1], (bool)args[2], (bool)args[3], (bool)args[4]);
                // A GET carries no body and is never wrapped on the way out or read raw.
                case "GetRequest": return Send(new GetRequestResult(), method.GetGenericArguments()[0], (string)args[0], null, false, (bool)args[1], false);
                default: return null;
            }
        }

        /// <summary>
        /// Works through dynamic so one method can fill both result types by their shared member
        /// names.
        /// </summary>
        static T Send<T>(T result, Type type, string url, object args, bool wrappedRequest, bool wrappedResponse, bool raw)
        {
            dynamic r = result;
            try
            {
                // A call with no arguments goes out as a GET; any other goes out as a JSON POST.
                string body = args == null ? null : JsonConvert.SerializeObject(args);
                if (body != null && wrappedRequest)
                {
                    // The JSON is encoded twice: arguments {"a":1} become
                    // {"jsondata":"{\"a\":1}"}.
                    body = JsonConvert.SerializeObject(new { jsondata = body });
                }
                HttpResponseMessage response = body == null ? client.GetAsync(url).Result : client.PostAsync(url, new StringContent(body, Encoding.UTF8, "application/json")).Result;
                // A non-success status throws here and ends up in the catch.
                string text = response.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result;
                // A wrapped answer is first read as a JSON string, and the text inside it is then
                // parsed as the requested type.
                r.Result = raw ? text : JsonConvert.DeserializeObject(wrappedResponse ? JsonConvert.DeserializeObject<string>(text) : text, type);
            }
            catch (Exception ex)
            {
                // Failures never escape: the caller gets the result object with Errors set and the
                // full exception text.
                r.Errors = true;
                r.ErrorMessage = ex.ToString();
            }
            return result;
        }
    }

    [Collection("Servers")]
    public class RestTests
    {
        /// <summary>
        /// Sent as the client version on every call.
        /// </summary>
        const string Version = "1.0";
        readonly CropRecordsServer server;

        public RestTests(Servers servers)
        {
            server = new CropRecordsServer(Transport.Create(), new ServerInfo(servers.BaseURL));
        }

        /// <summary>
        /// SHA-256 of the UTF-8 password as uppercase hex; every call after account creation takes
        /// this hash, not the password.
        /// </summary>
        static string Hash(string password) => Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(Encoding.UTF8.GetBytes(password)));

        (string email, string hash) NewUser(string password)
        {
            string email = "grower" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
            // Account creation is the one call given the plain password.
            Assert.True(server.CreateUserAccount(email, password, Version, "Ann", "Lee", "UTC", "Farmer").Result.Success);
            return (email, Hash(password));
        }

        [Fact]
        public void NewUserLogsInAndCreatesAFarmThatTheFarmListReturns()
        {
            (string email, string hash) = NewUser("Oats#1");

            Login2_Result login = server.LogIn2(email, hash, Version);
            Assert.Equal(LoginResultEnum.Success, login.ResultStatus);
            // A password differing only in case gives a different hash and is refused.
            Assert.Equal(LoginResultEnum.Failure, server.LogIn2(email, Hash("oats#1"), Version).ResultStatus);
            // A new user belongs to no company until a farm is created, as the check after the
            // farm shows.
            Assert.False(server.CheckUserMembership(email, hash, Version).Result.BelongsToCompany);

            ServerSync_CreateFarmResult_V1 farm = server.CreateFarm(email, hash, Version, "North Forty", "SW-12-34-5", "UTC", "Canada").Result;

            Assert.True(farm.Success);
            Assert.Equal(new[] { (farm.FarmID, "North Forty") }, server.GetFarmsForUser2(email, hash, Version).Farms.Select(f => (f.FarmID, f.FarmName)));
            Assert.True(server.CheckUserMembership(email, hash, Version).Result.BelongsToCompany);
            // A farm name differing only in case counts as already taken.
            Assert.True(server.CreateFarm(email, hash, Version, "north forty", "", "UTC", "Canada").Result.FarmAlreadyExists);
        }

        [Fact]
        public void ChangeFeedGivesAnotherDeviceWhatOneDevicePosted()
        {
            (string email, string hash) = NewUser("Rye#2");
            Guid farmID = server.CreateFarm(email, hash, Version, "Home", "", "UTC", "Canada").Result.FarmID;
            Guid userID = server.LogIn2(email, hash, Version).UserID;
            string first = Guid.NewGuid().ToString(), second = Guid.NewGuid().ToString(), fieldID = Guid.NewGuid().ToString();
            // Both devices are registered to the same farm, so changes from one are meant for the
            // other.
            Assert.True(server.RegisterClientDevice2(email, hash, first, "phone", Version, "Mobile", false, Guid.Empty, new List<string> { farmID.ToString() }).Success);
            Assert.True(server.RegisterClientDevice2(email, hash, second, "tablet", Version, "Mobile", false, Guid.Empty, new List<string> { farmID.ToString() }).Success);
            // A change is a Version header (type, version, deleted flag) plus the VersionedObject
            // body.
            string field = new JObject { { "Version", new JObject { { "ObjectType", "field" }, { "ObjectVersion", 1 }, { "Deleted", false } } },
                { "VersionedObject", new JObject { { "FieldID", fieldID }, { "FarmID", farmID.ToString() }, { "FieldName", "Creek Quarter" } } } }.ToString(Formatting.None);

            SubmitChangesResult submitted = server.SubmitChanges(userID.ToString(), hash, first, Version, new List<string> { field });

            // The single result names the submitted field's ID.
            Assert.Equal(fieldID, (string)JObject.Parse(submitted.ChangeResults.Single())["ObjectID"]);
            // Starting from "0" with room for 500 entries, the second device asks for everything
            // queued for it.
            List<string> changes = server.GetChangesByType(userID, hash, second, Version, 500, "0", ChangesType.MostChanges).Changes;
            Assert.Contains(changes, c => (string)JObject.Parse(c)["VersionedObject"]["FieldName"] == "Creek Quarter");
            // The farm created earlier also reaches the device, not only the posted field.
            Assert.Contains(changes, c => (string)JObject.Parse(c)["VersionedObject"]["FarmName"] == "Home");
            // The feed ends with a SyncAck whose QueueSeq marks how far this fetch reached.
            JObject ack = JObject.Parse(changes.Last());
            Assert.Equal("SyncAck", (string)ack["Version"]["ObjectType"]);
            // Asking again from that QueueSeq returns only one entry, so earlier changes are not
            // sent twice.
            Assert.Single(server.GetChangesByType(userID, hash, second, Version, 500, (string)ack["VersionedObject"]["QueueSeq"], ChangesType.MostChanges).Changes);
            // The device that posted the field does not get its own change back.
            Assert.DoesNotContain(server.GetChangesByType(userID, hash, first, Version, 500, "0", ChangesType.MostChanges).Changes, c => c.Contains("Creek Quarter"));
        }
    }
}
