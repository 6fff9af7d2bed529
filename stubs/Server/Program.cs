// Stands in for the product's back end, which cannot be had: one ASP.NET Core program on 127.0.0.1 over
// HTTPS that serves the routes the app's jobs reach (the token endpoint, /api1/..., the login and main
// SignalR hubs) from its own SQLite file, and hands out S3 addresses on the S3 service the run names.
// Settings (command line --Name=value or environment): Port, Certificate and Key (PEM files), Database,
// PublicAddress, S3ServiceURL, S3Bucket.
using System;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Server
{
    /// <summary>
    /// What every route shares: the store, S3, the hubs (to tell connected users of changes) and
    /// the address the app reaches this server at.
    /// </summary>
    public static class Back
    {
        public static Store Db;
        public static S3Store S3;
        public static IHubContext<MainHub> Hub;
        public static IHubContext<LoginHub> LoginHub;
        public static string BaseUrl;
    }

    public static class Program
    {
        public const string MainHubPath = "/hubs1/weltetoHub";

        /// <summary>
        /// The bearer token, from the Authorization header or, for WebSockets, the access_token
        /// query value.
        /// </summary>
        public static string Token(HttpContext c)
        {
            string header = c.Request.Headers.Authorization.ToString();
            return header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? header.Substring(7).Trim() : c.Request.Query["access_token"].ToString();
        }

        public static void Main(string[] args)
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
            IConfiguration config = builder.Configuration;
            int port = config.GetValue("Port", 5443);
            X509Certificate2 certificate = X509Certificate2.CreateFromPemFile(config["Certificate"] ?? "server.crt", config["Key"] ?? "server.key");
            builder.WebHost.ConfigureKestrel(k => k.Listen(IPAddress.Loopback, port, listen => listen.UseHttps(certificate)));
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.Services.AddSignalR(o => o.MaximumReceiveMessageSize = 64 * 1024 * 1024);

            WebApplication app = builder.Build();
            Back.Db = new Store(config["Database"] ?? "server.db");
            Back.S3 = new S3Store(config["S3ServiceURL"] ?? "http://127.0.0.1:5444", config["S3Bucket"] ?? "croppro-files");
            Back.Hub = app.Services.GetRequiredService<IHubContext<MainHub>>();
            Back.LoginHub = app.Services.GetRequiredService<IHubContext<LoginHub>>();
            Back.BaseUrl = config["PublicAddress"] ?? "https://localhost:" + port;

            // The main hub, negotiate included, answers only a valid token; a refused start is
            // what the app's connection reports as a failed sign-in.
            app.Use(async (c, next) =>
            {
                if (c.Request.Path.StartsWithSegments(MainHubPath) && Accounts.UserByToken(Token(c)) == null)
                {
                    c.Response.StatusCode = StatusCodes.Status401Unauthorized;
                    return;
                }
                await next();
            });
            app.MapHub<LoginHub>("/hubs1/weltetoOAuthLoginHub");
            app.MapHub<MainHub>(MainHubPath);
            Accounts.Map(app);
            Sync.Map(app);
            FileSync.Map(app);
            Messaging.Map(app);
            Partners.Map(app);
            app.MapGet("/", () => "Server");
            app.Run();
        }
    }
}
