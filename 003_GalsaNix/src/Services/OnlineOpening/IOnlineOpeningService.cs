using GalsaNix.Services.Keys;
using GalsaNix.Services.Models;
using GalsaNix.Services.Settings;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace GalsaNix.Services.OnlineOpening
{
    /// <summary>
    /// Source of the online opening
    /// </summary>
    internal enum OnlineSourceType
    {
        /// <summary>
        /// The normal user
        /// </summary>
        USER,
        /// <summary>
        /// The locksmith, the user which takes part in Installation job
        /// </summary>
        LOCKSMITH,
        /// <summary>
        /// The private, the user with user configuration type "private"
        /// </summary>
        PRIVATE,
        /// <summary>
        /// The direct, unit is ready for openning
        /// </summary>
        DIRECT
    }

    /// <summary>
    /// Provides mechanisms to open a unit online
    /// </summary>
    public interface IOnlineOpeningService
    {
        /// <summary>
        /// Opens the unit and registers the unit asynchronous.
        /// </summary>
        /// <param name="bluetoothAddress">The bluetooth address.</param>
        /// <param name="customer">The customer.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        Task<Address> OpenUnitOnlineAndRegisterAsync(string bluetoothAddress, Customer customer, CancellationToken cancellationToken);

        /// <summary>
        /// Configures the unit online asynchronous.
        /// </summary>
        /// <param name="bluetoothAddress">The bluetooth address.</param>
        /// <param name="installJobId">The installation job identifier.</param>
        /// <param name="installJobAddressId">The installation job address identifier.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        Task ConfigureUnitOnlineAsync(string bluetoothAddress, int? installJobId, int? installJobAddressId, CancellationToken cancellationToken);

        /// <summary>
        /// Configures the unit online asynchronous with the given bluetooth mode.
        /// </summary>
        /// <param name="bluetoothAddress">The bluetooth address.</param>
        /// <param name="installJobId">The installation job identifier.</param>
        /// <param name="installJobAddressId">The installation job address identifier.</param>
        /// <param name="mode">The BLE mode.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        Task ConfigureUnitOnlineAsync(string bluetoothAddress, int? installJobId, int? installJobAddressId, BtMode mode, CancellationToken cancellationToken);

        /// <summary>
        /// Switches the unit into DFU mode asynchronous.
        /// </summary>
        /// <param name="bluetoothAddress">The bluetooth address.</param>
        /// <param name="installJobId">The installation job identifier.</param>
        /// <param name="installJobAddressId">The installation job address identifier.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <param name="force">if set to <c>true</c> [force].</param>
        /// <returns></returns>
        Task<OnlineExchangeResult> SwitchUnitIntoDFUModeAsync(string bluetoothAddress, int? installJobId, int? installJobAddressId, CancellationToken cancellationToken, bool force = false);

        /// <summary>
        /// Switches the unit into DFU mode asynchronous.
        /// </summary>
        /// <param name="bluetoothAddress">The bluetooth address.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <param name="force">if set to <c>true</c> [force].</param>
        /// <returns></returns>
        Task<OnlineExchangeResult> SwitchUnitIntoDFUModeAsync(string bluetoothAddress, CancellationToken cancellationToken, bool force = false);

        /// <summary>
        /// Opens the unit with QR code asynchronous.
        /// </summary>
        /// <param name="bluetoothAddress">The bluetooth address.</param>
        /// <param name="qr">The qr.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <param name="manufacturerData">The manufacturer data.</param>
        /// <returns></returns>
        Task OpenUnitByQROnlineAsync(string bluetoothAddress, string qr, CancellationToken cancellationToken, byte[] manufacturerData = null);

        /// <summary>
        /// Opens the unit asynchronous.
        /// </summary>
        /// <param name="bluetoothAddress">The bluetooth address.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <param name="manufacturerData">The manufacturer data.</param>
        /// <returns></returns>
        Task OpenUnitOnlineAsync(string bluetoothAddress, CancellationToken cancellationToken, byte[] manufacturerData = null);

        /// <summary>
        /// Reads the logs from unit online asynchronous.
        /// </summary>
        /// <param name="bluetoothAddress">The bluetooth address.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <param name="manufacturerData">The manufacturer data.</param>
        /// <returns></returns>
        Task<OnlineExchangeResult> ReadLogsFromUnitOnlineAsync(string bluetoothAddress, CancellationToken cancellationToken, byte[] manufacturerData = null);

        /// <summary>
        /// Configures the unit by qr online asynchronous.
        /// </summary>
        /// <param name="bluetoothAddress">The bluetooth address.</param>
        /// <param name="qr">The qr.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <param name="manufacturerData">The manufacturer data.</param>
        /// <returns></returns>
        Task ConfigureUnitByQROnlineAsync(string bluetoothAddress, string qr, CancellationToken cancellationToken, byte[] manufacturerData = null);

        /// <summary>
        /// Locks the unit by qr online asynchronous.
        /// </summary>
        /// <param name="bluetoothAddress">The bluetooth address.</param>
        /// <param name="qr">The qr.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <param name="manufacturerData">The manufacturer data.</param>
        /// <returns></returns>
        Task LockUnitByQROnlineAsync(string bluetoothAddress, string qr, CancellationToken cancellationToken, byte[] manufacturerData = null);

        /// <summary>
        /// Locks the unit online asynchronous.
        /// </summary>
        /// <param name="bluetoothAddress">The bluetooth address.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <param name="manufacturerData">The manufacturer data.</param>
        /// <returns></returns>
        Task LockUnitOnlineAsync(string bluetoothAddress, CancellationToken cancellationToken, byte[] manufacturerData = null);

        /// <summary>
        /// Reads unit settings online with QR code asynchronous.
        /// </summary>
        /// <param name="qr">The qr.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <param name="manufacturerData">The manufacturer data.</param>
        /// <param name="jobAddressId">The job address id.</param>
        /// <param name="bluetoothAddress">The bluetooth address.</param>
        /// <returns></returns>
        Task<OnlineExchangeResult> ReadUnitSettingsByQrAsync(string qr, CancellationToken cancellationToken, byte[] manufacturerData = null, int? jobAddressId = default(int?), string bluetoothAddress = null);

        /// <summary>
        /// Writes the unit settings by qr asynchronous.
        /// </summary>
        /// <param name="qr">The qr.</param>
        /// <param name="settings">The settings.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <param name="manufacturerData">The manufacturer data.</param>
        /// <param name="jobAddressId">The job address id.</param>
        /// <param name="bluetoothAddress">The bluetooth address.</param>
        /// <returns></returns>
        Task WriteUnitSettingsByQrAsync(string qr, TalvatroLockSettings settings, CancellationToken cancellationToken, byte[] manufacturerData = null, int? jobAddressId = default(int?), string bluetoothAddress = null);

        /// <summary>
        /// Occurs when writing to unit state changed.
        /// </summary>
        event EventHandler<OpenningProcessEventArgs> IsWritingToUnitChanged;

        /// <summary>
        /// Occurs when reading from unit state changed.
        /// </summary>
        event EventHandler<OpenningProcessEventArgs> IsReadingFromUnitChanged;
    }
}
