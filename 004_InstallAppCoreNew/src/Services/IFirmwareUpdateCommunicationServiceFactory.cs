/*
 * Opens a firmware update link to the unit at a Bluetooth address, asynchronously and cancellably.
 */
using System.Threading;
using System.Threading.Tasks;

namespace InstallApp.CoreNew.Services
{
    public interface IFirmwareUpdateCommunicationServiceFactory
    {
        Task<IFirmwareUpdateCommunicationService> CreateFirmwareUpdateCommunicationServiceAsync(string bluetoothAddress, CancellationToken cancellationToken);
    }
}
