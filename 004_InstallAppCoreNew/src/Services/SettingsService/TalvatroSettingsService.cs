/*
 * Reads and writes lock unit settings identified by a QR code. Reading takes two steps: the online
 * opening service first resolves the QR, manufacturer data, job address and Bluetooth address to a
 * unit token. That token then selects the settings fetched from the server's settings endpoint.
 * Writing is a single call to the online opening service with the same identifying values.
 */
using System.Threading;
using System.Threading.Tasks;
using GalsaNix.Services.Models;
using GalsaNix.Services.OnlineOpening;
using GalsaNix.Services.Server;

namespace InstallApp.CoreNew.Services.SettingsService
{
	internal class TalvatroSettingsService : ITalvatroSettingsService
	{
		private readonly IOnlineOpeningService _onlineOpeningService;
		private readonly ITalvatroServer _talvatroServer;

		public TalvatroSettingsService(IOnlineOpeningService onlineOpeningService, ITalvatroServer talvatroServer)
		{
			_onlineOpeningService = onlineOpeningService;
			_talvatroServer = talvatroServer;
		}

		public async Task<TalvatroLockSettings> ReadUnitSettingsAsync(int? jobAddressId, string bluetoothAddress, string qr, byte[] manufacturerData, CancellationToken cancellationToken)
		{
			// The callee takes the cancellation token before the manufacturer data, job address
			// and Bluetooth address, unlike this method's parameter order.
			var unitToken = await _onlineOpeningService.ReadUnitSettingsByQrAsync(qr, cancellationToken, manufacturerData, jobAddressId, bluetoothAddress);
			return await FetchUnitSettingsAsync(unitToken.Token, cancellationToken);
		}

		public Task WriteUnitSettingsAsync(int? jobAddressId, string bluetoothAddress, string qr, TalvatroLockSettings settings, byte[] manufacturerData, CancellationToken cancellationToken)
		{
			return _onlineOpeningService.WriteUnitSettingsByQrAsync(qr, settings, cancellationToken, manufacturerData, jobAddressId, bluetoothAddress);
		}

		private Task<TalvatroLockSettings> FetchUnitSettingsAsync(string token, CancellationToken cancellationToken)
		{
			return _talvatroServer.GetAsync<TalvatroLockSettings>($"/ep/settings?epToken={token}", cancellationToken);
		}
	}
}
