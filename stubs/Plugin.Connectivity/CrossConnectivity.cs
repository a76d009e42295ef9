// Stand-in for Plugin.Connectivity (Xam.Plugin.Connectivity): network state from System.Net.NetworkInformation,
// reachability by a real TCP connect.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading.Tasks;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static ConnectivityImplementation Current { get; } = new ConnectivityImplementation();
    }

    public class ConnectivityImplementation
    {
        public ConnectivityImplementation()
        {
            NetworkChange.NetworkAvailabilityChanged += (sender, e) =>
                ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs { IsConnected = e.IsAvailable });
        }

        public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        public bool IsConnected => NetworkInterface.GetIsNetworkAvailable();

        public IEnumerable<ConnectionType> ConnectionTypes =>
            NetworkInterface.GetAllNetworkInterfaces()
                .Where(ni => ni.OperationalStatus == OperationalStatus.Up && ni.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .Select(ni => ToConnectionType(ni.NetworkInterfaceType))
                .Distinct()
                .ToArray();

        /// <summary>
        /// True when a TCP connection to host:port opens within msTimeout. The host may be given as a URL.
        /// </summary>
        public async Task<bool> IsRemoteReachable(string host, int port, int msTimeout)
        {
            Uri uri;
            if (Uri.TryCreate(host, UriKind.Absolute, out uri) && !string.IsNullOrEmpty(uri.Host))
            {
                host = uri.Host;
            }
            using (var client = new TcpClient())
            {
                try
                {
                    var connect = client.ConnectAsync(host, port);
                    return await Task.WhenAny(connect, Task.Delay(msTimeout)).ConfigureAwait(false) == connect
                        && !connect.IsFaulted && client.Connected;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        static ConnectionType ToConnectionType(NetworkInterfaceType type)
        {
            switch (type)
            {
                case NetworkInterfaceType.Wireless80211:
                    return ConnectionType.WiFi;
                case NetworkInterfaceType.Wwanpp:
                case NetworkInterfaceType.Wwanpp2:
                case NetworkInterfaceType.Ppp:
                    return ConnectionType.Cellular;
                case NetworkInterfaceType.Ethernet:
                    return ConnectionType.Desktop;
                default:
                    return ConnectionType.Other;
            }
        }
    }
}
