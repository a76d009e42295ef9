/*
 * Runs an open or lock command against a door unit and turns the outcome into progress events and
 * blacklist updates. The full-cycle methods obtain a key from the key helper, while the
 * short-cycle methods pick a valid key for a given address. Both then hand the key's commands to
 * the command executor and finish by reporting CommunicationFinished followed by None. Progress
 * from the executor is relayed through this class, and an Unlocked or Locked result records a
 * success in the matching blacklist and clears the address from the other one. A failure during
 * execution is recorded in the blacklist for the command type before the exception propagates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using GalsaNix.TalvatroUnitProtocol.ProtocolExceptions;
using GalsaNix.TalvatroUnitProtocol.Services.CommunicationService;
using GalsaNix.TalvatroUnitProtocol.Services.BlackList;
using GalsaNix.Services.Keys;
using GalsaNix.Services.Models;
using GalsaNix.Services.Server;
using GalsaNix.Utils;

namespace GalsaNix.TalvatroUnitProtocol.Services.CommandExecution
{
    class UnitUnlocker : IUnitUnlocker
    {
        readonly ITalvatroCommandExecutor TalvatroCommandExecutor;

        readonly ICommandExecutorKeyHelper CommandExecutorKeyHelper;

        readonly IKeysService KeysService;

        readonly ILockCommandBlackListService LockCommandBlackListService;

        readonly IOpenCommandBlackListService OpenCommandBlackListService;

        /// <summary>
        /// Raised for every progress step, whether it is relayed from the executor or generated
        /// here.
        /// </summary>
        public event EventHandler<TalvatroUnitCommunicationEventArgs> ProgressMade;

        public UnitUnlocker(
            ICommandExecutorKeyHelper commandExecutorKeyHelper,
            IOpenCommandBlackListService openCommandBlackListService,
            ILockCommandBlackListService lockCommandBlackListService,
            ITalvatroCommandExecutor talvatroCommandExecutor,
            IKeysService keysService)
        {
            CommandExecutorKeyHelper = commandExecutorKeyHelper;
            OpenCommandBlackListService = openCommandBlackListService;
            LockCommandBlackListService = lockCommandBlackListService;

            TalvatroCommandExecutor = talvatroCommandExecutor;

            // Subscribed once for the lifetime of this instance, so every progress event from the
            // executor passes through the handler below.
            TalvatroCommandExecutor.ProgressMade += TalvatroCommandExecutor_ProgressMade;

            KeysService = keysService;
        }

        public Task OpenFirstDoorAsync(CancellationToken cancellationToken)
        {
            return ExecuteCommandFullCycle(TalvatroServerCommandType.OpenDoor, cancellationToken);
        }

        public Task OpenDoorAsync(string bluetoothAddress, CancellationToken cancellationToken)
        {
            return ExecuteCommandShortCycle(bluetoothAddress, TalvatroServerCommandType.OpenDoor, cancellationToken);
        }

        public Task LockFirstDoorAsync(CancellationToken cancellationToken)
        {
            return ExecuteCommandFullCycle(TalvatroServerCommandType.LockDoor, cancellationToken);
        }

        public Task LockDoorAsync(string bluetoothAddress, CancellationToken cancellationToken)
        {
            return ExecuteCommandShortCycle(bluetoothAddress, TalvatroServerCommandType.LockDoor, cancellationToken);
        }

        /// <summary>
        /// Holds the last progress passed to OnProgressMade; after a cycle that completes normally
        /// it is None.
        /// </summary>
        public TalvatroCommandExecutionProgress CurrentExecutionProgress { get; set; }

        void OnProgressMade(TalvatroCommandExecutionProgress progress, string bluetoothAddress = "")
        {
            CurrentExecutionProgress = progress;

            ProgressMade?.Invoke(this, new TalvatroUnitCommunicationEventArgs(progress, bluetoothAddress));
        }

        void TalvatroCommandExecutor_ProgressMade(object sender, TalvatroUnitCommunicationEventArgs e)
        {
            // A success for one command type records the address in that type's list for the
            // greylist period and removes it from the opposite command's list.
            if (e.Progress == TalvatroCommandExecutionProgress.Unlocked)
            {
                OpenCommandBlackListService.AddAfterSuccess(e.BluetoothAddress);
                LockCommandBlackListService.Remove(e.BluetoothAddress);
            }
            else if (e.Progress == TalvatroCommandExecutionProgress.Locked)
            {
                LockCommandBlackListService.AddAfterSuccess(e.BluetoothAddress);
                OpenCommandBlackListService.Remove(e.BluetoothAddress);
            }

            OnProgressMade(e.Progress, e.BluetoothAddress);
        }
        
        async Task ExecuteCommandFullCycle(TalvatroServerCommandType serverCommandType, CancellationToken cancellationToken)
        {
            // Checked before the key lookup, so a cancelled token throws
            // OperationCanceledException without reporting LookingForDoors.
            cancellationToken.ThrowIfCancellationRequested(); 

            var keyToUse = await GetUnitKey(serverCommandType, cancellationToken).ConfigureAwait(false);

            await UseUnitKey(keyToUse, serverCommandType, cancellationToken).ConfigureAwait(false);

            // These two events are reached only when UseUnitKey returns normally; after an
            // exception, CurrentExecutionProgress keeps the last value reported.
            OnProgressMade(TalvatroCommandExecutionProgress.CommunicationFinished, keyToUse.StringBluetoothAddress);
            OnProgressMade(TalvatroCommandExecutionProgress.None, string.Empty);
        }

        async Task ExecuteCommandShortCycle(string bluetoothAddress, TalvatroServerCommandType serverCommandType, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();

            // Takes the first currently valid key that both matches the address and carries the
            // requested command type; when none does, keyToUse is null and UseUnitKey throws
            // NoTalvatroUnitFoundException.
            var keyToUse = KeysService.CurrentlyValidKeys
                .FirstOrDefault(key => 
                    key.Commands.Any(command => 
                        command.CommandType == serverCommandType) 
                && key.LongBluetoothAddress == bluetoothAddress.ToLongBluetoothAddress());

            await UseUnitKey(keyToUse, serverCommandType, cancellationToken).ConfigureAwait(false);

            // keyToUse is non-null here because UseUnitKey throws on null.
            OnProgressMade(TalvatroCommandExecutionProgress.CommunicationFinished, keyToUse.StringBluetoothAddress);
            OnProgressMade(TalvatroCommandExecutionProgress.None, string.Empty);
        }

        Task<UnitKey> GetUnitKey(TalvatroServerCommandType serverCommandType, CancellationToken cancellationToken)
        {
            // Reported with no address, since the helper has not yet chosen a unit.
            OnProgressMade(TalvatroCommandExecutionProgress.LookingForDoors, "");

            return CommandExecutorKeyHelper.PrepareCommandKeyAsync(serverCommandType, cancellationToken);
        }

        async Task UseUnitKey(UnitKey keyToUse, TalvatroServerCommandType serverCommandType, CancellationToken cancellationToken)
        {
            // Both cycles rely on this check to turn a missing key into
            // NoTalvatroUnitFoundException, which is thrown before any blacklist update.
            if (keyToUse == null)
            {
                throw new NoTalvatroUnitFoundException();
            }

            cancellationToken.ThrowIfCancellationRequested();
            try
            {
                // Sends the first major command whose type matches the request, or the default
                // value if none matches, together with every non-major command on the key.
                await TalvatroCommandExecutor.ExecuteCommandsAsync(
                    cancellationToken,
                    keyToUse,
                    keyToUse.Commands.FirstOrDefault(command => command.IsMajorCommand && command.CommandType == serverCommandType),
                    keyToUse.Commands.Where(command => !command.IsMajorCommand).ToArray()).ConfigureAwait(false);

            }
            catch (Exception)
            {
                // Any exception, cancellation included, counts as a failure for the requested
                // command type: OpenDoor failures go to the open list and every other type goes to
                // the lock list.
                IBlackListService blackList;

                switch (serverCommandType)
                {
                    case TalvatroServerCommandType.OpenDoor:
                        blackList = OpenCommandBlackListService;
                        break;
                    default:
                        blackList = LockCommandBlackListService;
                        break;
                }

                // The key's DoorOpenRepetitionDelay is the base time passed to AddAfterFail.
                blackList.AddAfterFail(keyToUse.StringBluetoothAddress, keyToUse.DoorOpenRepetitionDelay);

                // A bare throw rethrows the original exception and keeps its stack trace for the
                // caller.
                throw;
            }
        }
    }
}
