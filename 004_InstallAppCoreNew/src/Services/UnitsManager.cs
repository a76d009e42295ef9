/*
 * Fetches unit keys from the server through the offline strategy and caches them in three
 * dictionaries, one each for job-address, detached and linked keys. All three share one lock and
 * are emptied on logout. Mount and TX-adjust checks are queued into two CachingStrategy instances,
 * which batch requests per job address into one POST. A QR-code check runs a blocking POST on a
 * worker task and shows any server error messages in a dialog before it rethrows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using GalsaNix;
using GalsaNix.Services.Keys;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Login;
using GalsaNix.Services.Models;
using GalsaNix.Services.Server;
using GalsaNix.Utils;

namespace InstallApp.CoreNew.Services
{
    internal class UnitsManager : IUnitsManager
    {
        protected readonly ITalvatroServer TalvatroServer;
        protected readonly ITalvatroServerDateTimeHelper TalvatroServerDateTimeHelper;

        private readonly CachingStrategy checkUnitsForMountCachingStrategy;
        private readonly CachingStrategy checkUnitsForTXAdjustCachingStrategy;
        /// <summary>
        /// Shows the messages of server errors raised while checking a unit by QR code.
        /// </summary>
        public IDialogManager DialogManager { get; }

        /// <summary>
        /// This object is used to lock the cache, when there are parallel requests running
        /// </summary>
        private readonly Object cahceLock = new object();

        /// <summary>
        /// A cache key whose fields are all compared in Equals. Fields a caller does not set stay
        /// 0, so a detached key differs from a job-address key for the same Bluetooth address.
        /// </summary>
        public class KeyCache
        {
            public ulong BluetoothAddress { get; set; }
            public int AddressId { get; set; }
            public int LinkedAddressId { get; set; }

            public override bool Equals(object obj)
            {
                var cache = obj as KeyCache;
                return cache != null &&
                       BluetoothAddress == cache.BluetoothAddress &&
                       AddressId == cache.AddressId &&
                       LinkedAddressId == cache.LinkedAddressId;
            }

            /// <summary>
            /// Sums the three field hashes, so equal keys always hash equally. Keys with swapped
            /// values, such as AddressId 1 and LinkedAddressId 2 against 2 and 1, share a hash, and
            /// Equals then tells them apart.
            /// </summary>
            public override int GetHashCode()
            {
                return BluetoothAddress.GetHashCode() + AddressId.GetHashCode() + LinkedAddressId.GetHashCode();
            }
        }

        /// <summary>
        /// Keys for units with no job address, keyed only by Bluetooth address.
        /// </summary>
        private readonly Dictionary<KeyCache, UnitKey> detachedUnitKeysCache = new Dictionary<KeyCache, UnitKey>();
        /// <summary>
        /// Keys fetched by linked and job address ids, with BluetoothAddress left at 0.
        /// </summary>
        private readonly Dictionary<KeyCache, UnitKey> linkedUnitKeysCache = new Dictionary<KeyCache, UnitKey>();

        protected readonly ILoginService LoginService;
        private readonly ILogService LogService;
        protected readonly IOfflineStrategy OfflineStrategy;
        private readonly string Tag = "UnitsManager";

        /// <summary>
        /// Keys for a unit at a job address, keyed by Bluetooth address and address id.
        /// </summary>
        private readonly Dictionary<KeyCache, UnitKey> unitKeysCache = new Dictionary<KeyCache, UnitKey>();

        public UnitsManager(ITalvatroServer talvatroServer, ITalvatroServerDateTimeHelper talvatroServerDateTimeHelper,
            IOfflineStrategy offlineStrategy, ILoginService loginService, ILogService logService, IDialogManager dialogManager)
        {
            TalvatroServer = talvatroServer;
            OfflineStrategy = offlineStrategy;
            TalvatroServerDateTimeHelper = talvatroServerDateTimeHelper;
            LoginService = loginService;
            LogService = logService;
            DialogManager = dialogManager;
            LoginService.LoggedOut += LoginService_LoggedOut;

            // Posts the batched units to the check endpoint. For a job address id of 42 the URL
            // gets "?installJobAddressId=42"; with null it gets no query. The storage fallback
            // returns null.
            checkUnitsForMountCachingStrategy = new CachingStrategy(
                offlineStrategy,
                (units, jobAddressId, cancellationToken) =>
                    TalvatroServer.PostAsync<Unit[], Unit[]>("/locksmith/unit/check" + (jobAddressId == null ? String.Empty : String.Format("?installJobAddressId={0}", jobAddressId.Value)), units, cancellationToken),
                (units, jobAddressId) => null);

            // Same as the mount check, but posts to the configure endpoint.
            checkUnitsForTXAdjustCachingStrategy = new CachingStrategy(
                offlineStrategy,
                (units, jobAddressId, cancellationToken) =>
                    TalvatroServer.PostAsync<Unit[], Unit[]>(
                        "/locksmith/unit/check/configure" +
                        (jobAddressId == null ? String.Empty : String.Format("?installJobAddressId={0}", jobAddressId.Value)), units, cancellationToken),
                (units, jobAddressId) => null);
        }

        /// <summary>
        /// With no address id the request goes to the detached path. Otherwise the string address
        /// is converted to a number for the key, while the URL keeps the original string.
        /// </summary>
        public Task<UnitKey> GetKeyForUnitAsync(CancellationToken cancellationToken, string bluetoothAddress, int? addressId, bool useCache = true)
        {
            if (!addressId.HasValue)
            {
                return GetKeyForDetachedUnitAsync(cancellationToken, bluetoothAddress, useCache);
            }
            return GetKeyAsync(cancellationToken, new KeyCache { BluetoothAddress = bluetoothAddress.ToLongBluetoothAddress(), AddressId = addressId.Value }, unitKeysCache, string.Format("/locksmith/installjobaddress/{0}/key?bluetoothAddress={1}", addressId, bluetoothAddress), useCache);
        }

        /// <summary>
        /// AddressId and LinkedAddressId stay 0, so the cache entry depends only on the Bluetooth
        /// address.
        /// </summary>
        public Task<UnitKey> GetKeyForDetachedUnitAsync(CancellationToken cancellationToken, string bluetoothAddress, bool useCache = true)
        {
            return GetKeyAsync(cancellationToken, new KeyCache { BluetoothAddress = bluetoothAddress.ToLongBluetoothAddress() }, detachedUnitKeysCache, "/locksmith/key/detached?bluetoothAddress=" + bluetoothAddress, useCache);
        }

        /// <summary>
        /// The address id goes in the path and the linked id in the query. useCache keeps its
        /// default of true here.
        /// </summary>
        public Task<UnitKey> GetKeyForLinkedAddressAsync(CancellationToken cancellationToken, int linkedAddressId, int addressId)
        {
            return GetKeyAsync(cancellationToken, new KeyCache { LinkedAddressId = linkedAddressId, AddressId = addressId }, linkedUnitKeysCache, string.Format("/locksmith/installjobaddress/{0}/linkedkey?addressId={1}", addressId, linkedAddressId));
        }

        /// <summary>
        /// The returned task completes after a later batch run for this job address answers, or is
        /// cancelled if the token is set first.
        /// </summary>
        public Task<Unit> CheckUnitToBeMountedAsync(CancellationToken cancelationToken, string bluetoothAddress, int? addressId)
        {
            return checkUnitsForMountCachingStrategy.AddUnitInQueue(cancelationToken, bluetoothAddress, addressId);
        }

        public Task<Unit> CheckUnitToBeTXAdjustedAsync(CancellationToken cancelationToken, string bluetoothAddress, int? addressId)
        {
            return checkUnitsForTXAdjustCachingStrategy.AddUnitInQueue(cancelationToken, bluetoothAddress, addressId);
        }

        /// <summary>
        /// The query already starts with "?", so the job address id is appended with "&amp;". The
        /// QR code is URL-encoded.
        /// </summary>
        public Task<Unit> CheckUnitByQrCodeAsync(CancellationToken cancellationToken, string qrCode, int? jobAddressId = default(int?))
        {
            return Task.Factory.StartNew(() =>
            {
                try
                {
                    // Reading Result blocks the worker thread and wraps any failure in an
                    // AggregateException, which is why the handler below looks inside it.
                    return TalvatroServer.PostAsync<Unit, object>("/locksmith/unit/checkqrcode?qrCode=" +
                                                               WebUtility.UrlEncode(qrCode) +
                                                               (jobAddressId == null ? String.Empty : String.Format("&installJobAddressId={0}", jobAddressId.Value)), null, cancellationToken).Result;
                }
                catch (Exception e)
                {
                    if (e is AggregateException)
                    {
                        foreach (var exception in (e as AggregateException).InnerExceptions)
                        {
                            if (exception is ServerException)
                            {
                                DialogManager.ShowOkMessage(exception.Message);
                            }
                        }

                    }
                    // Rethrowing faults the returned task after each ServerException message has
                    // been shown.
                    throw e;
                }
            });
        }

        /// <summary>
        /// A cached key is returned only while every one of its commands is valid; a key with no
        /// commands counts as valid. An invalid key is removed before the request goes out. The
        /// server call runs outside the lock, so parallel callers for the same key can each fetch,
        /// and the last write wins. With useCache false the cache is still overwritten by a
        /// non-null result.
        /// </summary>
        private async Task<UnitKey> GetKeyAsync(CancellationToken cancellationToken, KeyCache cacheKey, Dictionary<KeyCache, UnitKey> cache, string url, bool useCache = true)
        {
            cancellationToken.ThrowIfCancellationRequested();
            lock (cahceLock)
            {
                if (useCache && cache.ContainsKey(cacheKey))
                {
                    LogService.Log(Tag, "there is a key in cache");
                    if (cache[cacheKey].Commands.All(IsCommandValid))
                    {
                        LogService.Log(Tag, "returning key from cache");
                        return cache[cacheKey];
                    }
                    LogService.Log(Tag, "key is not valid, removing key from cache");
                    cache.Remove(cacheKey);
                }
            }
            // The storage side of the offline strategy yields null, so callers can get a null key.
            var key = await OfflineStrategy.Get(() => TalvatroServer.GetAsync<UnitKey>(url, cancellationToken),
                () => null);
            LogService.Log(Tag, "adding key to cache");
            lock (cahceLock)
            {
                // A null result from the fallback is not stored.
                if (key != null)
                {
                    cache[cacheKey] = key;
                }
            }
            return key;
        }

        public Task<UnitSettingsPreset[]> GetPresetsAsync(CancellationToken cancellationToken, int unitId)
        {
            cancellationToken.ThrowIfCancellationRequested();
            // Calls the server directly, with no caching and no offline fallback.
            return TalvatroServer.GetAsync<UnitSettingsPreset[]>(string.Format("/locksmith/unitsettingspresets/{0}", unitId), cancellationToken, null);
        }

        /// <summary>
        /// Subscribed in the constructor, so keys fetched for one user are not served after logout.
        /// </summary>
        private void LoginService_LoggedOut(object sender, LogoutEventArgs e)
        {
            lock (cahceLock)
            {
                // Clear all the local caches when the user had logged out
                unitKeysCache.Clear();
                linkedUnitKeysCache.Clear();
                detachedUnitKeysCache.Clear();
            }
        }

        /// <summary>
        /// A command with both bounds at 0 is always valid. Otherwise server time in Unix
        /// milliseconds must lie in the inclusive range: with ValidFrom 1000 and ValidTo 2000, a
        /// time of 2000 passes and 2001 fails.
        /// </summary>
        private bool IsCommandValid(TalvatroServerCommand command)
        {
            if (command.ValidFrom == 0 && command.ValidTo == 0)
            {
                return true;
            }
            var now = TalvatroServerDateTimeHelper.ServerTimeUtcMillisecondsUnix;
            return now >= command.ValidFrom && now <= command.ValidTo;
        }
    }
}
