/*
 * Reports network state from the Plugin.Connectivity singleton: whether a non-cellular link is up,
 * whether the server host answers, and a relayed change event that carries only the connected
 * flag.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using GalsaNix.Services.Server;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;

namespace GalsaNix.Services.NetworkConnectivity
{
    public class NetworkConnectivityService : INetworkConnectivityService
    {
        private readonly IHostProvider _hostProvider;

        public NetworkConnectivityService(IHostProvider hostProvider)
        {
            _hostProvider = hostProvider;
            // Subscribes in the constructor, so each new instance adds its own handler to the
            // shared singleton.
            CrossConnectivity.Current.ConnectivityChanged += Current_ConnectivityChanged;
        }

        public bool IsOnWifi
        {
            get
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    // Any type other than Cellular counts, so a wired or other non-cellular link
                    // also yields true.
                    return CrossConnectivity.Current.ConnectionTypes.Any(type => type != ConnectionType.Cellular);
                }
                else
                {
                    return false;
                }
            }
        }

        public Task<bool> IsTalvatroServerReachable()
        {
            // When the host provider says probing is not possible, the server counts as reachable
            // without any network check. Otherwise the probe waits at most 5000 ms.
            if (_hostProvider.CanBeReached)
            {
                return CrossConnectivity.Current.IsRemoteReachable(_hostProvider.HostUrl, _hostProvider.Port, 5000);
            }
            return Task.FromResult(true);
        }

        public event EventHandler<NetworkConnectivityStateChangedEventArgs> NetworkConnectivityStateChanged;

        private void Current_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            NetworkConnectivityStateChanged?.Invoke(this, new NetworkConnectivityStateChangedEventArgs(e.IsConnected));
        }
    }
}
