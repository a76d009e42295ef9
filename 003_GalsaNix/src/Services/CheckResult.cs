/*
 * Result codes carried by IExternalDFUService.ModuleCheckResult: 0 OK, 1 missing package, 2 wrong
 * version.
 */
namespace GalsaNix.Services
{
    public enum CheckResult
    {
        OK = 0,
        MISSING_PACKAGE = 1,
        WRONG_VERSION = 2
    }
}
