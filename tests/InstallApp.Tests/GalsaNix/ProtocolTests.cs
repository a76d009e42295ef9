using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GalsaNix.Services.Context;
using GalsaNix.Services.DeviceInfo;
using GalsaNix.Services.Keys;
using GalsaNix.Services.Login;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Models;
using GalsaNix.Services.Server;
using GalsaNix.Services.ServerLogs;
using GalsaNix.TalvatroUnitProtocol;
using GalsaNix.TalvatroUnitProtocol.ProtocolExceptions;
using GalsaNix.TalvatroUnitProtocol.Services;
using GalsaNix.TalvatroUnitProtocol.Services.BlackList;
using GalsaNix.TalvatroUnitProtocol.Services.CommandExecution;
using GalsaNix.Utils;
using Ninject;
using TalvatroUnits;
using Xunit;

namespace InstallApp.Tests.GalsaNix
{
    public class ProtocolTests
    {
        /// <summary>
        /// Each call builds a new kernel. The connection fake returns a new StandInLink, and so a
        /// fresh unit session, whatever it is asked for. Handlers match on member names, where
        /// "get_X" is the getter of property X; any other member falls back to Fake's defaults, so
        /// the supported-commands fake answers true to every call.
        /// </summary>
        static ITalvatroCommandExecutor Executor(StandInUnit unit)
        {
            var kernel = new StandardKernel(new TalvatroUnitsNinjectModule());
            kernel.Bind<ILogService>().ToConstant(Fake<ILogService>.Of());
            kernel.Bind<ITalvatroServerLogService>().ToConstant(Fake<ITalvatroServerLogService>.Of());
            kernel.Bind<ISupportedCommandsManager>().ToConstant(Fake<ISupportedCommandsManager>.Of((name, args) => true));
            kernel.Bind<IDeviceInfoProvider>().ToConstant(Fake<IDeviceInfoProvider>.Of((name, args) => name == "get_BluetoothAddress" ? "A0B1C2D3E4F5" : null));
            kernel.Bind<ITalvatroServerDateTimeHelper>().ToConstant(Fake<ITalvatroServerDateTimeHelper>.Of((name, args) => name == "get_ServerTimeUtc" ? (object)DateTime.UtcNow : null));
            kernel.Bind<ITalvatroUnitConnectionService>().ToConstant(Fake<ITalvatroUnitConnectionService>.Of((name, args) => Task.FromResult<ITalvatroUnit>(new StandInLink(unit))));
            return kernel.Get<ITalvatroCommandExecutor>();
        }

        /// <summary>
        /// Both keys are 16 random bytes on each call, so two units from here never share keys.
        /// </summary>
        static StandInUnit Unit() => new StandInUnit
        {
            BluetoothAddress = "00112233AABB", AuthenticationKey = Utilities.CreateRandomBytes(16), KeyDeriveKey = Utilities.CreateRandomBytes(16),
            SoftwareVersion = new Version(4, 20), HardwareType = UnitType.MOTORLOCK_V2_BLE
        };

        /// <summary>
        /// Copies the unit's address and both of its keys, so this key matches the unit until a
        /// test replaces one of them.
        /// </summary>
        static UnitKey Key(StandInUnit unit) => new UnitKey { StringBluetoothAddress = unit.BluetoothAddress, Y = "4.20", AuthenticationKey = unit.AuthenticationKey, KeyDeriveKey = unit.KeyDeriveKey };

        static readonly TalvatroServerCommand ReadHardwareType = new TalvatroServerCommand { Type = (int)TalvatroServerCommandType.GetHardwareType };

        [Fact]
        public async Task WrongKeyIsRefusedByTheUnitOrFailsAuthentication()
        {
            var unit = Unit();
            var wrongAuthKey = Key(unit);
            // The unit keeps its random key, so the phone now holds an authentication key the unit
            // doesn't have.
            wrongAuthKey.AuthenticationKey = new byte[16];
            // A new executor per attempt gives each attempt its own link and unit session.
            await Assert.ThrowsAsync<EpLogicException>(() => Executor(unit).ExecuteCommandsAsync(CancellationToken.None, wrongAuthKey, null, ReadHardwareType));

            var wrongKey = Key(unit);
            // Same check with only the key-derive key replaced; the authentication key still
            // matches.
            wrongKey.KeyDeriveKey = new byte[16];
            await Assert.ThrowsAsync<EpLogicException>(() => Executor(unit).ExecuteCommandsAsync(CancellationToken.None, wrongKey, null, ReadHardwareType));
        }

        [Fact]
        public void BlackListBlocksFromFourthFailForTheDelay()
        {
            var now = DateTime.UtcNow;
            // The lambda captures the local now, so moving now below moves the server time the
            // service sees.
            var clock = Fake<ITalvatroServerDateTimeHelper>.Of((name, args) => name == "get_ServerTimeUtc" ? (object)now : null);
            IBlackListService blackList = new BlackListService(Fake<ILoginService>.Of(), clock, Fake<IAppContext>.Of(), Fake<ILogService>.Of());

            // Three fails in a row leave the list empty.
            for (var i = 0; i < 3; i++) blackList.AddAfterFail("00112233AABB", 1000);
            Assert.Empty(blackList.Items);

            blackList.AddAfterFail("00112233AABB", 1000);
            // The fourth fail adds the address, with its hex string read as the number
            // 0x00112233AABB.
            Assert.Equal(0x00112233AABBUL, Assert.Single(blackList.Items).BluetoothAddress);

            // 1001 ms is 1 ms past the 1000 ms delay given with each fail, so the entry no longer
            // shows.
            now = now.AddMilliseconds(1001);
            Assert.Empty(blackList.Items);
        }

        [Fact]
        public void OnlyKeysWithAMajorCommandValidAtServerTimeAreCurrentlyValid()
        {
            // Milliseconds since the Unix epoch; the clock fake answers only
            // get_ServerTimeUtcMillisecondsUnix.
            const long now = 1700000000000;
            var clock = Fake<ITalvatroServerDateTimeHelper>.Of((name, args) => name == "get_ServerTimeUtcMillisecondsUnix" ? (object)now : null);
            var keysService = new KeysService(Fake<ITalvatroServer>.Of(), clock, Fake<IAppContext>.Of(), Fake<ILoginService>.Of(), Fake<ILogService>.Of(),
                Fake<ITalvatroServerLogService>.Of(), Fake<ISupportedCommandsManager>.Of());
            Func<int, long, long, UnitKey> key = (type, from, to) => new UnitKey { Commands = new[] { new TalvatroServerCommand { Type = type, ValidFrom = from, ValidTo = to } } };
            var valid = key(1, now - 1000, now + 1000);

            // Only the first key should pass. The second ended at now - 1, the third starts at now
            // + 1, and the fourth is valid in time but carries command type 12.
            keysService.Keys = new[] { valid, key(1, now - 1000, now - 1), key(2, now + 1, now + 1000), key(12, now - 1000, now + 1000) };

            // Assert.Same checks that the very instance built as valid comes back, not an equal
            // copy.
            Assert.Same(valid, Assert.Single(keysService.CurrentlyValidKeys));
        }
    }
}
