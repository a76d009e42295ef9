/*
 * Tests for the phone services that the app's Ninject module provides, on the emulated Android
 * with no unit in range. They check that settings storage returns what it saved, that discovery
 * switches Bluetooth on and returns an empty list within its window, and that an LE advertisement
 * with another structure ahead of the manufacturer data still gives the unit's TX and custom
 * bytes. The "BluetoothAir" collection makes xUnit run these tests one at a time alongside the
 * other tests that share the registered peers and adapter.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Bluetooth;
using AndroidPhoneSpecifics;
using AndroidPhoneSpecifics.PhoneMisc;
using GalsaNix.Services;
using GalsaNix.Services.Context;
using GalsaNix.Services.Storage;
using GalsaNix.TalvatroUnitProtocol.Services;
using GalsaNix.TalvatroUnitProtocol.Services.DiscoveryService;
using InstallApp.Tests.GalsaNix;
using Ninject;
using Xunit;

namespace InstallApp.Tests.Android
{
    /// <summary>001's services as the app's Ninject module joins them, on the Android stand-in with no unit in range.</summary>
    [Collection("BluetoothAir")]
    public class AndroidPhoneSpecificsTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own kernel and
        /// bindings.
        /// </summary>
        readonly StandardKernel kernel;

        public AndroidPhoneSpecificsTests()
        {
            // A new temporary folder per test instance, made unique by the GUID, so stored data
            // does not carry over between tests.
            global::Android.Content.Context.HostDataFolder = Path.Combine(Path.GetTempPath(), "installapp-tests-" + Guid.NewGuid().ToString("N"));
            // Set before the kernel exists, so every service resolved later finds an activity.
            ContextProvider.CurrentActivity = new Activity();
            kernel = new StandardKernel(new DalleNoServicesNinjectModule());
            // Calls on this IAppContext return defaults: null, zero or a completed task.
            kernel.Bind<IAppContext>().ToConstant(Fake<IAppContext>.Of());
        }

        [Fact]
        public void SettingsManager_ReadsBackWhatItStores_AndForgetsRemoved()
        {
            var settings = kernel.Get<ISettingsManager>();
            settings.SaveSetting("int", 42);
            // 1L << 40 is 1099511627776, which is outside int range, so reading it back shows the
            // long is not cut down.
            settings.SaveSetting("long", 1L << 40);
            settings.SaveSetting("string", "abc");
            settings.RemoveSetting("string");

            Assert.Equal(42, settings.ReadSetting<int>("int"));
            Assert.Equal(1L << 40, settings.ReadSetting<long>("long"));
            // A removed key reads back as null, not as the stored "abc".
            Assert.Null(settings.ReadSetting<string>("string"));
        }

        [Theory]
        [InlineData(BluetoothProtocolType.LE)]
        [InlineData(BluetoothProtocolType.Classic)]
        public async Task Discovery_TurnsBluetoothOn_AndFindsNoneWithinItsTime(BluetoothProtocolType type)
        {
            // Bluetooth starts off, so the IsBluetoothOn assertion shows that discovery itself
            // switched it on.
            BluetoothAdapter.DefaultAdapter.Disable();
            var discovery = kernel.Get<ITalvatroUnitDiscoveryService>();
            var watch = System.Diagnostics.Stopwatch.StartNew();

            // The ten-second WaitAsync turns a hang into a failure; the five-second bound on the
            // stopwatch checks that the scan window is kept.
            var units = await discovery.GetNearbyTalvatroUnitsAddressesAsync(1000, type, CancellationToken.None).WaitAsync(TimeSpan.FromSeconds(10));

            Assert.Empty(units);
            Assert.True(watch.ElapsedMilliseconds < 5000);
            Assert.True(kernel.Get<IBluetoothManager>().IsBluetoothOn);
        }

        [Fact]
        public async Task Discovery_ReadsTheUnitsDataFromItsManufacturerStructure_AfterAFlagsBlock()
        {
            var peer = new FlagsFirstPeer();
            BluetoothAir.Register(peer);
            try
            {
                var units = await kernel.Get<ITalvatroUnitDiscoveryService>().GetNearbyTalvatroUnitsAddressesAsync(1000, BluetoothProtocolType.LE, CancellationToken.None);

                var unit = Assert.Single(units);
                Assert.Equal(-10, unit.TxValue);
                Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 }, unit.CustomData);
            }
            finally
            {
                // Unregistered in finally, so a failed assertion cannot leave this peer visible to
                // later tests in the collection.
                BluetoothAir.Unregister(peer);
            }
        }

        /// <summary>A unit whose advertisement starts with a flags structure, then its manufacturer structure (TX -10).</summary>
        class FlagsFirstPeer : BluetoothPeer
        {
            public FlagsFirstPeer() : base("D0:A1:B2:C3:D4:F0") { }

            /// <summary>
            /// The test expects the parser to locate the manufacturer structure after the leading
            /// one, which yields TX -10 and the eight bytes 1 to 8.
            /// </summary>
            public override byte[] ScanRecord => new byte[] { 2, 0x01, 0x06, 16, 0xFF, 0xFF, 0xFF, 1, 1, 4, 70, 0xF6, 1, 2, 3, 4, 5, 6, 7, 8 };
        }
    }
}
