// Stand-in for the vendor's server (the Talvatro back end the app talks to). Not the vendor's code: a small
// ASP.NET Core app bound to loopback, its state in memory, seeded from data.json (users and passwords, customers,
// install jobs and addresses, units and their keys, tool bundles, door properties, presets, relations ...).
// It serves every endpoint the app calls; the external sign-in provider (/oauth), the new-job web page
// (/locksmith/index.html) and the online relay to units (/api/ep/...) are plain stand-ins. Start: dotnet run --project stubs/TalvatroServer -- --urls http://127.0.0.1:5055
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TalvatroServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var urls = "http://127.0.0.1:5055";
            var port = args.FirstOrDefault(a => a.All(char.IsDigit));
            if (port != null) { urls = "http://127.0.0.1:" + port; }
            var builder = WebApplication.CreateBuilder(args.Where(a => a != port).ToArray());
            if (builder.Configuration["urls"] == null || port != null) { builder.WebHost.UseUrls(urls); }
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            // The host's "Now listening on: <url>" line: start.sh takes an address once its own server says it listens there.
            builder.Logging.AddFilter("Microsoft.Hosting.Lifetime", LogLevel.Information);
            var app = builder.Build();
            var store = new Store(builder.Configuration["data"] ?? Path.Combine(AppContext.BaseDirectory, "data.json"));

            // One request at a time over the shared state; every answer carries the server time.
            var gate = new SemaphoreSlim(1);
            app.Use(async (context, next) =>
            {
                context.Response.Headers["X-Unix-Date"] = Store.Now.ToString();
                await gate.WaitAsync();
                try
                {
                    await next();
                }
                catch (Exception e) when (!context.Response.HasStarted)
                {
                    var error = e as ApiException ?? new ApiException(e is JsonException || e is FormatException ? 400 : 500,
                        e is JsonException || e is FormatException ? "invalid-parameter" : "server-error", e.Message);
                    context.Response.StatusCode = error.Status;
                    context.Response.ContentType = "application/json; charset=utf-8";
                    await context.Response.WriteAsync(JsonConvert.SerializeObject(new
                    {
                        errorToken = error.Token,
                        errorMessage = error.Message,
                        parameters = error.Parameters ?? new object[0]
                    }));
                }
                finally
                {
                    gate.Release();
                }
            });

            var endpoints = new Endpoints(app, store);
            endpoints.MapSession();
            endpoints.MapJobsAndUnits();
            endpoints.MapConversationsAndRelations();
            endpoints.MapDoorPropertiesAndLogs();
            endpoints.MapPrivate();
            endpoints.MapRelay();
            app.Run();
        }
    }

    // One request as the handlers see it: its session (private calls), raw body and route/query values.
    public class Req
    {
        public HttpContext C;
        public Session S;
        public byte[] Raw;

        public JToken Json => Raw.Length == 0 ? null : JToken.Parse(Encoding.UTF8.GetString(Raw));

        public int R(string name) => int.Parse((string)C.Request.RouteValues[name]);

        public string Q(string name) => C.Request.Query[name].FirstOrDefault();

        // Image uploads: the image's bytes as a JSON base64 string, as the app sends them.
        public byte[] Bytes => C.Request.ContentType?.StartsWith("application/json") == true ? (byte[])Json : throw Store.Invalid("image");
    }
}
