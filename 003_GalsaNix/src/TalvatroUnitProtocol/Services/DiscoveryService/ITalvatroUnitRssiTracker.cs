using GalsaNix.Services.Keys;
using System;

namespace GalsaNix.TalvatroUnitProtocol.Services.DiscoveryService
{
    /// <summary>
    /// Tracks rssi of near by TalvatroUnits
    /// </summary>
    public interface ITalvatroUnitRssiTracker
    {
        event EventHandler<TalvatroUnitRssiChangedEventArgs> TalvatroUnitRssiChanged;
    }
}
