/*
 * Runs unit operations through the real TalvatroUnitsNinjectModule bindings against in-process
 * units that register with BluetoothAir, each built from the JSON in Sample. The constructor binds
 * fakes for the services around the unit code: the server log service records each call as "name
 * args" in accessLog, and the keys service hands out the list that Key fills. A test therefore
 * calls Key first and then resolves IUnitUnlocker or the discovery service. xUnit builds a new
 * instance per test, and Dispose unregisters the peers so no unit stays in range for the next
 * test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Bluetooth;
using AndroidPhoneSpecifics;
using AndroidPhoneSpecifics.PhoneMisc;
using GalsaNix.Services.Context;
using GalsaNix.Services.DeviceInfo;
using GalsaNix.Services.Keys;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Models;
using GalsaNix.Services.Server;
using GalsaNix.Services.ServerLogs;
using GalsaNix.Services.UiThread;
using GalsaNix.TalvatroUnitProtocol;
using GalsaNix.TalvatroUnitProtocol.ProtocolExceptions;
using GalsaNix.TalvatroUnitProtocol.Services;
using GalsaNix.TalvatroUnitProtocol.Services.BlackList;
using GalsaNix.TalvatroUnitProtocol.Services.CommandExecution;
using GalsaNix.TalvatroUnitProtocol.Services.DiscoveryService;
using InstallApp.Tests.GalsaNix;
using Ninject;
using TalvatroUnits;
using Xunit;

namespace InstallApp.Tests.Units
{
    /// <summary>
    /// The unit jobs from their entries (UnitUnlocker, TalvatroCommandExecutor) through 001 and the Android stand-in to stand-in units in range.
    /// </summary>
    [Collection("BluetoothAir")]
    public class UnitJobsTests : IDisposable
    {
        /// <summary>
        /// Two units: the first with btMode 2 and txPower -4, the second with btMode 1 and txPower
        /// 0. The discovery test relies on these modes.
        /// </summary>
        const string Sample = @"{ ""units"": [
            { ""id"": 1, ""bluetoothAddress"": ""D0A1B2C3D4E5"", ""authenticationKey"": ""62rRVLswisAiC+6AeaoSEw=="", ""keyDeriveKey"": ""QW5jxHgkAhtgLKuXH6kW3A=="",
              ""pincode"": ""1234"", ""softwareVersion"": ""4.70"", ""hardwareVersion"": ""5.3"", ""unitType"": ""MOTORLOCK_V2_BLE"", ""btMode"": 2, ""txPower"": -4, ""batteryVoltage"": 3100 },
            { ""id"": 2, ""bluetoothAddress"": ""D0A1B2C3D4E7"", ""authenticationKey"": ""MO2LOx3jWET4PeXRH+/zng=="", ""keyDeriveKey"": ""qsf6yp6T2Zy/hPp0bhi+MA=="",
              ""pincode"": ""5555"", ""softwareVersion"": ""3.90"", ""hardwareVersion"": ""3.0"", ""unitType"": ""PUBLIC"", ""btMode"": 1, ""txPower"": 0, ""batteryVoltage"": 3300 } ] }";

        /// <summary>
        /// Parsed per instance, so open and lock state start fresh in each test.
        /// </summary>
        readonly StandInUnit[] units = UnitsFile.Parse(Sample);
        readonly List<UnitKey> keys = new List<UnitKey>();
        readonly List<string> accessLog = new List<string>();
        readonly StandardKernel kernel = new StandardKernel(new TalvatroUnitsNinjectModule());
        readonly UnitPeer[] peers;

        public UnitJobsTests()
        {
            // A new temp folder per test keeps files that the Android layer writes apart.
            global::Android.Content.Context.HostDataFolder = Path.Combine(Path.GetTempPath(), "installapp-tests-" + Guid.NewGuid().ToString("N"));
            ContextProvider.CurrentActivity = new Activity();
            kernel.Load(new DalleNoServicesNinjectModule());
            peers = units.Select(unit => new UnitPeer(unit)).ToArray();
            foreach (var peer in peers)
                BluetoothAir.Register(peer);
            // The lock guards accessLog because the log calls may arrive from other threads.
            kernel.Bind<ITalvatroServerLogService>().ToConstant(Fake<ITalvatroServerLogService>.Of((name, args) =>
            {
                lock (accessLog) accessLog.Add(name + " " + string.Join(" ", args));
                return null;
            }));
            kernel.Bind<IDeviceInfoProvider>().ToConstant(Fake<IDeviceInfoProvider>.Of((name, args) => name == "get_BluetoothAddress" ? "A0B1C2D3E4F5" : null));
            kernel.Bind<ITalvatroServerDateTimeHelper>().ToConstant(Fake<ITalvatroServerDateTimeHelper>.Of((name, args) => name == "get_ServerTimeUtc" ? (object)DateTime.UtcNow : null));
            // Returns the same list object each time, so keys that Key adds later are seen.
            kernel.Bind<IKeysService>().ToConstant(Fake<IKeysService>.Of((name, args) => name == "get_CurrentlyValidKeys" ? keys : null));
            kernel.Bind<IAppContext>().ToConstant(Fake<IAppContext>.Of((name, args) => name == "get_MobileConfig" ? new MobileConfig() : null));
            kernel.Bind<global::GalsaNix.Services.Login.ILoginService>().ToConstant(Fake<global::GalsaNix.Services.Login.ILoginService>.Of());
            // A plain SynchronizationContext is installed on this thread before UiThreadProvider
            // is created.
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            kernel.Bind<IUiThreadProvider>().ToConstant(new UiThreadProvider());
        }

        public void Dispose()
        {
            foreach (var peer in peers)
                BluetoothAir.Unregister(peer);
        }

        /// <summary>
        /// Builds a key from the unit's parsed fields with one command per requested type, all with
        /// the same pincode and open time 5, and adds it to keys.
        /// </summary>
        UnitKey Key(StandInUnit unit, string pincode, params TalvatroServerCommandType[] types)
        {
            var key = new UnitKey
            {
                StringBluetoothAddress = unit.BluetoothAddress, Mode = unit.BtMode, Y = unit.SoftwareVersion.ToString(), AuthenticationKey = unit.AuthenticationKey, KeyDeriveKey = unit.KeyDeriveKey,
                Commands = types.Select(type => new TalvatroServerCommand { Type = (int)type, Pincode = pincode, EncryptValidPeriod = "AAECAw==", OpenTime = 5 }).ToArray()
            };
            keys.Add(key);
            return key;
        }

        [Fact]
        public async Task OpenDoorThenLockDoorChangeTheUnitAndWriteAccessLogs()
        {
            var unit = units[0];
            Key(unit, "1234", TalvatroServerCommandType.OpenDoor, TalvatroServerCommandType.LockDoor);
            var unlocker = kernel.Get<IUnitUnlocker>();

            await unlocker.OpenDoorAsync(unit.BluetoothAddress, CancellationToken.None);
            Assert.True(unit.IsOpen);

            await unlocker.LockDoorAsync(unit.BluetoothAddress, CancellationToken.None);
            Assert.True(unit.IsLocked);
            // Each operation logs a type 24 "Door found" entry before its own entry, in exact call
            // order.
            Assert.Equal(new[] { "AddLog 24 Door found D0A1B2C3D4E5", "AddLog 1 opened D0A1B2C3D4E5", "AddLog 24 Door found D0A1B2C3D4E5", "AddLog 2 locked D0A1B2C3D4E5" }, accessLog);
        }

        [Fact]
        public async Task UnitRefusesWrongPincodeAndTheFailureIsLoggedAndCounted()
        {
            var unit = units[0];
            // Pincode 9999 does not match the unit's 1234.
            var key = Key(unit, "9999", TalvatroServerCommandType.OpenDoor);
            key.DoorOpenRepetitionDelay = 60000;
            var unlocker = kernel.Get<IUnitUnlocker>();

            // Each of the four attempts must be refused with EpLogicException.
            for (var i = 0; i < 4; i++)
                await Assert.ThrowsAsync<EpLogicException>(() => unlocker.OpenDoorAsync(unit.BluetoothAddress, CancellationToken.None));

            Assert.False(unit.IsOpen);
            Assert.Contains("AddFailLog 1 D0A1B2C3D4E5", accessLog);
            // The blacklist holds exactly one entry, with the address stored as a number:
            // D0A1B2C3D4E5 read as hex.
            Assert.Equal(0xD0A1B2C3D4E5UL, Assert.Single(kernel.Get<IOpenCommandBlackListService>().Items).BluetoothAddress);
        }

        [Fact]
        public async Task DiscoveryFindsUnitsInRangeByTheirModes()
        {
            var discovery = kernel.Get<ITalvatroUnitDiscoveryService>();

            // LE discovery finds only the first unit, reporting its txPower as TxValue; classic
            // discovery finds both.
            var le = await discovery.GetNearbyTalvatroUnitsAddressesAsync(500, BluetoothProtocolType.LE, CancellationToken.None);
            var classic = await discovery.GetNearbyTalvatroUnitsAddressesAsync(500, BluetoothProtocolType.Classic, CancellationToken.None);

            Assert.Equal(-4, Assert.Single(le, unit => unit.BluetoothAddress == 0xD0A1B2C3D4E5UL).TxValue);
            Assert.DoesNotContain(le, unit => unit.BluetoothAddress == 0xD0A1B2C3D4E7UL);
            Assert.Equal(new[] { 0xD0A1B2C3D4E5UL, 0xD0A1B2C3D4E7UL }, classic.Select(unit => unit.BluetoothAddress).OrderBy(a => a));
        }

        [Fact]
        public async Task UnitOutOfRangeFailsTheOpen()
        {
            var unit = units[0];
            var key = Key(unit, "1234", TalvatroServerCommandType.OpenDoor);
            // A short retry timeout makes the failed connection end quickly.
            key.LeConnectionRetryTimeout = 200;
            // Taking the peer off the air puts the unit out of range.
            BluetoothAir.Unregister(peers[0]);

            await Assert.ThrowsAsync<BluetoothCommunicationException>(() => kernel.Get<IUnitUnlocker>().OpenDoorAsync(unit.BluetoothAddress, CancellationToken.None));

            Assert.False(unit.IsOpen);
        }
    }
}
