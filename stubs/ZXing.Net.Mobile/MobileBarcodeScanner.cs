// Stand-in for ZXing.Net.Mobile's camera scanner: a plain stand-in. The host sets CodeSource, which gives the
// code the person scanned (null when they cancel); the result is the served ZXing.Net package's Result.
using System;
using System.Threading.Tasks;
using ZXing;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanner
    {
        /// <summary>The host's seam: gives the scanned code's text, or null.</summary>
        public static Func<Task<string>> CodeSource { get; set; }

        public bool UseCustomOverlay { get; set; }

        public async Task<Result> Scan()
        {
            var text = CodeSource == null ? null : await CodeSource();
            return text == null ? null : new Result(text, null, null, BarcodeFormat.QR_CODE);
        }
    }
}
