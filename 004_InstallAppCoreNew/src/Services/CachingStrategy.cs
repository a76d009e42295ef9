using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GalsaNix.Services.Models;
using GalsaNix.Services.Server;

namespace InstallApp.CoreNew.Services
{
    /// <summary>
    /// The caching strategy used for unit details downloaded
    /// </summary>
    internal class CachingStrategy
    {
        /// <summary>
        /// Class that defines the task who request to get the device details with the cancellation token
        /// </summary>
        private class UnitDetailsDownloadTaskContainer
        {
            public int? JobAddressId { get; set; }

            public string BluetoothAddress { get; set; }

            public TaskCompletionSource<Unit> Tcs { get; set; }

            public CancellationToken CancellationToken { get; set; }
        }

        private readonly Func<Unit[], int?, CancellationToken, Task<Unit[]>> _downloadFromServer;
        private readonly Func<Unit[], int?, Unit[]> _downloadFromStorage;
        private readonly IOfflineStrategy _offlineStrategy;

        /// <summary>
        /// Cancellation token source for units details download
        /// </summary>
        private CancellationTokenSource _unitsDetailsDownloadCts;

        /// <summary>
        /// The list of unit tasks per job id
        /// </summary>
        private readonly Dictionary<int, List<UnitDetailsDownloadTaskContainer>> _downloadUnitsInfoTasks = new Dictionary<int, List<UnitDetailsDownloadTaskContainer>>();

        public CachingStrategy(IOfflineStrategy offlineStrategy, Func<Unit[], int?, CancellationToken, Task<Unit[]>> howToDownloadFromServer, Func<Unit[], int?, Unit[]> howToDownloadFromStorage)
        {
            _offlineStrategy = offlineStrategy;
            _downloadFromServer = howToDownloadFromServer;
            _downloadFromStorage = howToDownloadFromStorage;
        }

        /// <summary>
        /// Adds the unit in queue with details for downloading units.
        /// </summary>
        /// <remarks>This method aggregates all the incoming requests of device details</remarks>
        /// <param name="cancelationToken">The cancellation token.</param>
        /// <param name="bluetoothAddress">The bluetooth address.</param>
        /// <param name="addressId">The address identifier.</param>
        /// <returns>Task</returns>
        public Task<Unit> AddUnitInQueue(CancellationToken cancelationToken, string bluetoothAddress, int? addressId)
        {
            // Each caller gets its own completion source, so several callers asking for the same
            // address in one batch each get their own task, all completed from a single server
            // lookup.
            var taskCompletionSource = new TaskCompletionSource<Unit>();
            lock (_downloadUnitsInfoTasks)
            {
                // A null address id is grouped under key 0, so units without a job address share
                // one batch and are posted without the installJobAddressId query.
                if (!_downloadUnitsInfoTasks.ContainsKey(addressId ?? 0))
                {
                    _downloadUnitsInfoTasks.Add(addressId ?? 0, new List<UnitDetailsDownloadTaskContainer>());
                }
            }

            // The list is taken from the dictionary outside the outer lock, so a loop pass that
            // removes an empty list in between can leave this entry added to a list that is no
            // longer in the dictionary.
            var downloadUnitTasks = _downloadUnitsInfoTasks[addressId ?? 0];
            lock (downloadUnitTasks)
            {
                _downloadUnitsInfoTasks[addressId ?? 0].Add(new UnitDetailsDownloadTaskContainer
                {
                    JobAddressId = addressId,
                    BluetoothAddress = bluetoothAddress,
                    Tcs = taskCompletionSource,
                    CancellationToken = cancelationToken
                });
            }

            // Called on every enqueue; it returns at once while a loop is already running, so only
            // one polling loop runs per strategy.
            RunUnitsDetailsDownload();
            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Runs the task for the devices details download.
        /// </summary>
        private async void RunUnitsDetailsDownload()
        {
            /* if other task is not running than create new cancellation token sources and run the task*/
            if (_unitsDetailsDownloadCts == null || _unitsDetailsDownloadCts.IsCancellationRequested)
            {
                // A fresh source is needed because the loop ends by cancelling the old one; its
                // token also goes to the server calls, so cancelling ends the batch in flight.
                _unitsDetailsDownloadCts = new CancellationTokenSource();
            }
            else
            {
                return;
            }

            try
            {
                // Requests gathered during each one-second wait go out as one batch per address
                // id, so many quick scans become one POST per job address.
                while (true)
                {
                    /*Initiate device details download every second*/
                    await Task.Delay(1000, _unitsDetailsDownloadCts.Token);
                    lock (_downloadUnitsInfoTasks)
                    {
                        /*Check jobs with no units to check*/
                        foreach (var item in _downloadUnitsInfoTasks.Where(item => !item.Value.Any()).ToList())
                        {
                            // Empty lists are dropped here so that the loop can see when nothing
                            // is left and stop.
                            _downloadUnitsInfoTasks.Remove(item.Key);
                        }


                        // After Cancel, the next Task.Delay throws OperationCanceledException and
                        // ends the loop; the WhenAll below still runs once over the empty
                        // dictionary.
                        if (!_downloadUnitsInfoTasks.Any())
                        {
                            /*If no unit to check in any jobs than cancel the task*/
                            _unitsDetailsDownloadCts.Cancel();
                        }
                    }
                    /*Initiate units download for every job id*/
                    List<List<UnitDetailsDownloadTaskContainer>> jobTaskLists;
                    lock (_downloadUnitsInfoTasks)
                    {
                        jobTaskLists = _downloadUnitsInfoTasks.Values.ToList();
                    }
                    await Task.WhenAll(jobTaskLists.Select(item => DownloadUnitDetailsAsync(item)).ToArray());
                }
            }
            catch (OperationCanceledException)
            {
                /*operation cancelled.*/
            }
        }

        /// <summary>
        /// Downloads device details from backend.
        /// </summary>
        /// <param name="downloadTasks">The download tasks.</param>
        private async Task DownloadUnitDetailsAsync(List<UnitDetailsDownloadTaskContainer> downloadTasks)
        {
            /*remove cancelled task from queue*/
            RemoveAlreadyCancelledTasks(downloadTasks);
            lock (downloadTasks)
            {
                if (!downloadTasks.Any())
                {
                    /*return if no further tasks*/
                    return;
                }
            }
            // All containers in one list share the same address id, because lists are keyed by it,
            // so the first one stands for the batch.
            var jodAddressId = downloadTasks.First()?.JobAddressId;
            // Duplicate addresses are folded into one entry, so each address is asked for only
            // once per batch.
            var unitsUnderQuestion = CreateUnitsUnderQuestion(downloadTasks);

            var unitsFromServer = new Unit[] { };
            try
            {
                // The storage fallback passed by UnitsManager returns null; a null result would
                // make the foreach below throw inside this async method.
                var res = await _offlineStrategy.Get(() => _downloadFromServer(unitsUnderQuestion.ToArray(), jodAddressId, _unitsDetailsDownloadCts.Token),
                    () => _downloadFromStorage(unitsUnderQuestion.ToArray(), jodAddressId));

                unitsFromServer = res;
            }
            catch (ServerException)
            {
                // On a server error, the bare request units are echoed back, so callers get a unit
                // holding only its address and not an exception.
                unitsFromServer = unitsUnderQuestion.ToArray();// Add units under question to return with notfound result
            }
            catch
            {
                /* other reasons */
            }

            /*Assign device details to callers*/
            foreach (var unitFromServer in unitsFromServer)
            {
                lock (downloadTasks)
                {
                    // Server units are matched to callers only by exact string equality of the
                    // Bluetooth address, so a reply that differs in case or format ends up not
                    // found.
                    foreach (var item in downloadTasks.Where(item => item.BluetoothAddress == unitFromServer.BluetoothAddress).ToList())
                    {
                        downloadTasks.Remove(item);
                        if (!item.CancellationToken.IsCancellationRequested)
                        {
                            item.Tcs.TrySetResult(unitFromServer);
                        }
                        else
                        {
                            item.Tcs.TrySetCanceled();
                        }
                    }
                    // Matched addresses are struck out so the next pass completes only the callers
                    // the server did not answer.
                    unitsUnderQuestion.RemoveAll(unitUnderQuestion => unitUnderQuestion.BluetoothAddress == unitFromServer.BluetoothAddress);
                }
            }
            /*Set not found in case device details not received from server*/
            foreach (var unitUnderQuestion in unitsUnderQuestion)
            {
                lock (downloadTasks)
                {
                    // Entries added while the request was in flight stay queued for the next pass
                    // unless their address is in this batch.
                    foreach (var item in downloadTasks.Where(item => item.BluetoothAddress == unitUnderQuestion.BluetoothAddress).ToList())
                    {
                        downloadTasks.Remove(item);
                        if (item.CancellationToken.IsCancellationRequested)
                        {
                            item.Tcs.TrySetCanceled();
                        }
                        else
                        {
                            item.Tcs.TrySetResult(unitUnderQuestion);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes the already cancelled tasks.
        /// </summary>
        private static void RemoveAlreadyCancelledTasks(List<UnitDetailsDownloadTaskContainer> downloadTasks)
        {
            lock (downloadTasks)
            {
                // ToList takes a snapshot, so removing from the list inside the loop is allowed.
                foreach (var task in downloadTasks.Where(task => task.CancellationToken.IsCancellationRequested).ToList())
                {
                    task.Tcs.TrySetCanceled();
                    downloadTasks.Remove(task);
                }
            }
        }

        /// <summary>
        /// Creates the units under question to download the details.
        /// </summary>
        private static List<Unit> CreateUnitsUnderQuestion(List<UnitDetailsDownloadTaskContainer> downloadTasks)
        {
            var unitsUnderQuestion = new List<Unit>();
            lock (downloadTasks)
            {
                unitsUnderQuestion = downloadTasks.GroupBy(downloadTask => downloadTask.BluetoothAddress).Select(group => new Unit
                {
                    BluetoothAddress = group.Key
                }).ToList();
            }
            return unitsUnderQuestion;
        }
    }
}
