using GalsaNix.Services.Keys;
using System;
using System.Threading.Tasks;

namespace GalsaNix.TalvatroUnitProtocol.Services
{
    public interface ITalvatroUnitConnectionService
    {
        /// <summary>
        /// Connects to talvatro unit with provided key, if talvatro unit can be unlocked with this key
        /// </summary>
        Task<ITalvatroUnit> ConnectAsync(UInt64 deviceAddress, UnitKey keyToUse, System.Threading.CancellationToken token);


        /// <summary>
        /// Opens a connection to the unit for a firmware update, with no key required.
        /// </summary>
        Task<IUpdatableNordic> ConnectForNordicUpdateAsync(UInt64 deviceAddress, System.Threading.CancellationToken token);
    }
}
