/*
 * Runs the Akep variant of the unit protocol by forwarding each call to an ITalvatroService. Every
 * public method checks the cancellation token first and then passes it on. InitWith must run
 * before SayHello, SayGoodbye or ExecuteCommandAsync, because it creates the service those methods
 * call, and the field is null until then. Server commands are turned into unit commands by the
 * converter, executed, and then checked against the result.
 */
using System.Threading;
using System.Threading.Tasks;
using GalsaNix.TalvatroUnitProtocol.Akep.Commands;
using GalsaNix.TalvatroUnitProtocol.Akep.Services;
using GalsaNix.TalvatroUnitProtocol.Services.CommandExecution;
using GalsaNix.Services.DeviceInfo;
using GalsaNix.Services.Keys;
using GalsaNix.Services.Models;
using GalsaNix.Utils;

namespace GalsaNix.TalvatroUnitProtocol.Akep
{
    /// <summary>
    /// Hands every step to a Talvatro service that is built in InitWith around the communication
    /// service.
    /// </summary>
    internal class AkepCommandExecutionProtocol : IAkepCommandExecutionProtocol
    {
        private readonly IDeviceInfoProvider _deviceInfoProvider;
        private readonly ITalvatroServerToAkepCommandConverter TalvatroServerToUnitCommandConverter;
        private readonly ITalvatroServiceFactory TalvatroServiceFactory;
        private readonly ITalvatroUnitCommandFactory TalvatroUnitCommandFactory;
        /// <summary>
        /// This field is not readonly because InitWith assigns it after construction. A second
        /// InitWith call replaces it with a service built on the new communication service.
        /// </summary>
        private ITalvatroService TalvatroService;

        public AkepCommandExecutionProtocol(IDeviceInfoProvider deviceInfoProvider, ITalvatroServiceFactory talvatroServiceFactory, ITalvatroServerToAkepCommandConverter talvatroServerToUnitCommandConverter,
            ITalvatroUnitCommandFactory talvatroUnitCommandFactory)
        {
            _deviceInfoProvider = deviceInfoProvider;
            TalvatroUnitCommandFactory = talvatroUnitCommandFactory;
            TalvatroServerToUnitCommandConverter = talvatroServerToUnitCommandConverter;
            TalvatroServiceFactory = talvatroServiceFactory;
        }

        public void InitWith(ICommunicationService communicationService)
        {
            TalvatroService = TalvatroServiceFactory.Create(communicationService, TalvatroUnitCommandFactory);
        }

        public Task SayHello(UnitKey unitKey, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();

            // The device's Bluetooth address, as bytes, goes out together with both parts of the
            // unit key: the authentication key and the key-derive key.
            return TalvatroService.StartDeviceCommunication(cancellationToken, _deviceInfoProvider.BluetoothAddress.GetBytes(), unitKey.AuthenticationKey, unitKey.KeyDeriveKey);
        }

        public Task SayGoodbye(CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();

            return TalvatroService.StopDeviceCommunication(cancellationToken);
        }

        public async Task<ITalvatroUnitCommand> ExecuteCommandAsync(TalvatroServerCommand command, bool isLast, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();

            var talvatroUnitCommand = TalvatroServerToUnitCommandConverter.CreateAkepUnitCommand(command);
            var resultCommand = await TalvatroService.ExecuteCommandAsync(cancellationToken, talvatroUnitCommand, isLast).ConfigureAwait(false);

            // VerifyResult runs on the converted command with the returned command before the
            // caller gets it. Any exception it throws reaches the caller in place of the result.
            talvatroUnitCommand.VerifyResult(resultCommand);

            return resultCommand;
        }
    }
}
