using System;
using System.Threading.Tasks;
using GalsaNix.Services.NetworkConnectivity;

namespace InstallApp.CoreNew.Services
{
    /// <summary>
    /// Asks the server first; only when it cannot be reached does the database fallback answer,
    /// and a fallback with nothing to give means the operation is impossible offline.
    /// </summary>
    internal class OfflineStrategy : IOfflineStrategy
    {
        public async Task<T> Get<T>(Func<Task<T>> downloadFromWeb, Func<T> downloadFromDatabase)
        {
            try
            {
                return await downloadFromWeb();
            }
            catch (NoNetworkAvailableException)
            {
                var stored = downloadFromDatabase();
                if (stored == null)
                    throw new UnavailableOfflineException();
                return stored;
            }
        }
    }
}
