// Stands in for the back end's message framing: how the app's REST client (CRDataContext.PostRequest and
// GetRequest) sends requests and reads answers. A wrapped request is {"jsondata": "<json>"}; a wrapped
// answer is the JSON text of a JSON string; a raw answer is plain text.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
    public static class Wire
    {
        public static async Task<string> BodyText(HttpContext c)
        {
            using (StreamReader reader = new StreamReader(c.Request.Body, Encoding.UTF8))
            {
                return await reader.ReadToEndAsync();
            }
        }

        /// <summary>
        /// Reads a plain or a wrapped request body; an empty body gives a new T.
        /// </summary>
        public static async Task<T> Body<T>(HttpContext c) where T : new()
        {
            string text = await BodyText(c);
            if (string.IsNullOrWhiteSpace(text))
            {
                return new T();
            }
            JToken token = JToken.Parse(text);
            if (token is JObject o && o.Count == 1 && o["jsondata"]?.Type == JTokenType.String)
            {
                text = (string)o["jsondata"];
            }
            return JsonConvert.DeserializeObject<T>(text) ?? new T();
        }

        public static Task Json(HttpContext c, object value)
        {
            c.Response.ContentType = "application/json";
            return c.Response.WriteAsync(JsonConvert.SerializeObject(value));
        }

        public static Task Wrapped(HttpContext c, object value)
        {
            c.Response.ContentType = "application/json";
            return c.Response.WriteAsync(JsonConvert.SerializeObject(JsonConvert.SerializeObject(value)));
        }

        public static Task Text(HttpContext c, string value)
        {
            c.Response.ContentType = "text/plain";
            return c.Response.WriteAsync(value);
        }

        public static Task Refuse(HttpContext c, int status = StatusCodes.Status401Unauthorized)
        {
            c.Response.StatusCode = status;
            return Task.CompletedTask;
        }

        public static string Q(HttpContext c, string name) => c.Request.Query[name].ToString();

        public static long QL(HttpContext c, string name) => long.TryParse(Q(c, name), NumberStyles.Any, CultureInfo.InvariantCulture, out long v) ? v : 0;

        public static Guid QG(HttpContext c, string name) => Guid.TryParse(Q(c, name), out Guid g) ? g : Guid.Empty;

        /// <summary>
        /// The app's client sends each route with one verb; both are taken so a GET/POST choice
        /// never decides an answer.
        /// </summary>
        public static void Route(this IEndpointRouteBuilder app, string path, RequestDelegate handler)
        {
            app.MapMethods(path, new[] { "GET", "POST" }, handler);
        }

        /// <summary>
        /// A route the app signs into with username and passwordhash in the query; the caller's
        /// stored user is handed on, and a failed check answers 401.
        /// </summary>
        public static void Signed(this IEndpointRouteBuilder app, string path, Func<HttpContext, Row, Task> handler)
        {
            app.Route(path, async c =>
            {
                Row user = Accounts.Authenticate(c);
                if (user == null)
                {
                    await Refuse(c);
                    return;
                }
                await handler(c, user);
            });
        }

        public static long Now => DateTime.UtcNow.Ticks;
    }
}
