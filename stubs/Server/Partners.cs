// Stands in for the rest of what the app's jobs reach on the back end: partner sign-in (John Deere,
// Climate FieldView, Combyne, Crop Intelligence: a plain stand-in, no partner can be reached, so nothing
// ever links), company certifications, the VR licence (always refused), the dashboard ad (an empty page),
// weather station set-up, soil surveys (no survey data is held), and the support queries a device runs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.SignalR;
using MiveNex.SignalR;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenraTec.Sync;

namespace Server
{
    public static class Partners
    {
        static Store Db => Back.Db;

        static string SignInPage(string partner, string query) => Back.BaseUrl + "/partners/" + partner + "/signin?" + query;

        /// <summary>
        /// Routes the app builds on its ApiURL: "/api" when the server's name holds "localhost",
        /// "/api1" otherwise.
        /// </summary>
        static void Api(WebApplication app, string path, Func<HttpContext, Row, Task> handler)
        {
            app.Signed("/api" + path, handler);
            app.Signed("/api1" + path, handler);
        }

        static Guid CompanyOrFarm(Row user, Guid id)
        {
            if (id == Guid.Empty || id == user.G("companyid"))
            {
                return user.G("companyid");
            }
            return Db.One("select 1 from farmusers where farmid=@id and userid=@userID", new { id, userID = user.S("userid") }) != null ? id : Guid.Empty;
        }

        public static void Map(WebApplication app)
        {
            Api(app, "/Combyne/GetStatus", async (c, user) =>
            {
                JObject r = await Wire.Body<JObject>(c);
                Guid id = CompanyOrFarm(user, (Guid?)r["CompanyID"] ?? Guid.Empty);
                await Wire.Json(c, new ServerSync_Combyne_GetStatus_Result_V1() { Success = id != Guid.Empty, CompanyID = id, ValidToken = false, ErrorMessage = id != Guid.Empty ? "" : "Access Denied" });
            });
            Api(app, "/Combyne/GetLoginURL", async (c, user) =>
            {
                JObject r = await Wire.Body<JObject>(c);
                Guid id = CompanyOrFarm(user, (Guid?)r["CompanyID"] ?? Guid.Empty);
                await Wire.Json(c, new ServerSync_Combyne_GetLoginURL_Result_V1() { CompanyID = id, LoginURL = SignInPage("combyne", "company=" + id) });
            });
            Api(app, "/Combyne/RemoveToken", async (c, user) => await Wire.Json(c, new ServerSync_Combyne_RemoveToken_Result_V1() { Success = true }));

            Api(app, "/CropIntelligence/GetStatus", async (c, user) =>
            {
                ServerSync_CropIntelligence_GetStatus_Request_V1 r = await Wire.Body<ServerSync_CropIntelligence_GetStatus_Request_V1>(c);
                Guid id = CompanyOrFarm(user, r.CompanyID);
                await Wire.Json(c, new ServerSync_CropIntelligence_GetStatus_Result_V1() { Success = id != Guid.Empty, CompanyID = id, ValidToken = false });
            });
            Api(app, "/CropIntelligence/GetLoginURL", async (c, user) =>
            {
                ServerSync_CropIntelligence_GetLoginURL_Request_V1 r = await Wire.Body<ServerSync_CropIntelligence_GetLoginURL_Request_V1>(c);
                Guid id = CompanyOrFarm(user, r.CompanyOrFarmID);
                await Wire.Json(c, new ServerSync_CropIntelligence_GetLoginURL_Result_V1() { CompanyID = id, LoginURL = SignInPage("cropintelligence", "company=" + id) });
            });
            Api(app, "/CropIntelligence/GetZones", async (c, user) =>
                await Wire.Json(c, new ServerSync_CropIntelligence_GetZones_Result_V1() { Success = false, ErrorMessage = "No Crop Intelligence account is linked" }));
            Api(app, "/CropIntelligence/GetZone", async (c, user) =>
                await Wire.Json(c, new ServerSync_CropIntelligence_GetZone_Result_V1() { Success = false, ErrorMessage = "No Crop Intelligence account is linked" }));

            // The user's company or farm, with no certification on record.
            Api(app, "/Company/GetCompanyCertifications", async (c, user) =>
            {
                JObject r = await Wire.Body<JObject>(c);
                Guid id = CompanyOrFarm(user, (Guid?)r["CompanyOrFarmID"] ?? Guid.Empty);
                Row named = Db.One("select name from companies where companyid=@id union select name from farms where farmid=@id", new { id });
                await Wire.Json(c, new ServerSync_GetCompanyCertificationsResult_V1() { Success = id != Guid.Empty, CompanyID = id, CompanyName = named?.S("name") ?? "", CompanyCertifications = new List<ServerSync_Certification_V1>() });
            });

            // Signing in at a partner cannot be done here: the page says so, and a login-hub
            // connection waiting on it hears that the sign-in failed.
            app.MapGet("/partners/{partner}/signin", async c =>
            {
                string partner = (string)c.Request.RouteValues["partner"];
                string connection = Wire.Q(c, "connection");
                string message = "Signing in at " + partner + " is not available on this server.";
                if (connection != "")
                {
                    await Back.LoginHub.Clients.Client(connection).SendAsync("SendStatusMessage", JsonConvert.SerializeObject(new JohnDeereLoginStatusMessage() { Status = "LoginFailed", ErrorMessage = message }));
                }
                c.Response.ContentType = "text/html";
                await c.Response.WriteAsync("<html><body><p>" + System.Net.WebUtility.HtmlEncode(message) + "</p></body></html>");
            });

            // The licence server's stand-in refuses every request.
            app.Route("/api1/Login/GetVRLicense", async c => await Wire.Refuse(c, StatusCodes.Status403Forbidden));

            app.MapGet("/ads/{page}", async c =>
            {
                c.Response.ContentType = "text/html";
                await c.Response.WriteAsync("<html><body></body></html>");
            });

            // The developer-computer token in these requests is read as any other field and grants
            // nothing: the station is kept for the user's own company.
            app.Signed("/api1/Dravinix/UploadWeatherStationConfigurationDetails_V01", async (c, user) =>
                await Wire.Json(c, Station(user, await Wire.Body<ServerSync_Dravinix_UploadWeatherStationConfigurationDetails_Request_V1>(c))));
            app.Signed("/api1/Dravinix/UploadWeatherStationConfigurationDetails_V02", async (c, user) =>
            {
                ServerSync_Dravinix_UploadWeatherStationConfigurationDetails_Request_V2 r = await Wire.Body<ServerSync_Dravinix_UploadWeatherStationConfigurationDetails_Request_V2>(c);
                ServerSync_Dravinix_UploadWeatherStationConfigurationDetails_Result_V1 kept = Station(user, new ServerSync_Dravinix_UploadWeatherStationConfigurationDetails_Request_V1()
                {
                    CompanyID = r.CompanyID, FieldID = r.FieldID, StationID = r.StationID, StationKey = r.StationKey, StationName = r.StationName, Latitude = r.Latitude,
                    Longitude = r.Longitude, Elevation__feet = r.Elevation__feet, TokenIdentifyingADeveloperComputer = r.TokenIdentifyingADeveloperComputer
                });
                await Wire.Json(c, new ServerSync_Dravinix_UploadWeatherStationConfigurationDetails_Result_V2() { Success = kept.Success, FieldID = kept.FieldID, ErrorMessage = kept.ErrorMessage, Message = kept.Message });
            });

            app.Signed("/api1/SoilSurvey/GetSoilSurvey", async (c, user) =>
                await Wire.Wrapped(c, new ServerSync_GetSoilSurvey_Result_V1() { Success = false }));

            // No support query is ever put to a device here.
            app.Signed("/api1/Login/GetClientDeviceQueries", async (c, user) =>
                await Wire.Json(c, new { Requests = new object[0] }));

            app.Signed("/api1/Login/SendClientDeviceQueriesResults", async (c, user) =>
            {
                string body = await Wire.BodyText(c);
                Db.Exec("insert into queryresults(userid, clientdeviceid, json, received) values(@userID, @device, @body, @now)",
                    new { userID = user.S("userid"), device = Wire.Q(c, "clientdeviceid"), body, now = Wire.Now });
                await Wire.Wrapped(c, new ServerSync_SendClientDeviceQueriesResults_Result_V1() { Success = true });
            });
        }

        static ServerSync_Dravinix_UploadWeatherStationConfigurationDetails_Result_V1 Station(Row user, ServerSync_Dravinix_UploadWeatherStationConfigurationDetails_Request_V1 r)
        {
            if (r.CompanyID != user.G("companyid") || string.IsNullOrWhiteSpace(r.StationID))
            {
                return new ServerSync_Dravinix_UploadWeatherStationConfigurationDetails_Result_V1() { Success = false, FieldID = r.FieldID, ErrorMessage = "Access Denied" };
            }
            Db.Exec("insert into weatherstations(userid, companyid, fieldid, name, stationid, stationkey, latitude, longitude, elevation, created) " +
                "values(@userID, @companyID, @fieldID, @name, @stationID, @stationKey, @latitude, @longitude, @elevation, @now)",
                new { userID = user.S("userid"), companyID = r.CompanyID, fieldID = r.FieldID, name = r.StationName ?? "", stationID = r.StationID, stationKey = r.StationKey ?? "",
                      latitude = r.Latitude, longitude = r.Longitude, elevation = r.Elevation__feet, now = Wire.Now });
            return new ServerSync_Dravinix_UploadWeatherStationConfigurationDetails_Result_V1() { Success = true, FieldID = r.FieldID, Message = "Station " + r.StationID + " saved" };
        }
    }
}
