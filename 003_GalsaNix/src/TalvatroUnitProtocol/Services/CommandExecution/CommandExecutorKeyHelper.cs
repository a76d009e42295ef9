/*
 * Chooses the key used to run a server command on a nearby unit. Both public overloads call one
 * private method; the address overload only narrows the keys to a single unit first. That method
 * drops keys whose unit is on the open or lock block list, groups the rest by preferred Bluetooth
 * protocol, and runs one scan per group. It then compares the best hit of each group by signal.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GalsaNix.Services.Context;
using GalsaNix.Services.Keys;
using GalsaNix.Services.Models;
using GalsaNix.TalvatroUnitProtocol.Services.BlackList;
using GalsaNix.TalvatroUnitProtocol.Services.DiscoveryService;
using GalsaNix.Utils;

namespace GalsaNix.TalvatroUnitProtocol.Services.CommandExecution
{
    /// <summary>
    /// Picks a currently valid key holding the command whose unit is in range and not on the
    /// command's block list. Units are scanned for LEScanInterval ms; the strongest signal wins.
    /// </summary>
    class CommandExecutorKeyHelper : ICommandExecutorKeyHelper
    {
        readonly IKeysService KeysService;

        readonly ITalvatroUnitDiscoveryService TalvatroUnitDiscoveryService;

        readonly IOpenCommandBlackListService OpenCommandBlackListService;

        readonly ILockCommandBlackListService LockCommandBlackListService;

        readonly IAppContext AppContext;

        public CommandExecutorKeyHelper(
            IKeysService keysService,
            ITalvatroUnitDiscoveryService talvatroUnitDiscoveryService,
            IOpenCommandBlackListService openCommandBlackListService,
            ILockCommandBlackListService lockCommandBlackListService,
            IAppContext appContext)
        {
            KeysService = keysService;
            TalvatroUnitDiscoveryService = talvatroUnitDiscoveryService;
            OpenCommandBlackListService = openCommandBlackListService;
            LockCommandBlackListService = lockCommandBlackListService;
            AppContext = appContext;
        }

        public Task<UnitKey> PrepareCommandKeyAsync(TalvatroServerCommandType serverCommandType, CancellationToken cancellationToken)
        {
            // Accepts every key, so the only limits are the command type, the block list and which
            // units are in range.
            return PrepareCommandKeyAsync(key => true, serverCommandType, cancellationToken);
        }

        [Obsolete("replaced by list of addresses")]
        public Task<UnitKey> PrepareCommandKeyAsync(string bluetoothAddress, TalvatroServerCommandType serverCommandType, CancellationToken cancellationToken)
        {
            // Colons are removed before parsing, so "AA:BB:CC:DD:EE:FF" becomes 0xAABBCCDDEEFF and
            // matches key.LongBluetoothAddress.
            var address = bluetoothAddress.ToLongBluetoothAddress();
            return PrepareCommandKeyAsync(key => key.LongBluetoothAddress == address, serverCommandType, cancellationToken);
        }

        async Task<UnitKey> PrepareCommandKeyAsync(Func<UnitKey, bool> filter, TalvatroServerCommandType serverCommandType, CancellationToken cancellationToken)
        {
            // Only OpenDoor uses the open block list; every other command type is checked against
            // the lock block list.
            IBlackListService blackList = serverCommandType == TalvatroServerCommandType.OpenDoor
                ? (IBlackListService)OpenCommandBlackListService
                : LockCommandBlackListService;
            // The block list is read once, before any scanning, so entries added during the scans
            // do not affect this call.
            var blocked = blackList.Items.Select(item => item.BluetoothAddress).ToArray();

            var keys = KeysService.CurrentlyValidKeys
                .Where(key => filter(key)
                    && key.Commands.Any(command => command.CommandType == serverCommandType)
                    && !blocked.Contains(key.LongBluetoothAddress))
                .ToArray();

            DiscoveredUnit best = null;
            // The scans are awaited one after another, and each is given LEScanInterval, so the
            // total time grows with the number of protocol groups. With no matching keys there are
            // no groups, no scan runs and the result is null.
            foreach (var group in keys.GroupBy(TalvatroUnitDiscoveryService.PreferedProtocolTypeForKey))
            {
                // Several keys can point at the same unit, so the addresses are de-duplicated
                // before the scan.
                var found = await TalvatroUnitDiscoveryService.GetNearbyTalvatroUnitsAddressesWithPriorityAsync(
                    group.Select(key => key.LongBluetoothAddress).Distinct().ToArray(),
                    AppContext.LEScanInterval, group.Key, cancellationToken).ConfigureAwait(false);
                // Only the first found unit that belongs to this group, in the order the scan
                // returned, takes part in the comparison.
                var unit = found.FirstOrDefault(discovered => group.Any(key => key.LongBluetoothAddress == discovered.BluetoothAddress));
                // A missing Rssi counts as int.MinValue. Because the comparison is strict, a tie
                // keeps the unit from the earlier group.
                if (unit != null && (best == null || (unit.Rssi ?? int.MinValue) > (best.Rssi ?? int.MinValue)))
                {
                    best = unit;
                }
            }

            // When several keys share the winning unit, the first one in CurrentlyValidKeys order
            // is returned.
            return best == null ? null : keys.First(key => key.LongBluetoothAddress == best.BluetoothAddress);
        }
    }
}
