/*
 * Turns Android's GATT callbacks into .NET events so that connection, service discovery,
 * characteristic reads, writes and notifications can be handled elsewhere. Each override logs
 * through the injected log service and then raises its matching event. IsConnected is updated
 * inside these callbacks. A failed status on a connection change, read or write clears
 * IsConnected, closes the BluetoothGatt and raises the failure event instead of the success event.
 * Two small EventArgs classes carry the discovered gatt with its status, and the raw bytes from a
 * read.
 */
using System;
using Android.Bluetooth;
using GalsaNix.Services.Logs;
using GalsaNix.Services.ServerLogs;
using GalsaNix.Utils;

namespace AndroidPhoneSpecifics.TalvatroUnits
{
    public class TalvatroBluetoothGattCallback : BluetoothGattCallback
    {
        private const string Tag = "TalvatroBluetoothGattCallback";
        private readonly ILogService LogService;
        private ITalvatroServerLogService _talvatroServerLogService;

        public TalvatroBluetoothGattCallback(ILogService logService, ITalvatroServerLogService talvatroServerLogService)
        {
            LogService = logService;
            _talvatroServerLogService = talvatroServerLogService;
        }

        /// <summary>
        /// Set only by the callbacks below: true after a successful Connected transition, and false
        /// after a disconnect or any failed connection, read or write status.
        /// </summary>
        public bool IsConnected { get; private set; }

        public event EventHandler<ServicesDiscoveredEventArgs> ServicesDiscovered;

        public override void OnServicesDiscovered(BluetoothGatt gatt, GattStatus status)
        {
            base.OnServicesDiscovered(gatt, status);
            LogService.Log(Tag, "OnServicesDiscovered : GattStatus = {0}", status.ToString());

            // The discovery status is passed through without a check. Subscribers must inspect
            // GattStatus themselves, whereas read and write failures are filtered here.
            ServicesDiscovered?.Invoke(this, new ServicesDiscoveredEventArgs
            {
                BluetoothGatt = gatt,
                GattStatus = status
            });
        }

        public event EventHandler ConnectionSuccess;
        public event EventHandler ConnectionFailed;

        public override void OnConnectionStateChange(BluetoothGatt gatt, GattStatus status, ProfileState newState)
        {
            LogService.Log(Tag, "OnConnectionStateChange : new ProfileState = {0}, new GattStatus = {1}", newState, status);
            // Stays null for any state other than Connected or Disconnected, so such transitions
            // raise no event.
            EventHandler resultEvent = null;
            if (status == GattStatus.Success)
            {
                switch (newState)
                {
                    case ProfileState.Disconnected:
                        IsConnected = false;
                        // A clean disconnect is still reported as ConnectionFailed, and the gatt
                        // is closed before the event fires.
                        Close(gatt);
                        resultEvent = ConnectionFailed;
                        break;
                    case ProfileState.Connected:
                        resultEvent = ConnectionSuccess;
                        IsConnected = true;
                        break;
                }
            }
            else
            {
                // Any non-success status counts as a failure whatever newState is. For example,
                // Connected with an error status still closes the gatt and raises
                // ConnectionFailed.
                IsConnected = false;
                Close(gatt);
                resultEvent = ConnectionFailed;
            }

            // Raised after IsConnected is updated, so handlers see the new value.
            resultEvent?.Invoke(this, EventArgs.Empty);
        }

        private void Close(BluetoothGatt gatt)
        {
            // The null-conditional call only skips the close when gatt is null; the log line is
            // written either way.
            gatt?.Close();
            LogService.Log(Tag, "closing gatt");
        }

        public event EventHandler<CharacteristicReadEventArgs> CharacteristicRead;
        public event EventHandler CharacteristicReadFailed;

        public override void OnCharacteristicRead(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status)
        {
            base.OnCharacteristicRead(gatt, characteristic, status);
            LogService.Log(Tag, "OnCharacteristicRead from UUID = {0}, status {1}", characteristic.Uuid, status);

            // On a failed read, subscribers get CharacteristicReadFailed with no data, and the
            // connection is torn down.
            if (status != GattStatus.Success)
            {
                IsConnected = false;
                Close(gatt);
                CharacteristicReadFailed?.Invoke(this, EventArgs.Empty);
                return;
            }

            var charBytes = characteristic.GetValue();
            // The bytes are logged as hex before they are handed to subscribers in
            // CharacteristicReadEventArgs.
            LogService.Log(Tag, "OnCharacteristicRead data = {0}", charBytes.ToHexString());
            CharacteristicRead?.Invoke(this, new CharacteristicReadEventArgs {Data = charBytes});
        }

        public event EventHandler CharacteristicWrite;
        public event EventHandler CharacteristicWriteFailed;

        public override void OnCharacteristicWrite(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status)
        {
            base.OnCharacteristicWrite(gatt, characteristic, status);
            LogService.Log(Tag, "OnCharacteristicWrite to UUID = {0}, status {1}", characteristic.Uuid, status);

            if (status != GattStatus.Success)
            {
                IsConnected = false;
                Close(gatt);
                CharacteristicWriteFailed?.Invoke(this, EventArgs.Empty);
                return;
            }

            CharacteristicWrite?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Notifications get no status check. The characteristic object itself is passed, so
        /// handlers read its UUID and value directly.
        /// </summary>
        public event EventHandler<BluetoothGattCharacteristic> CharacteristicChanged;

        public override void OnCharacteristicChanged(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic)
        {
            base.OnCharacteristicChanged(gatt, characteristic);
            LogService.Log(Tag, "OnCharacteristicChanged with UUID = {0}", characteristic.Uuid);

            CharacteristicChanged?.Invoke(this, characteristic);
        }
    }

    public class ServicesDiscoveredEventArgs : EventArgs
    {
        public BluetoothGatt BluetoothGatt { get; set; }

        public GattStatus GattStatus { get; set; }
    }

    public class CharacteristicReadEventArgs : EventArgs
    {
        public byte[] Data { get; set; }
    }
}
