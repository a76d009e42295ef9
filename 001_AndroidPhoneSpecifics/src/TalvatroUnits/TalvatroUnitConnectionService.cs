/*
 * Connects to a unit by its numeric Bluetooth address and returns an initialized unit object. Both
 * public calls follow the same path: check for cancellation, format the address with
 * Utils.CorrectBluetoothAddress, wait for Bluetooth to be on, fetch the remote device, then build
 * and initialize the unit. Any failure is logged with the address and rethrown. Door connections
 * choose a classic or LE unit from the protocol the discovery service prefers for the key. Nordic
 * update connections always build an UpdatableNordic.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.Bluetooth;
using GalsaNix.TalvatroUnitProtocol;
using GalsaNix.TalvatroUnitProtocol.Services;
using GalsaNix.TalvatroUnitProtocol.Services.DiscoveryService;
using GalsaNix.Services;
using GalsaNix.Services.Keys;
using GalsaNix.Services.Logs;
using GalsaNix.Services.ServerLogs;
using GalsaNix.Services.UiThread;

namespace AndroidPhoneSpecifics.TalvatroUnits
{
    internal class TalvatroUnitConnectionService : ITalvatroUnitConnectionService
    {
        private const string Tag = "TalvatroUnitConnectionService";
        private GalsaNix.Services.ServerLogs.ITalvatroServerLogService _talvatroServerLogService;
        
        

        private readonly ITalvatroUnitDiscoveryService _talvatroUnitDiscoveryService;
        private readonly IBluetoothManager _bluetoothManager;
        private readonly AndroidPhoneSpecifics.PhoneMisc.IContextProvider _contextProvider;
        private readonly ILogService _logService;
        private readonly IUiThreadProvider _uiThreadProvider;


        public TalvatroUnitConnectionService(ILogService logService, AndroidPhoneSpecifics.PhoneMisc.IContextProvider contextProvider, IBluetoothManager bluetoothManager, ITalvatroUnitDiscoveryService talvatroUnitDiscoveryService, IUiThreadProvider uiThreadProvider, ITalvatroServerLogService talvatroServerLogService)
        {
            _logService = logService;
            _contextProvider = contextProvider;
            _bluetoothManager = bluetoothManager;
            _talvatroUnitDiscoveryService = talvatroUnitDiscoveryService;
            _uiThreadProvider = uiThreadProvider;
            _talvatroServerLogService = talvatroServerLogService;
        }


        public Task<ITalvatroUnit> ConnectAsync(ulong deviceAddress, UnitKey keyToUse, CancellationToken cancellationToken)
        {
            // ConnectAsync is a thin wrapper; all the connection work happens in CreateDoorUnit.
            return CreateDoorUnit(deviceAddress, keyToUse, cancellationToken);
        }

        public async Task<IUpdatableNordic> ConnectForNordicUpdateAsync(ulong deviceAddress, CancellationToken cancellationToken)
        {
            // If cancellation was requested before any work starts, OperationCanceledException is
            // thrown before the adapter is touched.
            cancellationToken.ThrowIfCancellationRequested();

            var deviceAddressFormatted = Utils.CorrectBluetoothAddress(deviceAddress);

            _logService.Log(Tag, "Trying connect to {0}", deviceAddressFormatted);

            try
            {
                // Turns Bluetooth on if needed; a cancelled turn-on task lands in the catch block.
                // Because of ConfigureAwait(false), the code after this await may run off the
                // calling thread.
                await _bluetoothManager.TurnOnBluetoothAsync(cancellationToken).ConfigureAwait(false);


                var bluetoothDevice = BluetoothAdapter.DefaultAdapter.GetRemoteDevice(deviceAddressFormatted);


                var unit = new UpdatableNordic(_contextProvider, _logService, _uiThreadProvider, _talvatroServerLogService);
                await unit.InitAsync(bluetoothDevice, cancellationToken).ConfigureAwait(false);

                _logService.Log(Tag, "Successfully connected to {0}", deviceAddressFormatted);



                return unit;
            }
            catch (Exception ex)
            {
                _logService.LogException(Tag, ex, "Could not connect to " + deviceAddressFormatted);
                // A bare throw rethrows the original exception with its stack trace after logging.
                throw;
            }
        }

        private async Task<ITalvatroUnit> CreateDoorUnit(ulong deviceAddress, UnitKey keyToUse, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();

            // Stays null if the preferred protocol matches neither case below, and that null is
            // then returned after the success log.
            var unit = (ITalvatroUnit) null;

            var deviceAddressFormatted = Utils.CorrectBluetoothAddress(deviceAddress);

            _logService.Log(Tag, "Trying connect to {0}", deviceAddressFormatted);

            try
            {
                await _bluetoothManager.TurnOnBluetoothAsync(cancellationToken).ConfigureAwait(false);


                var bluetoothDevice = BluetoothAdapter.DefaultAdapter.GetRemoteDevice(deviceAddressFormatted);

                // The key decides the protocol. LE units receive the key when initialized, while
                // classic units receive only the device.
                var protocolTyp = _talvatroUnitDiscoveryService.PreferedProtocolTypeForKey(keyToUse);

                switch (protocolTyp)
                {
                    case BluetoothProtocolType.Classic:
                        // The classic unit needs only the context provider; the LE unit below also
                        // takes the log, UI thread and server log services.
                        var classicUnit = new TalvatroClassicUnit(_contextProvider);
                        await classicUnit.InitAsync(bluetoothDevice, cancellationToken).ConfigureAwait(false);
                        unit = classicUnit;
                        break;
                    case BluetoothProtocolType.LE:
                        var bleUnit = new TalvatroLEUnit(_contextProvider, _logService, _uiThreadProvider, _talvatroServerLogService);
                        await bleUnit.InitAsync(bluetoothDevice, keyToUse, cancellationToken).ConfigureAwait(false);
                        unit = bleUnit;
                        break;
                }

                _logService.Log(Tag, "Successfully connected to {0}", deviceAddressFormatted);

                return unit;
            }
            catch (Exception ex)
            {
                _logService.LogException(Tag, ex, "Could not connect to " + deviceAddressFormatted);
                throw;
            }
        }
    }
}
