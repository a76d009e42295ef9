/*
 * Keeps a per-address blacklist of Bluetooth units with expiry times, plus a count of failures for
 * each address. A success puts the address on the list for the configured greylist period and
 * clears its failure count. Failures list the address only once the count passes a threshold, for
 * a time that grows with further failures up to a cap. Entries are keyed by the numeric address,
 * with the string overloads converting first. Each address holds at most one entry, and expired
 * entries are pruned only when Items is read. Both collections are replaced whenever the login
 * service reports a login.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using GalsaNix.Services.Context;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Login;
using GalsaNix.Services.Server;

using GalsaNix.Utils;

namespace GalsaNix.TalvatroUnitProtocol.Services.BlackList
{
    class BlackListService : IOpenCommandBlackListService, ILockCommandBlackListService
    {
        /// <summary>
        /// Failures up to and including this count add no entry, so the fourth failure is the first
        /// to blacklist.
        /// </summary>
        const int FailsCountBeforeBlacklist = 3;

        /// <summary>
        /// Caps the multiplier on the base time; the cap is first reached at the ninth failure,
        /// where 9 - 3 = 6 is cut to 5.
        /// </summary>
        const int MaxBlacklistTimeMultiplier = 5;

        readonly string Tag = "BlackListService";

        readonly IAppContext AppContext;
            
        readonly ITalvatroServerDateTimeHelper TalvatroServerDateTimeHelper;

        readonly ILogService LogService;

        /// <summary>
        /// Failure count per numeric address; one address is cleared on success, and the whole
        /// dictionary is cleared on login.
        /// </summary>
        Dictionary<ulong, int> failedItems;

        List<BlackListItem> items;

        public BlackListService(
            ILoginService loginService,
            ITalvatroServerDateTimeHelper talvatroServerDateTimeHelper,
            IAppContext appContext,
            ILogService logService)
        {
            // Reset only creates the two collections, so it can run before the services are
            // assigned.
            Reset();
            loginService.LoggedIn += loginService_LoggedIn;

            TalvatroServerDateTimeHelper = talvatroServerDateTimeHelper;
            AppContext = appContext;
            LogService = logService;
        }

        public BlackListItem[] Items 
        {
            get
            {
                // Entries whose removal time is at or before the current server time are dropped
                // from the list itself, and then a copy is returned.
                items.RemoveAll(item => item.TimeToBeRemoved <= TalvatroServerDateTimeHelper.ServerTimeUtc);

                return items.ToArray();
            }
        }

        public void Remove(ulong bluetoothAddress)
        {
            LogService.Log(Tag, "Removing {0} to blacklist", BluetoothAddressExtentions.ToStringBluetoothAddress(bluetoothAddress));
            items.RemoveAll(item => item.BluetoothAddress == bluetoothAddress);
        }

        public void Remove(string bluetoothAddress)
        {
            Remove(BluetoothAddressExtentions.ToLongBluetoothAddress(bluetoothAddress));
        }

        public void AddAfterSuccess(string bluetoothAddress)
        {
            var bluetoothAddressLong = BluetoothAddressExtentions.ToLongBluetoothAddress(bluetoothAddress);
            Add(bluetoothAddressLong, AppContext.MobileConfig.GreylistPeriod);

            if (failedItems.ContainsKey(bluetoothAddressLong))
            {
                failedItems.Remove(bluetoothAddressLong);
            }
        }

        public void AddAfterFail(string bluetoothAddress, int timeToBeBlacklisted)
        {
            var bluetoothAddressLong = BluetoothAddressExtentions.ToLongBluetoothAddress(bluetoothAddress);
            if (!failedItems.ContainsKey(bluetoothAddressLong))
            {
                failedItems.Add(bluetoothAddressLong, 0);
            }

            failedItems[bluetoothAddressLong]++;

            if (failedItems[bluetoothAddressLong] > FailsCountBeforeBlacklist)
            {
                // With a base of 2000 ms, the fourth failure gives multiplier 1 (2000 ms), the
                // sixth gives 3 (6000 ms), and the ninth and later give 5 (10000 ms).
                var multiplier = Math.Min(failedItems[bluetoothAddressLong] - FailsCountBeforeBlacklist, MaxBlacklistTimeMultiplier);
                Add(bluetoothAddressLong, multiplier * timeToBeBlacklisted);
            }
        }

        void loginService_LoggedIn(object sender, EventArgs e)
        {
            Reset();
        }

        void Reset()
        {
            items = new List<BlackListItem>();
            failedItems = new Dictionary<ulong, int>();
        }

        private void Add(ulong bluetoothAddress, int milliseconds)
        {
            // Dropping any existing entry first keeps one entry per address, so a new add replaces
            // the old period instead of extending it.
            Remove(bluetoothAddress);
            LogService.Log(Tag, "Adding {0} to blacklist for {1} ms", bluetoothAddress.ToStringBluetoothAddress(), milliseconds);
            items.Add(new BlackListItem(bluetoothAddress, TalvatroServerDateTimeHelper.ServerTimeUtc, TalvatroServerDateTimeHelper.ServerTimeUtc.AddMilliseconds(milliseconds)));
        }
    }
}
