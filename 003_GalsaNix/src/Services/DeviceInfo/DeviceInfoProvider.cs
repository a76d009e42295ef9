/*
 * Gives callers basic device details: the model and OS version come from the DeviceInfo plugin,
 * the Bluetooth address comes from the injected manager, and the language is the current thread's
 * culture. Each value is read afresh on every access.
 */
using System.Globalization;

namespace GalsaNix.Services.DeviceInfo
{
    internal class DeviceInfoProvider : IDeviceInfoProvider
    {
        private readonly IBluetoothManager _bluetoothManager;

        public DeviceInfoProvider(IBluetoothManager bluetoothManager)
        {
            _bluetoothManager = bluetoothManager;
        }

        public string PhoneModel => Plugin.DeviceInfo.CrossDeviceInfo.Current.Model;

        public string OSVersion => Plugin.DeviceInfo.CrossDeviceInfo.Current.Version;

        public string BluetoothAddress => _bluetoothManager.BluetoothAddress;

        public CultureInfo PhoneLanguage => CultureInfo.CurrentCulture;
    }
}
