/*
 * Runs one batch of commands against a single unit over one connection. It filters the requested
 * commands, picks the Akep or Decep protocol from the unit key, and opens the connection through
 * the factory. It then authenticates, runs the major command, runs the minor commands one at a
 * time, and says goodbye before the connection is disposed. Each protocol step is bounded by a
 * timeout and its outcome goes to the server log service, where failures are logged and then
 * rethrown. Progress and the result of each minor command reach callers through events.
 * ProtocolImplementation is chosen on each call and must be set before InitWith and SayHello use
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GalsaNix.TalvatroUnitProtocol.Akep.Commands;
using GalsaNix.TalvatroUnitProtocol.Akep.Services;
using GalsaNix.TalvatroUnitProtocol.ProtocolExceptions;
using GalsaNix.TalvatroUnitProtocol.Services.CommunicationService;
using GalsaNix.Services.Keys;
using GalsaNix.Services.ServerLogs;
using GalsaNix.Utils;
using GalsaNix.Services.Models;

namespace GalsaNix.TalvatroUnitProtocol.Services.CommandExecution
{
    internal class TalvatroCommandExecutor : ITalvatroCommandExecutor
    {
        #region Events        

        /// <summary>
        /// Raised when connecting starts and when communication starts. It is raised again after
        /// the major command, with Unlocked for OpenDoor and Locked for any other type.
        /// </summary>
        public event EventHandler<TalvatroUnitCommunicationEventArgs> ProgressMade;

        /// <summary>
        /// Raised only for minor commands that return a result, never for the major command.
        /// Exceptions thrown by subscribers are swallowed.
        /// </summary>
        public event EventHandler<ITalvatroCommandData> CommandExecuted;

        #endregion
        #region Constants

        /// <summary>
        /// Limit for the hello handshake, passed to ExecuteWithTimeout.
        /// </summary>
        public const int AuthenticationTimeoutMilliseconds = 10000;

        /// <summary>
        /// Limit applied to each single command, major or minor.
        /// </summary>
        public const int CommandExecutionTimeoutMilliseconds = 5000;

        /// <summary>
        /// Limit for the goodbye step; any failure there is ignored anyway.
        /// </summary>
        public const int CloseTimeoutMilliseconds = 3000;

        #endregion
        #region Private members

        private readonly ITalvatroServerLogService TalvatroServerLogService;

        private readonly ICommunicationServiceFactory CommunicationServiceFactory;

        /// <summary>
        /// Not readonly, because InitProtocolInstance reassigns it on every ExecuteCommandsAsync
        /// call.
        /// </summary>
        private ICommandExecutionProtocol ProtocolImplementation;

        private readonly IAkepCommandExecutionProtocol AkepCommandExecutionProtocol;
        private readonly IDecepCommandExecutionProtocol DecepCommandExecutionProtocol;
        private readonly ISupportedCommandsManager SupportedCommandsManager;

        #endregion
        #region Constructor

        public TalvatroCommandExecutor(ICommunicationServiceFactory communicationServiceFactory, ITalvatroServerLogService talvatroServerLogService, ISupportedCommandsManager supportedCommandsManager, IAkepCommandExecutionProtocol akepCommandExecutionProtocol, IDecepCommandExecutionProtocol decepCommandExecutionProtocol)
        {
            TalvatroServerLogService = talvatroServerLogService;
            CommunicationServiceFactory = communicationServiceFactory;
            SupportedCommandsManager = supportedCommandsManager;
            AkepCommandExecutionProtocol = akepCommandExecutionProtocol;
            DecepCommandExecutionProtocol = decepCommandExecutionProtocol;
        }

        #endregion
        #region ITalvatroCommandExecutor implementation

        public async Task<ITalvatroCommandData[]> ExecuteCommandsAsync(CancellationToken cancellationToken, UnitKey unitKey,
            TalvatroServerCommand majorCommand = null,
            params TalvatroServerCommand[] minorCommands)
        {
            // Try to filter out unsupported commands
            if (majorCommand != null)
            {
                // A major command that is not flagged as major is dropped, not moved to the minor
                // list. The major command is never checked against SupportedCommandsManager.
                if (!majorCommand.IsMajorCommand)
                {
                    majorCommand = null;
                }
            }
            // Removes nulls, major-flagged commands and types that SupportedCommandsManager
            // rejects. A null params array is treated as empty.
            minorCommands = (minorCommands ?? new TalvatroServerCommand[] {})
                .Where(command =>
                    command != null &&
                    !command.IsMajorCommand &&
                    SupportedCommandsManager.IsCommandSupported(command.CommandType)
                    ).ToArray();
            // If there are no commands to execute, return
            if (majorCommand == null && !minorCommands.Any())
            {
                // Returns before any connection is opened, so no progress events or logs are
                // produced.
                return new ITalvatroCommandData[]{};
            }

            // Must run before the connection is used at InitWith. An unknown protocol throws
            // NotSupportedException before any connection attempt.
            InitProtocolInstance(unitKey);

            var commandResults = new List<ITalvatroCommandData>();
            // The using block disposes the connection even on failure. However, an exception from
            // SayHello or the major command skips SayGoodbye.
            using (var cs = await ConnectToUnit(unitKey, cancellationToken).ConfigureAwait(false))
            {
                ProtocolImplementation.InitWith(cs);

                await SayHello(unitKey, cancellationToken).ConfigureAwait(false);

                if (majorCommand != null)
                {
                    // isLast is true only when no minor command follows. Exceptions from the major
                    // command leave the method and abort the whole batch.
                    var majorCommandResult = await ExecuteCommandAsync(majorCommand,
                        !minorCommands.Any(), cancellationToken, unitKey.StringBluetoothAddress).ConfigureAwait(false);

                    // Reported even when the major command returned null.
                    OnProgressMade(majorCommand.CommandType == TalvatroServerCommandType.OpenDoor ?
                        TalvatroCommandExecutionProgress.Unlocked : TalvatroCommandExecutionProgress.Locked, unitKey.StringBluetoothAddress);

                    if (majorCommandResult != null)
                    {
                        commandResults.Add(majorCommandResult.TalvatroCommandData);
                    }
                }

                if (minorCommands.Any())
                {
                    //execute one by one to let user see the progress
                    var minorCommandsResults = await ExecuteMinorCommandsAsync(minorCommands, unitKey.StringBluetoothAddress, cancellationToken)
						.ConfigureAwait(false);
                    // Add to result
                    commandResults.AddRange(minorCommandsResults.Where(result => result != null).Select(result => result.TalvatroCommandData));
				}

				// Runs inside the using block so the goodbye goes out before the connection is
				// disposed.
				await SayGoodbye(cancellationToken).ConfigureAwait(false);
            }

            // Return results
            return commandResults.ToArray();
        }

        /// <summary>
        /// The preset's read goes through ExecuteCommandsAsync, so the whitelist, logging and
        /// progress events apply to it as to any minor command.
        /// </summary>
        public async Task<PresetCommandResult> SendPresetCommandAsync(CancellationToken cancellationToken, UnitKey unitKey, PresetCommand presetCommand)
        {
            var commandResults = await ExecuteCommandsAsync(cancellationToken, unitKey, null,
                new TalvatroServerCommand {Type = (int) presetCommand}).ConfigureAwait(false);
            // Returns null when nothing came back. That happens if the preset type is
            // major-flagged or unsupported, so the filter drops it, or if the command itself
            // failed.
            return commandResults.Any() ? new PresetCommandResult {CommandResults = commandResults} : null;
        }

        #endregion
        #region Communication

        private void OnProgressMade(TalvatroCommandExecutionProgress progress, string bluetoothAddress)
        {
	        // Copying the delegate to a local keeps an unsubscribe between the null check and the
	        // call from causing a null invocation.
	        var handler = ProgressMade;
	        if (handler != null)
	        {
		        handler(this,
			        new TalvatroUnitCommunicationEventArgs(progress, bluetoothAddress));
	        }
        }

        private void OnCommandExecuted(ITalvatroCommandData data)
        {
            var handler = CommandExecuted;
            if (handler != null)
            {
                handler(this, data);
            }
        }

        #endregion
        #region Implementation initialization

        private void InitProtocolInstance(UnitKey unitKey)
        {
            switch (unitKey.Protocol)
            {
                case ProtocolType.Akep:
                    ProtocolImplementation = AkepCommandExecutionProtocol;
                    break;
                case ProtocolType.Decep:
                    ProtocolImplementation = DecepCommandExecutionProtocol;
                    break;
                default:
                    throw new NotSupportedException();
            }
        }

        #endregion
        #region Interrogation

        /// <summary>
        /// Raises CommunicationStarted before the handshake. A failure is logged under
        /// Authentication and rethrown, which aborts the batch.
        /// </summary>
        private Task SayHello(UnitKey unitKey, CancellationToken cancellationToken)
        {
            OnProgressMade(TalvatroCommandExecutionProgress.CommunicationStarted, unitKey.StringBluetoothAddress);

            return ExecuteWithLogging(() =>
            {
                return ProtocolImplementation.SayHello(unitKey, cancellationToken)
                    .ExecuteWithTimeout(AuthenticationTimeoutMilliseconds, cancellationToken);
            }, TalvatroServerCommandType.Authentication, unitKey.StringBluetoothAddress);
        }

        private async Task SayGoodbye(CancellationToken cancellationToken)
        {
            // This check sits outside the try, so cancellation still propagates while any other
            // goodbye error is swallowed.
            cancellationToken.ThrowIfCancellationRequested();
            try
            {
                await ProtocolImplementation.SayGoodbye(cancellationToken).ExecuteWithTimeout(CloseTimeoutMilliseconds, cancellationToken).ConfigureAwait(false);
            }
            catch
            {
                // ignored
            }
        }

        private async Task<ICommunicationService> ConnectToUnit(UnitKey keyToUse, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            OnProgressMade(TalvatroCommandExecutionProgress.ConnectingStarted, keyToUse.StringBluetoothAddress);
            
            var result = await CommunicationServiceFactory.CreateCommunicationServiceAsync(keyToUse, cancellationToken).ConfigureAwait(false);
            // Logged only after the factory succeeds. This overload has no try, so a log service
            // error here escapes ConnectToUnit.
            AddLog(24, "Door found", keyToUse.StringBluetoothAddress);
            return result;
        }

        #endregion
        #region CommandExecution

        /// <summary>
        /// Timeout, cancellation check and logging wrap each command. Timeouts and Ep errors are
        /// logged as failures and rethrown to the caller.
        /// </summary>
        private Task<ITalvatroUnitCommand> ExecuteCommandAsync(TalvatroServerCommand command, bool isLast, CancellationToken cancellationToken, string bluetoothAddress)
        {
            return
                ExecuteWithLogging(async ct =>
                {
                    ct.ThrowIfCancellationRequested();
                    return
                        await
                            ProtocolImplementation.ExecuteCommandAsync(command, isLast, ct)
                                .ExecuteWithTimeout(CommandExecutionTimeoutMilliseconds, ct)
                                .ConfigureAwait(false);
                }, command.CommandType, bluetoothAddress, cancellationToken);
        }

        private async Task<List<ITalvatroUnitCommand>> ExecuteMinorCommandsAsync(TalvatroServerCommand[] commands, string bluetoothAddress,
			CancellationToken cancellationToken)
        {
            var commandsResults = new List<ITalvatroUnitCommand>();

			// Commands run strictly in order. Each one is awaited before the next starts.
			foreach (var command in commands)
            {
                cancellationToken.ThrowIfCancellationRequested();

                try
                {
                    //if we cancel command execution here it means we are left with not executed commands.
                    //This could be handled but seems to be a rare case
                    ITalvatroUnitCommand result = await ExecuteCommandAsync(command, ReferenceEquals(command, commands.Last()), cancellationToken, bluetoothAddress)
						.ConfigureAwait(false);
                    try
                    {
                        // A null result throws here, and that exception is swallowed. The null is
                        // still added to the list, and the caller filters nulls out.
                        OnCommandExecuted(result.TalvatroCommandData);
                    }
                    catch
                    {
                        // ignored
                    }
                    commandsResults.Add(result);
                }
                catch (EpIOException)
                {
                    // I/O and logic errors stop the loop, and the results gathered so far are
                    // returned.
                    break;
                }
                catch(EpLogicException)
                {
                    break;
                }
                catch (Exception ex)
                {
                    // Any other failure (a timeout, or cancellation inside a command) skips only
                    // this command. A swallowed cancellation is rethrown by the check at the top
                    // of the next iteration. If it was the last command, the method returns
                    // normally.
                    ex.ToString();
                    // ignored
                }
            }

            return commandsResults;
        }
        private async Task<ITalvatroUnitCommand> ExecuteWithLogging(Func<CancellationToken, Task<ITalvatroUnitCommand>> taskFactory, TalvatroServerCommandType commandType,
			string bluetoothAddress, CancellationToken cancellationToken)
        {
            ITalvatroUnitCommand result = null;
            try
            {
                // A null result is logged as a failure but still returned as null rather than
                // thrown.
                result = await taskFactory(cancellationToken).ConfigureAwait(false);
                if (result != null)
                {
                    AddLog(commandType, result.ToString(), bluetoothAddress);
                }
                else
                {
                    AddFailLog(commandType, bluetoothAddress);
                }
            }
            catch (EpException)
            {
                AddFailLog(commandType, bluetoothAddress);
                throw;
            }
            catch (OperationTimedOutException)
            {
                AddFailLog(commandType, bluetoothAddress);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Used for the hello step, which returns no command result. Only failures are logged;
        /// success writes nothing.
        /// </summary>
        private async Task ExecuteWithLogging(Func<Task> taskFactory, TalvatroServerCommandType commandType, string bluetoothAddress)
        {
            try
            {
                await taskFactory().ConfigureAwait(false);
            }
            catch (EpException)
            {
                AddFailLog(commandType, bluetoothAddress);
                throw;
            }
            catch (OperationTimedOutException)
            {
                AddFailLog(commandType, bluetoothAddress);
                throw;
            }
        }

        #endregion
        #region Logging

        private void AddLog(int type, string message, string bluetoothAddress)
        {
            TalvatroServerLogService.AddLog(type, message, bluetoothAddress);
        }

        private void AddLog(TalvatroServerCommandType type, string message, string bluetoothAddress)
        {
            // Unknown types are never logged. Log service errors are swallowed so logging cannot
            // fail a command.
            if (type != TalvatroServerCommandType.Unknown)
            {
                try
                {
                    AddLog((int) type, message, bluetoothAddress);
                }
                catch
                {
                    
                }
            }
        }

        private void AddFailLog(TalvatroServerCommandType type, string bluetoothAddress)
        {
            // Same guard as AddLog: Unknown is skipped and log service errors are swallowed.
            if (type != TalvatroServerCommandType.Unknown)
            {
                try
                {
                    TalvatroServerLogService.AddFailLog((int)type, bluetoothAddress);
                }
                catch
                {

                }
            }
        }

        #endregion
    }
}
