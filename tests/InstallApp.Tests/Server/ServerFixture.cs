using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using GalsaNix.Services;
using GalsaNix.Services.DoorProperties;
using GalsaNix.Services.FileSystem;
using GalsaNix.Services.Login;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Storage;
using GalsaNix.TalvatroUnitProtocol;
using GalsaNix.TalvatroUnitProtocol.Services;
using InstallApp.Tests.GalsaNix;
using Ninject;
using SQLite;

// TALVATRO_SERVER_URL is one setting for the whole process: tests that start a server run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace InstallApp.Tests.Server
{
    /// <summary>
    /// Starts the server replacement (stubs/TalvatroServer) in this process on a free loopback port and points
    /// the app at it through TALVATRO_SERVER_URL.
    /// </summary>
    public class ServerFixture
    {
        public const string PhoneBluetoothAddress = "AA0000000001";

        /// <summary>Logs the app in with a password, from the phone's Bluetooth address.</summary>
        public static Task LogIn(IKernel app, string login = "tech1", string password = "tech1pass", string customerId = null) =>
            app.Get<ILoginService>().LoginAsync(login, password, customerId, PhoneBluetoothAddress, CancellationToken.None);

        public ServerFixture()
        {
            // The app names the phone's culture in Accept-Language; this machine runs without culture data.
            AppContext.SetSwitch("System.Globalization.PredefinedCulturesOnly", false);
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("en-US");
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Url = "http://127.0.0.1:" + port;
            new Thread(() => global::TalvatroServer.Program.Main(new[] { "--urls", Url })) { IsBackground = true }.Start();
            // Named only once it listens: tests of other collections that start meanwhile read the setting too.
            for (var i = 0; i < 300; i++)
            {
                try { using (new TcpClient("127.0.0.1", port)) { Environment.SetEnvironmentVariable("TALVATRO_SERVER_URL", Url); return; } } catch (SocketException) { Thread.Sleep(100); }
            }
            throw new TimeoutException("the server replacement did not start");
        }

        public string Url { get; }

        /// <summary>
        /// A kernel as the app's Setup joins 003: GalsaNix's modules plus doubles for what other parts bind.
        /// Passing the settings of an earlier kernel stands for a restart of the app on the same phone.
        /// </summary>
        public StandardKernel NewApp(ConcurrentDictionary<string, object> settings = null, ConcurrentDictionary<string, byte[]> savedImages = null)
        {
            settings = settings ?? new ConcurrentDictionary<string, object>();
            savedImages = savedImages ?? new ConcurrentDictionary<string, byte[]>();
            var kernel = new StandardKernel(new TalvatroUnitsNinjectModule(), new ServicesNinjectModule());
            kernel.Bind<ILogService>().ToConstant(Fake<ILogService>.Of());
            kernel.Bind<ISettingsManager>().ToConstant(Fake<ISettingsManager>.Of((name, args) =>
            {
                switch (name)
                {
                    case "ReadSetting": return settings.TryGetValue((string)args[0], out var value) ? value : null;
                    case "SaveSetting": settings[(string)args[0]] = args[1]; return null;
                    case "RemoveSetting": settings.TryRemove((string)args[0], out _); return null;
                    case "LoadDoorPropertiesSettings": return new List<UserDoorProperty>();
                    default: return null;
                }
            }));
            kernel.Bind<IBluetoothManager>().ToConstant(Fake<IBluetoothManager>.Of((name, args) => name == "get_BluetoothAddress" ? PhoneBluetoothAddress : null));
            kernel.Bind<IAppInfoService>().ToConstant(Fake<IAppInfoService>.Of((name, args) =>
                name == "get_AppVersion" ? "1.0.0" : name == "get_AppName" ? "InstallApp" : null));
            kernel.Bind<IImageProcessor>().ToConstant(Fake<IImageProcessor>.Of((name, args) => name == "getImageMimeType" ? "image/jpeg" : null));
            kernel.Bind<IFileSystemManager>().ToConstant(Fake<IFileSystemManager>.Of((name, args) =>
            {
                switch (name)
                {
                    case "FilterToDownload": return Task.FromResult((IEnumerable<string>)args[0]);
                    case "SaveToTalvatroDoorInstructionsFolderAsync": savedImages[(string)args[0]] = (byte[])args[1]; return Task.FromResult((string)args[0]);
                    default: return null;
                }
            }));
            kernel.Bind<ISupportedCommandsManager>().ToConstant(Fake<ISupportedCommandsManager>.Of((name, args) => true));
            var db = Path.Combine(Path.GetTempPath(), "talvatro-" + Guid.NewGuid().ToString("N") + ".db");
            kernel.Bind<SQLiteConnection>().ToMethod(_ => new SQLiteConnection(db));
            return kernel;
        }
    }
}
