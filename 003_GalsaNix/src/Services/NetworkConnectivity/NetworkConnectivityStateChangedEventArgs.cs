/*
 * Carries the connected flag that NetworkConnectivityService relays on each connectivity change;
 * it is set only at construction.
 */
using System;

namespace GalsaNix.Services.NetworkConnectivity
{
    public class NetworkConnectivityStateChangedEventArgs: EventArgs
    {
        public bool IsNetworkAvailable { get; private set; }

        public NetworkConnectivityStateChangedEventArgs(bool isNetworkAvailable)
        {
            IsNetworkAvailable = isNetworkAvailable;
        }
    }
}
