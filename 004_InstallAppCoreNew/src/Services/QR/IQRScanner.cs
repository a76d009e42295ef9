/*
 * Scans a QR code asynchronously and cancellably, returning a string.
 */
using System.Threading;
using System.Threading.Tasks;

namespace InstallApp.CoreNew.Services.QR
{
    public interface IQRScanner
    {
        Task<string> ScanAsync(CancellationToken token);
    }
}
