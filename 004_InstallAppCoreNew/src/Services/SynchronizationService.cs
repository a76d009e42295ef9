/*
 * Queues photos in phone storage and uploads them in the background. SaveImageForFurtherSync reads
 * files into DBImage rows, deletes the files and starts a sync. StartSync then takes the current
 * user's rows one at a time, uploads each and deletes it, pausing after failures. IsSyncing keeps
 * one loop at a time, StopSync cancels it through the shared token source, and connectivity
 * changes also call StartSync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GalsaNix.Services;
using GalsaNix.Services.Context;
using GalsaNix.Services.FileSystem;
using GalsaNix.Services.NetworkConnectivity;
using GalsaNix.Services.Storage;
using InstallApp.CoreNew.Services.CommentsAndQuestions;

namespace InstallApp.CoreNew.Services
{
    internal class SynchronizationService : ISynchronizationService
    {
        private readonly IAppContext _appContext;
        private readonly ICommentsAndQuestionsService _commentsAndQuestionsService;
        private readonly IFileSystemManager _fileSystemManager;
        private readonly IImageProcessor _imageProcessor;
        private readonly INetworkConnectivityService _networkConnectivityService;
        private readonly IPhoneStorageService _phoneStorageService;
        private CancellationTokenSource _cts;


        /// <summary>
        /// Delay in milliseconds before retrying after a failed upload; 300000 ms is five minutes.
        /// </summary>
        internal int RepeatAfterFail = 300000;

        public SynchronizationService(IPhoneStorageService phoneStorageService,
            INetworkConnectivityService networkConnectivityService, IImageProcessor imageProcessor,
            ICommentsAndQuestionsService commentsAndQuestionsService, IAppContext appContext,
            IFileSystemManager fileSystemManager)
        {
            _phoneStorageService = phoneStorageService;
            _networkConnectivityService = networkConnectivityService;
            _imageProcessor = imageProcessor;
            _commentsAndQuestionsService = commentsAndQuestionsService;
            _appContext = appContext;
            _fileSystemManager = fileSystemManager;
            // The handler ignores the event arguments, so any connectivity change calls StartSync.
            _networkConnectivityService.NetworkConnectivityStateChanged +=
                NetworkConnectivityService_NetworkConnectivityStateChanged;
        }

        internal bool IsSyncing { get; private set; }

        public async void StartSync()
        {
            // This runs before the first await, so a second call made while a loop runs returns at
            // once. HasDataToSync counts rows of every user, while the loop picks only the current
            // user's.
            if (IsSyncing || !HasDataToSync)
                return;

            IsSyncing = true;
            // A fresh source per run, so an earlier StopSync does not cancel this run.
            _cts = new CancellationTokenSource();
            while (  true)
            {
                // Storage is re-read on each pass, so a row that failed is picked again after the
                // delay; the loop ends when the current user has none left.
                var image =
                    _phoneStorageService.Find<DBImage>(
                        img => img.UserId == _appContext.UserId);
                if (image == null)
                    break;

                try
                {
                    await UploadImage(image, _cts.Token);
                    // Deleted only after the upload completes, so a failed upload keeps the row
                    // for the next attempt.
                    _phoneStorageService.Delete(image);
                }
                catch (OperationCanceledException)
                {
                    break;
                }
                catch (Exception)
                {
                    try
                    {
                        // Cancelling during this wait ends the loop instead of retrying.
                        await Task.Delay(RepeatAfterFail, _cts.Token);
                    }
                    catch (OperationCanceledException)
                    {
                        break;
                    }
                }
            }

            // Reset when the loop ends, so a later StartSync can begin a new run.
            IsSyncing = false;
        }
        public void StopSync()
        {
            _cts?.Cancel();
        }

        public bool HasDataToSync => _phoneStorageService.GetList<DBImage>(-1).Any();

        public async void SaveImageForFurtherSync(int installJobAddressId, Dictionary<int, string> images)
        {
            // Files load concurrently; a file that fails to load or be removed yields null and is
            // skipped, and a failed load leaves the file on disk.
            var dBImages = await Task.WhenAll(images.Select(async pair =>
            {
                try
                {
                    var dbImage = new DBImage
                    {
                        InstallJobAddressId = installJobAddressId,
                        ServerImageId = pair.Key,
                        Image = await _imageProcessor.LoadImageAsync(pair.Value),
                        UserId = _appContext.UserId
                    };
                    await _fileSystemManager.RemoveFileAsync(pair.Value);
                    return dbImage;
                }
                catch (Exception)
                {
                    return null;
                }
            }));

            foreach (var i in dBImages.Where(i => i != null))
            {
                _phoneStorageService.Add(i);
            }

            StartSync();
        }

        private Task UploadImage(DBImage image, CancellationToken token)
        {
            // Cancellation surfaces as OperationCanceledException, which StartSync treats as a
            // stop, not a retryable failure.
            token.ThrowIfCancellationRequested();
            return _commentsAndQuestionsService.UploadImageAsync(image.InstallJobAddressId, image.ServerImageId,
                image.Image, token);
        }

        private void NetworkConnectivityService_NetworkConnectivityStateChanged(object sender,
            NetworkConnectivityStateChangedEventArgs e)
        {
            StartSync();
        }
    }
}
