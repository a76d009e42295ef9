// Stand-in for the vendor's server (see Program.cs): the in-memory state, seeded from data.json, and the lookups
// the endpoints share (sessions, users, addresses, units, keys).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Newtonsoft.Json.Linq;

namespace TalvatroServer
{
    public class ApiException : Exception
    {
        public ApiException(int status, string token, string message, params object[] parameters) : base(message)
        {
            Status = status;
            Token = token;
            Parameters = parameters;
        }

        public int Status { get; }
        public string Token { get; }
        public object[] Parameters { get; }
    }

    public class Session
    {
        public string Token;
        public int UserId;
        public int CustomerId;
        public string BluetoothAddress;
        public long LastUsed;
        public bool RefreshKeys;
        public bool Replaced;
    }

    // A pretoken waiting for an SMS code: prelogin, registration and password reminder.
    public class Pending
    {
        public string Code;
        public string Mobile;
        public int? UserId;
        public int? CustomerId;
        public bool Confirmed;
    }

    public class Store
    {
        static readonly string[] LockableTypes = { "LOCK", "LOCKABLE_MOTORLOCK", "MOTORLOCK_BLE", "MOTORLOCK_V2_BLE", "KEYBOX_MOTORIZED_V2" };
        static readonly int[] ReadCommands = { 10, 11, 12, 17, 25 };

        public readonly JObject Data;
        public readonly Dictionary<string, Session> Sessions = new Dictionary<string, Session>();
        public readonly Dictionary<string, Pending> Pretokens = new Dictionary<string, Pending>();
        public readonly Dictionary<string, int> EpTokens = new Dictionary<string, int>();
        public readonly Dictionary<string, byte[]> Images = new Dictionary<string, byte[]>();
        public readonly JArray AccessLogs = new JArray();
        int _nextId = 10000;

        public Store(string dataFile)
        {
            Data = JObject.Parse(File.ReadAllText(dataFile));
        }

        public static long Now => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

        public int NextId() => ++_nextId;

        public JArray A(string name) => (JArray)(Data[name] ?? (Data[name] = new JArray()));

        public static JObject ById(JArray list, int id) =>
            list.Cast<JObject>().FirstOrDefault(o => (int?)o["id"] == id);

        public static string NewToken() => Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();

        public static string NewCode() => RandomNumberGenerator.GetInt32(100000, 1000000).ToString();

        public static ApiException Invalid(string what) => new ApiException(400, "invalid-parameter", "Invalid parameter: " + what, what);

        // Sessions ------------------------------------------------------------------------------------------------

        public Session Open(JObject user, int customerId, string bluetoothAddress)
        {
            // One phone per user: sessions of the same user on another phone are told to log out.
            foreach (var other in Sessions.Values.Where(s => s.UserId == (int)user["id"] && !string.IsNullOrEmpty(bluetoothAddress)
                                                          && !string.IsNullOrEmpty(s.BluetoothAddress) && s.BluetoothAddress != bluetoothAddress))
            {
                other.Replaced = true;
            }
            var session = new Session { Token = NewToken(), UserId = (int)user["id"], CustomerId = customerId, BluetoothAddress = bluetoothAddress, LastUsed = Now };
            Sessions[session.Token] = session;
            return session;
        }

        // A session replaced on another phone may still log out.
        public Session Check(string token, bool loggingOut)
        {
            if (string.IsNullOrEmpty(token) || !Sessions.TryGetValue(token, out var session)
                || session.LastUsed + (long)Data["sessionLifetime"] * 60000 < Now)
            {
                if (token != null) { Sessions.Remove(token); }
                throw new ApiException(401, "session-expired", "The session has expired");
            }
            if (session.Replaced && !loggingOut)
            {
                throw new ApiException(401, "logout-now", "The user has signed in on another phone");
            }
            session.LastUsed = Now;
            return session;
        }

        // Tells every session of the users of a job that their keys changed.
        public void KeysChanged(JObject job)
        {
            var userIds = job["userIds"].Values<int>().ToList();
            foreach (var s in Sessions.Values.Where(s => userIds.Contains(s.UserId))) { s.RefreshKeys = true; }
        }

        // Users and customers ---------------------------------------------------------------------------------------

        public JObject User(int id) => ById(A("users"), id);

        public JObject FindLogin(string login, string password, int? customerId)
        {
            var user = A("users").Cast<JObject>().FirstOrDefault(u => string.Equals((string)u["login"], login, StringComparison.OrdinalIgnoreCase));
            if (user == null || (string)user["password"] != password || string.IsNullOrEmpty(password)
                || (customerId > 0 && !user["customerIds"].Values<int>().Contains(customerId.Value)))
            {
                throw new ApiException(401, "login-invalid-credentials", "Wrong user name or password");
            }
            return user;
        }

        public JObject Customer(int id) => (JObject)ById(A("customers"), id)?.DeepClone();

        public JObject PublicUser(JObject user)
        {
            var result = (JObject)user.DeepClone();
            result.Remove("password");
            result.Remove("customerIds");
            result.Remove("permissions");
            result["customer"] = Customer(user["customerIds"].Values<int>().FirstOrDefault());
            result["doorNotifications"] = result["doorNotifications"] ?? new JArray();
            return result;
        }

        public JObject LoginConfig(Session session)
        {
            var user = User(session.UserId);
            return new JObject
            {
                ["user"] = PublicUser(user),
                ["securityConfig"] = new JObject
                {
                    ["roles"] = user["roles"].DeepClone(),
                    ["permissions"] = user["permissions"]?.DeepClone() ?? new JArray(),
                    ["sessionLifetime"] = Data["sessionLifetime"],
                    ["usePersistentSession"] = true,
                    ["customer"] = Customer(session.CustomerId),
                    ["customerChoice"] = user["customerIds"].Count() > 1
                },
                ["mobileConfig"] = Data["mobileConfig"].DeepClone()
            };
        }

        // Addresses, units and jobs ----------------------------------------------------------------------------------

        public JObject Unit(int? id) => id == null ? null : ById(A("units"), id.Value);

        public JObject UnitByBt(string bt) =>
            A("units").Cast<JObject>().FirstOrDefault(u => string.Equals((string)u["bluetoothAddress"], bt, StringComparison.OrdinalIgnoreCase));

        public JObject PublicUnit(JObject unit) => unit == null ? null : new JObject
        {
            ["id"] = unit["id"],
            ["bluetoothAddress"] = unit["bluetoothAddress"],
            ["type"] = unit["unitType"],
            ["softwareVersion"] = unit["softwareVersion"],
            ["txSignalStrengthConfig"] = Data["txSignalStrengthConfig"].DeepClone()
        };

        public JObject RawAddress(int id) => ById(A("addresses"), id) ?? throw Invalid("address " + id);

        public JObject PublicAddress(JObject address)
        {
            var result = (JObject)address.DeepClone();
            result.Remove("unitId");
            result.Remove("doorProperties");
            result["unit"] = PublicUnit(Unit((int?)address["unitId"]));
            return result;
        }

        public IEnumerable<JObject> JobsOf(Session session) =>
            A("jobs").Cast<JObject>().Where(j => j["userIds"].Values<int>().Contains(session.UserId));

        public (JObject job, JObject jobAddress) JobAddress(Session session, int id)
        {
            foreach (var job in JobsOf(session))
            {
                var ja = ById((JArray)job["addresses"], id);
                if (ja != null) { return (job, ja); }
            }
            throw Invalid("installJobAddressId " + id);
        }

        public JObject PublicJobAddress(JObject job, JObject ja)
        {
            var result = (JObject)ja.DeepClone();
            result.Remove("addressId");
            result["job"] = new JObject { ["id"] = job["id"], ["name"] = job["name"] };
            result["address"] = PublicAddress(RawAddress((int)ja["addressId"]));
            result["linkedAddresses"] = new JArray(Linked((int)ja["addressId"]).Select(a => PublicAddress(RawAddress(a))));
            return result;
        }

        public JObject PublicJob(JObject job, bool withAddresses)
        {
            var addresses = ((JArray)job["addresses"]).Cast<JObject>().ToList();
            var result = (JObject)job.DeepClone();
            result.Remove("userIds");
            result["addressesCount"] = addresses.Count;
            result["newAddressesCount"] = addresses.Count(a => (string)a["status"] == "NEW");
            result["completedAddressesCount"] = addresses.Count(a => (string)a["status"] == "COMPLETED");
            result["cancelledAddressesCount"] = addresses.Count(a => (string)a["status"] == "CANCELLED");
            result["addresses"] = withAddresses ? new JArray(addresses.Select(a => PublicJobAddress(job, a))) : null;
            return result;
        }

        public IEnumerable<int> Linked(int addressId) =>
            A("relations").Cast<JObject>()
                .Where(r => (int)r["parentId"] == addressId || (int)r["childId"] == addressId)
                .Select(r => (int)r["parentId"] == addressId ? (int)r["childId"] : (int)r["parentId"]);

        // Keys ------------------------------------------------------------------------------------------------------

        // Open (and lock for lockable units) plus the status reads, valid for keyValidityMinutes around now.
        public JObject Key(JObject unit, JObject address)
        {
            var now = Now;
            var to = now + (long)Data["keyValidityMinutes"] * 60000;
            var types = new List<int> { 1 };
            if (LockableTypes.Contains((string)unit["unitType"])) { types.Add(2); }
            types.AddRange(ReadCommands);
            return new JObject
            {
                ["bluetoothAddress"] = unit["bluetoothAddress"],
                ["authenticationKey"] = unit["authenticationKey"],
                ["keyDeriveKey"] = unit["keyDeriveKey"],
                ["commands"] = new JArray(types.Select(t => new JObject
                {
                    ["type"] = t, ["value"] = null, ["validFrom"] = now - 60000, ["validTo"] = to, ["encryptValidPeriod"] = ValidPeriod(unit, now - 60000, to),
                    ["beforeDoorOpenDelay"] = 0, ["doorOpenTime"] = 5, ["pincode"] = unit["pincode"]
                })),
                ["hardwareVersion"] = unit["hardwareVersion"],
                ["unitType"] = unit["unitType"],
                ["btMode"] = unit["btMode"],
                ["doorOpenRepetitionDelay"] = 3000,
                ["leConnectionRetryTimes"] = 3,
                ["leConnectionRetryTimeout"] = 2000,
                ["leWriteBufferSize"] = 0,
                ["leAdvertisingPeriod"] = 1000,
                ["classicScanTimeout"] = 5000,
                ["softwareVersion"] = unit["softwareVersion"],
                ["firmwareUpdateAvailable"] = Firmware(unit) != null,
                ["address"] = address == null ? null : PublicAddress(address),
                ["addresses"] = address == null ? new JArray() : new JArray(PublicAddress(address)),
                ["doorProperties"] = address?["doorProperties"] ?? 0
            };
        }

        // The validity period as the unit takes it: from and to (Unix seconds) encrypted with the unit's key derive key.
        static string ValidPeriod(JObject unit, long from, long to)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = Convert.FromBase64String((string)unit["keyDeriveKey"]);
                var block = BitConverter.GetBytes(from / 1000).Concat(BitConverter.GetBytes(to / 1000)).ToArray();
                return Convert.ToBase64String(aes.EncryptEcb(block, PaddingMode.None));
            }
        }

        public JObject KeyFor(string bt)
        {
            var unit = UnitByBt(bt) ?? throw Invalid("bluetoothAddress " + bt);
            return Key(unit, A("addresses").Cast<JObject>().FirstOrDefault(a => (int?)a["unitId"] == (int)unit["id"]));
        }

        // Keys of a user: the units at the addresses of the user's jobs and the private keys.
        public JArray KeysOf(Session session)
        {
            var addressIds = JobsOf(session).SelectMany(j => j["addresses"].Select(a => (int)a["addressId"]))
                .Concat(A("privateKeys").Where(k => (int)k["userId"] == session.UserId).Select(k => (int)k["addressId"]))
                .Distinct();
            return new JArray(addressIds.Select(RawAddress)
                .Where(a => Unit((int?)a["unitId"]) != null)
                .Select(a => Key(Unit((int?)a["unitId"]), a)));
        }

        // Firmware newer than the unit's software, if any ("4.70" is version 470).
        public JObject Firmware(JObject unit)
        {
            var parts = ((string)unit["softwareVersion"]).Split('.');
            var current = int.Parse(parts[0]) * 100 + int.Parse(parts[1]);
            return A("firmware").Cast<JObject>().Where(f => (string)f["unitType"] == (string)unit["unitType"] && (int)f["version"] > current)
                .OrderByDescending(f => (int)f["version"]).FirstOrDefault();
        }
    }
}
