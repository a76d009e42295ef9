/*
 * Lists the two kinds of automatic order jobs, both tied to batteries.
 */
using GalsaNix.Services.Server;
using GalsaNix.Services.Session;

namespace InstallApp.CoreNew.Services
{
    public enum AutoOrderJobType
    {
        BATTERY_ACTIVE,
        BATTERY_ARCHIVE,
    }
}
