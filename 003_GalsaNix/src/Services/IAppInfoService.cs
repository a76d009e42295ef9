using System;

namespace GalsaNix.Services
{
    public interface IAppInfoService
    {
        String AppVersion { get; }
        String AppName { get; }
        String ApiKey { get; }

        /// <summary>
        /// well, WindowsDesktop and Android not have app folder (e.g. for db file), I must create own
        /// cross-platform locations..
        /// </summary>
        String AppFolder { get; }
    }
}
