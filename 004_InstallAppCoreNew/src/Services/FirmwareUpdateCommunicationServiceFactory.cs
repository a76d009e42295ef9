/*
 * Opens a Bluetooth connection to a unit for a Nordic update and wraps it in a firmware-update
 * communication service that shares the injected log service. The string address is converted to a
 * long before connecting, and a null connection is turned into an exception.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using GalsaNix.TalvatroUnitProtocol;
using GalsaNix.TalvatroUnitProtocol.Services;
using GalsaNix.Services.Logs;
using GalsaNix.Utils;

namespace InstallApp.CoreNew.Services
{
    class FirmwareUpdateCommunicationServiceFactory : IFirmwareUpdateCommunicationServiceFactory
    {
        private readonly ITalvatroUnitConnectionService TalvatroUnitConnectionService;
        /// <summary>
        /// Tag prefixes the message of the null-connection exception.
        /// </summary>
        private readonly string Tag = nameof(FirmwareUpdateCommunicationServiceFactory);
        private readonly ILogService LogService;


        public FirmwareUpdateCommunicationServiceFactory(ILogService logService, ITalvatroUnitConnectionService talvatroUnitConnectionService)
        {
            TalvatroUnitConnectionService = talvatroUnitConnectionService;

            LogService = logService;
        }

        public async Task<IFirmwareUpdateCommunicationService> CreateFirmwareUpdateCommunicationServiceAsync(string bluetoothAddress, CancellationToken cancellationToken)
        {
            var doorUnit =
                await
                    TalvatroUnitConnectionService.ConnectForNordicUpdateAsync(bluetoothAddress.ToLongBluetoothAddress(), cancellationToken)
                        .ConfigureAwait(false);
            // A connect that completes after cancellation still ends in OperationCanceledException
            // rather than returning a service.
            cancellationToken.ThrowIfCancellationRequested();
            if (doorUnit == null)
            {
                throw new Exception(
                    $"{Tag} : {nameof(doorUnit)} == null");
            }
            return new FirmwareUpdateNordicCommunicationService(doorUnit, LogService,
                -1);
        }
    }
}
