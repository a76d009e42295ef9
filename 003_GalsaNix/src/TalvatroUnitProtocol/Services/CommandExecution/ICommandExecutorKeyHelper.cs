using System.Threading;
using System.Threading.Tasks;
using GalsaNix.Services.Keys;
using GalsaNix.Services.Models;
using System;

namespace GalsaNix.TalvatroUnitProtocol.Services.CommandExecution
{
    /// <summary>
    /// Supplies the key to use for a command, returning null when the command needs none.
    /// </summary>
    public interface ICommandExecutorKeyHelper
    {
        /// <summary>
        /// Retrieves Key which should be used for command execution.
        /// If given command doesn't need a key, returns null.
        /// </summary>
        Task<UnitKey> PrepareCommandKeyAsync(TalvatroServerCommandType serverCommandType, CancellationToken cancellationToken);

        /// <summary>
        /// Retrieves Key which should be used for command execution to reach unit with specified address.
        /// </summary>
        [Obsolete("replaced by list of addresses")]
        Task<UnitKey> PrepareCommandKeyAsync(String bluetoothAddress, TalvatroServerCommandType serverCommandType, System.Threading.CancellationToken cancellationToken);

    }
}
