/*
 * The contract for install jobs and their addresses: loading jobs, completing, cancelling or
 * resetting an address, and signalling address changes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace InstallApp.CoreNew.Services
{
    public interface IJobsService
    {
        Task<InstallJob[]> LoadInstallJobsAsync(CancellationToken cancellationToken);
        Task<InstallJob> LoadInstallJobsDetailsAsync(int jobId, CancellationToken cancellationToken);
        /// <summary>
        /// Completing an address takes the unit's Bluetooth address and a battery voltage given as
        /// an int.
        /// </summary>
        Task<InstallJobAddress> CompleteInstallJobAddressAsync(int addressId, string bluetoothAddress, int batteryVoltage, CancellationToken cancellationToken);
        Task<InstallJobAddress> CancelInstallJobAddressAsync(int addressId, string freeText, CancellationToken cancellationToken);
        Task<InstallJobAddress> ResetInstallJobAddressAsync(int addressId, CancellationToken cancellationToken);
        Task<InstallJobAddress> GetJobAddressAsync(int addressId, CancellationToken cancellationToken);
        /// <summary>
        /// Raised with InstallJobAddressChangedEventArgs. ResetIJAChangedHandler is declared
        /// alongside it.
        /// </summary>
        event EventHandler<InstallJobAddressChangedEventArgs> InstallJobAddressChanged;
        void ResetIJAChangedHandler();
    }

    /// <summary>
    /// Job states, from NEW through IN_PROGRESS to COMPLETED.
    /// </summary>
    public enum InstallJobStatus
    {
        NEW,
        IN_PROGRESS,
        COMPLETED,
    }

    /// <summary>
    /// What work is to be done at an address.
    /// </summary>
    public enum InstallJobAddressType
    {
        REPLACE_BATTERY,
        MOUNT,
        UNMOUNT,
        MAINTAIN
    }

    /// <summary>
    /// The outcome states of a single job address.
    /// </summary>
    public enum InstallJobAddressStatus
    {
        NEW,
        CANCELLED,
        ERROR,
        COMPLETED,
    }
}
