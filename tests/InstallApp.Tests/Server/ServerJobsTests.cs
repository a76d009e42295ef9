/*
 * Checks the app's server-side behaviour after login: ending the session, loading and refreshing
 * keys, door property images, the access log upload, and expired or forced logouts. Each test
 * builds a fresh kernel from the shared ServerFixture. Services raise their events from background
 * work, so handlers complete TaskCompletionSource objects and Within bounds each wait, making a
 * missing event fail rather than hang. Some checks send raw requests through ITalvatroServer or a
 * plain HttpClient to see how the server treats the app's session.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using GalsaNix.Services.DoorProperties;
using GalsaNix.Services.Keys;
using GalsaNix.Services.Login;
using GalsaNix.Services.Server;
using GalsaNix.Services.ServerLogs;
using GalsaNix.Services.Session;
using GalsaNix.Services.Storage;
using Ninject;
using Xunit;
using static InstallApp.Tests.Server.ServerFixture;

namespace InstallApp.Tests.Server
{
    /// <summary>
    /// The server jobs of part 003 through its own services, as the Ninject modules join them, against the
    /// server replacement.
    /// </summary>
    public class ServerJobsTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// One fixture instance, and so one server, is shared by every test in the class.
        /// </summary>
        readonly ServerFixture server;
        static readonly CancellationToken None = CancellationToken.None;

        public ServerJobsTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>
        /// WaitAsync throws TimeoutException after 20 seconds; otherwise the result set by the
        /// handler is returned.
        /// </summary>
        static async Task<T> Within<T>(TaskCompletionSource<T> done) =>
            await done.Task.WaitAsync(TimeSpan.FromSeconds(20));

        [Fact]
        public async Task LogOut_DropsTheSessionOnBothSides()
        {
            var app = server.NewApp();
            await LogIn(app);
            var session = app.Get<ISessionManager>();
            // The token is kept so it can be put back after logout.
            var token = session.SessionToken;
            var loggedOut = new TaskCompletionSource<LogoutEventArgs>();
            // Subscribed before LogoutAsync so the event cannot be missed; TrySetResult ignores
            // any later raise.
            app.Get<ILoginService>().LoggedOut += (s, e) => loggedOut.TrySetResult(e);

            await app.Get<ILoginService>().LogoutAsync(None);
            // A logout the user asked for is not excused.
            Assert.False((await Within(loggedOut)).ShouldExcuse);
            Assert.False(session.IsSessionAlive);

            // Putting the old token back locally shows that the server itself dropped the session:
            // the request fails with SessionExpired.
            session.SessionToken = token;
            var error = await Assert.ThrowsAsync<ServerException>(() => app.Get<ITalvatroServer>().GetAsync<object>("/locksmith/installjobs", None));
            Assert.Equal(ServerExceptionType.SessionExpired, error.ExceptionType);
        }

        [Fact]
        public async Task Keys_ComeAfterLogin_AndAreReloadedWhenTheServerSaysRefresh()
        {
            var app = server.NewApp();
            var updates = 0;
            var first = new TaskCompletionSource<bool>();
            var second = new TaskCompletionSource<bool>();
            // The first raise completes first and any later raise completes second; TrySetResult
            // keeps repeated raises from throwing.
            app.Get<IKeysService>().KeysUpdated += (s, ok) => (++updates == 1 ? first : second).TrySetResult(ok);
            await LogIn(app);

            Assert.True(await Within(first));
            var keys = app.Get<IKeysService>().Keys.ToList();
            var motorlock = keys.Single(k => k.StringBluetoothAddress == "D0A1B2C3D4E5");
            Assert.True(motorlock.IsOpenable && motorlock.IsLockable);
            // Protocols are checked per unit address: the motorlock uses Akep and the other unit
            // uses Decep.
            Assert.Equal(ProtocolType.Akep, motorlock.Protocol);
            Assert.Equal(ProtocolType.Decep, keys.Single(k => k.StringBluetoothAddress == "D0A1B2C3D4E7").Protocol);
            Assert.Contains(motorlock, app.Get<IKeysService>().CurrentlyValidKeys);

            // Completing an address changes the user's keys: the next call meets refresh-keys, repeats, and the keys reload.
            var talvatroServer = app.Get<ITalvatroServer>();
            // Completes install job address 401 with a null body; the response is not used.
            await talvatroServer.PostAsync<object, object>("/locksmith/installjobaddress/401/complete?bluetoothAddress=D0A1B2C3D4E6&batteryVoltage=3000", null, None);
            Assert.NotNull(await talvatroServer.GetAsync<object>("/locksmith/installjobaddress/401", None));
            // The second KeysUpdated raise comes from the reload.
            Assert.True(await Within(second));
        }

        [Fact]
        public async Task DoorProperties_AreLoadedWithTheirImagesAfterLogin()
        {
            var images = new ConcurrentDictionary<string, byte[]>();
            var app = server.NewApp(savedImages: images);
            var doorProperties = app.Get<IDoorPropertiesService>();
            await LogIn(app);

            // Polls up to about 20 seconds until two images are saved.
            for (var i = 0; i < 200 && images.Count < 2; i++) { await Task.Delay(100); }
            // Keys are sorted because images may be saved in any order.
            Assert.Equal(new[] { "img-pull", "img-push" }, images.Keys.OrderBy(k => k));
            Assert.Equal(0x89, images["img-push"][0]);
            Assert.Equal(new[] { "PUSH_DOOR", "Pull" }, doorProperties.DoorProperties.Select(p => p.DisplayName));
            // Address 203 reads back as the string "2".
            Assert.Equal("2", await doorProperties.GetAddressDoorProperty(203, None));
        }

        [Fact]
        public async Task AccessLogs_AreQueuedInTheDatabase_ThenUploaded()
        {
            var app = server.NewApp();
            var logs = app.Get<ITalvatroServerLogService>();
            var storage = app.Get<IPhoneStorageService>();
            // Login starts the upload loop with a first send; queue after it, or the check below races it.
            var firstSend = new TaskCompletionSource<bool>();
            // Subscribed before LogIn so the first send is seen even if it ends quickly.
            logs.LogsSuccessfullySent += (s, e) => firstSend.TrySetResult(true);
            await LogIn(app);
            await Within(firstSend);

            logs.AddLog(1, "opened", "D0A1B2C3D4E7");
            logs.AddFailLog(2, "D0A1B2C3D4E7", "lock failed");
            var queued = storage.GetList<AccessLogModel>();
            // Traced from the calls, AddLog(1, …) is stored with Type 1 and AddFailLog(2, …) with
            // Type 102, in call order.
            Assert.Equal(new[] { 1, 102 }, queued.Select(l => l.Type));

            // An explicit send empties the queue in the database.
            await logs.SendLogs(None);
            Assert.Empty(storage.GetList<AccessLogModel>());
            // The server's last known timestamp for the unit equals the newest queued date.
            Assert.Equal(queued.Max(l => l.Date), await logs.FindLastKnownUnitLogTimestamp("D0A1B2C3D4E7", None));
        }

        [Fact]
        public async Task ExpiredSession_RemovesTheTokenAndExcusesTheLogout()
        {
            var app = server.NewApp();
            var session = app.Get<ISessionManager>();
            // A token the server never issued, saved with a lifetime argument of 60, makes the
            // session look alive locally.
            session.SaveSessionToken("0123456789abcdef", 60);
            var loggedOut = new TaskCompletionSource<LogoutEventArgs>();
            app.Get<ILoginService>().LoggedOut += (s, e) => loggedOut.TrySetResult(e);

            var error = await Assert.ThrowsAsync<ServerException>(() => app.Get<ILoginService>().ReloginAsync(ServerFixture.PhoneBluetoothAddress, None));
            Assert.Equal(ServerExceptionType.SessionExpired, error.ExceptionType);
            // A logout caused by an expired session is excused, unlike one the user asked for.
            Assert.True((await Within(loggedOut)).ShouldExcuse);
            Assert.False(session.IsSessionAlive);
        }

        [Fact]
        public async Task SignInOnAnotherPhone_ForcesLogout()
        {
            var app = server.NewApp();
            var keysLoaded = new TaskCompletionSource<bool>();
            app.Get<IKeysService>().KeysUpdated += (s, ok) => keysLoaded.TrySetResult(ok);
            await LogIn(app, "tech2", "tech2pass");
            // Waiting for the keys first keeps the key load from running into the forced logout.
            await Within(keysLoaded);
            // Calls running beside the forced logout (log flush, keys) may still end in an excused one.
            var loggedOut = new TaskCompletionSource<LogoutEventArgs>();
            app.Get<ILoginService>().LoggedOut += (s, e) => { if (!e.ShouldExcuse) loggedOut.TrySetResult(e); };

            using (var http = new HttpClient())
            {
                // Same user, different Bluetooth address: this login on another phone replaces the
                // app's session on the server.
                var other = await http.PostAsync(server.Url + "/api/login", new StringContent(
                    "{\"userName\":\"tech2\",\"password\":\"tech2pass\",\"bluetoothAddress\":\"BB0000000002\"}", Encoding.UTF8, "application/json"));
                Assert.True(other.IsSuccessStatusCode);
            }
            // The first app's next call meets ForceLogout, which also ends its session locally.
            var error = await Assert.ThrowsAsync<ServerException>(() => app.Get<ITalvatroServer>().GetAsync<object>("/locksmith/installjobs", None));
            Assert.Equal(ServerExceptionType.ForceLogout, error.ExceptionType);
            Assert.False((await Within(loggedOut)).ShouldExcuse);
            Assert.False(app.Get<ISessionManager>().IsSessionAlive);
        }
    }
}
