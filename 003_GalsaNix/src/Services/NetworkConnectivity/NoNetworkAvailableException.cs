/*
 * Thrown by TalvatroServer before any request when the server reachability check returns false.
 */
using System;

namespace GalsaNix.Services.NetworkConnectivity
{
    public class NoNetworkAvailableException : Exception
    {
        public NoNetworkAvailableException()
        {
        }
    }
}
