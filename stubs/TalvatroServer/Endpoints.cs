// Stand-in for the vendor's server (see Program.cs): the endpoints, grouped as the app's services call them.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TalvatroServer
{
    public class Endpoints
    {
        readonly WebApplication _app;
        readonly Store _s;

        public Endpoints(WebApplication app, Store store)
        {
            _app = app;
            _s = store;
        }

        static readonly JObject Ok = new JObject();

        // A 1x1 white PNG.
        const string BlankImage = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAAAAAA6fptVAAAACklEQVR4nGP4DwABAQEAsTj2FAAAAABJRU5ErkJggg==";

        // A call with ?token= checked against the open sessions.
        void Private(string method, string path, Func<Req, object> handler) => Map(method, path, true, handler);

        void Public(string method, string path, Func<Req, object> handler) => Map(method, path, false, handler);

        void Map(string method, string path, bool withToken, Func<Req, object> handler)
        {
            _app.MapMethods("/api" + path, new[] { method }, async (HttpContext c) =>
            {
                var req = new Req { C = c };
                if (withToken) { req.S = _s.Check(req.Q("token"), path == "/logout"); }
                if (withToken && req.S.RefreshKeys && path != "/units/keys")
                {
                    // The keys of this user changed: say so once; the app reloads them and repeats the call.
                    req.S.RefreshKeys = false;
                    throw new ApiException(409, "refresh-keys", "The keys have changed");
                }
                using (var buffer = new MemoryStream())
                {
                    await c.Request.Body.CopyToAsync(buffer);
                    req.Raw = buffer.ToArray();
                }
                var result = handler(req);
                return result as IResult
                       ?? (result is byte[] bytes ? Results.Bytes(bytes, "image/png")
                           : Results.Text(JsonConvert.SerializeObject(result), "application/json"));
            });
        }

        // The id of a nested object (e.g. "customer": {"id": 1}); null when absent.
        static int? Id(JToken token, string name) =>
            (int?)((token as JObject)?.GetValue(name, StringComparison.OrdinalIgnoreCase) as JObject)?.GetValue("id", StringComparison.OrdinalIgnoreCase);

        static string Str(JToken token, params string[] names) =>
            names.Select(n => (string)(token as JObject)?.GetValue(n, StringComparison.OrdinalIgnoreCase)).FirstOrDefault(v => v != null);

        Pending Pretoken(string pretoken) =>
            pretoken != null && _s.Pretokens.TryGetValue(pretoken, out var pending) ? pending
                : throw new ApiException(401, "session-expired", "Unknown pretoken");

        // Stands for the SMS the vendor sends: the code is written to the console.
        string SendCode(Pending pending)
        {
            var pretoken = Store.NewToken();
            pending.Code = Store.NewCode();
            _s.Pretokens[pretoken] = pending;
            Console.WriteLine($"SMS to {pending.Mobile}: code {pending.Code}");
            return pretoken;
        }

        JObject LoginAnswer(Session session)
        {
            var answer = _s.LoginConfig(session);
            answer["token"] = session.Token;
            answer["message"] = null;
            answer["latestVersion"] = _s.Data["latestVersion"];
            answer["updateUrl"] = _s.Data["updateURL"];
            return answer;
        }

        int FirstCustomer(JObject user) => user["customerIds"].Values<int>().FirstOrDefault();

        public void MapSession()
        {
            Public("POST", "/login", r =>
            {
                var body = r.Json;
                JObject user;
                int? chosen = null;
                var pretoken = Str(body, "pretoken");
                if (pretoken != null)
                {
                    // An unknown or already used pretoken is a refused login.
                    var pending = _s.Pretokens.TryGetValue(pretoken, out var p) ? p
                        : throw new ApiException(401, "login-invalid-credentials", "Unknown pretoken");
                    if (pending.UserId == null || pending.Code != Str(body, "code"))
                    {
                        throw new ApiException(400, "invalid-code", "Wrong confirmation code");
                    }
                    _s.Pretokens.Remove(pretoken);
                    user = _s.User(pending.UserId.Value);
                    chosen = pending.CustomerId;
                }
                else
                {
                    user = _s.FindLogin(Str(body, "userName", "login"), Str(body, "password"), Id(body, "customer"));
                }
                var customerId = (Id(body, "customer") ?? chosen) is int c && c > 0 ? c : FirstCustomer(user);
                return LoginAnswer(_s.Open(user, customerId, Str(body, "bluetoothAddress")));
            });
            Private("POST", "/relogin", r =>
            {
                _s.Sessions.Remove(r.S.Token);
                return LoginAnswer(_s.Open(_s.User(r.S.UserId), r.S.CustomerId, Str(r.Json, "bluetoothAddress") ?? r.S.BluetoothAddress));
            });
            Public("POST", "/prelogin", r =>
            {
                var body = r.Json;
                var customerId = int.TryParse(Str(body, "custommerId", "customerId"), out var cid) ? cid : (int?)null;
                var user = _s.FindLogin(Str(body, "login", "userName"), Str(body, "password"), customerId);
                return new JObject { ["pretoken"] = SendCode(new Pending { Mobile = (string)user["mobile"], UserId = (int)user["id"], CustomerId = customerId }) };
            });
            Private("POST", "/changeCustomer/{id}", r =>
            {
                if (!_s.User(r.S.UserId)["customerIds"].Values<int>().Contains(r.R("id"))) { throw Store.Invalid("customer"); }
                r.S.CustomerId = r.R("id");
                return _s.LoginConfig(r.S);
            });
            Private("GET", "/customers/search/by/permission/{permission}", r =>
                _s.User(r.S.UserId)["customerIds"].Values<int>().Select(_s.Customer).ToArray());
            Private("GET", "/logout", r =>
            {
                _s.Sessions.Remove(r.S.Token);
                return Ok;
            });
            Public("GET", "/oauth/providers", r => _s.A("authProviders").Cast<JObject>()
                .Where(p => r.Q("customerId") == null || p["customerIds"] == null || p["customerIds"].Values<string>().Contains(r.Q("customerId")))
                .Select(p => new JObject(p.Properties().Where(x => x.Name != "userId" && x.Name != "customerIds"))).ToArray());
            Private("POST", "/changePassword", r =>
            {
                var user = _s.User(r.S.UserId);
                var old = Str(r.Json, "oldPassword");
                if (old != null && old != (string)user["password"]) { throw new ApiException(400, "login-invalid-credentials", "Wrong password"); }
                user["password"] = Str(r.Json, "newPassword") ?? throw new ApiException(400, "missing-parameter", "newPassword", "newPassword");
                return Ok;
            });
            Private("POST", "/users/profile", r =>
            {
                var user = _s.User(r.S.UserId);
                foreach (var name in new[] { "firstName", "lastName", "mobile" }) { if (Str(r.Json, name) != null) { user[name] = Str(r.Json, name); } }
                return Ok;
            });

            // Registration of a private user: mobile, SMS code, password, own customer.
            Public("POST", "/private/user/register", r =>
                new JObject { ["pretoken"] = SendCode(new Pending { Mobile = Str(r.Json, "mobile") }), ["codeSent"] = true });
            Public("POST", "/private/confirm/code", r =>
            {
                var pending = Pretoken(r.Q("token"));
                if (pending.Code != (string)r.Json) { throw new ApiException(400, "invalid-code", "Wrong confirmation code"); }
                var user = new JObject
                {
                    ["id"] = _s.NextId(), ["login"] = pending.Mobile, ["password"] = null, ["mobile"] = pending.Mobile,
                    ["customerIds"] = new JArray(), ["roles"] = new JArray()
                };
                _s.A("users").Add(user);
                _s.Pretokens.Remove(r.Q("token"));
                // The pretoken now stands for the new user's session.
                _s.Sessions[r.Q("token")] = new Session { Token = r.Q("token"), UserId = (int)user["id"], LastUsed = Store.Now };
                return _s.PublicUser(user);
            });
            Public("POST", "/private/confirm/request", r =>
            {
                var pending = Pretoken(r.Q("token"));
                pending.Code = Store.NewCode();
                // As in SendCode, the new code only goes to the console, in place of the vendor's
                // SMS; the pretoken stays the same.
                Console.WriteLine($"SMS to {pending.Mobile}: code {pending.Code}");
                return Ok;
            });
            Private("POST", "/private/confirm/password", r =>
            {
                var user = _s.User(r.S.UserId);
                user["password"] = (string)r.Json;
                return _s.PublicUser(user);
            });
            Private("POST", "/private/customer/register", r =>
            {
                var user = _s.User(r.S.UserId);
                // The profile posted: the user's names and, if given, the customer's name.
                var profile = r.Json["user"] as JObject;
                foreach (var name in new[] { "firstName", "lastName" }) { if (Str(profile, name) != null) { user[name] = Str(profile, name); } }
                var customer = new JObject { ["id"] = _s.NextId(), ["name"] = Str(profile?["customer"], "name") ?? $"{user["firstName"]} {user["lastName"]}".Trim(), ["type"] = "PRIVATE" };
                _s.A("customers").Add(customer);
                ((JArray)user["customerIds"]).Add(customer["id"]);
                ((JArray)user["roles"]).Add(new JObject { ["id"] = 2, ["name"] = "PRIVATE_ADMIN" });
                r.S.CustomerId = (int)customer["id"];
                return customer;
            });

            // Password reminder: mobile, SMS code (and the user when several share the mobile), new password.
            Public("POST", "/remind", r =>
            {
                var mobile = Str(r.Json, "mobile");
                if (!_s.A("users").Any(u => (string)u["mobile"] == mobile)) { throw Store.Invalid("mobile"); }
                return new JObject { ["pretoken"] = SendCode(new Pending { Mobile = mobile }) };
            });
            Public("POST", "/remind/confirm", r =>
            {
                var pending = Pretoken(Str(r.Json, "pretoken"));
                if (pending.Code != Str(r.Json, "code")) { throw new ApiException(400, "invalid-code", "Wrong confirmation code"); }
                var users = _s.A("users").Cast<JObject>().Where(u => (string)u["mobile"] == pending.Mobile).ToList();
                var chosen = Id(r.Json, "user");
                if (chosen != null) { users = users.Where(u => (int)u["id"] == chosen).ToList(); }
                if (users.Count > 1)
                {
                    throw new ApiException(409, "multiple-user-account", "Several users have this mobile number",
                        new JArray(users.Select(_s.PublicUser)));
                }
                pending.UserId = (int?)users.FirstOrDefault()?["id"] ?? throw Store.Invalid("user");
                pending.Confirmed = true;
                return Ok;
            });
            Public("POST", "/remind/change", r =>
            {
                var pending = Pretoken(Str(r.Json, "pretoken") ?? r.Q("token"));
                if (!pending.Confirmed) { throw new ApiException(400, "invalid-code", "The code is not confirmed"); }
                _s.User(pending.UserId.Value)["password"] = Str(r.Json, "password");
                _s.Pretokens.Remove(Str(r.Json, "pretoken") ?? r.Q("token"));
                return Ok;
            });

            // External sign-in provider: a stand-in that signs in the provider's user and redirects with a token the
            // app then logs in with (a pretoken needing no code).
            _app.MapGet("/oauth", (HttpContext c) =>
            {
                var redirect = (string)c.Request.Query["redirect_uri"];
                var provider = _s.A("authProviders").Cast<JObject>().FirstOrDefault(p => (string)p["name"] == (string)c.Request.Query["provider"]);
                if (provider?["userId"] == null)
                {
                    return Results.Redirect(redirect + "?error=invalid_request&error_description=Unknown%20provider&error_token=invalid-parameter");
                }
                var token = Store.NewToken();
                _s.Pretokens[token] = new Pending { UserId = (int)provider["userId"] };
                return Results.Redirect(redirect + "?access_token=" + token);
            });
            _app.MapGet("/external_auth", () => Results.Text("Signed in."));
        }

        public void MapJobsAndUnits()
        {
            // The vendor's new-job web page, which the app opens with the session token: a plain stand-in page for a
            // live session; other tokens are refused.
            _app.MapGet("/locksmith/index.html", (HttpContext c) =>
            {
                _s.Check(c.Request.Query["token"], false);
                return Results.Content("<!DOCTYPE html>\n<!-- Stand-in for the vendor's new-job web page: a plain page, it creates no job. -->\n"
                    + "<html><head><title>New install job</title></head><body><h1>New install job</h1></body></html>\n", "text/html");
            });
            Private("GET", "/units/keys", r =>
            {
                r.S.RefreshKeys = false;
                return new JObject { ["leScanInterval"] = _s.Data["leScanInterval"], ["keys"] = _s.KeysOf(r.S) };
            });
            Private("GET", "/locksmith/installjobs", r => _s.JobsOf(r.S).Select(j => _s.PublicJob(j, false)).ToArray());
            Private("GET", "/locksmith/installjobs/{jobId}", r =>
                _s.PublicJob(_s.JobsOf(r.S).FirstOrDefault(j => (int)j["id"] == r.R("jobId")) ?? throw Store.Invalid("jobId"), true));
            Private("GET", "/locksmith/installjobaddress/{id}", r =>
            {
                var (job, ja) = _s.JobAddress(r.S, r.R("id"));
                return _s.PublicJobAddress(job, ja);
            });
            Private("POST", "/locksmith/installjobaddress/{id}/complete", r =>
            {
                var (job, ja) = _s.JobAddress(r.S, r.R("id"));
                var address = _s.RawAddress((int)ja["addressId"]);
                var unit = _s.UnitByBt(r.Q("bluetoothAddress"));
                switch ((string)ja["type"])
                {
                    case "MOUNT":
                        address["unitId"] = (unit ?? throw Store.Invalid("bluetoothAddress"))["id"];
                        break;
                    case "MAINTAIN":
                        // A replaced unit takes the old one's place.
                        if (unit != null) { address["unitId"] = unit["id"]; }
                        break;
                    case "UNMOUNT":
                        address["unitId"] = null;
                        break;
                    case "REPLACE_BATTERY":
                        if (unit != null && int.TryParse(r.Q("batteryVoltage"), out var voltage)) { unit["batteryVoltage"] = voltage; }
                        break;
                }
                return SetStatus(job, ja, "COMPLETED");
            });
            Private("POST", "/locksmith/installjobaddress/{id}/cancel", r =>
            {
                var (job, ja) = _s.JobAddress(r.S, r.R("id"));
                var text = (string)r.Json;
                if (!string.IsNullOrEmpty(text)) { AddComment(r.S, (int)ja["id"], new JObject { ["message"] = text }); }
                return SetStatus(job, ja, "CANCELLED");
            });
            Private("POST", "/locksmith/installjobaddress/{id}/reset", r =>
            {
                var (job, ja) = _s.JobAddress(r.S, r.R("id"));
                return SetStatus(job, ja, "NEW");
            });
            Private("GET", "/locksmith/installjobaddress/{id}/key", r =>
            {
                var (_, ja) = _s.JobAddress(r.S, r.R("id"));
                return _s.Key(_s.UnitByBt(r.Q("bluetoothAddress")) ?? throw Store.Invalid("bluetoothAddress"), _s.RawAddress((int)ja["addressId"]));
            });
            Private("GET", "/locksmith/key/detached", r => _s.KeyFor(r.Q("bluetoothAddress")));
            Private("GET", "/locksmith/installjobaddress/{id}/linkedkey", r =>
            {
                var (_, ja) = _s.JobAddress(r.S, r.R("id"));
                var linkedId = int.Parse(r.Q("addressId"));
                if (!_s.Linked((int)ja["addressId"]).Contains(linkedId)) { throw Store.Invalid("addressId"); }
                var address = _s.RawAddress(linkedId);
                return _s.Key(_s.Unit((int?)address["unitId"]) ?? throw Store.Invalid("addressId"), address);
            });
            Private("GET", "/locksmith/unitsettingspresets/{unitId}", r => _s.A("unitSettingsPresets").Cast<JObject>()
                .Where(p => p["unitIds"].Values<int>().Contains(r.R("unitId")))
                .Select(p => new JObject(p.Properties().Where(x => x.Name != "unitIds"))).ToArray());
            // For a mount at a job address, a unit mounted at another address comes back without its id (unavailable).
            Func<Req, bool, object> check = (r, mount) =>
            {
                var addressId = r.Q("installJobAddressId") == null ? null : (int?)_s.JobAddress(r.S, int.Parse(r.Q("installJobAddressId"))).jobAddress["addressId"];
                return r.Json.Select(u => _s.UnitByBt((string)u["bluetoothAddress"])).Where(u => u != null)
                    .Select(u => mount && addressId != null && _s.A("addresses").Any(a => (int?)a["unitId"] == (int)u["id"] && (int)a["id"] != addressId)
                        ? new JObject { ["bluetoothAddress"] = u["bluetoothAddress"] } : _s.PublicUnit(u)).ToArray();
            };
            Private("POST", "/locksmith/unit/check", r => check(r, true));
            Private("POST", "/locksmith/unit/check/configure", r => check(r, false));
            Private("POST", "/private/unit/check", r => check(r, false));
            Private("POST", "/locksmith/unit/checkqrcode", r => _s.PublicUnit(
                _s.A("units").Cast<JObject>().FirstOrDefault(u => (string)u["qrCode"] == r.Q("qrCode")) ?? throw Store.Invalid("qrCode")));
            Private("GET", "/locksmith/toolbundleset", r => _s.Data["toolBundleSet"]);
            Private("GET", "/locksmith/firmware", r =>
            {
                var unit = _s.UnitByBt(r.Q("bluetoothAddress")) ?? throw Store.Invalid("bluetoothAddress");
                var firmware = _s.Firmware(unit) ?? (r.Q("force") == "true"
                    ? _s.A("firmware").Cast<JObject>().Where(f => (string)f["unitType"] == (string)unit["unitType"]).OrderByDescending(f => (int)f["version"]).FirstOrDefault()
                    : null) ?? throw new ApiException(409, "firmware-up-to-date", "The unit runs the newest firmware");
                var image = Convert.FromBase64String((string)firmware["image"]);
                // From here the server counts the unit as running the firmware it was given.
                unit["softwareVersion"] = $"{(int)firmware["version"] / 100}.{(int)firmware["version"] % 100:00}";
                return new JObject { ["version"] = firmware["version"], ["image"] = image, ["hash"] = SHA256.HashData(image) };
            });
        }

        JObject SetStatus(JObject job, JObject ja, string status)
        {
            ja["status"] = status;
            job["updatedDate"] = Store.Now;
            _s.KeysChanged(job);
            return _s.PublicJobAddress(job, ja);
        }

        JObject AddComment(Session session, int jobAddressId, JObject comment)
        {
            comment = (JObject)comment.DeepClone();
            comment["id"] = _s.NextId();
            comment["addressId"] = jobAddressId;
            comment["userId"] = session.UserId;
            comment["createdDate"] = Store.Now;
            _s.A("conversations").Add(comment);
            return PublicComment(comment);
        }

        JObject PublicComment(JObject comment)
        {
            var result = new JObject(comment.Properties().Where(p => p.Name != "addressId" && p.Name != "userId" && p.Name != "user"));
            result["user"] = _s.PublicUser(_s.User((int)comment["userId"]));
            return result;
        }

        public void MapConversationsAndRelations()
        {
            const string ja = "/locksmith/installjobaddress/{id}";
            Private("GET", ja + "/conversation", r =>
            {
                var id = (int)_s.JobAddress(r.S, r.R("id")).jobAddress["id"];
                return new JObject
                {
                    ["id"] = id,
                    ["comments"] = new JArray(_s.A("conversations").Cast<JObject>().Where(c => (int)c["addressId"] == id).Select(PublicComment))
                };
            });
            Private("POST", ja + "/comments/latest", r =>
            {
                var id = (int)_s.JobAddress(r.S, r.R("id")).jobAddress["id"];
                var comments = _s.A("conversations").Cast<JObject>().Where(c => (int)c["addressId"] == id).ToList();
                return r.Json.Values<string>()
                    .Select(type => comments.LastOrDefault(c => c["parameters"]?.Any(p => (string)p["type"] == type) == true))
                    .Where(c => c != null).Distinct().Select(PublicComment).ToArray();
            });
            Private("POST", ja + "/comment", r => AddComment(r.S, (int)_s.JobAddress(r.S, r.R("id")).jobAddress["id"], (JObject)r.Json));
            Private("PUT", "/conversations/comment", r =>
            {
                var comment = Store.ById(_s.A("conversations"), (int)r.Json["id"]) ?? throw Store.Invalid("id");
                comment["message"] = r.Json["message"];
                comment["parameters"] = r.Json["parameters"];
                comment["updatedDate"] = Store.Now;
                return PublicComment(comment);
            });
            // Thumbnails first (a new image in the conversation), then the full picture under the same image id.
            Private("POST", ja + "/image", r =>
            {
                var id = (int)_s.JobAddress(r.S, r.R("id")).jobAddress["id"];
                var image = new JObject { ["id"] = _s.NextId(), ["thumbnail"] = StoreImage(r.Bytes), ["content"] = null };
                AddComment(r.S, id, new JObject { ["message"] = null, ["parameters"] = new JArray(), ["images"] = new JArray(image) });
                return image;
            });
            Private("PUT", ja + "/image/{imageId}", r =>
            {
                var id = (int)_s.JobAddress(r.S, r.R("id")).jobAddress["id"];
                var image = _s.A("conversations").Where(c => (int)c["addressId"] == id && c["images"] != null)
                    .SelectMany(c => c["images"]).FirstOrDefault(i => (int)i["id"] == r.R("imageId")) ?? throw Store.Invalid("imageId");
                image["content"] = StoreImage(r.Bytes);
                return image;
            });
            Private("GET", "/conversation/image/{hash}", r =>
                _s.Images.TryGetValue((string)r.C.Request.RouteValues["hash"], out var image) ? image : throw Store.Invalid("hash"));

            Private("GET", ja + "/relations/tree/{addressId}", r =>
            {
                _s.JobAddress(r.S, r.R("id"));
                // Every relation reachable from the address.
                var seen = new System.Collections.Generic.HashSet<int> { r.R("addressId") };
                var found = new System.Collections.Generic.List<JObject>();
                for (var added = true; added;)
                {
                    var next = _s.A("relations").Cast<JObject>().Where(x => !found.Contains(x)
                        && (seen.Contains((int)x["parentId"]) || seen.Contains((int)x["childId"]))).ToList();
                    added = next.Count > 0;
                    found.AddRange(next);
                    next.ForEach(x => { seen.Add((int)x["parentId"]); seen.Add((int)x["childId"]); });
                }
                return found.Select(PublicRelation).ToArray();
            });
            Private("GET", ja + "/relations/candidates/{addressId}", r =>
            {
                _s.JobAddress(r.S, r.R("id"));
                var address = _s.RawAddress(r.R("addressId"));
                var linked = _s.Linked((int)address["id"]).ToList();
                return _s.A("addresses").Cast<JObject>()
                    .Where(a => (int)a["id"] != (int)address["id"] && !linked.Contains((int)a["id"]))
                    .OrderBy(a => (string)a["street"] == (string)address["street"] ? 0 : 1)
                    .Select(_s.PublicAddress).ToArray();
            });
            Private("POST", ja + "/relations/check", r =>
            {
                _s.JobAddress(r.S, r.R("id"));
                return r.Json.Select(CanRelate).ToArray();
            });
            Private("POST", ja + "/relations", r =>
            {
                _s.JobAddress(r.S, r.R("id"));
                return r.Json.Select(x =>
                {
                    if (!CanRelate(x)) { throw Store.Invalid("relation"); }
                    var relation = new JObject
                    {
                        ["id"] = _s.NextId(), ["parentId"] = x["parent"]["id"], ["childId"] = x["child"]["id"], ["type"] = x["type"]
                    };
                    _s.A("relations").Add(relation);
                    return PublicRelation(relation);
                }).ToArray();
            });
            Private("DELETE", ja + "/relations", r =>
            {
                _s.JobAddress(r.S, r.R("id"));
                foreach (var x in r.Json)
                {
                    _s.A("relations").Cast<JObject>().Where(y => (int)y["id"] == (int?)(x as JObject)?["id"]
                            || ((int)y["parentId"] == Id(x, "parent") && (int)y["childId"] == Id(x, "child")))
                        .ToList().ForEach(y => y.Remove());
                }
                return Ok;
            });
            Private("GET", "/autocomplete/search/locksmith", r => _s.A("autocomplete").Cast<JObject>()
                .Where(a => ((string)a["description"]).Contains(r.Q("q") ?? "", StringComparison.OrdinalIgnoreCase))
                .Select(a => new JObject { ["id"] = a["id"], ["description"] = a["description"] }).ToArray());
            Private("GET", "/autocomplete/addresses", r =>
                (_s.A("autocomplete").Cast<JObject>().FirstOrDefault(a => (string)a["id"] == r.Q("autocompleteId")) ?? throw Store.Invalid("autocompleteId"))
                ["addressIds"].Values<int>().Select(id => _s.PublicAddress(_s.RawAddress(id))).ToArray());
        }

        string StoreImage(byte[] image)
        {
            var hash = Convert.ToHexString(SHA256.HashData(image)).ToLowerInvariant();
            _s.Images[hash] = image;
            return hash;
        }

        bool CanRelate(JToken relation)
        {
            var parent = Id(relation, "parent");
            var child = Id(relation, "child");
            return parent != null && child != null && parent != child
                   && Store.ById(_s.A("addresses"), parent.Value) != null && Store.ById(_s.A("addresses"), child.Value) != null
                   && !_s.Linked(parent.Value).Contains(child.Value);
        }

        JObject PublicRelation(JObject relation) => new JObject
        {
            ["id"] = relation["id"],
            ["parent"] = _s.PublicAddress(_s.RawAddress((int)relation["parentId"])),
            ["child"] = _s.PublicAddress(_s.RawAddress((int)relation["childId"])),
            ["type"] = relation["type"]
        };

        public void MapDoorPropertiesAndLogs()
        {
            Private("GET", "/door/properties", r => _s.A("doorProperties").Cast<JObject>()
                .Select(p => new JObject(p.Properties().Where(x => x.Name != "image"))).ToArray());
            Private("GET", "/door/properties/image/{imageToken}", r =>
            {
                var property = _s.A("doorProperties").FirstOrDefault(p => (string)p["imageToken"] == (string)r.C.Request.RouteValues["imageToken"]);
                return Convert.FromBase64String((string)property?["image"] ?? throw Store.Invalid("imageToken"));
            });
            Private("GET", "/door/properties/customer/{customerId}", r => _s.A("customerDoorProperties")
                .Where(p => (int)p["customerId"] == r.R("customerId")).Select(p => new JObject { ["bit"] = p["bit"], ["canBeHidden"] = p["canBeHidden"] }).ToArray());
            Private("PUT", "/door/properties/customer/{customerId}", r =>
            {
                _s.A("customerDoorProperties").Where(p => (int)p["customerId"] == r.R("customerId")).ToList().ForEach(p => p.Remove());
                foreach (var p in r.Json) { _s.A("customerDoorProperties").Add(new JObject { ["customerId"] = r.R("customerId"), ["bit"] = p["bit"], ["canBeHidden"] = p["canBeHidden"] }); }
                return "ok";
            });
            Private("PUT", "/door/properties/user", r =>
            {
                var user = _s.User(r.S.UserId);
                var mine = (JArray)(user["doorProperties"] ?? (user["doorProperties"] = new JArray()));
                foreach (var p in r.Json)
                {
                    mine.Where(x => (long)x["bit"] == (long)p["bit"]).ToList().ForEach(x => x.Remove());
                    mine.Add(new JObject { ["bit"] = p["bit"], ["name"] = p["name"], ["value"] = p["value"], ["updatedDate"] = Store.Now });
                }
                return mine.Select(x =>
                {
                    var detail = _s.A("doorProperties").FirstOrDefault(d => (long)d["bit"] == (long)x["bit"]);
                    var result = (JObject)x.DeepClone();
                    foreach (var name in new[] { "priority", "canBeHidden", "actionTypes", "descriptionText", "buttonText", "imageToken" }) { result[name] = detail?[name]; }
                    return result;
                }).ToArray();
            });
            Private("PUT", "/door/properties", r =>
            {
                foreach (var p in r.Json)
                {
                    var property = _s.A("doorProperties").Cast<JObject>().FirstOrDefault(d => (int)d["bit"] == (int)p["bit"]) ?? throw Store.Invalid("bit");
                    foreach (var name in new[] { "name", "canBeHidden", "priority", "actionTypes" }) { property[name] = p[name]; }
                }
                return "ok";
            });
            Private("POST", "/door/properties/add", r =>
            {
                if (_s.A("doorProperties").Any(d => (int)d["bit"] == (int)r.Json["bit"])) { throw Store.Invalid("bit"); }
                var property = new JObject();
                foreach (var name in new[] { "bit", "name", "canBeHidden", "priority", "actionTypes" }) { property[name] = r.Json[name]; }
                // Each property has an image the app fetches at login: a new one gets a plain blank image.
                property["imageToken"] = Store.NewToken();
                property["image"] = BlankImage;
                _s.A("doorProperties").Add(property);
                return "ok";
            });
            Private("GET", "/door/properties/address/{addressId}", r => ((long)_s.RawAddress(r.R("addressId"))["doorProperties"]).ToString());
            Private("PUT", "/door/properties/address/{addressId}", r =>
            {
                _s.RawAddress(r.R("addressId"))["doorProperties"] = long.Parse(r.Q("value") ?? throw new ApiException(400, "missing-parameter", "value", "value"));
                return Ok;
            });

            Private("POST", "/users/accesslogs", r =>
            {
                foreach (var log in r.Json)
                {
                    var stored = (JObject)log.DeepClone();
                    stored["userId"] = r.S.UserId;
                    _s.AccessLogs.Add(stored);
                }
                return Ok;
            });
            Private("POST", "/units/lastaccesslogtimestamp", r =>
            {
                var bt = (string)r.Json;
                return _s.AccessLogs.Where(l => string.Equals((string)l["bluetoothAddress"], bt, StringComparison.OrdinalIgnoreCase))
                    .Select(l => (long)l["date"]).DefaultIfEmpty(0).Max().ToString();
            });
        }

        JObject PublicKey(JObject key) => new JObject
        {
            ["id"] = key["id"],
            ["customer"] = _s.Customer((int)key["customerId"]),
            ["user"] = _s.PublicUser(_s.User((int)key["userId"])),
            ["address"] = _s.PublicAddress(_s.RawAddress((int)key["addressId"]))
        };

        JObject AddKey(Session session, JToken key)
        {
            var stored = new JObject
            {
                ["id"] = _s.NextId(), ["userId"] = Id(key, "user") ?? throw Store.Invalid("user"), ["addressId"] = Id(key, "address") ?? throw Store.Invalid("address"), ["customerId"] = session.CustomerId
            };
            if (_s.User((int)stored["userId"]) == null) { throw Store.Invalid("user"); }
            _s.RawAddress((int)stored["addressId"]);
            _s.A("privateKeys").Add(stored);
            return PublicKey(stored);
        }

        public void MapPrivate()
        {
            Private("GET", "/private/users", r => _s.A("users").Cast<JObject>()
                .Where(u => u["customerIds"].Values<int>().Contains(r.S.CustomerId)).Select(_s.PublicUser).ToArray());
            Private("GET", "/private/keys", r => _s.A("privateKeys").Cast<JObject>()
                .Where(k => (int)k["customerId"] == r.S.CustomerId).Select(PublicKey).ToArray());
            Private("GET", "/private/addresses", r => _s.A("privateKeys").Where(k => (int)k["customerId"] == r.S.CustomerId)
                .Select(k => (int)k["addressId"]).Distinct().Select(id => _s.PublicAddress(_s.RawAddress(id))).ToArray());
            Private("POST", "/private/key", r => AddKey(r.S, r.Json));
            Private("POST", "/private/keys", r => r.Json.Select(k => AddKey(r.S, k)).ToArray());
            Private("DELETE", "/private/keys", r =>
            {
                foreach (var k in r.Json) { _s.A("privateKeys").Where(x => (int)x["id"] == (int)k["id"]).ToList().ForEach(x => x.Remove()); }
                return Ok;
            });
            Private("PUT", "/private/users/notification", r =>
            {
                var user = _s.User(Id(r.Json, "user") ?? 0) ?? throw Store.Invalid("user");
                var list = (JArray)(user["doorNotifications"] ?? (user["doorNotifications"] = new JArray()));
                list.Where(n => (int)n["notifier"]["id"] == r.S.UserId).ToList().ForEach(n => n.Remove());
                var notification = new JObject
                {
                    ["user"] = new JObject { ["id"] = user["id"], ["userId"] = user["id"] },
                    ["notifier"] = new JObject { ["id"] = r.S.UserId, ["userId"] = r.S.UserId },
                    ["enabled"] = r.Json["enabled"]
                };
                if ((bool)r.Json["enabled"]) { list.Add(notification); }
                return notification;
            });
            Func<Req, bool, object> admin = (r, on) =>
            {
                var roles = (JArray)(_s.User(r.R("id")) ?? throw Store.Invalid("id"))["roles"];
                roles.Where(x => (string)x["name"] == "PRIVATE_ADMIN").ToList().ForEach(x => x.Remove());
                if (on) { roles.Add(new JObject { ["id"] = 2, ["name"] = "PRIVATE_ADMIN" }); }
                return Ok;
            };
            Private("PUT", "/private/users/{id}/roles/admin", r => admin(r, true));
            Private("DELETE", "/private/users/{id}/roles/admin", r => admin(r, false));
            Private("PUT", "/private/users", r =>
            {
                var user = _s.User((int)r.Json["id"]) ?? throw Store.Invalid("id");
                user["firstName"] = r.Json["firstName"];
                user["lastName"] = r.Json["lastName"];
                return _s.PublicUser(user);
            });
            Private("POST", "/private/users", r =>
            {
                var user = new JObject
                {
                    ["id"] = _s.NextId(), ["login"] = r.Json["mobile"], ["password"] = null, ["mobile"] = r.Json["mobile"],
                    ["firstName"] = r.Json["firstName"], ["lastName"] = r.Json["lastName"], ["customerIds"] = new JArray(r.S.CustomerId), ["roles"] = new JArray()
                };
                _s.A("users").Add(user);
                return _s.PublicUser(user);
            });
            Private("DELETE", "/private/users/{id}", r =>
            {
                var user = _s.User(r.R("id")) ?? throw Store.Invalid("id");
                user["customerIds"].Where(c => (int)c == r.S.CustomerId).ToList().ForEach(c => c.Remove());
                _s.A("privateKeys").Where(k => (int)k["userId"] == r.R("id") && (int)k["customerId"] == r.S.CustomerId).ToList().ForEach(k => k.Remove());
                return Ok;
            });
            Private("POST", "/private/addresses/{id}/label", r =>
            {
                var address = _s.RawAddress(r.R("id"));
                address["name"] = (string)r.Json;
                return _s.PublicAddress(address);
            });
            Private("POST", "/private/unit/register", r =>
            {
                if (!_s.EpTokens.TryGetValue(Str(r.Json, "code") ?? "", out var unitId)) { throw new ApiException(400, "invalid-code", "Unknown code"); }
                var unit = _s.Unit(unitId);
                if (!string.Equals((string)unit["bluetoothAddress"], Str(r.Json, "bluetoothAddress"), StringComparison.OrdinalIgnoreCase)) { throw Store.Invalid("bluetoothAddress"); }
                var address = _s.A("addresses").Cast<JObject>().FirstOrDefault(a => (int?)a["unitId"] == unitId);
                if (address == null)
                {
                    address = new JObject { ["id"] = _s.NextId(), ["name"] = unit["qrCode"], ["shortName"] = unit["qrCode"], ["unitId"] = unitId, ["doorProperties"] = 0 };
                    _s.A("addresses").Add(address);
                }
                var customerId = Id(r.Json, "customer") ?? r.S.CustomerId;
                _s.A("privateKeys").Add(new JObject { ["id"] = _s.NextId(), ["userId"] = r.S.UserId, ["addressId"] = address["id"], ["customerId"] = customerId });
                r.S.RefreshKeys = true;
                return _s.PublicAddress(address);
            });
        }

        // The online relay to units: a stand-in. It names the unit and its key, sends no packet and closes.
        public void MapRelay()
        {
            Private("POST", "/ep/continue", r => new JObject { ["token"] = Str(r.Json, "token"), ["data"] = "", ["nextAction"] = 1 });
            Private("GET", "/ep/settings", r =>
                _s.EpTokens.TryGetValue(r.Q("epToken") ?? "", out var unitId) ? _s.Unit(unitId)["lockSettings"] : throw Store.Invalid("epToken"));
            Private("POST", "/ep/{**action}", r =>
            {
                var body = r.Json;
                var holder = body?["onlineCommand"] != null;
                var command = holder ? body["onlineCommand"] : body;
                var unit = _s.UnitByBt(Str(command, "unitBluetoothAddress"))
                           ?? _s.A("units").Cast<JObject>().FirstOrDefault(u => Str(command, "qrCode") != null && (string)u["qrCode"] == Str(command, "qrCode"))
                           ?? throw Store.Invalid("unitBluetoothAddress");
                if (holder) { unit["lockSettings"] = body["settings"]; }
                var token = Store.NewToken();
                _s.EpTokens[token] = (int)unit["id"];
                return new JObject { ["token"] = token, ["data"] = "", ["keyConfiguration"] = _s.KeyFor((string)unit["bluetoothAddress"]), ["nextAction"] = 1 };
            });
        }
    }
}
