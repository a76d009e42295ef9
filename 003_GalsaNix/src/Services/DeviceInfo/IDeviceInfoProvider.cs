using System.Globalization;


namespace GalsaNix.Services.DeviceInfo
{
    /// <summary>
    /// Provides the device information
    /// </summary>
    public interface IDeviceInfoProvider
    {
        /// <summary>
        /// Gets the phone model.
        /// </summary>
        /// <value>
        /// The phone model.
        /// </value>
        string PhoneModel { get; }

        /// <summary>
        /// Gets the os version.
        /// </summary>
        /// <value>
        /// The os version.
        /// </value>
        string OSVersion { get; }

        /// <summary>
        /// Gets the bluetooth address.
        /// </summary>
        /// <value>
        /// The bluetooth address.
        /// </value>
        string BluetoothAddress { get; }

        /// <summary>
        /// Gets the phone language.
        /// </summary>
        /// <value>
        /// The phone language.
        /// </value>
        CultureInfo PhoneLanguage { get; }
        }
}
