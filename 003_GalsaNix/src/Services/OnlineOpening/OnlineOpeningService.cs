/*
 * Runs server-driven exchanges with a unit. Each public operation posts a command to a server path
 * and receives a packet holding a unit key and the first data for the unit. It then opens a
 * communication channel for that key and relays bytes between server and unit until the server
 * returns no data or no longer asks for a read. The operations differ only in path and in which
 * command fields they fill; each one goes through Execute. Two flags, published through change
 * events, report whether the service is writing to or reading from the unit. Failures inside the
 * relay loop are wrapped together with the token and exchange count reached so far.
 */
using System;
using System.Linq;
using GalsaNix.Services.Models;
using System.Threading;
using System.Threading.Tasks;
using GalsaNix.Services.Server;
using Newtonsoft.Json;
using GalsaNix.TalvatroUnitProtocol;
using GalsaNix.TalvatroUnitProtocol.Services.CommunicationService;
using GalsaNix.Services.Keys;
using GalsaNix.Services.Session;
using GalsaNix.Utils;
using GalsaNix.TalvatroUnitProtocol.Akep.Services;
using GalsaNix.Services.DeviceInfo;

namespace GalsaNix.Services.OnlineOpening
{
    /// <summary>
    /// Serves both as the server's reply and as the body posted to the continue path; when posting,
    /// only Data and Token are set.
    /// </summary>
    class EncryptedPacket
    {
        [JsonProperty(PropertyName = "token")]
        public string Token { get; set; }

        [JsonProperty(PropertyName = "data")]
        public byte[] Data { get; set; }

        [JsonProperty(PropertyName = "keyConfiguration")]
        public UnitKey UnitKey { get; set; }

        /// <summary>
        /// After Data is sent, Execute reads a reply from the unit only when this is READ; any
        /// other value ends the loop.
        /// </summary>
        [JsonProperty(PropertyName = "nextAction")]
        public ActionType NextAction { get; set; }
    }

    public class OnlineCommuniationProgress
    {
        public string Token { get; set; }
    }

    /// <summary>
    /// Returned by Execute on success and carried by OnlineExchangeResultException on failure, so
    /// callers learn how far an exchange got in either case.
    /// </summary>
    public class OnlineExchangeResult
    {
        public string Token { get; set; }

        public int ExchangesNumber { get; set; }

        private readonly int TRANSACTIONS_LIMIT = 250;

        /// <summary>
        /// With the limit of 250, a count of 250 or more gives true, while 249 gives false.
        /// </summary>
        public bool HasReachedTransactionsLimit => ExchangesNumber >= TRANSACTIONS_LIMIT;

        public OnlineExchangeResult(string token, int exchangesNamber)
        {
            Token = token;
            ExchangesNumber = exchangesNamber;
        }
    }

    public class OnlineExchangeResultException : Exception
    {
        public OnlineExchangeResult Result { get; set; }
        public OnlineExchangeResultException(string message, Exception innerException, OnlineExchangeResult result) : base(message, innerException)
        {
            Result = result;
        }
    }

    /// <summary>
    /// Body of the first post in Execute; each operation fills a different subset of fields, and
    /// the fields it leaves unset stay null.
    /// </summary>
    class OnlineCommand
    {
        [JsonProperty(PropertyName = "unitBluetoothAddress")]
        public string UnitBluetoothAddress { get; set; }

        [JsonProperty(PropertyName = "clientBluetoothAddress")]
        public string ClientBluetoothAddress { get; set; }

        [JsonProperty(PropertyName = "onlineSourceType")]
        public OnlineSourceType? OnlineSourceType { get; set; }

        [JsonProperty(PropertyName = "installJobId")]
        public int? InstallJobId { get; set; }

        [JsonProperty(PropertyName = "installJobAddressId")]
        public int? InstallJobAddressId { get; set; }

        [JsonProperty(PropertyName = "qrCode")]
        public string QRCode { get; set; }

        [JsonProperty(PropertyName = "advData")]
        public byte[] AdvData { get; set; }
    }

    class OnlineOpeningService : IOnlineOpeningService
    {
        private readonly IDeviceInfoProvider _deviceInfoProvider;
        private readonly ITalvatroServer TalvatroServer;
        private readonly ICommunicationServiceFactory CommunicationServiceFactory;
        private bool isReadingFromUnit;
        private bool isWritingToUnit;

        public OnlineOpeningService(ITalvatroServer talvatroServer, IDeviceInfoProvider deviceInfoProvider, ICommunicationServiceFactory communicationServiceFactory)
        {
            TalvatroServer = talvatroServer;
            _deviceInfoProvider = deviceInfoProvider;
            CommunicationServiceFactory = communicationServiceFactory;
        }

        public bool IsReadingFromUnit
        {
            get => isReadingFromUnit;
            // The setter raises the event on every assignment, even when the value is unchanged,
            // so the resets in Execute always notify listeners.
            set
            {
                isReadingFromUnit = value;
                IsReadingFromUnitChanged?.Invoke(this, new OpenningProcessEventArgs(value));
            }
        }

        public bool IsWritingToUnit
        {
            get => isWritingToUnit;
            set
            {
                isWritingToUnit = value;
                IsWritingToUnitChanged?.Invoke(this, new OpenningProcessEventArgs(value));
            }
        }

        public Task ConfigureUnitOnlineAsync(string bluetoothAddress, int? installJobId, int? installJobAddressId, CancellationToken cancellationToken)
        {
            // Carries the install job ids but no QR code or advertising data, unlike
            // ConfigureUnitByQROnlineAsync, which uses the same path.
            return Execute("configure", new OnlineCommand
            {
                ClientBluetoothAddress = _deviceInfoProvider.BluetoothAddress,
                UnitBluetoothAddress = bluetoothAddress,
                OnlineSourceType = OnlineSourceType.LOCKSMITH,
                InstallJobAddressId = installJobAddressId,
                InstallJobId = installJobId
            }, cancellationToken);
        }

        /// <summary>
        /// The mode is passed in the path, so any BtMode other than LE is sent as "dual".
        /// </summary>
        public Task ConfigureUnitOnlineAsync(string bluetoothAddress, int? installJobId, int? installJobAddressId, BtMode mode, CancellationToken cancellationToken)
        {
            var modeName = mode == BtMode.LE ? "leonly" : "dual";
            // The body matches the overload without a mode; only the path differs, e.g.
            // "configure/mode/leonly".
            return Execute($"configure/mode/{modeName}", new OnlineCommand
            {
                ClientBluetoothAddress = _deviceInfoProvider.BluetoothAddress,
                UnitBluetoothAddress = bluetoothAddress,
                OnlineSourceType = OnlineSourceType.LOCKSMITH,
                InstallJobAddressId = installJobAddressId,
                InstallJobId = installJobId
            }, cancellationToken);
        }

        public Task<OnlineExchangeResult> SwitchUnitIntoDFUModeAsync(string bluetoothAddress, int? installJobId, int? installJobAddressId, CancellationToken cancellationToken, bool force = false)
        {
            // force adds a query string to the path, giving "reprogram?force=true"; without it the
            // path is plain "reprogram".
            return Execute($"reprogram{(force? "?force=true": "")}", new OnlineCommand { ClientBluetoothAddress = _deviceInfoProvider.BluetoothAddress, UnitBluetoothAddress = bluetoothAddress, OnlineSourceType = OnlineSourceType.LOCKSMITH, InstallJobAddressId = installJobAddressId, InstallJobId = installJobId }, cancellationToken);
        }

        public Task<OnlineExchangeResult> SwitchUnitIntoDFUModeAsync(string bluetoothAddress, CancellationToken cancellationToken, bool force = false)
        {
            // Same as the overload above, except that both install job ids stay null.
            return Execute($"reprogram{(force ? "?force=true" : "")}", new OnlineCommand { ClientBluetoothAddress = _deviceInfoProvider.BluetoothAddress, UnitBluetoothAddress = bluetoothAddress, OnlineSourceType = OnlineSourceType.LOCKSMITH }, cancellationToken);
        }

        public async Task<Address> OpenUnitOnlineAndRegisterAsync(string bluetoothAddress, Customer customer, CancellationToken cancellationToken)
        {
            // The open exchange must finish first, because the token it ends with is sent as the
            // registration code; if it throws, nothing is registered.
            var message = await Execute("open", new OnlineCommand
            {
                ClientBluetoothAddress = _deviceInfoProvider.BluetoothAddress,
                UnitBluetoothAddress = bluetoothAddress,
                OnlineSourceType = OnlineSourceType.PRIVATE
            }, cancellationToken);

            // Unlike the other operations, this one uses the PRIVATE source type and returns the
            // Address from a second post, not the exchange result.
            return await TalvatroServer.PostAsync<Address, UnitRegistrationRequest>("/private/unit/register", new UnitRegistrationRequest
            {
                BluetoothAddress = bluetoothAddress,
                Customer = customer,
                Code = message.Token
            }, cancellationToken).ConfigureAwait(false);
        }

        public event EventHandler<OpenningProcessEventArgs> IsReadingFromUnitChanged;

        public Task<OnlineExchangeResult> ReadUnitSettingsByQrAsync(string qr, CancellationToken cancellationToken, byte[] manufacturerData = null, int? jobAddressId = default(int?), string bluetoothAddress = null)
		{
            // jobAddressId fills only InstallJobAddressId, so InstallJobId stays null for settings
            // reads.
            return Execute("settings/read", new OnlineCommand
            {
                ClientBluetoothAddress = _deviceInfoProvider.BluetoothAddress,
                OnlineSourceType = OnlineSourceType.LOCKSMITH,
                QRCode = qr,
                AdvData = manufacturerData,
                InstallJobAddressId = jobAddressId,
                UnitBluetoothAddress = bluetoothAddress
            }, cancellationToken);
		}

		public Task WriteUnitSettingsByQrAsync(string qrCode, TalvatroLockSettings settings, CancellationToken cancellationToken, byte[] manufacturerData = null, int? jobAddressId = default(int?), string bluetoothAddress = null)
		{
            // The settings travel beside the command in a holder object, which is why Execute
            // accepts any object as its body.
            return Execute("settings/write", new SettingsCommandHolder
            {
                OnlineCommand = new OnlineCommand
                {
                    ClientBluetoothAddress = _deviceInfoProvider.BluetoothAddress,
                    OnlineSourceType = OnlineSourceType.LOCKSMITH,
                    QRCode = qrCode,
                    AdvData = manufacturerData,
                    InstallJobAddressId = jobAddressId,
                    UnitBluetoothAddress = bluetoothAddress
                },
                TalvatroLockSettings = settings
            }, cancellationToken);
		}

        public event EventHandler<OpenningProcessEventArgs> IsWritingToUnitChanged;

        public Task OpenUnitOnlineAsync(string bluetoothAddress, CancellationToken cancellationToken, byte[] manufacturerData = null)
        {
            // Delegates with a null QR code, so both entry points build identical commands apart
            // from that field.
            return OpenUnitByQROnlineAsync(bluetoothAddress, null, cancellationToken, manufacturerData);
        }

        public Task OpenUnitByQROnlineAsync(string bluetoothAddress, string qrCode, CancellationToken cancellationToken, byte[] manufacturerData = null)
        {
            return Execute("open", new OnlineCommand
            {
                ClientBluetoothAddress = _deviceInfoProvider.BluetoothAddress,
                UnitBluetoothAddress = bluetoothAddress,
                OnlineSourceType = OnlineSourceType.LOCKSMITH,
                QRCode = qrCode,
                AdvData = manufacturerData
            }, cancellationToken);
        }

        public Task<OnlineExchangeResult> ReadLogsFromUnitOnlineAsync(string bluetoothAddress, CancellationToken cancellationToken, byte[] manufacturerData = null)
        {
            // The returned result exposes how many unit replies were forwarded during log reading.
            return Execute("readlogs", new OnlineCommand
            {
                ClientBluetoothAddress = _deviceInfoProvider.BluetoothAddress,
                UnitBluetoothAddress = bluetoothAddress,
                OnlineSourceType = OnlineSourceType.LOCKSMITH,
                QRCode = null,
                AdvData = manufacturerData
            }, cancellationToken);
        }

        public Task ConfigureUnitByQROnlineAsync(string bluetoothAddress, string qr, CancellationToken cancellationToken, byte[] manufacturerData = null)
        {
            return Execute("configure", new OnlineCommand
            {
                ClientBluetoothAddress = _deviceInfoProvider.BluetoothAddress,
                UnitBluetoothAddress = bluetoothAddress,
                OnlineSourceType = OnlineSourceType.LOCKSMITH,
                QRCode = qr,
                AdvData = manufacturerData
            }, cancellationToken);
        }

        public Task LockUnitOnlineAsync(string bluetoothAddress, CancellationToken cancellationToken, byte[] manufacturerData = null)
        {
            // Delegates with a null QR code in the same way as OpenUnitOnlineAsync.
            return LockUnitByQROnlineAsync(bluetoothAddress, null, cancellationToken, manufacturerData);
        }

        public Task LockUnitByQROnlineAsync(string bluetoothAddress, string qr, CancellationToken cancellationToken, byte[] manufacturerData = null)
        {
            return Execute("lock", new OnlineCommand
            {
                ClientBluetoothAddress = _deviceInfoProvider.BluetoothAddress,
                UnitBluetoothAddress = bluetoothAddress,
                OnlineSourceType = OnlineSourceType.LOCKSMITH,
                QRCode = qr,
                AdvData = manufacturerData
            }, cancellationToken);
        }

        /// <summary>
        /// Posts the command to "/ep/" plus url, opens a communication service for the returned
        /// key, and loops: send the server's data, stop unless NextAction is READ, read the unit's
        /// reply, and post it with the token to "/ep/continue". The loop repeats until the server
        /// returns empty Data. Unit I/O and continue posts use CancellationToken.None, so the
        /// caller's token is checked only at the top of each iteration and never interrupts a
        /// single round trip.
        /// </summary>
        private async Task<OnlineExchangeResult> Execute(string url, object onlineCommand, CancellationToken cancellationToken)
        {
            // Both flags start false before any I/O, so listeners begin each exchange from an idle
            // state.
            IsWritingToUnit = false;
            IsReadingFromUnit = false;
            var totalExchanges = 0;
            // This post and the channel creation run outside the try, so their failures propagate
            // unwrapped and carry no OnlineExchangeResult.
            var response = await TalvatroServer.PostAsync<EncryptedPacket, object>($"/ep/{url}", onlineCommand, cancellationToken);
            // A cancellation requested while the post was running still stops Execute here, before
            // a channel is opened.
            cancellationToken.ThrowIfCancellationRequested();

            // The using disposes the channel when the loop ends, and also after the catch below
            // has thrown its wrapped exception.
            using (var communicationService = await CommunicationServiceFactory.CreateCommunicationServiceAsync(response.UnitKey, cancellationToken).ConfigureAwait(false))
            {

                // Starting from an empty array means the first reply counts as a repeat only if
                // the unit returns no bytes.
                var previousDataFromUnit = new byte[0];
                var sameReads = 0;
                try
                {
                    do
                    {
                        // This check is inside the try, so a cancellation here reaches the caller
                        // as OnlineExchangeResultException, not OperationCanceledException.
                        cancellationToken.ThrowIfCancellationRequested();

                        // Sending runs on every iteration, so after a repeated read, which posts
                        // nothing, the same server data is sent to the unit again.
                        await SendDataToUnit(communicationService, response.Data, CancellationToken.None);

                        // On a non-READ action the final data has been sent but no reply is read,
                        // so totalExchanges does not grow on this pass.
                        if (response.NextAction != ActionType.READ)
                        {
                            // We're done.
                            break;
                        }

                        var dataFromUnit = await ReadDataFromUnit(communicationService, CancellationToken.None);
                        // An identical reply is not forwarded and response stays the same, so the
                        // next pass resends the same data and reads again.
                        if (dataFromUnit.SequenceEqual(previousDataFromUnit))
                        {
                            sameReads++;

                            // sameReads reaches 4 on the fourth consecutive identical reply, so
                            // three repeats are tolerated before the exchange fails.
                            if (sameReads > 3)
                            {
                                // We're going in circles. Cancel this operation.
                                throw new Exception();
                            }
                        }
                        else
                        {
                            // At most three extra reads replace a reply that ShouldSkip flags; if
                            // the fourth read is flagged too, it is forwarded anyway.
                            int maxSkips = 3;
                            while (ShouldSkip(dataFromUnit, response.Data) && maxSkips > 0)
                            {
                                maxSkips--;
                                dataFromUnit = await ReadDataFromUnit(communicationService, CancellationToken.None);
                            }

                            // previousDataFromUnit holds the reply after any skipping, so later
                            // repeat checks compare against what was actually forwarded.
                            sameReads = 0;
                            previousDataFromUnit = dataFromUnit;

                            // response is replaced, so the new packet's Token, Data and NextAction
                            // drive the next iteration.
                            response = await TalvatroServer.PostAsync<EncryptedPacket, EncryptedPacket>("/ep/continue", new EncryptedPacket
                            {
                                Data = dataFromUnit,
                                Token = response.Token
                            }, CancellationToken.None)
                                  .ConfigureAwait(false);

                            // Counts only forwarded replies; repeated and skipped reads are not
                            // counted.
                            totalExchanges++;
                        }

                    } while (response.Data.Length > 0);
                }
                catch (Exception ex)
                {
                    // The token comes from the last packet received, so the attached result
                    // reflects the last round trip that reached the server.
                    throw new OnlineExchangeResultException("Online Exchange interrupted", ex, new OnlineExchangeResult(response?.Token, totalExchanges));
                }
            }

            // After a normal loop end both flags are already false; these assignments notify
            // listeners once more.
            IsWritingToUnit = false;
            IsReadingFromUnit = false;

            return new OnlineExchangeResult(response.Token, totalExchanges);
        }

        /// <summary>
        /// Reads the first two bytes of each buffer as a big-endian value and flags a unit reply of
        /// 20 when the server's value is 240, 241 or 242. For example, server bytes 0x00,0xF0 give
        /// 240 and unit bytes 0x00,0x14 give 20, so that reply is skipped.
        /// </summary>
        private bool ShouldSkip(byte[] dataFromUnit, byte[] dataFromServer)
        {
            // A null or empty buffer on either side never causes a skip.
            if (dataFromUnit == null || dataFromUnit.Length == 0 || dataFromServer == null || dataFromServer.Length == 0)
            {
                return false;
            }

            // Byte 0 is the high byte, so {0x01, 0x02} gives 258.
            ushort dUnit = (ushort)(dataFromUnit[1] + (dataFromUnit[0] << 8));
            ushort dServer = (ushort)(dataFromServer[1] + (dataFromServer[0] << 8));

            if (dServer == 240 || dServer == 241 || dServer == 242)
            {
                if (dUnit == 20)
                {
                    return true;
                }
            }

            return false;
        }

        private async Task SendDataToUnit(ICommunicationService communicationService, byte[] dataForUnit, CancellationToken cancellationToken)
        {
            // The writing flag is raised even when there is nothing to send, so listeners see a
            // true then false pair on every iteration.
            IsWritingToUnit = true;

            // Empty data happens when the server has no more to send; the loop condition then ends
            // Execute after this pass.
            if (dataForUnit.Length > 0)
            {
                await communicationService.SendDataAsync(dataForUnit, cancellationToken).ConfigureAwait(false);
            }

            IsWritingToUnit = false;
        }

        private async Task<byte[]> ReadDataFromUnit(ICommunicationService communicationService, CancellationToken cancellationToken)
        {
            IsReadingFromUnit = true;
            cancellationToken.ThrowIfCancellationRequested();

            var result = await communicationService.ReceiveDataAsync(cancellationToken).ConfigureAwait(false);

            IsReadingFromUnit = false;

            return result;
        }
    }

    /// <summary>
    /// Carries the new flag value for both the reading and the writing change events.
    /// </summary>
    public class OpenningProcessEventArgs : EventArgs
    {
        public OpenningProcessEventArgs(bool newValue)
        {
            NewValue = newValue;
        }

        public bool NewValue { get; private set; }
    }
}
