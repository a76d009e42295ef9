/*
 * Updates a unit's firmware, either for a unit within a job address or by Bluetooth address alone.
 * forceUpdate defaults to false.
 */
using GalsaNix.Services.Models;
using System.Threading;
using System.Threading.Tasks;

namespace InstallApp.CoreNew.Services
{
    public interface IFirmwareUpdateService
    {
        Task UpdateUnitFirmwareAsync(Unit unit, int jobId, int jobAddressId, CancellationToken cancellationToken, bool forceUpdate = false);
        Task UpdateUnitFirmwareAsync(string bluetoothAddress, CancellationToken cancellationToken, bool forceUpdate = false);
    }
}
