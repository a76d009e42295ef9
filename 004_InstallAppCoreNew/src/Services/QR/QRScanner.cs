/*
 * Opens ZXing's default scanner screen and returns the decoded text of the scanned code, or an
 * empty string when no result comes back.
 */
using System.Threading;
using System.Threading.Tasks;
using InstallApp.CoreNew.Services.QR;
using ZXing.Mobile;
using Result = ZXing.Result;

namespace InstallApp.CoreNew.Services.QR
{
    class QRScanner : IQRScanner
    {
        public async Task<string> ScanAsync(CancellationToken token)
        {
            var scanner = new MobileBarcodeScanner { UseCustomOverlay = false };

            Result scanResult = await scanner.Scan();

            return scanResult?.Text ?? string.Empty;
        }
    }
}
