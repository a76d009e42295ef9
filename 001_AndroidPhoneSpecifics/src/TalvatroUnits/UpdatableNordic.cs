/*
 * Drives a BLE device's firmware-update service through two characteristics: a control point that
 * sends commands and receives notifications, and a data characteristic written without response.
 * InitAsync must complete before any write, because it connects through the base LEUnit and runs
 * service discovery. InitCharacteristics, an LEUnit override, resolves both characteristics from
 * the service it is given and enables control-point notifications. Notifications from the shared
 * GATT callback are raised again as DataReceived with the characteristic's bytes, and Dispose
 * detaches that handler.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.Bluetooth;
using AndroidPhoneSpecifics.PhoneMisc;
using GalsaNix.TalvatroUnitProtocol;
using GalsaNix.TalvatroUnitProtocol.ProtocolExceptions;
using GalsaNix.Services.Logs;
using GalsaNix.Services.ServerLogs;
using GalsaNix.Services.UiThread;
using Java.Util;

namespace AndroidPhoneSpecifics.TalvatroUnits
{
    public class UpdatableNordic : LEUnit, IUpdatableNordic
    {
        public UpdatableNordic(IContextProvider contextProvider, ILogService logService, IUiThreadProvider uiThreadProvider, ITalvatroServerLogService talvatroServerLogService)
            : base(contextProvider, logService, uiThreadProvider, talvatroServerLogService)
        {
            // Subscribed in the constructor so notifications are forwarded from the start.
            // Dispose(true) removes the handler so the callback no longer references this
            // instance.
            BluetoothGattCallback.CharacteristicChanged += BluetoothGattCallback_CharacteristicChanged;
        }

        protected override UUID ServiceGUID => UUID.FromString("00001530-1212-EFDE-1523-785FEABCD123");

        private BluetoothGattCharacteristic controlPointCharacteristic;
        private BluetoothGattCharacteristic firmwareWriteCharacteristic;

        public event EventHandler<DataReceivedEventArgs> DataReceived;

        public Task<bool> WriteDataAsync(byte[] data, CancellationToken cancellationToken)
        {
            // Writes through the base helper to the control point. The target is null until
            // InitCharacteristics has run.
            return WriteDataToCharacteristicAsync(controlPointCharacteristic, data, cancellationToken);
        }

        public Task<bool> ReadFirmwareDataAsync(byte[] data, CancellationToken cancellationToken)
        {
            // Writes data to the firmware characteristic rather than the control point; otherwise
            // it follows the same path as WriteDataAsync.
            return WriteDataToCharacteristicAsync(firmwareWriteCharacteristic, data, cancellationToken);
        }

        public async Task InitAsync(BluetoothDevice bluetoothDevice, CancellationToken cancellationToken)
        {
            BluetoothDevice = bluetoothDevice;
            // Passes a retry count of 3 and a retry timeout of 60000 to the base connection logic,
            // with the caller's cancellation token.
            await ConnectAsync(connectionRetryCount: 3, connectionRetryTimeout: 60000, cancellationToken: cancellationToken);
            // A connect that returns without a gatt becomes a BluetoothCommunicationException
            // before discovery is attempted.
            if (BluetoothGatt == null)
            {
                throw new BluetoothCommunicationException("BluetoothGatt == null");
            }
            await DiscoverServicesAsync(cancellationToken);
        }

        protected override void InitCharacteristics(BluetoothGattService gattDeviceService)
        {
            // Exceptions from the lookups are wrapped so callers see one exception type. A
            // characteristic that is absent comes back as null and is caught by the check below
            // instead.
            try
            {
                controlPointCharacteristic = gattDeviceService.GetCharacteristic(UUID.FromString("00001531-1212-EFDE-1523-785FEABCD123"));
                firmwareWriteCharacteristic = gattDeviceService.GetCharacteristic(UUID.FromString("00001532-1212-EFDE-1523-785FEABCD123"));
            }
            catch (Exception e)
            {
                throw new BluetoothCommunicationException("Could not read BluetoothLEDevice Characteristics", e);
            }

            if (firmwareWriteCharacteristic == null || controlPointCharacteristic == null)
            {
                throw new BluetoothCommunicationException("One of Characteristic is null");
            }

            // This only enables local delivery of notifications. The write of the standard client
            // configuration descriptor (0x2902) below is what asks the device to send them.
            BluetoothGatt.SetCharacteristicNotification(controlPointCharacteristic, true);

            var configurationDescriptor = controlPointCharacteristic.GetDescriptor(UUID.FromString("00002902-0000-1000-8000-00805f9b34fb"));
            configurationDescriptor.SetValue(BluetoothGattDescriptor.EnableNotificationValue.ToArray());
            // The descriptor write is started but not awaited here, so its completion is not
            // observed.
            BluetoothGatt.WriteDescriptor(configurationDescriptor);

            // Firmware data writes use write-without-response, so the device sends no
            // acknowledgement for each packet.
            firmwareWriteCharacteristic.WriteType = GattWriteType.NoResponse;
        }

        private void BluetoothGattCallback_CharacteristicChanged(object sender, BluetoothGattCharacteristic e)
        {
            // Fires for notifications from any characteristic on this gatt, not only the control
            // point, because no UUID filter is applied.
            DataReceived?.Invoke(this, new DataReceivedEventArgs(e.GetValue()));
        }

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                BluetoothGattCallback.CharacteristicChanged -= BluetoothGattCallback_CharacteristicChanged;
            }

            base.Dispose(isDisposing);
        }
    }
}
