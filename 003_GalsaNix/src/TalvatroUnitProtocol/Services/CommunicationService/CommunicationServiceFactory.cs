/*
 * Connects to the door unit named by a key and wraps the connection in a
 * BluetoothCommunicationService. The write buffer size depends on the connection's protocol: LE
 * connections use the key's LeWriteBufferSize and all others pass -1.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using GalsaNix.TalvatroUnitProtocol.Akep.Services;
using GalsaNix.Services.Keys;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Models;

namespace GalsaNix.TalvatroUnitProtocol.Services.CommunicationService
{
    class CommunicationServiceFactory : ICommunicationServiceFactory
    {
        readonly ITalvatroUnitConnectionService TalvatroUnitConnectionService;

        readonly ILogService LogService;

        public CommunicationServiceFactory(
            ILogService logService,
            ITalvatroUnitConnectionService talvatroUnitConnectionService)
        {
            TalvatroUnitConnectionService = talvatroUnitConnectionService;
            LogService = logService;
        }

        public async Task<ICommunicationService> CreateCommunicationServiceAsync(
            UnitKey key, 
            CancellationToken cancellationToken)
        {
            // The connection is requested by the key's numeric address, and the key itself is
            // passed along.
            var doorUnit = await TalvatroUnitConnectionService.ConnectAsync(key.LongBluetoothAddress, key, cancellationToken).ConfigureAwait(false);
            // Checked after the connection attempt, so a cancellation that arrives while
            // connecting still stops here before a service is built.
            cancellationToken.ThrowIfCancellationRequested();
            // A null connection becomes a plain Exception instead of a null result.
            if (doorUnit == null)
            {
                throw new Exception("CommunicationServiceFactory : doorUnit == null");
            }
            
            return doorUnit.BluetoothProtocolType == BluetoothProtocolType.LE
                ? new BluetoothCommunicationService(doorUnit, LogService, key.LeWriteBufferSize)
                : new BluetoothCommunicationService(doorUnit, LogService, -1);
        }
    }
}
