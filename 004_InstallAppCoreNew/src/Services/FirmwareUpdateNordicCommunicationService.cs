using System;
using System.Threading;
using System.Threading.Tasks;
using GalsaNix.Services.Logs;
using GalsaNix.TalvatroUnitProtocol;
using GalsaNix.TalvatroUnitProtocol.Services;

namespace InstallApp.CoreNew.Services
{
    /// <summary>
    /// Firmware update channel over a unit in its Nordic bootloader: requests go to the control
    /// point, image data to the firmware characteristic, and the control point's notifications come
    /// back as DataReceived.
    /// </summary>
    class FirmwareUpdateNordicCommunicationService : IFirmwareUpdateCommunicationService
    {
        /// <summary>
        /// A BLE write without response carries 20 bytes at the default MTU.
        /// </summary>
        private const int DefaultChunkSize = 20;
        private readonly string Tag = nameof(FirmwareUpdateNordicCommunicationService);
        private readonly IUpdatableNordic _unit;
        private readonly ILogService _logService;

        /// <summary>
        /// A chunk size below 1 takes the default.
        /// </summary>
        public FirmwareUpdateNordicCommunicationService(IUpdatableNordic unit, ILogService logService, int maxFirmwareChunkSize)
        {
            _unit = unit;
            _logService = logService;
            MaxFirmwareChunkSize = maxFirmwareChunkSize > 0 ? maxFirmwareChunkSize : DefaultChunkSize;
            _unit.DataReceived += Unit_DataReceived;
        }

        public event EventHandler<DataReceivedEventArgs> DataReceived;

        public int MaxFirmwareChunkSize { get; }

        public async Task SendDataAsync(byte[] data, CancellationToken cancellationToken)
        {
            if (!await _unit.WriteDataAsync(data, cancellationToken))
                throw new Exception($"{Tag} : control point write failed");
        }

        public async Task SendFirmwareDataAsync(byte[] data, CancellationToken cancellationToken)
        {
            if (!await _unit.ReadFirmwareDataAsync(data, cancellationToken))
                throw new Exception($"{Tag} : firmware write failed");
        }

        private void Unit_DataReceived(object sender, DataReceivedEventArgs e)
        {
            DataReceived?.Invoke(this, e);
        }

        public void Dispose()
        {
            _unit.DataReceived -= Unit_DataReceived;
            _logService.Log(Tag, nameof(Dispose));
            _unit.Dispose();
        }
    }
}
