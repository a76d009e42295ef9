using GalsaNix.Services.Keys;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace GalsaNix.TalvatroUnitProtocol.Services.DiscoveryService
{
    /// <summary>
    /// Units are reported through the TalvatroUnitDiscovered event as well as returned from the
    /// search methods.
    /// </summary>
    public interface ITalvatroUnitDiscoveryService
    {
        bool SupportsClassicMode { get; }
        bool SupportsLEMode { get; }

        BluetoothProtocolType PreferedProtocolTypeForKey(UnitKey key);

        event EventHandler<TalvatroUnitDiscoveredEventArgs> TalvatroUnitDiscovered;

        [Obsolete]
        Task<DiscoveredUnit[]> GetNearbyTalvatroUnitsAddressesAsync(
     BluetoothProtocolType type,
     CancellationToken cancellationToken);

        /// <summary>
        /// timeToSearch limits how long the scan runs.
        /// </summary>
        Task<DiscoveredUnit[]> GetNearbyTalvatroUnitsAddressesAsync(
            int timeToSearch,
            BluetoothProtocolType type,
            CancellationToken cancellationToken);


        /// <summary>
        /// Tries to cointact with bekeys on specified addresses as quickly as possible, 
        /// if timeToSearch has expired, or at least one talvatro is in range, it returns. 
        /// </summary>

        Task<DiscoveredUnit[]> GetNearbyTalvatroUnitsAddressesWithPriorityAsync(UInt64[] addresses, int timeToSearch, BluetoothProtocolType type,
            CancellationToken cancellationToken);

        /// <summary>
        /// Takes a single address, even though the parameter name is plural.
        /// </summary>
        Task<DiscoveredUnit[]> ScanForUpdatableNordicAsync(UInt64 addresses, int timeToSearch, CancellationToken cancellationToken);
        /// <summary>
        /// StartDiscovery must be matched by a later call to StopDiscovery.
        /// </summary>
        void StartDiscovery(BluetoothProtocolType type);

        void StopDiscovery();
    }
}
