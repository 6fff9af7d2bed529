// Stands in for the back end's accounts: sign-up, log-in (the token endpoint and /api1/Login), password
// change and reset, the user's contact and company, farm creation, the farm list and farm membership.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using MiveNex.SignalR;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenraTec.Sync;
using RenraTec.Sync.GetFarmsForUser;

namespace Server
{
    public static class Accounts
    {
        static Store Db => Back.Db;

        /// <summary>
        /// The app's own form of a password on the wire: SHA-256 of the UTF-8 text, upper-case hex.
        /// </summary>
        public static string Sha256Hex(string password) => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(password ?? "")));

        static string Derive(string passwordHash, string salt) =>
            Convert.ToBase64String(Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes((passwordHash ?? "").ToUpperInvariant()), Convert.FromBase64String(salt), 20000, HashAlgorithmName.SHA256, 32));

        /// <summary>
        /// Stores a salted PBKDF2 of the wire hash, never the hash itself.
        /// </summary>
        public static void SetPassword(Guid userID, string passwordHash)
        {
            string salt = Convert.ToBase64String(RandomNumberGenerator.GetBytes(16));
            Db.Exec("update users set salt=@salt, hash=@hash where userid=@userID", new { salt, hash = Derive(passwordHash, salt), userID });
        }

        public static bool CheckPassword(Row user, string passwordHash) =>
            user != null && passwordHash != null && CryptographicOperations.FixedTimeEquals(Encoding.ASCII.GetBytes(Derive(passwordHash, user.S("salt"))), Encoding.ASCII.GetBytes(user.S("hash")));

        /// <summary>
        /// Finds a user by user ID or by user name (the e-mail address), whichever the app sends.
        /// </summary>
        public static Row FindUser(string nameOrID)
        {
            if (Guid.TryParse(nameOrID, out Guid id))
            {
                return Db.One("select * from users where userid=@id", new { id });
            }
            return Db.One("select * from users where username=@nameOrID", new { nameOrID = (nameOrID ?? "").Trim() });
        }

        public static Row Authenticate(HttpContext c)
        {
            Row user = FindUser(Wire.Q(c, "username"));
            return CheckPassword(user, Wire.Q(c, "passwordhash")) ? user : null;
        }

        public static Row UserByToken(string token)
        {
            Row row = Db.One("select u.* from tokens t join users u on u.userid=t.userid where t.token=@token and t.expires>@now", new { token = token ?? "", now = Wire.Now });
            return row;
        }

        public static CRContactDetails_V1 Contact(Row user) => JsonConvert.DeserializeObject<CRContactDetails_V1>(user.S("contact")) ?? new CRContactDetails_V1();

        public static string ContactName(Row user)
        {
            CRContactDetails_V1 contact = Contact(user);
            return (contact.FirstName + " " + contact.LastName).Trim();
        }

        public static Row Company(Row user) => Db.One("select * from companies where companyid=@id", new { id = user.S("companyid") });

        public class NewUser
        {
            public Row User;
            public bool AlreadyExists;
            public bool InvalidUserName;
        }

        /// <summary>
        /// A user name is an e-mail address; an empty name or a taken one creates nothing.
        /// </summary>
        public static NewUser CreateUser(string userName, string password, CRContactDetails_V1 contact, string timeZone, string userType, bool showInDirectory, string country)
        {
            userName = (userName ?? "").Trim();
            NewUser result = new NewUser();
            if (userName == "" || !userName.Contains('@') || string.IsNullOrEmpty(password))
            {
                result.InvalidUserName = userName == "" || !userName.Contains('@');
                return result;
            }
            return Db.Atomic(() =>
            {
                if (FindUser(userName) != null)
                {
                    result.AlreadyExists = true;
                    return result;
                }
                Guid userID = Guid.NewGuid();
                contact.UserID = userID;
                if (contact.Email1 == "")
                {
                    contact.Email1 = userName;
                }
                Db.Exec("insert into users(userid, username, contactid, companyid, contact, timezone, usertype, showindirectory, country, topicschanged, created) " +
                    "values(@userID, @userName, @contactID, '', @contact, @timeZone, @userType, @showInDirectory, @country, @now, @now)",
                    new { userID, userName, contactID = Guid.NewGuid(), contact = JsonConvert.SerializeObject(contact), timeZone = timeZone ?? "", userType = userType ?? "", showInDirectory, country = country ?? "", now = Wire.Now });
                SetPassword(userID, Sha256Hex(password));
                result.User = FindUser(userID.ToString());
                return result;
            });
        }

        public static List<Row> Farms(Row user) =>
            Db.Query("select f.* from farms f join farmusers m on m.farmid=f.farmid where m.userid=@id order by f.name", new { id = user.S("userid") });

        /// <summary>
        /// Creates the farm, and the user's own company the first time; the new rows go into the
        /// change feed so that every device of a member gets them on its next sync.
        /// </summary>
        public static ServerSync_CreateFarmResult_V1 CreateFarm(Row user, string farmName, string location, string timeZone, string country)
        {
            ServerSync_CreateFarmResult_V1 result = new ServerSync_CreateFarmResult_V1() { FarmName = farmName ?? "" };
            if (string.IsNullOrWhiteSpace(farmName))
            {
                result.Errors = true;
                result.ErrorMessage = "A farm needs a name";
                return result;
            }
            return Db.Atomic(() =>
            {
                if (Farms(user).Any(f => string.Equals(f.S("name"), farmName.Trim(), StringComparison.OrdinalIgnoreCase)))
                {
                    result.FarmAlreadyExists = true;
                    return result;
                }
                Guid userID = user.G("userid");
                Row company = Company(user);
                if (company == null)
                {
                    Guid companyID = Guid.NewGuid();
                    Db.Exec("insert into companies(companyid, name, type, country, created) values(@companyID, @name, 'Farm', @country, @now)",
                        new { companyID, name = farmName.Trim(), country = country ?? "", now = Wire.Now });
                    CRContactDetails_V1 contact = Contact(user);
                    contact.CompanyID = companyID;
                    Db.Exec("update users set companyid=@companyID, contact=@contact where userid=@userID", new { companyID, contact = JsonConvert.SerializeObject(contact), userID });
                    user = FindUser(userID.ToString());
                    company = Company(user);
                }
                Guid farmID = Guid.NewGuid();
                Db.Exec("insert into farms(farmid, name, location, timezone, country, companyid, created) values(@farmID, @name, @location, @timeZone, @country, @companyID, @now)",
                    new { farmID, name = farmName.Trim(), location = location ?? "", timeZone = timeZone ?? "", country = country ?? "", companyID = company.S("companyid"), now = Wire.Now });
                Db.Exec("insert into farmusers(farmid, userid) values(@farmID, @userID)", new { farmID, userID });
                Db.Exec("insert or ignore into devicefarms(clientdeviceid, farmid) select clientdeviceid, @farmID from devices where userid=@userID and syncnewfarms=1", new { farmID, userID });

                string farm = farmID.ToString();
                Feed.Add("company", company.S("companyid"), farm, user, "", CompanyObject(company));
                Feed.Add("contact", user.S("contactid"), farm, user, "", ContactObject(user));
                Feed.Add("farm", farm, farm, user, "", FarmObject(Db.One("select * from farms where farmid=@farm", new { farm })));
                Feed.Add("farmcontact", Guid.NewGuid().ToString(), farm, user, "", FarmContactObject(farm, user.S("contactid")));
                FileSync.AddFarmTopics(farmID);

                result.FarmID = farmID;
                result.FarmName = farmName.Trim();
                result.Success = true;
                return result;
            });
        }

        static JObject Version(string type, int objectVersion) => new JObject
        {
            { "ObjectType", type }, { "ObjectVersion", objectVersion }, { "UserID", "" }, { "ClientDeviceID", "" },
            { "DateChanged", Wire.Now.ToString(System.Globalization.CultureInfo.InvariantCulture) }, { "PreviousDateChanged", "" }, { "Deleted", false }
        };

        static JObject Change(JObject version, JObject versionedObject) => new JObject { { "Version", version }, { "VersionedObject", versionedObject } };

        static JObject CompanyObject(Row c) => Change(Version("company", 8), new JObject
        {
            { "CompanyID", c.S("companyid") }, { "CompanyName", c.S("name") }, { "CompanyType", c.S("type") }, { "Description", "" },
            { "LogoFileReferenceID", Guid.Empty.ToString() }, { "WebSite", "" }, { "FileSyncDirectoryName", c.S("name") }, { "FileSyncRootDirectoryName", "" },
            { "VRSoilTestFormat", "" }, { "SoilTestSampleDepth0", 0L }, { "SoilTestSampleDepth1", 0L }, { "SoilTestSampleUnit", "" },
            { "Country", c.S("country") }, { "Province", "" }, { "City", "" }, { "DefaultPlantStandUnit", "" }, { "AcresUnit", "" }
        });

        public static JObject ContactObject(Row user)
        {
            CRContactDetails_V1 d = Contact(user);
            return Change(Version("contact", 1), new JObject
            {
                { "ContactID", user.S("contactid") }, { "FirstName", d.FirstName }, { "LastName", d.LastName }, { "HomePhone", d.HomePhone },
                { "BusinessPhone", d.BusinessPhone }, { "Cellular", d.Cellular }, { "Fax", d.Fax }, { "AddressLine1", d.AddressLine1 },
                { "AddressLine2", d.AddressLine2 }, { "City", d.City }, { "Province", d.Province }, { "PostalCode", d.PostalCode },
                { "Email", d.Email1 }, { "Email2", d.Email2 }, { "UserID", user.S("userid") }, { "CompanyID", user.S("companyid") }
            });
        }

        static JObject FarmObject(Row f) => Change(Version("farm", 8), new JObject
        {
            { "FarmID", f.S("farmid") }, { "FarmName", f.S("name") }, { "Location", f.S("location") }, { "Acres", "0" }, { "OwnedByCompanyID", f.S("companyid") },
            { "TimeZone", f.S("timezone") }, { "FileSyncDirectoryName", f.S("name") }, { "TestFarm", false }, { "Country", f.S("country") },
            { "Province", "" }, { "City", "" }, { "ListInDirectory", false }, { "UTMZone", "" }, { "YardLandLocation", "" }, { "RMName", "" },
            { "RMNumber", "" }, { "GeneralNotes", "" }, { "PrimaryServiceProviderID", Guid.Empty.ToString() }, { "SoilTestPrefix", "" },
            { "SoilTestSampleDepth0", 0L }, { "SoilTestSampleDepth1", 0L }, { "SoilTestSampleUnit", "" }, { "AcresUnit", "" }
        });

        static JObject FarmContactObject(string farmID, string contactID) => Change(Version("farmcontact", 1), new JObject
        {
            { "FarmContactID", Guid.NewGuid().ToString() }, { "FarmID", farmID }, { "ContactID", contactID }, { "IsConsultant", false },
            { "IsFarmer", true }, { "IsSprayOperator", true }, { "IsHarvester", true }, { "IsVariableRateOperator", true }, { "IsSeederOperator", true },
            { "IsSoilTestOperator", true }, { "IsFieldOperator", true }, { "IsFertilizerOperator", true }, { "IsFieldScoutingOperator", true },
            { "WholeFarmPermission", true }, { "Obsolete", false }
        });

        /// <summary>
        /// Answers "Success" when the address belongs to a user: a new password is stored and sent
        /// by e-mail (the outbox table stands in for the mail).
        /// </summary>
        public static string ResetPassword(string email)
        {
            Row user = FindUser((email ?? "").Trim());
            if (user == null)
            {
                return "UserNotFound";
            }
            string password = Convert.ToBase64String(RandomNumberGenerator.GetBytes(9)).Replace('/', 'x').Replace('+', 'y');
            SetPassword(user.G("userid"), Sha256Hex(password));
            Db.Exec("delete from tokens where userid=@id", new { id = user.S("userid") });
            Db.Exec("insert into outbox(recipient, subject, body, created) values(@to, 'Your new password', @body, @now)",
                new { to = user.S("username"), body = "Your new password is " + password, now = Wire.Now });
            return "Success";
        }

        public static void Map(WebApplication app)
        {
            // Password grant: the app sends its password as typed or, for a remembered user, as the
            // stored hash; either is checked against the stored user.
            app.MapPost("/login/connect/token", async c =>
            {
                IFormCollection form = await c.Request.ReadFormAsync();
                Row user = FindUser(form["username"]);
                string password = form["password"];
                if (form["grant_type"] != "password" || !(CheckPassword(user, Sha256Hex(password)) || (password.Length == 64 && CheckPassword(user, password))))
                {
                    c.Response.StatusCode = StatusCodes.Status400BadRequest;
                    await Wire.Json(c, new { error = "invalid_grant" });
                    return;
                }
                string token = Convert.ToHexString(RandomNumberGenerator.GetBytes(32));
                Db.Exec("insert into tokens(token, userid, expires) values(@token, @id, @expires)", new { token, id = user.S("userid"), expires = DateTime.UtcNow.AddHours(1).Ticks });
                await Wire.Json(c, new MiveNex.GetTokenResponse() { access_token = token, expires_in = 3600, token_type = "Bearer" });
            });

            app.Route("/api1/User/CreateUserAccount", async c =>
            {
                ServerSync_CreateUserRequest_V1 r = await Wire.Body<ServerSync_CreateUserRequest_V1>(c);
                CRContactDetails_V1 contact = new CRContactDetails_V1()
                {
                    FirstName = r.FirstName, LastName = r.LastName, AddressLine1 = r.AddressLine1, AddressLine2 = r.AddressLine2, City = r.City,
                    Province = r.Province, PostalCode = r.PostalCode, Email1 = r.Email1, Email2 = r.Email2, HomePhone = r.HomePhone,
                    BusinessPhone = r.BusinessPhone, Cellular = r.Cellular, Fax = r.Fax
                };
                NewUser created = CreateUser(r.UserName, r.Password, contact, r.TimeZone, r.UserType, r.ShowInDirectory, "");
                await Wire.Wrapped(c, new ServerSync_CreateUserResult_V1()
                {
                    Success = created.User != null, UserAlreadyExists = created.AlreadyExists, InvalidUserName = created.InvalidUserName,
                    UserName = created.User?.S("username") ?? r.UserName ?? "", UserID = created.User?.G("userid") ?? Guid.Empty,
                    ErrorMessage = created.User != null ? "" : created.AlreadyExists ? "User Already Exists" : "Could not create the user"
                });
            });

            app.Signed("/api1/User/CreateFarm", async (c, user) =>
            {
                ServerSync_CreateFarmRequest_V2 r = await Wire.Body<ServerSync_CreateFarmRequest_V2>(c);
                await Wire.Wrapped(c, CreateFarm(user, r.FarmName, r.Location, r.TimeZone, r.Country));
            });

            app.Signed("/api1/User/CheckUserMembership", async (c, user) =>
            {
                Row company = Company(user);
                await Wire.Wrapped(c, new ServerSync_CheckUserMembershipResult_v1()
                {
                    Success = true, BelongsToCompany = company != null || Farms(user).Count > 0,
                    CompanyID = company?.G("companyid") ?? Guid.Empty, CompanyName = company?.S("name") ?? "", CompanyType = company?.S("type") ?? ""
                });
            });

            app.Signed("/api1/User/GetFarmsForUser2", async (c, user) =>
            {
                GetFarmsResult_V2 result = new GetFarmsResult_V2();
                foreach (Row farm in Farms(user))
                {
                    result.AddFarm(farm.G("farmid"), farm.S("name"), true);
                }
                await Wire.Wrapped(c, result);
            });

            // A wrong password is an answer, not an error: success false.
            app.Route("/api1/Login/Login2", async c =>
            {
                Row user = FindUser(Wire.Q(c, "username"));
                bool ok = CheckPassword(user, Wire.Q(c, "passwordhash"));
                await Wire.Json(c, new Login2Result() { success = ok, userid = ok ? user.G("userid") : Guid.Empty, userName = ok ? user.S("username") : "" });
            });

            app.Signed("/api1/Login/ChangePassword", async (c, user) =>
            {
                string newHash = Wire.Q(c, "passwordhashnew");
                if (newHash.Length != 64)
                {
                    await Wire.Json(c, "Failed");
                    return;
                }
                SetPassword(user.G("userid"), newHash);
                await Wire.Json(c, "Success");
            });

            app.Route("/passwordreset/resetpassword", async c => await Wire.Text(c, ResetPassword(Wire.Q(c, "email"))));

            app.Signed("/api1/Sync/GetUserContacts", async (c, user) =>
            {
                Row company = Company(user);
                ServerSync_GetUserContacts_Result_V1 result = new ServerSync_GetUserContacts_Result_V1() { Success = true };
                result.Contacts.Add(new ServerSync_GetUserContacts_Contact_V1() { ContactID = user.G("contactid"), ContactName = ContactName(user), CompanyName = company?.S("name") ?? "" });
                await Wire.Json(c, result);
            });
        }
    }
}
