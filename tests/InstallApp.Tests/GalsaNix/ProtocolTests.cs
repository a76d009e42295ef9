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
using GalsaNix.TalvatroUnitProtocol.Akep.CommandData;
using GalsaNix.TalvatroUnitProtocol.ProtocolExceptions;
using GalsaNix.TalvatroUnitProtocol.Services;
using GalsaNix.TalvatroUnitProtocol.Services.BlackList;
using GalsaNix.TalvatroUnitProtocol.Services.CommandExecution;
using Ninject;
using Xunit;

namespace InstallApp.Tests.GalsaNix
{
    public class ProtocolTests
    {
        static ITalvatroCommandExecutor Executor(FakeAkepUnit unit)
        {
            var kernel = new StandardKernel(new TalvatroUnitsNinjectModule());
            kernel.Bind<ILogService>().ToConstant(Fake<ILogService>.Of());
            kernel.Bind<ITalvatroServerLogService>().ToConstant(Fake<ITalvatroServerLogService>.Of());
            kernel.Bind<ISupportedCommandsManager>().ToConstant(Fake<ISupportedCommandsManager>.Of((name, args) => true));
            kernel.Bind<IDeviceInfoProvider>().ToConstant(Fake<IDeviceInfoProvider>.Of((name, args) => name == "get_BluetoothAddress" ? "A0B1C2D3E4F5" : null));
            kernel.Bind<ITalvatroServerDateTimeHelper>().ToConstant(Fake<ITalvatroServerDateTimeHelper>.Of((name, args) => name == "get_ServerTimeUtc" ? (object)DateTime.UtcNow : null));
            kernel.Bind<ITalvatroUnitConnectionService>().ToConstant(Fake<ITalvatroUnitConnectionService>.Of((name, args) => Task.FromResult<ITalvatroUnit>(unit)));
            return kernel.Get<ITalvatroCommandExecutor>();
        }

        static UnitKey Key(FakeAkepUnit unit) => new UnitKey { StringBluetoothAddress = "00112233AABB", Y = "4.20", AuthenticationKey = unit.AuthKey, KeyDeriveKey = unit.DeriveKey };

        static readonly TalvatroServerCommand ReadHardwareType = new TalvatroServerCommand { Type = (int)TalvatroServerCommandType.GetHardwareType };

        [Fact]
        public async Task ReadStatusRunsAkepSessionAndParsesHardwareType()
        {
            var unit = new FakeAkepUnit();

            var result = await Executor(unit).ExecuteCommandsAsync(CancellationToken.None, Key(unit), null, ReadHardwareType);

            Assert.Equal((short)15, unit.RequestedDataType);
            Assert.Equal(UnitType.MOTORLOCK_V2_BLE, Assert.IsType<TalvatroReadHardwareTypeCommand>(Assert.Single(result)).HardwareType);
        }

        [Fact]
        public async Task WrongUnitMacOrWrongKeyFailsAuthentication()
        {
            var tampered = new FakeAkepUnit { Tamper = true };
            await Assert.ThrowsAsync<EpLogicException>(() => Executor(tampered).ExecuteCommandsAsync(CancellationToken.None, Key(tampered), null, ReadHardwareType));

            var unit = new FakeAkepUnit();
            var wrongKey = Key(unit);
            wrongKey.KeyDeriveKey = new byte[16];
            await Assert.ThrowsAsync<EpLogicException>(() => Executor(unit).ExecuteCommandsAsync(CancellationToken.None, wrongKey, null, ReadHardwareType));
        }

        [Fact]
        public void BlackListBlocksFromFourthFailForTheDelay()
        {
            var now = DateTime.UtcNow;
            var clock = Fake<ITalvatroServerDateTimeHelper>.Of((name, args) => name == "get_ServerTimeUtc" ? (object)now : null);
            IBlackListService blackList = new BlackListService(Fake<ILoginService>.Of(), clock, Fake<IAppContext>.Of(), Fake<ILogService>.Of());

            for (var i = 0; i < 3; i++) blackList.AddAfterFail("00112233AABB", 1000);
            Assert.Empty(blackList.Items);

            blackList.AddAfterFail("00112233AABB", 1000);
            Assert.Equal(0x00112233AABBUL, Assert.Single(blackList.Items).BluetoothAddress);

            now = now.AddMilliseconds(1001);
            Assert.Empty(blackList.Items);
        }

        [Fact]
        public void OnlyKeysWithAMajorCommandValidAtServerTimeAreCurrentlyValid()
        {
            const long now = 1700000000000;
            var clock = Fake<ITalvatroServerDateTimeHelper>.Of((name, args) => name == "get_ServerTimeUtcMillisecondsUnix" ? (object)now : null);
            var keysService = new KeysService(Fake<ITalvatroServer>.Of(), clock, Fake<IAppContext>.Of(), Fake<ILoginService>.Of(), Fake<ILogService>.Of(),
                Fake<ITalvatroServerLogService>.Of(), Fake<ISupportedCommandsManager>.Of());
            Func<int, long, long, UnitKey> key = (type, from, to) => new UnitKey { Commands = new[] { new TalvatroServerCommand { Type = type, ValidFrom = from, ValidTo = to } } };
            var valid = key(1, now - 1000, now + 1000);

            keysService.Keys = new[] { valid, key(1, now - 1000, now - 1), key(2, now + 1, now + 1000), key(12, now - 1000, now + 1000) };

            Assert.Same(valid, Assert.Single(keysService.CurrentlyValidKeys));
        }
    }
}
