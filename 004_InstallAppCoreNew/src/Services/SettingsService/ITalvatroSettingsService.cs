/*
 * Reads and writes a unit's lock settings. Both calls identify the unit the same way: by an
 * optional job address id, a Bluetooth address, a QR string and manufacturer data.
 */
using GalsaNix.Services.Models;
using System.Threading;
using System.Threading.Tasks;

namespace InstallApp.CoreNew.Services.SettingsService
{
    public interface ITalvatroSettingsService
    {
        Task<TalvatroLockSettings> ReadUnitSettingsAsync(int? jobAddressId, string bluetoothAddress, string qr, byte[] manufacturerData, CancellationToken cancellationToken);
        Task WriteUnitSettingsAsync(int? jobAddressId, string bluetoothAddress, string qr, TalvatroLockSettings settings, byte[] manufacturerData, CancellationToken cancellationToken);
    }
}
