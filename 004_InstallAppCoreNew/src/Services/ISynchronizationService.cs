/*
 * Queues images per install job address for later sync, and starts or stops syncing.
 */
using InstallApp.CoreNew.ViewModels;
using System.Collections.Generic;

namespace InstallApp.CoreNew.Services
{
    public interface ISynchronizationService
    {
        bool HasDataToSync { get; }
        /// <summary>
        /// Takes a map from int keys to strings for one address.
        /// </summary>
        void SaveImageForFurtherSync(int installJobAddressId, Dictionary<int, string> images);
        void StartSync();
        void StopSync();
    }
}
