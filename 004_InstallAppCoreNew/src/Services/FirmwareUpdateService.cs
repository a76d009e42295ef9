/*
 * Both public entry points run the same three steps in this order: download the image, switch the
 * unit into DFU mode, then upload. If the download throws, the unit is never switched. The upload
 * finds the rebooted bootloader by scanning and opens a link to it. It then feeds that link's
 * notifications into a queue. Each DFU request is written, and its answer is taken from that queue
 * by WaitForAsync with a per-wait timeout. The requests must go in a fixed order, and each step
 * starts only after the previous answer succeeds.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using GalsaNix.Services.Logs;
using GalsaNix.Services.Models;
using GalsaNix.Services.OnlineOpening;
using GalsaNix.Services.Server;
using GalsaNix.TalvatroUnitProtocol;
using GalsaNix.TalvatroUnitProtocol.Services.DiscoveryService;
using GalsaNix.Utils;

namespace InstallApp.CoreNew.Services
{
    /// <summary>
    /// Updates a unit's application firmware from the phone: the server sends the image, the unit
    /// is switched into its bootloader online, and the image goes over the Nordic DFU protocol
    /// (start with the image size, init packet, receive, data with packet receipts, validate,
    /// activate and reset).
    /// </summary>
    class FirmwareUpdateService : IFirmwareUpdateService
    {
        /// <summary>
        /// Chunks written between two receipt notifications from the bootloader.
        /// </summary>
        private const int PacketsPerReceipt = 10;
        private const int BootloaderScanTime = 30000;
        /// <summary>
        /// Used with CancelAfter, so each wait for a bootloader answer lasts at most 30000 ms. The
        /// limit applies per answer, not to the whole update.
        /// </summary>
        private const int ResponseTimeout = 30000;
        private readonly string Tag = nameof(FirmwareUpdateService);
        private readonly ITalvatroServer _talvatroServer;
        private readonly IOnlineOpeningService _onlineOpeningService;
        private readonly ITalvatroUnitDiscoveryService _talvatroUnitDiscoveryService;
        private readonly IFirmwareUpdateCommunicationServiceFactory _communicationServiceFactory;
        private readonly ILogService _logService;

        public FirmwareUpdateService(ITalvatroServer talvatroServer, IOnlineOpeningService onlineOpeningService,
            ITalvatroUnitDiscoveryService talvatroUnitDiscoveryService,
            IFirmwareUpdateCommunicationServiceFactory communicationServiceFactory, ILogService logService)
        {
            _talvatroServer = talvatroServer;
            _onlineOpeningService = onlineOpeningService;
            _talvatroUnitDiscoveryService = talvatroUnitDiscoveryService;
            _communicationServiceFactory = communicationServiceFactory;
            _logService = logService;
        }

        /// <summary>
        /// The job ids are passed only to the switch into DFU mode; the download and the upload use
        /// just the address.
        /// </summary>
        public async Task UpdateUnitFirmwareAsync(Unit unit, int jobId, int jobAddressId, CancellationToken cancellationToken, bool forceUpdate = false)
        {
            var firmware = await DownloadFirmwareAsync(unit.BluetoothAddress, forceUpdate, cancellationToken);
            await _onlineOpeningService.SwitchUnitIntoDFUModeAsync(unit.BluetoothAddress, jobId, jobAddressId, cancellationToken, forceUpdate);
            await UploadAsync(unit.BluetoothAddress, firmware, cancellationToken);
        }

        public async Task UpdateUnitFirmwareAsync(string bluetoothAddress, CancellationToken cancellationToken, bool forceUpdate = false)
        {
            var firmware = await DownloadFirmwareAsync(bluetoothAddress, forceUpdate, cancellationToken);
            await _onlineOpeningService.SwitchUnitIntoDFUModeAsync(bluetoothAddress, cancellationToken, forceUpdate);
            await UploadAsync(bluetoothAddress, firmware, cancellationToken);
        }

        /// <summary>
        /// The server answers with an error when the unit already runs the newest firmware, unless
        /// the update is forced.
        /// </summary>
        private Task<Firmware> DownloadFirmwareAsync(string bluetoothAddress, bool forceUpdate, CancellationToken cancellationToken)
        {
            // The address is URL-encoded, so "AA:BB:CC:DD:EE:FF" is sent as
            // "AA%3ABB%3ACC%3ADD%3AEE%3AFF". A forced update appends "&force=true".
            return _talvatroServer.GetAsync<Firmware>(
                $"/locksmith/firmware?bluetoothAddress={WebUtility.UrlEncode(bluetoothAddress)}" + (forceUpdate ? "&force=true" : ""),
                cancellationToken);
        }

        private async Task UploadAsync(string bluetoothAddress, Firmware firmware, CancellationToken cancellationToken)
        {
            // The unit comes back in its bootloader, which advertises under its own address.
            var bootloaders = await _talvatroUnitDiscoveryService.ScanForUpdatableNordicAsync(bluetoothAddress.ToLongBluetoothAddress(), BootloaderScanTime, cancellationToken);
            // A null scan result is tolerated. The hits are still filtered by address, so only the
            // unit being updated is used.
            var bootloader = bootloaders?.FirstOrDefault(b => b.BluetoothAddress == bluetoothAddress.ToLongBluetoothAddress());
            if (bootloader == null)
                throw new Exception($"{Tag} : the unit's bootloader was not found");

            // The unbounded queue keeps every notification until a wait reads it, so an answer
            // that arrives before the wait starts is not lost.
            var responses = Channel.CreateUnbounded<byte[]>();
            // The using block disposes the link on success and on any exception thrown during the
            // upload.
            using (var communication = await _communicationServiceFactory.CreateFirmwareUpdateCommunicationServiceAsync(bootloader.BluetoothAddress.ToStringBluetoothAddress(), cancellationToken))
            {
                // The handler is attached before the first write, so no answer can be missed. The
                // queue is never completed, so TryWrite does not fail here.
                communication.DataReceived += (sender, e) => responses.Writer.TryWrite(e.Data);
                _logService.Log(Tag, $"updating {bluetoothAddress} to version {firmware.Version}");

                // Requests a receipt after every PacketsPerReceipt chunks; the count is sent as
                // two little-endian bytes, 10 then 0.
                await communication.SendDataAsync(new byte[] { (byte)DfuOperations.PacketReceiptNotificationRequest, PacketsPerReceipt, 0 }, cancellationToken);

                await communication.SendDataAsync(new byte[] { (byte)DfuOperations.StartDfuRequest, (byte)DfuFirmwareTypes.Application }, cancellationToken);
                // Sizes of the soft device, the bootloader and the application, little endian.
                var sizes = new byte[12];
                // Only the application size is filled in, at bytes 8 to 11. A 100000-byte image
                // gives A0 86 01 00 there, and the first 8 bytes stay zero.
                BitConverter.GetBytes((uint)firmware.Image.Length).CopyTo(sizes, 8);
                await communication.SendFirmwareDataAsync(sizes, cancellationToken);
                await WaitForResponseAsync(responses, DfuOperations.StartDfuRequest, cancellationToken);

                // The init packet is framed by parameter 0 (start) and parameter 1 (complete). Its
                // answer is awaited only after the complete request.
                await communication.SendDataAsync(new byte[] { (byte)DfuOperations.InitializeDfuParametersRequest, 0 }, cancellationToken);
                await communication.SendFirmwareDataAsync(InitPacket(firmware), cancellationToken);
                await communication.SendDataAsync(new byte[] { (byte)DfuOperations.InitializeDfuParametersRequest, 1 }, cancellationToken);
                await WaitForResponseAsync(responses, DfuOperations.InitializeDfuParametersRequest, cancellationToken);

                await communication.SendDataAsync(new[] { (byte)DfuOperations.ReceiveFirmwareImageRequest }, cancellationToken);
                var chunkSize = communication.MaxFirmwareChunkSize;
                var packets = 0;
                // The last chunk may be shorter: a 45-byte image with 20-byte chunks goes out as
                // 20, 20 and 5 bytes.
                for (var offset = 0; offset < firmware.Image.Length; offset += chunkSize)
                {
                    await communication.SendFirmwareDataAsync(firmware.Image.Skip(offset).Take(chunkSize).ToArray(), cancellationToken);
                    // The code waits for a receipt after every 10th chunk unless that chunk ended
                    // the image. A 250-byte image in 20-byte chunks waits once, after the chunk at
                    // offset 180. A 200-byte image never waits. Any receipt that still arrives is
                    // skipped later by WaitForResponseAsync, whose predicate rejects it.
                    if (++packets % PacketsPerReceipt == 0 && offset + chunkSize < firmware.Image.Length)
                        await WaitForAsync(responses, data => data[0] == (byte)DfuOperations.PacketReceiptNotificationResponse, cancellationToken);
                }
                await WaitForResponseAsync(responses, DfuOperations.ReceiveFirmwareImageRequest, cancellationToken);

                await communication.SendDataAsync(new[] { (byte)DfuOperations.ValidateFirmwareRequest }, cancellationToken);
                await WaitForResponseAsync(responses, DfuOperations.ValidateFirmwareRequest, cancellationToken);

                // No answer is awaited here. The method returns once the write succeeds, and the
                // using block then disposes the link.
                await communication.SendDataAsync(new[] { (byte)DfuOperations.ActivateAndResetRequest }, cancellationToken);
            }
        }

        /// <summary>
        /// Device type and revision (any), the application's version, the soft devices it runs on
        /// (any) and the CRC-16 CCITT of the image, little endian.
        /// </summary>
        private static byte[] InitPacket(Firmware firmware)
        {
            var crc = 0xFFFF;
            foreach (var b in firmware.Image)
            {
                // Bitwise CRC: each byte is XORed into the high byte of the 16-bit register, then
                // shifted out over 8 steps with polynomial 0x1021. Starting from 0xFFFF, the bytes
                // of "123456789" give 0x29B1.
                crc ^= b << 8;
                for (var i = 0; i < 8; i++)
                    crc = (crc & 0x8000) != 0 ? (crc << 1 ^ 0x1021) & 0xFFFF : crc << 1 & 0xFFFF;
            }
            // The packet is 14 bytes: four 0xFF bytes, then the version as 4 bytes, the count 1
            // and 0xFFFE as 2 bytes each, and the CRC as 2 bytes. Version 5 is written as 05 00 00
            // 00.
            return new[] { 0xFF, 0xFF, 0xFF, 0xFF }.Select(b => (byte)b)
                .Concat(BitConverter.GetBytes((uint)firmware.Version))
                .Concat(BitConverter.GetBytes((ushort)1)).Concat(BitConverter.GetBytes((ushort)0xFFFE))
                .Concat(BitConverter.GetBytes((ushort)crc)).ToArray();
        }

        /// <summary>
        /// A response is [ResponseCode, request opcode, status]; any status but success fails the
        /// update.
        /// </summary>
        private async Task WaitForResponseAsync(Channel<byte[]> responses, DfuOperations request, CancellationToken cancellationToken)
        {
            // The length check keeps the index reads in range. Every notification that does not
            // match, such as a late receipt, is removed from the queue and dropped.
            var response = await WaitForAsync(responses, data => data.Length >= 3 && data[0] == (byte)DfuOperations.ResponseCode && data[1] == (byte)request, cancellationToken);
            if (response[2] != (byte)DfuOperationStatus.OperationSuccessfulResponse)
                throw new Exception($"{Tag} : {request} failed with {(DfuOperationStatus)response[2]}");
        }

        private async Task<byte[]> WaitForAsync(Channel<byte[]> responses, Func<byte[], bool> isExpected, CancellationToken cancellationToken)
        {
            // The linked source stops the wait on caller cancellation as well as on its own timer,
            // and it is disposed after each wait.
            using (var timeout = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
            {
                timeout.CancelAfter(ResponseTimeout);
                try
                {
                    byte[] data;
                    do
                    {
                        data = await responses.Reader.ReadAsync(timeout.Token);
                    } while (!isExpected(data));
                    return data;
                }
                catch (OperationCanceledException) when (!cancellationToken.IsCancellationRequested)
                {
                    // Only the local timeout becomes a TimeoutException. A cancellation from the
                    // caller passes through as OperationCanceledException.
                    throw new TimeoutException($"{Tag} : the bootloader did not answer");
                }
            }
        }
    }
}
