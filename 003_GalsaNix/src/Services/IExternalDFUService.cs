/*
 * Checks, installs and starts an external module. The check result arrives only through the
 * ModuleCheckResult event, so subscribe before calling CheckModule.
 */
using System;

namespace GalsaNix.Services
{
    public interface IExternalDFUService
    {
        event EventHandler<CheckResult> ModuleCheckResult;

        void CheckModule();

        void InstallModule();

        void StartModuleAsync(String sessionToken, String bluetoothAddress, Int64? installJobAddressId = null, String apiUrl = null, bool force = false);
    }
}
