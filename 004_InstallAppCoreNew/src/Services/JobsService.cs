/*
 * Sends every job request through ITalvatroServer. The read methods pass the server's GET result
 * straight back to the caller. Complete, cancel and reset all go through ChangeAsync, which posts,
 * then raises InstallJobAddressChanged, and only then returns. Subscribers therefore see the new
 * address before the caller does. Because the module binds this service as a singleton, its
 * subscribers are shared across the app.
 */
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using GalsaNix.Services.Server;

namespace InstallApp.CoreNew.Services
{
    /// <summary>
    /// Install jobs and their addresses on the locksmith endpoints; completing, cancelling and
    /// resetting an address raise InstallJobAddressChanged with the server's answer.
    /// </summary>
    internal class JobsService : IJobsService
    {
        private readonly ITalvatroServer _talvatroServer;

        public JobsService(ITalvatroServer talvatroServer)
        {
            _talvatroServer = talvatroServer;
        }

        /// <summary>
        /// Subscribers are shared by every user of the singleton instance.
        /// </summary>
        public event EventHandler<InstallJobAddressChangedEventArgs> InstallJobAddressChanged;

        /// <summary>
        /// Removes every subscriber at once, including those added by other objects.
        /// </summary>
        public void ResetIJAChangedHandler()
        {
            InstallJobAddressChanged = null;
        }

        public Task<InstallJob[]> LoadInstallJobsAsync(CancellationToken cancellationToken)
        {
            return _talvatroServer.GetAsync<InstallJob[]>("/locksmith/installjobs", cancellationToken);
        }

        public Task<InstallJob> LoadInstallJobsDetailsAsync(int jobId, CancellationToken cancellationToken)
        {
            return _talvatroServer.GetAsync<InstallJob>($"/locksmith/installjobs/{jobId}", cancellationToken);
        }

        public Task<InstallJobAddress> GetJobAddressAsync(int addressId, CancellationToken cancellationToken)
        {
            return _talvatroServer.GetAsync<InstallJobAddress>($"/locksmith/installjobaddress/{addressId}", cancellationToken);
        }

        public Task<InstallJobAddress> CompleteInstallJobAddressAsync(int addressId, string bluetoothAddress, int batteryVoltage, CancellationToken cancellationToken)
        {
            // The Bluetooth address is URL-encoded because it goes in the query string. The POST
            // body is null.
            return ChangeAsync($"/locksmith/installjobaddress/{addressId}/complete?bluetoothAddress={WebUtility.UrlEncode(bluetoothAddress)}&batteryVoltage={batteryVoltage}", null, cancellationToken);
        }

        public Task<InstallJobAddress> CancelInstallJobAddressAsync(int addressId, string freeText, CancellationToken cancellationToken)
        {
            // The free text goes in the POST body, so it is not URL-encoded.
            return ChangeAsync($"/locksmith/installjobaddress/{addressId}/cancel", freeText, cancellationToken);
        }

        public Task<InstallJobAddress> ResetInstallJobAddressAsync(int addressId, CancellationToken cancellationToken)
        {
            return ChangeAsync($"/locksmith/installjobaddress/{addressId}/reset", null, cancellationToken);
        }

        /// <summary>
        /// The POST result type is InstallJobAddress and its body type is string, which is why
        /// cancel passes text here and the other two pass null.
        /// </summary>
        private async Task<InstallJobAddress> ChangeAsync(string uri, string body, CancellationToken cancellationToken)
        {
            var jobAddress = await _talvatroServer.PostAsync<InstallJobAddress, string>(uri, body, cancellationToken);
            // Runs only after the POST succeeds. If it throws or is cancelled, no handler is
            // called. Any exception thrown by a handler reaches the caller even though the server
            // has already applied the change.
            InstallJobAddressChanged?.Invoke(this, new InstallJobAddressChangedEventArgs(jobAddress));
            return jobAddress;
        }
    }
}
