using System;
using System.Threading.Tasks;

namespace GalsaNix.Services.NetworkConnectivity
{

    /// <summary>
    /// Provides information about the internet connection availability
    /// </summary>
    public interface INetworkConnectivityService
    {
        /// <summary>
        /// Checks whether the Talvatro server is reachable.
        /// </summary>
        /// <returns>Returns true if the Talvatro server is reachable </returns>
        Task<bool> IsTalvatroServerReachable();

        /// <summary>
        /// Occurs when network connectivity state of the phone changes.
        /// </summary>
        event EventHandler<NetworkConnectivityStateChangedEventArgs> NetworkConnectivityStateChanged;

        /// <summary>
        /// Determines if the device is connected to a WiFi or not
        /// </summary>
        bool IsOnWifi { get; }
    }
}
