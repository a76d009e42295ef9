/*
 * The contract for checking units and getting their keys and setting presets. The cancellation
 * token comes first in every method.
 */
using GalsaNix.Services.Keys;
using GalsaNix.Services.Models;
using System.Threading;
using System.Threading.Tasks;

namespace InstallApp.CoreNew.Services
{
    public interface IUnitsManager
    {
        /// <summary>
        /// addressId defaults to null here and for the QR check, but the TX variant requires it to
        /// be passed, even as null.
        /// </summary>
        Task<Unit> CheckUnitToBeMountedAsync(CancellationToken cancellationToken, string bluetoothAddress, int? addressId = null);
        Task<Unit> CheckUnitToBeTXAdjustedAsync(CancellationToken cancellationToken, string bluetoothAddress, int? addressId);
        Task<Unit> CheckUnitByQrCodeAsync(CancellationToken cancellationToken, string qrcode, int? addressId = null);
        /// <summary>
        /// Both key lookups by Bluetooth address take useCache, which defaults to true.
        /// </summary>
        Task<UnitKey> GetKeyForUnitAsync(CancellationToken cancellationToken, string bluetoothAddress, int? addressId, bool useCache = true);
        Task<UnitSettingsPreset[]> GetPresetsAsync(CancellationToken cancellationToken, int unitId);
        Task<UnitKey> GetKeyForDetachedUnitAsync(CancellationToken cancellationToken, string bluetoothAddress, bool useCache = true);
        Task<UnitKey> GetKeyForLinkedAddressAsync(CancellationToken cancellationToken, int linkedAddressId, int addressId);
    }
}
